/*
 * Save wrapper holding one JsonQuestEntry per QuestEntry, in list order, which QuestManager stores
 * under its progress key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acme.Quests.Enums;
using Acme.Quests.Models;

namespace Acme.Quests
{
	[Serializable]
	public class QuestsJson
	{
		public JsonQuestEntry[] Quests;

		public QuestsJson(List<QuestEntry> entries)
		{
			Quests = entries.Select(entry => new JsonQuestEntry(entry)).ToArray();
		}
	}
}
