/*
 * Entry point to the Android ad SDK. It creates a listener GameObject, reads the proxy object from
 * the current Unity activity, and passes both to lazily created video, interstitial, banner and
 * native providers. Each provider is built on its first request and reused after that. The
 * autopreload bit flags choose which providers are created at once with auto-preload turned on.
 */
using Advertising.AdSDK;
using Advertising.Enums;
using Advertising.Interfaces;
using UnityEngine;

namespace AdSDK.Controllers
{
	public class AdSDKController : IAdvertiseController
	{
		private readonly AdSDKListener _sdkListener;
		private readonly AndroidJavaObject _proxy;

		private IAdvertiseProvider _videoAd;
		private IAdvertiseProvider _interstitalAd;
		private IBannerProvider _bannerAd;
		private INativeProvider _nativeAd;

		private bool _autoPreloadVideo;
		private bool _autoPreloadInterstitial;
		public AdSDKController(int autopreload)
		{
			GameObject adSdkObject = new GameObject();
			_sdkListener = adSdkObject.AddComponent<AdSDKListener>();

			var java_class = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 
			var currentActivity = java_class.GetStatic<AndroidJavaObject>("currentActivity");
			
			_proxy = currentActivity.Get<AndroidJavaObject>("proxy");
			
			new Extentons.Utils.CrashHandler(_sdkListener);
			
			// Each flag is set before its provider is built because the provider receives it only
			// in its constructor. For example, a mask containing only AutoPreload.Video builds
			// only the video provider here.
			if ((autopreload & AutoPreload.Video) > 0)
			{
				_autoPreloadVideo = true;
				Video();
			}
			
			if ((autopreload & AutoPreload.Interstitial) > 0)
			{
				_autoPreloadInterstitial = true;
				Interstitial();
			}
		}


		public IAdvertiseProvider Video()
		{
			return _videoAd ?? (_videoAd = new AdSDKVideoProvider(_proxy, _sdkListener,_autoPreloadVideo));
		}

		public IAdvertiseProvider Interstitial()
		{
			return _interstitalAd ?? (_interstitalAd = new AdSDKInterstitialProvider(_proxy, _sdkListener,_autoPreloadInterstitial));
		}

		public IBannerProvider Banner()
		{
			return _bannerAd ?? (_bannerAd = new AdSDKBannerProvider(_proxy));
		}
		public INativeProvider Native()
		{
			return _nativeAd ?? (_nativeAd = new AdSDKNativeProvider(_proxy));
		}

		/// <summary>
		/// Calls the static Java method showAppwall on the proxy with the given title.
		/// </summary>
		public void showAppwall(string title)
		{
			_proxy.CallStatic("showAppwall",  title);
		}
	}
}
