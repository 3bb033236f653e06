using System;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace BriteLix.Interfaces
{
    public enum WorkflowEditStatus
    {        
        InProduction     = (Int32) 0,
        CheckedOut       = (Int32) 1,
        Editing          = (Int32) 2,
        CheckedIn        = (Int32) 3,
        AwaitingDeployed = (Int32) 4,
        Deleted          = (Int32) 5,
        RollbackRequested= (Int32) 6
    }
}
