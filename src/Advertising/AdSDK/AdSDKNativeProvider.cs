/*
 * Creates the native ad by calling initNative on the proxy and keeps nothing of it.
 */
using Advertising.Interfaces;
using UnityEngine;

namespace Advertising.AdSDK
{
	public class AdSDKNativeProvider : INativeProvider
	{
		public AdSDKNativeProvider(AndroidJavaObject proxy)
		{
			proxy.Call("initNative");
		}
	}
}
