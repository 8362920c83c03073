using System;

namespace Acme.Merchant
{
	/// <summary>
	/// An amount of a product: a reward or a price.
	/// </summary>
	[Serializable]
	public class Valuable
	{
		public Product Product;
		public int Amount;
	}
}
