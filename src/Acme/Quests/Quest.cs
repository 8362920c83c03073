using System;
using Acme.Merchant;
using Acme.Quests.Models;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Serialization;

namespace Acme.Quests
{
	/// <summary>
	/// Design data for a quest in the database.
	/// </summary>
	[Serializable]
	public class Quest
	{
		/// <summary>
		///     Uid
		/// </summary>
		[FormerlySerializedAs("Name")]
		public string Uid;

		/// <summary>
		///     Group
		/// </summary>
		[FormerlySerializedAs("Group")]
		public int Group;

		/// <summary>
		///     Index
		/// </summary>
		[FormerlySerializedAs("Index")]
		public int Index;

		/// <summary>
		///     Rewards
		/// </summary>
		public Valuable[] Rewards;

		/// <summary>
		///     Conditions
		/// </summary>
		public QuestConditionEntry[] Conditions;
	}
}
