using System;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace BriteLix.Interfaces
{
    public enum WorkflowApprovalStatus
    {
        Any                   = (Int32)  Int32.MinValue,
        NotAvailable          = (Int32)  0,
        WaitingApproval       = (Int32)  1,
        Rejected              = (Int32)  2,
        ScheduledForDeployment= (Int32)  3,
        OverdueForApproval    = (Int32)  4,
        Deployed              = (Int32)  5,
        Approved              = (Int32)  6,        
        DeploymentFailed      = (Int32)  7
    }
}
