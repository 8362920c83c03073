using System;

namespace Acme.Merchant
{
	/// <summary>
	/// A kind of goods the player holds, such as the "silver_tooths" currency.
	/// </summary>
	[Serializable]
	public class Product
	{
		public string Id;
	}
}
