/*
 * Serializable description of a tracked object: a GPO, site, domain, organizational unit, Intune
 * profile or administrative container. It carries the object's identity, state, status,
 * delegations, comments, links and any operation in progress. UpdateApplicablePermissions fills
 * ApplicablePermissions from ObjectType, so it has to run after ObjectType is set and again
 * whenever ObjectType changes. Domain and ExtEditorComment are rebuilt from the stored strings on
 * every read.
 */
using System;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using BriteLix.Tools;

namespace BriteLix.Interfaces
{
	[DataContract]
	public class RegisteredObject
	{
		/// <summary>
		/// Also used by ComparisonResult.ObjectType; members are numbered from zero in declaration
		/// order.
		/// </summary>
		public enum AvailableTypes
		{
			GPO = 0,
			Site,
			Domain,
			OrganizationalUnit,
			IntuneProfile,
			AdministrativeContainer,
		}

		/// <summary>
		/// Stored as a byte, with Controlled as zero.
		/// </summary>
		public enum State : byte
		{
			Controlled = 0,
			Uncontrolled,
		}

		[DataMember]
		public Guid ID { get; set; }

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public string ForestRootFQDN { get; set; }

		[DataMember]
		public string DomainFQDN { get; set; }

		public DomainName Domain
		{
			// Parses DomainFQDN on every access, and has no DataMember, so it is not serialized.
			get { return DomainName.CreateFromFullyQualifiedDomainName(DomainFQDN); }
		}

		[DataMember]
		public string DistinguishedName { get; set; }

		[DataMember]
		public string CanonicalName { get; set; }

		[DataMember]
		public State ObjectState { get; set; }

		[DataMember]
		public AvailableTypes ObjectType { get; set; }

		/// <summary>
		/// TypesContainer holds three members; AdministrativeContainer appears in none of these
		/// three arrays.
		/// </summary>
		public static readonly AvailableTypes[] TypesGPO = new AvailableTypes[]
		{
			AvailableTypes.GPO,
		};
		public static readonly AvailableTypes[] TypesContainer = new AvailableTypes[]
		{
			AvailableTypes.Site,
			AvailableTypes.Domain,
			AvailableTypes.OrganizationalUnit,
		};

		public static readonly AvailableTypes[] TypesIntuneProfile = new AvailableTypes[]
		{
			AvailableTypes.IntuneProfile,
		};

		[DataMember]
		public string Version { get; set; }

		[DataMember]
		public string Created { get; set; }

		[DataMember]
		public string LastUpdated { get; set; }

		public void UpdateApplicablePermissions()
		{
			// Intune profiles and administrative containers get
			// StandartPermissions.EmptyPermissions. Any value outside the enum throws
			// NotImplementedException and leaves ApplicablePermissions unchanged.
			switch (ObjectType)
			{
				case AvailableTypes.GPO:
					{
						ApplicablePermissions = StandartPermissions.GPO;
					}
					break;

				case AvailableTypes.Site:
					{
						ApplicablePermissions = StandartPermissions.Site;
					}
					break;

				case AvailableTypes.OrganizationalUnit:
					{
						ApplicablePermissions = StandartPermissions.OU;
					}
					break;

				case AvailableTypes.Domain:
					{
						ApplicablePermissions = StandartPermissions.Domain;
					}
					break;

				case AvailableTypes.IntuneProfile:
				case AvailableTypes.AdministrativeContainer:
					{
						ApplicablePermissions = StandartPermissions.EmptyPermissions;
					}
					break;

				default:
					throw new NotImplementedException();
			}
		}

		[DataMember]
		public OperationResult LastOperationResult { get; set; }

		// Permissions
		[DataMember]
		public UserRole[] Delegations { get; set; }

		[DataMember]
		public Status ObjectStatus { get; set; }

		/// <summary>
		/// These two flags have no DataMember, so they are not serialized and read as false after
		/// deserialization.
		/// </summary>
		public bool EditableByCurrentUser { get; set; }
		public bool ApprovableByCurrentUser { get; set; }

		[DataMember]
		public string SystemComment { get; set; }

		[DataMember]
		public string EditorComment { get; set; }

		[DataMember]
		public string Severity { get; set; }

		[DataMember]
		public string ChangeTicketNumber { get; set; }

		public ExtEditorComment ExtEditorComment
		{
			// Returns a fresh copy, and unlike HistoryEntry there is no setter, so changes go
			// through the three string properties.
			get { return new ExtEditorComment() {EditorComment = EditorComment, Severity = Severity, ChangeTicketNumber = ChangeTicketNumber}; }
		}


		[DataMember]
		public string[] Links { get; set; }

		[DataMember]
		public bool? BlockGPOInheritance { get; set; }

		// Collections
		[DataMember]
		public CMGPIOperationType[] ApplicableActions { get; set; }

		[DataMember]
		public GPOPermissions[] ApplicablePermissions { get; set; }

		[DataMember]
		public string CurrentEditor { get; set; }

		[DataMember]
		public string CurrentApprover { get; set; }

		[DataMember]
		public DeploymentPlan Plan { get; set; }

		[DataMember]
		public OperationDescription OperationInProgress { get; set; }

		[DataMember]
		public IntuneSupplementary IntuneSupplementaryData { get; set; }

		[DataMember]
		public WMIFilter WMIFilter { get; set; }

		[DataMember]
		public string AdministrativeContainerDistinguishedName { get; set; }

		public override string ToString()
		{
			return string.Format("id: {0} dn: {1}", ID, DistinguishedName);
		}
	}
}
