/*
 * Holds default Int32 priorities for the service's operation kinds. The values fall into a few
 * levels: 1 for InitService; 50 for control changes and email; 100 for most workflow, role and
 * rename actions; 200 for bulk collection, history, mass control and search; 1000 for
 * single-object requests, operation statuses and workflow history; and 2000 for BuildObjectCache.
 */
using System;

namespace BriteLix.Interfaces
{
    public static class OperationsDefaultPriorities
    {
        /// <summary>
        /// These are const, so their values are copied into each assembly that reads them at
        /// compile time. After changing one, those callers must be rebuilt to see the new value.
        /// </summary>
        public const Int32 CreateGPO                          = 100;
        public const Int32 DeleteGPO                          = 100;
        public const Int32 CheckOut                           = 100;
        public const Int32 CancelCheckOut                     = 100;
        public const Int32 CheckIn                            = 100;
        public const Int32 Approve                            = 100;
        public const Int32 Reject                             = 100;
        public const Int32 Deploy                             = 100;
        public const Int32 ScheduleDeployment                 = 100;
        public const Int32 CancelDeployment                   = 100;
        public const Int32 StartEditing                       = 100;
        public const Int32 StopEditing                        = 100;
        public const Int32 IssueRollback                      = 100;        
        /// <summary>
        /// TakeControl and UntakeControl share 50 with SendEMail, below the 100 used by the other
        /// workflow steps.
        /// </summary>
        public const Int32 TakeControl                        = 50;
        public const Int32 UntakeControl                      = 50;
        public const Int32 CancelApproval                     = 100;
        public const Int32 CollectAllGPOs                     = 200;
        public const Int32 CollectAllContainers               = 200;
        public const Int32 CollectAllControlledItems          = 200;
        public const Int32 CollectAllIntuneProfiles           = 200;

        /// <summary>
        /// RequestSingleObject at 1000 matches RetrieveOperationStatuses and
        /// RequestWorkflowHistory, while collecting all objects uses 200.
        /// </summary>
        public const Int32 RequestSingleObject                = 1000;
        public const Int32 CollectDelegated                   = 200;

        public const Int32 GetSystemDelegations               = 200;
        public const Int32 SetSystemDelegation                = 100;

        public const Int32 CollectAllUsersContexts            = 200;

        public const Int32 GetHistory                         = 200;

        public const Int32 CheckOutWithoutConsistencyCheck    = 100;

        public const Int32 RetrieveOperationStatuses          = 1000;

        public const Int32 MassControl                        = 200;

        public const Int32 CollectAllStoredItems              = 200;

        public const Int32 RenameObject                       = 100;

        public const Int32 SendEMail                          = 50;

        public const Int32 GrantRole                          = 100;

        public const Int32 RevokeRole                         = 100;

        public const Int32 RequestWorkflowHistory             = 1000;

        /// <summary>
        /// InitService is 1, the lowest value in the class.
        /// </summary>
        public const Int32 InitService                        = 1;

        public const Int32 Search                             = 200;

        public const Int32 Undelete                           = 100;

        public const Int32 CollectAllRemovedGPOs              = 200;

        /// <summary>
        /// BuildObjectCache is 2000, the highest value in the class.
        /// </summary>
        public const Int32 BuildObjectCache                   = 2000;
    }
}
