/*
 * Lists operation types. The first seventeen are numbered implicitly from 0 to 16, so inserting
 * one there renumbers the rest of that block. The remaining members have explicit values that stay
 * fixed, and a new one needs a value of its own, since a repeated value would make two names
 * equal.
 */
namespace BriteLix.Interfaces
{
	public enum CMGPIOperationType
	{
		CreateGPO = 0,
		DeleteGPO,
		CheckOut,
		CancelCheckOut,
		CheckIn,
		Approve,
		Reject,
		Deploy,
		ScheduleDeployment,
		CancelDeployment,
		StartEditing,
		StopEditing,
		IssueRollback,
		TakeControl,
		UntakeControl,
		CancelApproval,
		Undelete,

		//
		// An extra sub-mode from CheckOut
		//
		CheckOutWithoutConsistencyCheck = 1009,

		//
		// Operation types also used for registering operations for progress reports
		//
		CollectAllGPOs = 1000,
		CollectAllContainers = 1001,
		CollectAllControlledItems = 1002,
		RequestSingleObject = 1003,
		CollectDelegated = 1004,
		GetSystemDelegations = 1005,
		SetSystemDelegation = 1006,
		CollectAllUsersContexts = 1007,
		GetHistory = 1008,
		RetrieveOperationStatuses = 1010,
		MassControl = 1011,
		CollectAllStoredItems = 1012,
		RenameObject = 1013,
		SendEMail = 1014,
		GrantRole = 1015,
		RevokeRole = 1016,
		CollectAllIntuneProfiles = 1017,
		RequestWorkflowHistory = 1018,
		InitService = 1019,
		Search = 1020,
		CollectAllRemovedGPOs = 1024,
		BuildObjectCache = 1025,
	}
}
