/*
 * Exercises the ad layer from the calling side. Each test builds a fresh AdvertiseManager on the
 * empty scene the Scene base gives it. Video and interstitial results are checked through the Show
 * callbacks, and state strings are pushed through the ADSDK object's AdSDKListener. Banner, native
 * and appwall calls are checked through the "adsdk:" lines they add to Host.Logs. The two
 * cross-promo managers read PackageManager.Installed and keep a positive answer in the shared data
 * service.
 */
using Acme.DataService;
using AdSDK.Controllers;
using Advertising;
using Advertising.AdSDK;
using Advertising.Enums;
using Android;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class AdsTests : Scene
    {
        [Fact]
        public void Preloaded_video_and_interstitial_answer_success_through_the_listener()
        {
            var controller = new AdvertiseManager().Controller;
            foreach (var ad in new[] { controller.Video(), controller.Interstitial() })
            {
                Result? result = null;
                Assert.True(ad.IsReady());
                ad.Show(r => result = r);
                // The callback result is asserted only after the host has run a frame.
                Host.Frame();
                Assert.Equal(Result.Success, result);
            }
        }

        [Fact]
        public void Each_state_string_answers_its_result_once()
        {
            var video = new AdvertiseManager().Controller.Video();
            var listener = GameObject.Find("ADSDK").GetComponent<AdSDKListener>();
            // Each state string is paired with the Result it must produce. Comparing the whole
            // list after each Show catches both a missing callback and a repeated one.
            var states = new[] { ("COMPLETED", Result.Success), ("NO_INTERNET", Result.NoInternet), ("NO_FILL", Result.NoAdvertise), ("FAILED", Result.Fail), ("CRASH", Result.GlobalError) };
            foreach (var (state, expected) in states)
            {
                var results = new System.Collections.Generic.List<Result>();
                video.Show(results.Add);
                listener.VIDEO(state);
                Host.Frame();
                Assert.Equal(new[] { expected }, results);
            }
        }

        [Fact]
        public void Banner_shows_at_the_bottom_hides_destroys_and_reports_its_height()
        {
            var banner = new AdvertiseManager().Controller.Banner();
            banner.Show(BannerPosition.HorizontalBottomCenter);
            banner.Hide();
            banner.Destroy();
            // The height is still expected to be 150 after Destroy.
            Assert.Equal(150, banner.GetBannerHeight());
            Assert.Equal(new[] { "adsdk: banner show 0 0", "adsdk: banner hide", "adsdk: banner destroy" }, Host.Logs);
        }

        [Fact]
        public void Native_and_appwall_reach_the_Java_side_and_one_listener_survives()
        {
            var controller = new AdvertiseManager().Controller;
            // Native() must hand back the same object on every call, and only one "initNative"
            // line may be logged.
            Assert.Same(controller.Native(), controller.Native());
            new AdSDKController(0).showAppwall("More games");
            Assert.Equal(new[] { "adsdk: initNative", "adsdk: appwall More games" }, Host.Logs);
            // After an AdvertiseManager and a second AdSDKController, the scene must still hold
            // exactly one object, the ADSDK listener.
            Assert.Equal("ADSDK", Assert.Single(Host.AllObjects()).name);
        }

        [Fact]
        public void Cross_promo_is_false_until_installed_then_remembered()
        {
            var data = new PrefsDataService();
            var mahjong = new CrossPromoManager(data);
            var doors = new CrossPromoManagerDoors2(data);
            Assert.False(mahjong.CheckInstall() || doors.CheckInstall());
            PackageManager.Installed.Add("mahjong.quest.puzzles");
            Assert.True(mahjong.CheckInstall());
            Assert.False(doors.CheckInstall());
            PackageManager.Installed.Add("com.example.doors2");
            Assert.True(doors.CheckInstall());
            // With the packages uninstalled again, both managers still answer true. The answer now
            // comes from the CPInstall and CPDoorsInstall flags asserted below.
            PackageManager.Installed.Clear();
            Assert.True(mahjong.CheckInstall() && doors.CheckInstall());
            Assert.True(data.GetBool("CPInstall") && data.GetBool("CPDoorsInstall"));
        }
    }
}
