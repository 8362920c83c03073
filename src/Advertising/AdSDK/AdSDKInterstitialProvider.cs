/*
 * The interstitial ad, built on the Java object that the proxy's initInterstitial returns; the
 * listener's interstitial state changes end each Show.
 */
using UnityEngine;

namespace Advertising.AdSDK
{
	public class AdSDKInterstitialProvider : AdSDKFullscreenProvider
	{
		public AdSDKInterstitialProvider(AndroidJavaObject proxy, AdSDKListener listener, bool preload)
			: base(proxy.Call<AndroidJavaObject>("initInterstitial"), preload)
		{
			listener.OnInterstitalStateChange += OnStateChange;
		}
	}
}
