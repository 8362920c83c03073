/*
 * Banner ad wrapper. It asks the proxy for a banner object through initBanner and forwards show,
 * hide, destroy and height calls to that object through a bridge.
 */
using Advertising.Enums;
using Advertising.Interfaces;
using Extentons.Bridge;
using UnityEngine;

namespace Advertising.AdSDK
{
    public class AdSDKBannerProvider : IBannerProvider
    {
	    private readonly INativeBridge _bridge;

	    public AdSDKBannerProvider(AndroidJavaObject proxy)
	    {
		    _bridge = new AndroidBridge(proxy.Call<AndroidJavaObject>("initBanner"));
	    }

	    /// <summary>
	    /// BannerPosition is passed as its int value together with the scene number.
	    /// </summary>
	    public void Show(BannerPosition position, int scene = 0)
	    {
		    _bridge.Invoke("show", (int) position, scene);
	    }

	    public void Hide()
	    {
		    _bridge.Invoke("hide");
	    }

	    public void Destroy()
	    {
		    _bridge.Invoke("destroy");
	    }

	    public int GetBannerHeight()
	    {
		    return _bridge.Invoke<int>("getBannerHeightPX");
	    }
    }
}
