/*
 * Serializable extra data for an Intune entity: platform, type, entity type, description, tags and
 * assignments. Two static sets group IntuneEntityType values so callers can test membership, as in
 * Scripts.Contains(EntityType).
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace BriteLix.Interfaces
{
	[DataContract]
	public class IntuneSupplementary
	{
		[DataMember]
		public string Platform { get; set; }

		[DataMember]
		public string Type { get; set; }

		[DataMember]
		public IntuneEntityType EntityType { get; set; }

		[DataMember]
		public string Assigned { get; set; }

		[DataMember]
		public string Description { get; set; }

		[DataMember]
		public string[] Tags { get; set; }

		[DataMember]
		public AssignmentsContainer AssignmentsData { get; set; }

		/// <summary>
		/// Static members are not part of the data contract, and the two sets share no values.
		/// </summary>
		public static readonly HashSet<IntuneEntityType> Profiles = new HashSet<IntuneEntityType>()
		{
			IntuneEntityType.AdministrativeTemplate,
			IntuneEntityType.SettingsCatalog,
			IntuneEntityType.Template,
		};

		public static readonly HashSet<IntuneEntityType> Scripts = new HashSet<IntuneEntityType>()
		{
			IntuneEntityType.ScriptPowershell,
			IntuneEntityType.ScriptShell,
			IntuneEntityType.ScriptCustomAttribute,
		};
	}
}
