/*
 * Holds fourteen string constants whose values equal their names. Inside this class the constant
 * DateTime hides System.DateTime, so that type must be written fully qualified here.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace BriteLix.Interfaces
{
	public static class AuditFieldToSort
	{
		public const string DateTime = "DateTime";
		public const string Operation = "Operation";
		public const string ObjectName = "ObjectName";
		public const string Location = "Location";
		public const string Status = "Status";
		public const string Description = "Description";
		public const string User = "User";
		public const string UserAddress = "UserAddress";
		public const string Version = "Version";
		public const string EditorComment = "EditorComment";
		public const string Severity = "Severity";
		public const string ChangeTicketNumber = "ChangeTicketNumber";
		public const string Editor = "Editor";
		public const string Approver = "Approver";
	}
}
