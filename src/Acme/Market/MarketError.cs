namespace Acme.Market
{
	/// <summary>
	/// The outcome of a purchase: whether it failed, and why.
	/// </summary>
	public class MarketError
	{
		public bool IsError { get; }
		public string ErrorType { get; }
	}
}
