namespace Advertising.Interfaces
{
	/// <summary>
	/// Gives each kind of ad; providers are built once.
	/// </summary>
	public interface IAdvertiseController
	{
		IAdvertiseProvider Video();
		IAdvertiseProvider Interstitial();
		IBannerProvider Banner();
		INativeProvider Native();
	}
}
