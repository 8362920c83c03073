/*
 * Signal carrying a quest uid, fired when QuestManager adds, starts or completes an entry.
 */
using Plugins.Extensions.Zenject.OptionalExtras.Signals;

namespace Acme.Quests.Signals
{
	public class QuestChange : Signal<string, QuestChange> { }
}
