/*
 * Operation states numbered 0 to 5. Started is 0, so an unset state reads as Started, not Waiting.
 */
using System.ServiceModel;
using System.ServiceModel.Web;

namespace BriteLix.Interfaces
{
    public enum PossibleOperationStates
    {
        Started = 0,
        Success = 1,
        Failed = 2,
        Waiting = 3,
        Running = 4,
        FinishedWithWarning = 5
    }
}
