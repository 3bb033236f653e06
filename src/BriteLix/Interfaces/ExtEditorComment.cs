/*
 * Holds an editor comment, a severity and a change ticket number, and renders them as a single
 * line.
 */
using System;
using System.Runtime.Serialization;
using System.Text;

namespace BriteLix.Interfaces
{
	[DataContract]
	public class ExtEditorComment
	{
		[DataMember]
		public string EditorComment { get; set; }

		[DataMember]
		public string Severity { get; set; }

		[DataMember]
		public string ChangeTicketNumber { get; set; }

		public override string ToString()
		{
			if (this == null) return null;

			// Blank parts are skipped, and the rest are trimmed and joined by spaces, so " fixed
			// ", "High" and null give "fixed High".
			var sb = new StringBuilder();
			if (!String.IsNullOrWhiteSpace(EditorComment))
				sb.Append(EditorComment.Trim());
			if (!String.IsNullOrWhiteSpace(Severity))
			{
				sb.Append(' ');
				sb.Append(Severity.Trim());
			}
			if (!String.IsNullOrWhiteSpace(ChangeTicketNumber))
			{
				sb.Append(' ');
				sb.Append(ChangeTicketNumber.Trim());
			}
			return sb.ToString();
		}
	}
}
