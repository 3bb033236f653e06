/*
 * Serializable pair of a group ID and its display name.
 */
using System.Runtime.Serialization;

namespace BriteLix.Interfaces
{
	[DataContract]
	public class AzureADGroup
	{
		[DataMember]
		public string ID { get; set; }

		[DataMember]
		public string DisplayName { get; set; }
	}
}
