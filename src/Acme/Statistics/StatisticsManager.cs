using System.Collections.Generic;
using Acme.DataService.Interfaces;
using Acme.Statistics.Models;
using Acme.Statistics.Signals;

namespace Acme.Statistics
{
	/// <summary>
	/// Keeps one entry per statistic key through the data service and reports listened keys.
	/// </summary>
	public class StatisticsManager
	{
		/// <summary>
		/// Recorded with the level number each time a level is completed.
		/// </summary>
		public const string LevelCompleted = "LevelCompleted";

		private const string Prefix = "Statistics.";

		private readonly IDataService _service;
		private readonly StatisticsEvent _onChange;
		private readonly HashSet<string> _listened = new HashSet<string>();

		public StatisticsManager(IDataService service, StatisticsEvent onChange)
		{
			_service = service;
			_onChange = onChange;
		}

		/// <summary>
		/// Null for a key never recorded.
		/// </summary>
		public Entry GetEntry(string key)
		{
			return _service.Has(Prefix + key) ? _service.GetObject<Entry>(Prefix + key) : null;
		}

		public void Listen(string key)
		{
			_listened.Add(key);
		}

		public void Record(string key, double value)
		{
			var entry = GetEntry(key) ?? new Entry();
			entry.LastValue = value;
			entry.Count++;
			_service.SetObject(Prefix + key, entry);
			if (_listened.Contains(key)) _onChange.Fire(key, entry);
		}
	}
}
