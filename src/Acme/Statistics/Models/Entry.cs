/*
 * One statistic's record, stored as JSON; indexing it with any key but LastValue gives Count.
 */
using System;
using Acme.Statistics.Enums;

namespace Acme.Statistics.Models
{
	[Serializable]
	public class Entry
	{
		public double LastValue;
		public double Count;

		public double this[ValueKey key] => key == ValueKey.LastValue ? LastValue : Count;
	}
}
