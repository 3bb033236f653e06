/*
 * Approval states run from 0 to 7. Any sits at Int32.MinValue, outside that range, and
 * default(WorkflowApprovalStatus) is NotAvailable, not Any.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace BriteLix.Interfaces
{
    public enum WorkflowApprovalStatus
    {
        Any                   = Int32.MinValue,
        NotAvailable          = 0,
        WaitingApproval       = 1,
        Rejected              = 2,
        ScheduledForDeployment= 3,
        OverdueForApproval    = 4,
        Deployed              = 5,
        Approved              = 6,        
        DeploymentFailed      = 7
    }
}
