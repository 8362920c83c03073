/*
 * Signal carrying a quest uid; QuestManager marks the quest Done and grants its rewards.
 */
using Plugins.Extensions.Zenject.OptionalExtras.Signals;

namespace Acme.Quests.Signals
{
	public class QuestDone : Signal<string, QuestDone> { }
}
