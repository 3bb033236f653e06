/*
 * Wraps an array of history entries together with an IsFinished flag.
 */
using System.Runtime.Serialization;

namespace BriteLix.Interfaces
{
	[DataContract]
	public class HistoryEntries
	{
		[DataMember]
		public bool IsFinished { get; set; }

		[DataMember]
		public HistoryEntry[] Entries { get; set; }
	}
}
