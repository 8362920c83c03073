using System;

namespace Acme.Market
{
	/// <summary>
	/// The in-app store. This game sells nothing, so no purchase is ever reported.
	/// </summary>
	public class MarketController
	{
		public void ListenOnBought(Action<Goods, MarketError> onBought)
		{
		}
	}
}
