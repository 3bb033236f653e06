using System.Runtime.Serialization;

namespace BriteLix.Interfaces
{
	/// <summary>
	/// One audit event; its data members are named as AuditFieldToSort names the fields.
	/// </summary>
	[DataContract]
	public class OperationStatus
	{
		/// <summary>
		/// The members are named like the AuditFieldToSort names, and a rename changes the JSON
		/// member name too.
		/// </summary>
		[DataMember]
		public string DateTime { get; set; }

		[DataMember]
		public CMGPIOperationType Operation { get; set; }

		[DataMember]
		public string ObjectName { get; set; }

		[DataMember]
		public string Location { get; set; }

		[DataMember]
		public PossibleOperationStates Status { get; set; }

		[DataMember]
		public string Description { get; set; }

		[DataMember]
		public string User { get; set; }

		[DataMember]
		public string UserAddress { get; set; }

		[DataMember]
		public string Version { get; set; }

		[DataMember]
		public string EditorComment { get; set; }

		[DataMember]
		public string Severity { get; set; }

		[DataMember]
		public string ChangeTicketNumber { get; set; }

		[DataMember]
		public string Editor { get; set; }

		[DataMember]
		public string Approver { get; set; }
	}

	[DataContract]
	public class OperationStatuses
	{
		/// <summary>
		/// While this is false, more statuses may come. Callers query the same request again until
		/// it is true.
		/// </summary>
		[DataMember]
		public bool IsFinished { get; set; }

		/// <summary>
		/// Holds only the statuses returned by this one query.
		/// </summary>
		[DataMember]
		public OperationStatus[] Statuses { get; set; }
	}
}
