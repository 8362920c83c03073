/*
 * Drives QuestManager through a Zenject-style DiContainer that binds PrefsDataService as the data
 * service. Start binds a quest database, either one built with the Database and Quest helpers or
 * the "QuestsDatabase" resource, and resolves the manager. CompleteLevel records LevelCompleted
 * statistics through the same container, and those records move quest conditions on. Restart, and
 * the hand-built container in the database-change test, resolve a second manager. Anything that
 * carries over there comes from what the data service stored.
 */
using System;
using System.Collections.Generic;
using Acme.DataService;
using Acme.DataService.Interfaces;
using Acme.Merchant;
using Acme.Quests;
using Acme.Quests.Enums;
using Acme.Quests.Models;
using Acme.Quests.Signals;
using Acme.Statistics;
using Acme.Statistics.Enums;
using Plugins.Extensions.Zenject.Source.Main;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class QuestTests : Scene
    {
        /// <summary>
        /// The container is created per test instance, so every test gets its own bindings.
        /// </summary>
        private readonly DiContainer _container = new DiContainer();

        public QuestTests() => _container.Bind<IDataService, PrefsDataService>();

        private QuestManager Start(QuestsDatabase db = null)
        {
            // Without a database argument, the "QuestsDatabase" resource is loaded and bound.
            _container.BindInstance(db ?? Resources.Load<QuestsDatabase>("QuestsDatabase"));
            return _container.Resolve<QuestManager>();
        }

        private DiContainer Restart()
        {
            var next = new DiContainer();
            next.Bind<IDataService, PrefsDataService>();
            // Only the database instance is reused in the new container. Every other service is
            // resolved anew.
            next.BindInstance(_container.Resolve<QuestsDatabase>());
            return next;
        }

        private void CompleteLevel(int number) => _container.Resolve<StatisticsManager>().Record(StatisticsManager.LevelCompleted, number);

        /// <summary>
        /// Every quest built here rewards 7 silver_tooths.
        /// </summary>
        private static Quest Quest(string uid, params QuestConditionEntry[] conditions) => new Quest
        {
            Uid = uid, Rewards = new[] { new Valuable { Product = new Product { Id = "silver_tooths" }, Amount = 7 } }, Conditions = conditions,
        };

        private static QuestsDatabase Database(params Quest[] quests)
        {
            var db = ScriptableObject.CreateInstance<QuestsDatabase>();
            // Host.Set writes the private _quests field directly, since the database exposes no
            // setter here.
            Host.Set(db, "_quests", quests);
            return db;
        }

        [Fact]
        public void Wakes_every_quest_with_baselines_and_finishes_one_without_conditions()
        {
            // Levels 4 and 5 are recorded before the manager starts. Conditions then take their
            // baseline from what has been recorded so far.
            CompleteLevel(4);
            CompleteLevel(5);
            var quests = Start(Database(
                Quest("last", new QuestConditionEntry { Key = StatisticsManager.LevelCompleted, ValueKey = ValueKey.LastValue, Value = 3 }),
                Quest("gain", new QuestConditionEntry { Key = StatisticsManager.LevelCompleted, ValueKey = ValueKey.Count, Value = 1 }),
                Quest("free"),
                Quest("other", new QuestConditionEntry { Key = "Other", ValueKey = ValueKey.Count, Value = 1 })));

            // The LastValue condition starts from 0. The Count condition starts from 2, the two
            // records made above, so one more record meets its target of 1.
            Assert.Equal(0, quests.Get("last").Conditions[0].Value);
            Assert.Equal(2, quests.Get("gain").Conditions[0].Value);
            // A quest with no conditions is finished as soon as it wakes.
            Assert.Equal(QuestState.Finished, quests.Get("free").State);
            Assert.Equal(QuestState.Awake, quests.Get("gain").State);

            CompleteLevel(6); // "Other" was never recorded: it counts as 0
            Assert.Equal(QuestState.Finished, quests.Get("gain").State);
            Assert.Equal(QuestState.Awake, quests.Get("other").State);
        }

        [Fact]
        public void Completed_levels_finish_quests_and_the_prize_goes_to_the_inventory()
        {
            var quests = Start();
            var finished = new List<string>();
            _container.Resolve<QuestFinish>().Listen(finished.Add);

            CompleteLevel(1);
            CompleteLevel(2);
            // After levels 1 and 2 only play_2 has finished.
            Assert.Equal(new[] { "play_2" }, finished);
            CompleteLevel(3);
            Assert.Contains("levels_3", finished);
            // levels_3 finishes on the third level, making two finished quests.
            Assert.Equal(2, quests.CountFinishedQuests());

            var signals = _container.Resolve<QuestSignals>();
            signals.Start.Fire("play_5");
            // Starting play_5 makes it the one active quest.
            Assert.Equal(1, quests.CountActiveQuests());
            signals.Done.Fire("levels_3");
            Assert.Equal(QuestState.Done, quests.Get("levels_3").State);
            // Marking levels_3 done pays its prize into the merchant inventory, leaving 10
            // silver_tooths there.
            Assert.Equal(10, _container.Resolve<MerchantInventory>().Count("silver_tooths"));
        }

        [Fact]
        public void Progress_survives_a_restart_and_Clear_deletes_it()
        {
            var quests = Start();
            CompleteLevel(1);
            CompleteLevel(2);
            _container.Resolve<QuestSignals>().Start.Fire("play_5");
            CompleteLevel(3);

            var again = Restart().Resolve<QuestManager>();
            Assert.Equal(QuestState.Finished, again.Get("play_2").State);
            // The restarted manager sees play_5 as started with its condition back at 0. Progress
            // made before Start fired is not counted toward it.
            Assert.Equal(QuestState.Start, again.Get("play_5").State);
            Assert.Equal(0, again.Get("play_5").Conditions[0].Value);

            quests.Clear();
            // Clear removes the "Quests.Progress" entry from the data service.
            Assert.False(_container.Resolve<IDataService>().Has("Quests.Progress"));
        }

        [Fact]
        public void Quests_gone_from_the_database_or_missing_a_condition_count_as_complete_but_done_ones_do_not()
        {
            var quests = Start(Database(
                Quest("old", new QuestConditionEntry { Key = StatisticsManager.LevelCompleted, ValueKey = ValueKey.Count, Value = 50 }),
                Quest("gone", new QuestConditionEntry { Key = StatisticsManager.LevelCompleted, ValueKey = ValueKey.Count, Value = 50 }),
                Quest("done", new QuestConditionEntry { Key = StatisticsManager.LevelCompleted, ValueKey = ValueKey.Count, Value = 0 })));
            // The "done" quest's target is 0, so it can be marked done at once.
            _container.Resolve<QuestSignals>().Done.Fire("done");

            // The new database drops "gone" and moves the condition of "old" to the "Other" key.
            var db = Database(
                Quest("old", new QuestConditionEntry { Key = "Other", ValueKey = ValueKey.Count, Value = 50 }),
                Quest("done", new QuestConditionEntry { Key = StatisticsManager.LevelCompleted, ValueKey = ValueKey.Count, Value = 0 }));
            var next = new DiContainer();
            next.Bind<IDataService, PrefsDataService>();
            next.BindInstance(db);
            var again = next.Resolve<QuestManager>();
            next.Resolve<StatisticsManager>().Record(StatisticsManager.LevelCompleted, 1);

            // A quest no longer in the database counts as finished.
            Assert.Equal(QuestState.Finished, again.Get("gone").State);
            // A quest whose stored condition no longer matches also counts as finished. "done"
            // keeps its Done state.
            Assert.Equal(QuestState.Finished, again.Get("old").State);
            Assert.Equal(QuestState.Done, again.Get("done").State);
        }

        [Fact]
        public void A_signal_for_a_quest_that_never_woke_fails()
        {
            Start();
            // Signals naming a quest the manager never woke throw InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => _container.Resolve<QuestSignals>().Start.Fire("nobody"));
            Assert.Throws<InvalidOperationException>(() => _container.Resolve<QuestSignals>().Done.Fire("nobody"));
        }
    }
}
