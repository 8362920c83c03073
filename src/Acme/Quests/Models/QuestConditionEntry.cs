/*
 * Definition of one quest condition: the statistic key, which statistic value to read, and the
 * required amount.
 */
using System;
using Acme.Statistics.Enums;
namespace Acme.Quests.Models
{
	[Serializable]
	public class QuestConditionEntry
	{
		public string Key;

		public ValueKey ValueKey;

		public double Value;
	}
}
