/*
 * Tracks quest progress against game statistics. The constructor subscribes to the statistics
 * progress event and to the quest signals, loads saved entries, then fires Awake for every
 * database quest. Awake adds an entry with baseline values, OnProgress fires Finish for entries
 * that have met their conditions, and Done grants rewards. All handlers share the _quests list,
 * which Save writes to the data service under one key.
 */
using System.Collections.Generic;
using System.Linq;
using Acme.DataService.Interfaces;
using Acme.Merchant;
using Acme.Quests.Enums;
using Acme.Quests.Models;
using Acme.Quests.Signals;
using Acme.Statistics;
using Acme.Statistics.Enums;
using Acme.Statistics.Models;
using Acme.Statistics.Signals;
using JetBrains.Annotations;
using static Plugins.Dev.D.Helpers.D;
using static Acme.Quests.Enums.QuestState;

namespace Acme.Quests
{
	public class QuestManager
	{
		private const string QuestProgressEntry = "Quests.Progress";

		private readonly QuestsDatabase _db;
		private readonly StatisticsManager _statistic;
		private readonly StatisticsEvent _onProgress;
		private readonly QuestSignals _signals;
		private readonly IDataService _service;
		private readonly MerchantInventory _merchantInventory;

		/// <summary>
		/// Started and GetAll return this same list, not a copy, and it holds entries in every
		/// state.
		/// </summary>
		private readonly List<QuestEntry> _quests = new List<QuestEntry>();
		public List<QuestEntry> Started => _quests;

		public QuestManager(
			QuestsDatabase db,
			StatisticsManager statistic,
			StatisticsEvent onProgress,
			QuestSignals signals,
			IDataService service,
			MerchantInventory merchantInventory)
		{
			_db = db;
			_signals = signals;
			_service = service;
			_merchantInventory = merchantInventory;

			_statistic = statistic;
			_onProgress = onProgress;
			// Handlers are registered before AwakeAll so that the Awake signals it fires reach
			// Awake.
			_onProgress.Listen(OnProgress);
			_signals.Awake.Listen(Awake);
			_signals.Start.Listen(Start);
			_signals.Finish.Listen(Finish);
			_signals.Done.Listen(Done);

			// Load runs first so saved quests are already in _quests. Awake then skips them and
			// keeps their saved baselines and states.
			Load();
			AwakeAll();
		}

		/// <summary>
		/// The key and entry are not used, so every progress event rechecks all entries. Uids are
		/// gathered first and Finish is fired afterwards, so Finish listeners run outside the
		/// enumeration of _quests.
		/// </summary>
		private void OnProgress(string key, Entry entry)
		{
			Plain("OnProgress")
				.Green
				.Log();
			var uids = new List<string>();
			foreach (var quest in _quests)
			{
				if (IsComplete(quest))
				{
					uids.Add(quest.Uid);
				}
			}

			foreach (var uid in uids)
			{
				_signals.Finish.Fire(uid);
			}

			Save();
		}

		private bool IsComplete([NotNull] QuestEntry instance)
		{
			// Finished and Done quests are not checked again, so Finish fires once.
			if (instance.State == Finished || instance.State == QuestState.Done) return false;
			var quest = _db.Get(instance.Uid);
			// A saved entry whose uid is not in the database counts as complete.
			if (quest == null) return true;
			foreach (var condition in quest.Conditions)
			{
				var item = instance.Conditions
					.SingleOrDefault(f => f.Key == condition.Key);
				// An entry that lacks the condition key also counts as complete; SingleOrDefault
				// throws if the key appears twice.
				if (item == null) return true;
				var statistics = _statistic.GetEntry(condition.Key);
				// Progress is current minus baseline, e.g. current 120, baseline 100 gives 20;
				// with Value 20 the condition passes.
				// A statistic never recorded counts as 0, as in Awake.
				var value = (statistics?[condition.ValueKey] ?? 0) - item.Value;
				if (value < condition.Value) return false;
			}

			return true;
		}

		private void AwakeAll()
		{
			foreach (var quest in _db.GetAll()) _signals.Awake.Fire(quest.Uid);
		}

		private void Awake(string uid)
		{
			if (Has(uid)) return;

			var quest = _db.Get(uid);
			var instance = new QuestEntry(quest);
			for (var i = 0; i < quest.Conditions.Length; i++)
			{
				var condition = quest.Conditions[i];
				var statistics = _statistic.GetEntry(condition.Key);
				// For LastValue the baseline stays 0, so the whole current value counts. For other
				// keys the current value becomes the baseline: a value of 100 now means that
				// reaching 120 later counts as 20.
				if (condition.ValueKey != ValueKey.LastValue)
					if (statistics != null)
						instance.Conditions[i].Value = statistics[condition.ValueKey];
					else
						instance.Conditions[i].Value = 0;
				_statistic.Listen(condition.Key);
			}

			_quests.Add(instance);
			_signals.Change.Fire(uid);
			// A quest with no conditions finishes as soon as it is added.
			if (quest.Conditions.Length == 0) _signals.Finish.Fire(uid);
		}

		private void Start(string quest)
		{
			Get(quest).State = QuestState.Start;
			_signals.Change.Fire(quest);
		}

		private void Finish(string quest)
		{
			Get(quest).State = Finished;
		}

		/// <summary>
		/// Rewards are skipped if the definition is missing, but the state still becomes Done and
		/// is saved before Change fires.
		/// </summary>
		private void Done(string uid)
		{
			var instance = Get(uid);
			instance.State = QuestState.Done;
			var quest = _db.Get(uid);
			if (quest != null)
				foreach (var valuable in quest.Rewards)
					_merchantInventory.Give(valuable.Product, valuable.Amount);
			Save();
			_signals.Change.Fire(uid);
		}

		private bool Has(string uid)
		{
			return _quests.Any(f => f.Uid == uid);
		}

		private void Load()
		{
			if (_service.Has(QuestProgressEntry))
			{
				var json = _service.GetObject<QuestsJson>(QuestProgressEntry);
				foreach (var questEntry in json.Quests)
				{
					_quests.Add(new QuestEntry(questEntry));
					// Saved condition keys are registered with the statistics manager again, as
					// Awake does for new entries.
					foreach (var item in questEntry.I) _statistic.Listen(item.K);
				}
			}
		}

		private void Save()
		{
			// An empty list deletes the stored entry instead of saving an empty array.
			if (_quests.Count > 0)
				_service.SetObject(QuestProgressEntry, new QuestsJson(_quests));
			else
				_service.Delete(QuestProgressEntry);
		}

		/// <summary>
		/// Fires Finish again for every entry that is already Finished; the handler in this class
		/// only reassigns the same state.
		/// </summary>
		public void CheckFinished()
		{
			foreach (var questEntry in _quests)
			{
				if (questEntry.State == Finished)
					_signals.Finish.Fire(questEntry.Uid);
			}
		}

		/// <summary>
		/// Only the stored data is removed. _quests keeps its entries, and the next Save writes
		/// them back.
		/// </summary>
		public void Clear()
		{
			_service.Delete(QuestProgressEntry);
		}

		/// <summary>
		/// Single throws when no entry, or more than one entry, has this uid.
		/// </summary>
		public QuestEntry Get(string uid)
		{
			return _quests.Single(x => x.Uid == uid);
		}

		public List<QuestEntry> GetAll()
		{
			return _quests;
		}

		public int CountFinishedQuests()
		{
			return _quests.Count(x => x.State == Finished);
		}

		public int CountActiveQuests()
		{
			return _quests.Count(x => x.State == QuestState.Start);
		}
	}
}
