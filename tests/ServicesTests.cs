/*
 * Tests level progress, paywalls, level awards and localization, all resolved from a container
 * whose data service is the prefs-backed one. Container and Levels build new objects on every
 * call, so a value read from a fresh controller must come from saved data.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Acme.DataService;
using Acme.DataService.Interfaces;
using Acme.Localization.Controllers;
using Acme.Merchant;
using Acme.Statistics;
using Obneria.Gameplay.Levels;
using Plugins.Extensions.Zenject.Source.Main;
using UnityEngine;
using Xunit;

namespace Tests
{
    public partial class ServicesTests : Scene
    {
        private static DiContainer Container()
        {
            var container = new DiContainer();
            // The prefs-backed data service is what lets a second container read what the first
            // one saved.
            container.Bind<IDataService, PrefsDataService>();
            container.BindInstance(Resources.Load<LevelsMap>("LevelsMap"));
            return container;
        }

        /// <summary>
        /// A new container on each call is how these tests check that progress survives a reload.
        /// </summary>
        private static LevelsController Levels() => Container().Resolve<LevelsController>();

        /// <summary>Seconds left of a paid paywall's wait, as the map reckons them.</summary>
        private static long TimeLeft(LevelsController levels, int level)
            => levels.GetPaywallSettings(level).TimeForReady * 60 - (DateTime.Now.Ticks - levels.GetStartTimePaywall(level)) / TimeSpan.TicksPerSecond;

        [Fact]
        public void Levels_open_one_after_another_across_the_maps_stairs_and_stay_saved()
        {
            var container = Container();
            var levels = container.Resolve<LevelsController>();
            Assert.Equal(LevelStates.ReadyToPlay, levels.GetLevelState(0));
            Assert.Equal(LevelStates.Close, levels.GetLevelState(1));

            // Completing levels 0 through 9 in order leaves level 10 ready to play and makes it
            // the current level.
            for (var i = 0; i < 10; i++) levels.NextLevel(i);
            Assert.Equal(LevelStates.ReadyToPlay, levels.GetLevelState(10));
            Assert.Equal(10, levels.GetCurrentLevel());
            levels.NextLevel(10);
            levels.NextLevel(11);

            // A fresh controller reads the saved state, so the checks below cover persistence.
            levels = Levels();
            Assert.Equal(LevelStates.Completed, levels.GetLevelState(11));
            Assert.Equal(12, levels.GetCurrentLevel());
            // By these asserts the shown number equals the index at 9 but is one less at 11.
            Assert.Equal(9, levels.GetLevelNumber(9));
            Assert.Equal(10, levels.GetLevelNumber(11));
            Assert.Equal(11, container.Resolve<StatisticsManager>().GetEntry(StatisticsManager.LevelCompleted).LastValue);
        }

        [Fact]
        public void A_paid_paywall_counts_down_and_videos_bring_it_nearer_down_to_nothing()
        {
            var levels = Levels();
            Assert.True(levels.IsLevelPaywall(8));
            Assert.False(levels.IsLevelPaywall(7));
            Assert.Equal(30, levels.GetPaywallSettings(8).PriceInSilver.Amount);
            Assert.Equal(PaywallStates.Close, levels.GetPaywallState(8));

            levels.SetPaywallState(8, PaywallStates.Paid);
            Assert.Equal(PaywallStates.Paid, Levels().GetPaywallState(8));
            // Right after payment, TimeLeft gives the 30-minute wait as 30 * 60 = 1800 seconds,
            // because almost no time has passed since the start time.
            Assert.Equal(30 * 60, TimeLeft(levels, 8));
            levels.AddMinusTime(8);
            // Each AddMinusTime takes 10 minutes off: 1800 - 600 = 1200, and three calls reach
            // exactly 0.
            Assert.Equal(20 * 60, TimeLeft(levels, 8));
            levels.AddMinusTime(8);
            levels.AddMinusTime(8);
            Assert.Equal(0, TimeLeft(levels, 8));

            levels.SetPaywallState(8, PaywallStates.Ready);
            Assert.Equal(PaywallStates.Ready, levels.GetPaywallState(8));
        }

        [Fact]
        public void The_last_level_opens_nothing_and_a_replay_keeps_the_progress()
        {
            var levels = Levels();
            for (var i = 0; i < 20; i++) levels.NextLevel(i);
            Assert.Equal(LevelStates.Completed, levels.GetLevelState(19));
            // After the last level, index 19, is completed, index 20 stays closed.
            Assert.Equal(LevelStates.Close, levels.GetLevelState(20));
            Assert.Equal(18, levels.GetLevelNumber(19));

            levels.NextLevel(3);
            // Replaying level 3 leaves the next level completed rather than reopening it.
            Assert.Equal(LevelStates.Completed, levels.GetLevelState(4));
        }

        [Fact]
        public void A_level_gives_its_award_on_its_first_completion_only()
        {
            var container = Container();
            var levels = container.Resolve<LevelsController>();
            levels.NextLevel(0);
            levels.NextLevel(1);
            levels.NextLevel(0);
            // Replaying level 0 adds no silver, so the 10 comes only from the first completions of
            // levels 0 and 1.
            Assert.Equal(10, container.Resolve<MerchantController>().Count("silver_tooths"));
        }

        [Fact]
        public void Every_text_the_code_asks_for_is_there_and_a_missing_one_gives_its_key()
        {
            var localization = Container().Resolve<LocalizationManager>();
            // The regex matches literal Get("Section", "Name") and GetByKey("key") calls in the
            // source. Group 3 holds a GetByKey key; otherwise the two Get arguments are joined
            // with a dot.
            var keys = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "../../../../src"), "*.cs", SearchOption.AllDirectories)
                .SelectMany(f => Regex.Matches(File.ReadAllText(f), @"Get\(""(\w+)"",\s*""(\w+)""\)|GetByKey\(""([\w.]+)""\)"))
                .Select(m => m.Groups[3].Success ? m.Groups[3].Value : m.Groups[1].Value + "." + m.Groups[2].Value)
                .Concat(from room in new[] { 1, 2, 3 } from tip in new[] { 1, 2, 3 } select $"Hint.Room{room}_{tip}")
                .Distinct().ToList();

            // The nine Hint.RoomN_M keys are added by hand because the scan sees only literal
            // arguments. Requiring at least 31 keys catches a scan that found too little.
            Assert.True(keys.Count >= 31);
            // GetByKey returns the key itself when a text is missing, so no collected key may come
            // back unchanged.
            Assert.All(keys, key => Assert.NotEqual(key, localization.GetByKey(key)));
            Assert.Equal("Play", localization.Get("Menu", "Play"));
            // A missing entry falls back to Section.Name, here Hint.Nowhere_1.
            Assert.Equal("Hint.Nowhere_1", localization.Get("Hint", "Nowhere_1"));
        }
    }
}
