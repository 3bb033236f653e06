/*
 * Edit states numbered 0 to 6. InProduction is 0, so an unset status reads as InProduction.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace BriteLix.Interfaces
{
    public enum WorkflowEditStatus
    {        
        InProduction     = 0,
        CheckedOut       = 1,
        Editing          = 2,
        CheckedIn        = 3,
        AwaitingDeployed = 4,
        Deleted          = 5,
        RollbackRequested= 6
    }
}
