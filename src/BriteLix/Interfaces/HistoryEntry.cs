/*
 * Serializable record of one version in an object's history: its version numbers, author, change
 * date as a string, editor comment parts, product version and an optional CMGPIOperationType.
 */
using System.Runtime.Serialization;

namespace BriteLix.Interfaces
{
	[DataContract]
	public class HistoryEntry
	{
		[DataMember]
		public string ID { get; set; }

		[DataMember]
		public int VersionMajor { get; set; }

		[DataMember]
		public int VersionMinor { get; set; }

		[DataMember]
		public string Author { get; set; }

		[DataMember]
		public string ChangeDate { get; set; }

		[DataMember]
		public string EditorComment { get; set; }

		[DataMember]
		public string Severity { get; set; }

		[DataMember]
		public string ChangeTicketNumber { get; set; }

		[DataMember]
		public string ProductVersion { get; set; }

		[DataMember]
		public CMGPIOperationType? InitialOperationType { get; set; }

		/// <summary>
		/// Built on each read, so 3 and 12 give "3.12". It has no DataMember, so it is not
		/// serialized.
		/// </summary>
		public string Version
		{
			get { return string.Format("{0}.{1}", VersionMajor, VersionMinor); }
		}

		public ExtEditorComment ExtEditorComment
		{
			// The getter returns a new copy each time, so editing that copy changes nothing until
			// it is assigned back. Assigning null clears all three fields.
			get
			{
				return new ExtEditorComment() {EditorComment = EditorComment, Severity = Severity, ChangeTicketNumber = ChangeTicketNumber};
			}
			set
			{
				if (value == null)
				{
					EditorComment = null;
					Severity = null;
					ChangeTicketNumber = null;
				}
				else
				{
					EditorComment = value.EditorComment;
					Severity = value.Severity;
					ChangeTicketNumber = value.ChangeTicketNumber;
				}
			}
		}
	}
}
