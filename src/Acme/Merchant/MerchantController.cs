/*
 * Passes product changes by id to the inventory. Spend is a Give of the negated amount, so
 * Spend("x", 3) gives -3 of x.
 */
namespace Acme.Merchant
{
	/// <summary>
	/// Gives and spends products by id.
	/// </summary>
	public class MerchantController
	{
		private readonly MerchantInventory _inventory;

		public MerchantController(MerchantInventory inventory)
		{
			_inventory = inventory;
		}

		public void Give(string id, int amount)
		{
			_inventory.Give(_inventory.Find(id), amount);
		}

		public void Spend(string id, int amount)
		{
			_inventory.Give(_inventory.Find(id), -amount);
		}

		public int Count(string id)
		{
			return _inventory.Count(id);
		}
	}
}
