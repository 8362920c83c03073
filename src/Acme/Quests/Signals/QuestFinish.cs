/*
 * Signal carrying a quest uid; QuestManager sets that quest's state to Finished.
 */
using Plugins.Extensions.Zenject.OptionalExtras.Signals;

namespace Acme.Quests.Signals
{
	public class QuestFinish : Signal<string, QuestFinish> { }
}
