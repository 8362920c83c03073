using AdSDK.Controllers;
using Advertising.Enums;
using Advertising.Interfaces;

namespace Advertising
{
	/// <summary>
	/// Holds the game's ad controller, with video and interstitial preloaded.
	/// </summary>
	public class AdvertiseManager
	{
		public IAdvertiseController Controller { get; } = new AdSDKController(AutoPreload.Video | AutoPreload.Interstitial);
	}
}
