/*
 * Holds a quest uid and a condition array of the requested length; every slot of the array starts
 * as null.
 */
using System;

namespace Acme.Quests.Models
{
	[Serializable]
	public class QuestProgress
	{
		/// <summary>
		///     Uid
		/// </summary>
		public string Uid;

		/// <summary>
		///     Conditions
		/// </summary>
		public ConditionEntry[] Conditions;

		public QuestProgress(string uid, int itemLength)
		{
			Uid = uid;
			Conditions = new ConditionEntry[itemLength];
		}
	}
}
