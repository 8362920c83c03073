namespace Advertising.Enums
{
	/// <summary>
	/// How a shown ad ended.
	/// </summary>
	public enum Result
	{
		Success,
		NoInternet,
		NoAdvertise,
		Fail,
		GlobalError
	}
}
