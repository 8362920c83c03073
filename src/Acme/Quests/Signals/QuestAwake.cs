/*
 * Signal carrying a quest uid; QuestManager.Awake creates that quest's entry.
 */
using Plugins.Extensions.Zenject.OptionalExtras.Signals;

namespace Acme.Quests.Signals
{
	public class QuestAwake : Signal<string, QuestAwake> { }
}
