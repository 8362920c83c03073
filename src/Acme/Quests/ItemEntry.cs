/*
 * Serializable pair holding one condition's key and stored value, copied from a ConditionEntry for
 * saving.
 */
using System;
using Acme.Quests.Models;

namespace Acme.Quests
{
	[Serializable]
	public struct ItemEntry
	{
		/// <summary>
		///     Key
		/// </summary>
		public string K;

		public double V;

		public ItemEntry(ConditionEntry entry)
		{
			K = entry.Key;
			V = entry.Value;
		}
	}
}
