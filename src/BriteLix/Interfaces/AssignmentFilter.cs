/*
 * Serializable filter record with an ID, a display name and an IntunePlatformType.
 */
using System.Runtime.Serialization;

namespace BriteLix.Interfaces
{
	[DataContract]
	public class AssignmentFilter
	{
		[DataMember]
		public string ID { get; set; }

		[DataMember]
		public string DisplayName { get; set; }

		[DataMember]
		public IntunePlatformType PlatformType { get; set; }
	}
}
