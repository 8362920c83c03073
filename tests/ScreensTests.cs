/*
 * Plays the demo game the way a player would. DemoScene.Start builds the scene and returns its
 * container. The helpers find objects by name, click them through Host, and move time on with
 * Host.Wait so fades and timers can finish. Screens lists the active objects that carry the GUI
 * Prefab component, and Label reads UILabel text. Side effects such as music, ads and URLs are
 * checked through Host.Logs, analytics through AnalyticsService.Events. Play and OpenMapAt bring a
 * test to the map before the window under test is opened.
 */
using System.Linq;
using Acme.Merchant;
using Acme.Quests;
using Acme.Quests.Enums;
using Android;
using Extra.Acme.Gui.Controllers;
using Extra.AudioManagers;
using Obneria.Gameplay;
using Obneria.Gameplay.Levels;
using Obneria.Ux;
using UI;
using Plugins.Extensions.NGUI.Scripts.UI;
using Plugins.Extensions.Zenject.Source.Main;
using Services;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The game as a player meets it: the example's scene, the start, the windows and the taps.
    /// </summary>
    public class ScreensTests : Scene
    {
        /// <summary>
        /// Container returned by DemoScene.Start, used to reach the game's services.
        /// </summary>
        private readonly DiContainer _game;

        public ScreensTests() => _game = DemoScene.Start();

        private static void Click(string name)
        {
            var target = DemoScene.Find(name);
            // A missing target fails the test with its name instead of clicking null.
            Assert.True(target != null, name + " cannot be clicked");
            Host.Click(target);
        }

        /// <summary>
        /// When several active labels share a name, the last one in AllObjects order is read. If
        /// there is no match, Last throws.
        /// </summary>
        private static string Label(string name)
            => Host.AllObjects().Last(g => g.activeInHierarchy && g.name == name && g.GetComponent<UILabel>() != null).GetComponent<UILabel>().text;

        /// <summary>
        /// The names of the active screen objects, used to check which window is showing.
        /// </summary>
        private static string[] Screens()
            => Host.AllObjects().Where(g => g.activeInHierarchy && g.GetComponent<Extra.Acme.Gui.Interfaces.Prefab>() != null).Select(g => g.name).ToArray();

        private static bool Logged(string text) => Host.Logs.Any(l => l.Contains(text));

        private int Teeth => _game.Resolve<MerchantInventory>().Count("silver_tooths");
        private RoomController Rooms => _game.Resolve<RoomController>();
        private LevelsController Levels => _game.Resolve<LevelsController>();

        private static int Count(string text) => Host.Logs.Count(l => l.Contains(text));

        /// <summary>Plays the first levels through their doors and lands on the map.</summary>
        private void Play(int levels)
        {
            Click("start");
            for (var i = 0; i < levels; i++)
            {
                // The first level starts from the menu's start button. Each later one is opened
                // from map slot i, with a two-second wait before play is clicked.
                if (i > 0)
                {
                    Click("slot" + i);
                    Host.Wait(2);
                    Click("play");
                }
                CompleteRoom();
                // If a window with an image is up after the level, it is closed to get back to the
                // map.
                if (DemoScene.Find("image") != null) Click("close");
            }
        }

        /// <summary>Completes the levels before the given one and opens the map on it.</summary>
        private void OpenMapAt(int level)
        {
            // Levels below the given one are marked complete before the map is opened.
            for (var i = 0; i < level; i++) Levels.NextLevel(i);
            Click("map");
            Click("slot" + level);
            Host.Wait(level + 1);
        }

        private void CompleteRoom()
        {
            // Some rooms need their button pressed before the door works, as the locked-door test
            // shows.
            if (DemoScene.Find("button") != null) Click("button");
            Click("door");
            Host.Wait(1);
        }

        [Fact]
        public void First_start_opens_the_menu_with_music_banner_and_ten_teeth_and_play_loads_room_one()
        {
            Assert.Equal(new[] { "Menu" }, Screens());
            Assert.Equal("PLAY", Label("startText"));
            Assert.True(Logged("play music") && Logged("banner show 0"));
            Assert.Equal(10, Teeth);

            Click("start");
            Assert.Equal(new[] { "Game" }, Screens());
            // The start event carries the level number zero-padded to three digits, "001" for
            // level one.
            Assert.Contains(("GAME.level.start", "{\"Level_number\":\"001\"}"), AnalyticsService.Events);
            Assert.Single(LocalNotifications.Scheduled);
            // One local notification is scheduled when play starts. The door test expects it to be
            // gone once the level is completed.
            Assert.Equal("Room1(Clone)", _game.Resolve<RoomController>().CurrentRoom.name);
        }
    
        [Fact]
        public void The_door_ends_the_level_once_and_fades_to_the_map()
        {
            Click("start");
            Click("door");
            Click("door");
            // The second click on the door must not send a second completion event.
            Assert.Single(AnalyticsService.Events, e => e == ("GAME.level.complete", "{\"Level_number\":{\"001\":\"0\"}}"));
            Assert.Empty(LocalNotifications.Scheduled);
            Assert.Equal(LevelStates.Completed, Levels.GetLevelState(0));
            Host.Wait(1);
            Assert.Equal(new[] { "MapUi" }, Screens());
        }

        [Fact]
        public void A_locked_door_reports_the_error_and_the_button_opens_the_corridor()
        {
            Play(1);
            Click("slot1");
            Host.Wait(2);
            Click("play");
            Click("door");
            Assert.True(Logged("play doorClosed"));
            // The error event nests level "002", step "000" and the action with its reason.
            Assert.Contains(AnalyticsService.Events, e => e == ("GAME.level.error.action", "{\"Level_number\":{\"002\":{\"000\":{\"open_door\":\"door_closed\"}}}}"));
            Click("button");
            var background = Rooms.GetBackground();
            Host.Wait(1);
            Assert.True(background.Korridor.gameObject.activeSelf);
            // The button fades the corridor fully in and moves the arrow below -0.4 on Y.
            Assert.Equal(1, background.Korridor.color.a, 2);
            Assert.True(background.Arrow.transform.position.y < -0.4f);
            Click("door");
            Assert.Equal(LevelStates.Completed, Levels.GetLevelState(1));
        }

        [Fact]
        public void Every_third_completion_shows_an_interstitial_and_every_fifth_the_cross_promo_but_not_the_fifteenth()
        {
            Click("start");
            // With the doors2 package marked installed, CrossPromoUI is the promo expected to
            // appear rather than the doors window.
            PackageManager.Installed.Add("com.example.doors2");
            var ads = new System.Collections.Generic.List<int>();
            var promos = new System.Collections.Generic.List<string>();
            for (var i = 1; i <= 15; i++)
            {
                var shown = Count("show INTERSTITIAL");
                Rooms.CompleteLevel(true);
                Host.Wait(0.6f);
                if (Count("show INTERSTITIAL") > shown) ads.Add(i);
                // Any screen other than the map is recorded as the count followed by the screen
                // name, for example "5CrossPromoUI".
                if (!Screens().SequenceEqual(new[] { "MapUi" })) promos.Add(i + Screens()[0]);
            }
            // Multiples of three bring interstitials and multiples of five the promo. Count 15 is
            // a multiple of both and brings neither.
            Assert.Equal(new[] { 3, 6, 9, 12 }, ads);
            Assert.Equal(new[] { "5CrossPromoUI", "10CrossPromoUI" }, promos);
        }

        [Fact]
        public void Pause_restarts_skips_by_video_and_goes_back_to_the_menu()
        {
            Click("start");
            var first = Rooms.CurrentRoom;
            Click("pause");
            Click("sound");
            Click("music");
            // The sound and music buttons each bring their player's volume to 0.
            Assert.Equal(0, _game.Resolve<AudioPlayer>().Volume);
            Assert.Equal(0, _game.Resolve<MusicPlayer>().Volume);
            Click("restart");
            Host.Wait(1);
            // After the restart the old room compares equal to null, the Unity-style check for a
            // destroyed object, and a new room is loaded.
            Assert.True(first == null && Rooms.CurrentRoom != null);

            Click("pause");
            // AdProxy.Offline makes ad requests fail as if there were no connection, which the
            // skip label then reports.
            AdProxy.Offline = true;
            Click("skip");
            Assert.Equal("No internet connection", Label("skipText"));
            AdProxy.Offline = false;
            Click("resume");
            Assert.Equal(new[] { "Game" }, Screens());
            Click("pause");
            Click("menu");
            Assert.Equal(new[] { "Menu" }, Screens());
            Assert.True(Rooms.CurrentRoom == null);

            // On the last level the skip label says so, and clicking skip leaves the Pause window
            // open.
            Rooms.LoadLevel(Rooms.GetLastLevel);
            _game.Resolve<WindowManager>().Window<Pause>().Fire();
            Assert.Equal("This is the last level", Label("skipText"));
            Click("skip");
            Host.Wait(1);
            Assert.Equal(new[] { "Pause" }, Screens());
        }

        [Fact]
        public void Hints_unlock_by_video_in_order_skip_on_the_fourth_and_are_kept_until_a_new_level()
        {
            Click("start");
            Click("hints");
            Click("next");
            Assert.Equal("Hint 1/4", Label("number"));
            // Each get unlocks the next tip in order. After three, the fourth entry offers "Skip
            // level".
            for (var i = 1; i <= 3; i++)
            {
                Click("get");
                Assert.Equal(i == 1 ? "Look around the room." : i == 2 ? "The way out is the door." : "Tap the door to leave.", Label("tip"));
                Click("next");
            }
            Assert.Equal("Skip level", Label("getText"));
            Click("previous");
            Assert.Equal("Tap the door to leave.", Label("tip"));
            Click("close");
            Click("hints");
            // The window reopens at the hint last shown, hint 3 of 4.
            Assert.Equal("Hint 3/4", Label("number"));
            Click("next");
            AdProxy.Offline = true;
            Click("get");
            // Offline, get opens the noInet message instead of playing a video.
            Assert.NotNull(DemoScene.Find("noInet"));
            AdProxy.Offline = false;
            Click("get");
            Host.Wait(1);
            // The fourth get skips level 0, so it is completed.
            Assert.Equal(LevelStates.Completed, Levels.GetLevelState(0));
            Click("slot1");
            Host.Wait(2);
            Click("play");
            Click("hints");
            // A new level starts the hints again at 1 of 4, with get offered.
            Assert.Equal("Hint 1/4", Label("number"));
            Assert.NotNull(DemoScene.Find("get"));
        }

        [Fact]
        public void After_a_restart_the_hints_can_be_had_again()
        {
            Click("start");
            Click("hints");
            Click("get");
            Click("close");
            Click("pause");
            Click("restart");
            Host.Wait(1);
            Click("hints");
            // Restarting the level makes the first hint available again, with get offered.
            Assert.Equal("Hint 1/4", Label("number"));
            Click("get");
            Assert.Equal("Look around the room.", Label("tip"));
        }

        [Fact]
        public void The_level_eight_paywall_takes_silver_then_counts_down_shortened_by_videos()
        {
            OpenMapAt(8);
            Assert.Null(DemoScene.Find("play"));
            _game.Resolve<MerchantController>().Spend("silver_tooths", 50);
            // Paying with too few teeth leaves the paywall closed. After the top-up the payment
            // empties the purse.
            Click("paySilver");
            Assert.Equal(PaywallStates.Close, Levels.GetPaywallState(8));
            _game.Resolve<MerchantController>().Give("silver_tooths", 10);
            Click("paySilver");
            Assert.Equal(0, Teeth);
            Assert.Equal(PaywallStates.Paid, Levels.GetPaywallState(8));
            // The paid wait starts at 30 minutes, allowing one second to pass.
            Assert.Matches("00:(30:00|29:59)", Label("time"));
            Click("skip");
            Host.Frame();
            // Each skip video takes 10 minutes off, so three skips end the wait and the play
            // button appears.
            Assert.Matches("00:(20:00|19:59)", Label("time"));
            Click("skip");
            Click("skip");
            Host.Frame();
            Assert.Equal(PaywallStates.Ready, Levels.GetPaywallState(8));
            Assert.NotNull(DemoScene.Find("play"));
        }

        [Fact]
        public void A_video_from_the_tooth_panel_gives_five_teeth()
        {
            Play(1);
            Click("plus");
            Click("video");
            // One video adds five teeth to the 15 that Play(1) leaves, giving 20.
            Assert.Equal("20", Label("teeth"));
            Click("closeTeeth");
            Assert.Null(DemoScene.Find("video"));
        }

        [Fact]
        public void The_stairs_lead_to_the_next_map_and_back()
        {
            OpenMapAt(10);
            Click("go");
            // The stairs on map 0 store currentMap 1. The ones reached from slot0 store 0 again.
            Assert.Equal(1, PlayerPrefs.GetInt("currentMap"));
            Assert.Equal("open", Label("slot1"));
            Click("slot0");
            Host.Wait(1);
            Click("go");
            Assert.Equal(0, PlayerPrefs.GetInt("currentMap"));
        }

        [Fact]
        public void The_present_is_taken_and_opened_by_video_and_collected_on_close()
        {
            Play(1);
            Click("present");
            Click("take");
            Click("open");
            // The present needs six seconds to open after the video.
            Host.Wait(6);
            Assert.Equal("Take 5", Label("amount"));
            Click("close");
            // Closing collects the five teeth, 15 + 5, and returns to the map.
            Assert.Equal(20, Teeth);
            Assert.Equal(new[] { "MapUi" }, Screens());
        }

        [Fact]
        public void A_finished_achievement_gives_its_prize_and_the_badge_counts_it()
        {
            Play(2);
            // After two levels one achievement is finished and waiting, so the badge shows 1.
            Assert.Equal("1", Label("achivCount"));
            Click("achiv");
            Click("achiv1");
            Assert.Equal(20, Teeth);
            Click("achiv4");
            Assert.Equal(30, Teeth);
            // Claiming the play_2 achievement marks its quest Done, and the badge drops to 0.
            Assert.Equal(QuestState.Done, _game.Resolve<QuestManager>().Get("play_2").State);
            Click("slot0");
            Host.Wait(1);
            Assert.Equal(new[] { "MapUi" }, Screens());
            Assert.Equal("0", Label("achivCount"));
        }

        [Fact]
        public void Escape_on_the_map_asks_to_quit()
        {
            Play(1);
            Host.Press(KeyCode.Escape);
            Click("onNo");
            Assert.Equal(new[] { "MapUi" }, Screens());
            Host.Press(KeyCode.Escape);
            Click("onYes");
            // Answering yes asks the host to quit, which the test checks through QuitRequested.
            Assert.True(Host.QuitRequested);
        }

        [Fact]
        public void A_promoted_app_installed_while_away_pays_its_reward_once_on_resume()
        {
            Play(1);
            Click("crossPromoDoors");
            Assert.True(Logged("open url: https://play.google.com/store/apps/details?id=com.onehundred.doors2"));
            Host.Pause(true);
            Host.Pause(false);
            // Resuming without the app installed pays nothing, so the count stays at 15.
            Assert.Equal(15, Teeth);
            PackageManager.Installed.Add("com.example.doors2");
            Host.Pause(false);
            Host.Pause(false);
            // After the install, two resumes pay 50 only once, 15 + 50 = 65, and the promo button
            // is removed.
            Assert.Equal(65, Teeth);
            Assert.Null(DemoScene.Find("crossPromoDoors"));
        }

        [Fact]
        public void Each_promo_window_pays_its_install_once_and_returns_to_the_map()
        {
            Click("start");
            foreach (var (window, package) in new[] { ("CrossPromoDoorsUi", "com.example.doors2"), ("CrossPromoUI", "mahjong.quest.puzzles") })
            {
                // Five completions bring up a promo window. With nothing installed the doors
                // window comes first, and the mahjong one on the next round.
                for (var i = 0; i < 5; i++)
                {
                    Rooms.CompleteLevel(true);
                    Host.Wait(0.6f);
                }
                Assert.Equal(new[] { window }, Screens());
                var teeth = Teeth;
                PackageManager.Installed.Add(package);
                Host.Pause(true);
                Host.Pause(false);
                // The first resume after the install closes the window to the map. The second must
                // not pay again, so the total rises by 50 only.
                Assert.Equal(new[] { "MapUi" }, Screens());
                Host.Pause(true);
                Host.Pause(false);
                Assert.Equal(teeth + 50, Teeth);
            }
        }

        [Fact]
        public void The_levels_window_lists_the_open_levels_and_plays_one()
        {
            Levels.NextLevel(0);
            Click("levels");
            Assert.Equal("Level 2", Label("level2"));
            // Only levels 1 and 2 are open, so no level3 entry is listed.
            Assert.Null(DemoScene.Find("level3"));
            Click("level2");
            Assert.Equal("Room2(Clone)", Rooms.CurrentRoom.name);
        }

        [Fact]
        public void The_windows_without_a_route_work_when_opened()
        {
            var windows = _game.Resolve<WindowManager>();
            windows.Window<Options>().Fire();
            Click("music");
            Assert.Equal(0, _game.Resolve<MusicPlayer>().Volume);
            Click("back");
            windows.Window<UpdateWindowController>().Fire();
            Assert.Equal("Update available", Label("title"));
            Click("update");
            Click("close");
            windows.Window<CrossPromo100doorsUX>().Fire();
            Click("image");
            // Both the update button and the promo image open a URL, giving two "open url" lines.
            Assert.Equal(2, Count("open url"));
            Assert.Equal(new[] { "Game" }, Screens());
        }
    }
}
