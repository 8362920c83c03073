namespace Acme.Market
{
	/// <summary>
	/// An article of the in-app store.
	/// </summary>
	public class Goods
	{
	}
}
