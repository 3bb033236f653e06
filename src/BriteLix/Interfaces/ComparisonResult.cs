/*
 * Serializable shapes for comparing an object's last and current versions. ComparisonResult holds
 * identity, version numbers and summary counts. ComparisonElement groups the settings at one path
 * into added, deleted and edited lists, and ComparedSetting pairs a setting name with its values.
 */
using System;
using System.Runtime.Serialization;

namespace BriteLix.Interfaces
{
	[DataContract]
	public class ComparedSetting
	{
		[DataMember]
		public string Name { get; set; }

		/// <summary>
		/// Values is typed as object[], so the element types are not fixed by this contract.
		/// </summary>
		[DataMember]
		public object[] Values { get; set; }
	}

	[DataContract]
	public class ComparisonElement
	{
		[DataMember]
		public string Path { get; set; }

		[DataMember]
		public string Scope { get; set; }

		[DataMember]
		public string GPsPath { get; set; }

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public ComparedSetting[] SettingsAdd { get; set; }

		[DataMember]
		public ComparedSetting[] SettingsDel { get; set; }

		[DataMember]
		public ComparedSetting[] SettingsEdit { get; set; }
	}

	[DataContract]
	public class ComparisonResult
	{
		[DataMember]
		public string Action { get; set; }
		
		[DataMember]
		public string ResultIcon { get; set; }
		
		[DataMember]
		public string From { get; set; }

		[DataMember]
		public string Comment { get; set; }

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public string DistinguishedName { get; set; }

		[DataMember]
		public RegisteredObject.AvailableTypes ObjectType { get; set; }

		[DataMember]
		public Status ObjectStatus { get; set; }

		[DataMember]
		public string FrontendBaseURI { get; set; }

		[DataMember]
		public string ObjectTypeForURI { get; set; }

		/// <summary>
		/// Version parts and their modified times come in Last and Current pairs; the times are
		/// plain strings with no format enforced here.
		/// </summary>
		[DataMember]
		public int LastVersionMajor { get; set; }

		[DataMember]
		public int LastVersionMinor { get; set; }

		[DataMember]
		public string LastVersionModified { get; set; }

		[DataMember]
		public int CurrentVersionMajor { get; set; }

		[DataMember]
		public int CurrentVersionMinor { get; set; }

		[DataMember]
		public string CurrentVersionModified { get; set; }

		[DataMember]
		public string OverrideLeftColumnName { get; set; }

		[DataMember]
		public string OverrideRightColumnName { get; set; }

		/// <summary>
		/// Added, Removed and Changed are independent integers; nothing here ties them to the
		/// lengths of the ComparisonElements arrays.
		/// </summary>
		[DataMember]
		public int Added { get; set; }

		[DataMember]
		public int Removed { get; set; }

		[DataMember]
		public int Changed { get; set; }

		[DataMember]
		public ComparisonElement[] ComparisonElements { get; set; }

		[DataMember]
		public string LastUpdated { get; set; }

		/// <summary>
		/// CheckOutOverdueDays and IsOverdue are set separately; this class derives neither from
		/// the other.
		/// </summary>
		[DataMember]
		public int CheckOutOverdueDays { get; set; }

		[DataMember]
		public bool IsOverdue { get; set; }

		[DataMember]
		public string Severity { get; set; }

		[DataMember]
		public string ChangeTicketNumber { get; set; }
	}
}
