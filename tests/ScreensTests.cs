using System.Linq;
using Acme.Merchant;
using Android;
using Obneria.Gameplay;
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
        private readonly DiContainer _game;

        public ScreensTests() => _game = DemoScene.Start();

        private static void Click(string name)
        {
            var target = DemoScene.Find(name);
            Assert.True(target != null, name + " cannot be clicked");
            Host.Click(target);
        }

        private static string Label(string name)
            => Host.AllObjects().Last(g => g.activeInHierarchy && g.name == name && g.GetComponent<UILabel>() != null).GetComponent<UILabel>().text;

        private static string[] Screens()
            => Host.AllObjects().Where(g => g.activeInHierarchy && g.GetComponent<Extra.Acme.Gui.Interfaces.Prefab>() != null).Select(g => g.name).ToArray();

        private static bool Logged(string text) => Host.Logs.Any(l => l.Contains(text));

        private int Teeth => _game.Resolve<MerchantInventory>().Count("silver_tooths");

        private void CompleteRoom()
        {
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
            Assert.Contains(("GAME.level.start", "{\"Level_number\":\"001\"}"), AnalyticsService.Events);
            Assert.Single(LocalNotifications.Scheduled);
            Assert.Equal("Room1(Clone)", _game.Resolve<RoomController>().CurrentRoom.name);
        }
    }
}
