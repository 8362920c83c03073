/*
 * Bundles the five quest signals, each carrying a quest uid, into one dependency. QuestManager
 * listens to Awake, Start, Finish and Done, and it fires Change itself.
 */
namespace Acme.Quests.Signals
{
	public class QuestSignals
	{
		public readonly QuestAwake Awake;
		public readonly QuestStart Start;
		public readonly QuestFinish Finish;
		public readonly QuestDone Done;
		public readonly QuestChange Change;

		public QuestSignals(
			QuestAwake awake,
			QuestStart start,
			QuestFinish finish,
			QuestDone done,
			QuestChange change
			)
		{
			Awake = awake;
			Start = start;
			Finish = finish;
			Done = done;
			Change = change;
		}
	}
}
