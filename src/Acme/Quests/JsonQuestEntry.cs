/*
 * Flat serializable copy of a QuestEntry, used when quest progress is saved, with one ItemEntry
 * per condition.
 */
using System;
using Acme.Quests.Enums;
using Acme.Quests.Models;

namespace Acme.Quests
{
	[Serializable]
	public struct JsonQuestEntry
	{
		/// <summary>
		///     Uid
		/// </summary>
		public string U;

		/// <summary>
		///     Group
		/// </summary>
		public int G;

		/// <summary>
		///     Timestart
		/// </summary>
		public long T;

		public int In;
		
		/// <summary>
		///     Items
		/// </summary>
		public ItemEntry[] I;

		public QuestState S;

		/// <summary>
		/// Copies every field. ItemEntries keep the order of entry.Conditions, so QuestEntry's JSON
		/// constructor rebuilds the conditions in the same sequence.
		/// </summary>
		public JsonQuestEntry(QuestEntry entry)
		{
			U = entry.Uid;
			G = entry.Group;
			In = entry.Index;
			T = entry.Timestart;
			S = entry.State;
			I = new ItemEntry[entry.Conditions.Length];
			var i = 0;
			foreach (var condition in entry.Conditions)
			{
				I[i++] = new ItemEntry(condition);
			}
		}
	}
}
