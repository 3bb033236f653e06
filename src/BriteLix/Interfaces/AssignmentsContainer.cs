/*
 * Carries Included and Excluded counts alongside the Assignment array; nothing here keeps the
 * counts in step with the array.
 */
using System.Runtime.Serialization;

namespace BriteLix.Interfaces
{
	[DataContract]
	public class AssignmentsContainer
	{
		[DataMember]
		public int Included { get; set; }

		[DataMember]
		public int Excluded { get; set; }

		[DataMember]
		public Assignment[] Assignments { get; set; }
	}
}
