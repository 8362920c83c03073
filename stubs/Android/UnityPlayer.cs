// Stand-in for the Java side of the game's Android activity: UnityPlayer.currentActivity with the
// ad SDK's `proxy` (its ads report their state to the "ADSDK" object on the next frame, as
// UnitySendMessage does; each call is logged as "adsdk: ...") and the package manager (a package
// is installed only once the host adds it to PackageManager.Installed).
using System.Collections.Generic;
using UnityEngine;

namespace Android
{
    [JavaClass("com.unity3d.player.UnityPlayer")]
    public class UnityPlayer
    {
        public static readonly Activity currentActivity = new Activity();
    }

    public class Activity
    {
        public readonly AdProxy proxy = new AdProxy();
        public PackageManager getPackageManager() => new PackageManager();
    }

    public class PackageManager
    {
        public static readonly HashSet<string> Installed = new HashSet<string>();

        /// <summary>An intent naming the package, or null when it is not installed.</summary>
        public object getLaunchIntentForPackage(string id) => Installed.Contains(id) ? "Intent " + id : null;
    }

    public class AdProxy
    {
        /// <summary>Set, the SDK answers as without internet: nothing loads and a show fails.</summary>
        public static bool Offline;

        public Ad initVideo() => new Ad("VIDEO");
        public Ad initInterstitial() => new Ad("INTERSTITIAL");
        public Banner initBanner() => new Banner();
        public void initNative() => Log("initNative");
        public static void showAppwall(string title) => Log("appwall " + title);

        internal static void Log(string line) => Host.Log("adsdk: " + line);
    }

    public class Ad
    {
        private readonly string _kind;
        private bool _loaded;

        public Ad(string kind) { _kind = kind; }

        public void preload() => _loaded = !AdProxy.Offline;
        public bool isReady() => _loaded;

        /// <summary>Reports NO_INTERNET while offline, else COMPLETED when loaded or NO_FILL, on the next frame.</summary>
        public void show()
        {
            AdProxy.Log("show " + _kind);
            var state = AdProxy.Offline ? "NO_INTERNET" : _loaded ? "COMPLETED" : "NO_FILL";
            void Send()
            {
                Host.Updating -= Send;
                GameObject.Find("ADSDK")?.SendMessage(_kind, state);
            }
            Host.Updating += Send;
        }
    }

    public class Banner
    {
        public void show(int position, int scene) => AdProxy.Log("banner show " + position + " " + scene);
        public void hide() => AdProxy.Log("banner hide");
        public void destroy() => AdProxy.Log("banner destroy");
        public int getBannerHeightPX() => 150;
    }
}
