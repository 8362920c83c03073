/*
 * Keeps the player's amount of each product in the data service, under "Inventory." plus the
 * product id. Give reads the stored amount, adds to it and writes the sum back.
 */
using Acme.DataService.Interfaces;

namespace Acme.Merchant
{
	/// <summary>
	/// The player's amounts of each product, kept through the data service.
	/// </summary>
	public class MerchantInventory
	{
		private const string Prefix = "Inventory.";

		private readonly IDataService _service;

		public MerchantInventory(IDataService service)
		{
			_service = service;
		}

		public Product Find(string id)
		{
			return new Product { Id = id };
		}

		public int Count(string id)
		{
			return _service.GetInt(Prefix + id);
		}

		public void Set(Product product, int amount)
		{
			_service.SetInt(Prefix + product.Id, amount);
		}

		public void Give(Product product, int amount)
		{
			// With 5 stored, giving 3 stores 8.
			Set(product, Count(product.Id) + amount);
		}
	}
}
