/*
 * Serializable tag record with an ID, a display name and an IsSystem flag.
 */
using System.Runtime.Serialization;

namespace BriteLix.Interfaces
{
	[DataContract]
	public class IntuneTag
	{
		[DataMember]
		public string ID { get; set; }

		[DataMember]
		public string DisplayName { get; set; }

		[DataMember]
		public bool IsSystem { get; set; }
	}
}
