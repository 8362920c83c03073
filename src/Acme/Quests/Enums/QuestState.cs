namespace Acme.Quests.Enums
{
	/// <summary>
	/// Lifecycle of a quest: woken, started, conditions met, reward taken.
	/// </summary>
	public enum QuestState
	{
		Awake,
		Start,
		Finished,
		Done
	}
}
