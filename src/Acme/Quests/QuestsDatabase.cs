/*
 * Editor-created asset listing the quest definitions; Get returns the one whose Uid matches, or
 * null when none does.
 */
using System.Linq;
using UnityEngine;

namespace Acme.Quests
{
	[CreateAssetMenu(menuName = "Quests/QuestsDatabase", fileName = "QuestsDatabase")]
	public class QuestsDatabase : ScriptableObject
	{
		[SerializeField]
		private Quest[] _quests;

		public Quest[] GetAll() => _quests;

		/// <summary>
		/// SingleOrDefault throws if two quests share a Uid.
		/// </summary>
		public Quest Get(string uid) => _quests.SingleOrDefault(f => f.Uid == uid);
	}
}
