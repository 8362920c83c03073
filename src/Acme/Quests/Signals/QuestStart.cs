using Plugins.Extensions.Zenject.OptionalExtras.Signals;

namespace Acme.Quests.Signals
{
	/// <summary>
	/// Signal carrying a quest uid; QuestManager sets that quest's state to Start.
	/// </summary>
	public class QuestStart : Signal<string, QuestStart> { }
}
