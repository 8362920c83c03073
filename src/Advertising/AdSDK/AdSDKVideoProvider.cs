/*
 * The video ad, built on the proxy's initVideo object; the listener's video state changes end each
 * Show.
 */
using UnityEngine;

namespace Advertising.AdSDK
{
	public class AdSDKVideoProvider : AdSDKFullscreenProvider
	{
		public AdSDKVideoProvider(AndroidJavaObject proxy, AdSDKListener listener, bool preload)
			: base(proxy.Call<AndroidJavaObject>("initVideo"), preload)
		{
			listener.OnVideoStateChange += OnStateChange;
		}
	}
}
