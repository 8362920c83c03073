using Acme.Statistics.Models;
using Plugins.Extensions.Zenject.OptionalExtras.Signals;

namespace Acme.Statistics.Signals
{
	/// <summary>
	/// Carries the key and entry of a listened statistic that was just recorded.
	/// </summary>
	public class StatisticsEvent : Signal<string, Entry, StatisticsEvent> { }
}
