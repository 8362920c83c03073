/*
 * Mutable key and value record for one quest condition, built from a definition or from a saved
 * ItemEntry.
 */
using System;

namespace Acme.Quests.Models
{
	[Serializable]
	public class ConditionEntry
	{
		public string Key;
		public double Value;

		/// <summary>
		/// Value stays 0 unless QuestManager.Awake later sets a baseline.
		/// </summary>
		public ConditionEntry(QuestConditionEntry entry)
		{
			Key = entry.Key;
		}
		public ConditionEntry(ItemEntry entry)
		{
			Key = entry.K;
			Value = entry.V;
		}
	}
}
