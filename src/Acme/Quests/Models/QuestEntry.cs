/*
 * Runtime state of one quest: its identity copied from the definition, a start time, a QuestState
 * and one ConditionEntry per condition. It is built fresh from a Quest or restored from a saved
 * JsonQuestEntry, and ToJsonStruct converts it back for saving.
 */
using System;
using Acme.Quests.Enums;
using Sirenix.Utilities;
using static Acme.Quests.Enums.QuestState;

namespace Acme.Quests.Models
{
	[Serializable]
	public class QuestEntry
	{
		/// <summary>
		///     Uid
		/// </summary>
		public string Uid;

		/// <summary>
		///     Group
		/// </summary>
		public int Group;

		/// <summary>
		///     Index
		/// </summary>
		public int Index;

		/// <summary>
		///     Timestart
		/// </summary>
		public long Timestart;

		public QuestState State;

		/// <summary>
		/// 	Items
		/// </summary>
		public ConditionEntry[] Conditions;

		public QuestEntry(Quest q)
		{
			Uid = q.Uid;
			Group = q.Group;
			Index = q.Index;
			// The start time is the local clock in DateTime ticks, which are 100-nanosecond units.
			Timestart = DateTime.Now.Ticks;
			Conditions = new ConditionEntry[q.Conditions.Length];
			State = Awake;
			var i = 0;
			// Slots are filled in definition order, so Conditions[i] matches q.Conditions[i], and
			// QuestManager.Awake relies on that index.
			q.Conditions.ForEach(condition =>
				Conditions[i++] = new ConditionEntry(condition)
			);
		}

		public QuestEntry(JsonQuestEntry q)
		{
			Uid = q.U;
			Group = q.G;
			Index = q.In;
			Timestart = q.T;
			State = q.S;
			Conditions = new ConditionEntry[q.I.Length];
			var i = 0;
			q.I.ForEach(condition =>
				Conditions[i++] = new ConditionEntry(condition)
			);
		}

		public JsonQuestEntry ToJsonStruct()
		{
			return new JsonQuestEntry(this);
		}
	}
}
