namespace Acme.Statistics.Enums
{
	/// <summary>
	/// What a statistic keeps: the last value recorded and how many times one was recorded.
	/// </summary>
	public enum ValueKey
	{
		LastValue,
		Count
	}
}
