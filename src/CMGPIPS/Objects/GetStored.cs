/*
 * Defines Get-CMStored, an ObjectsRetriever whose only addition is the fixed action path
 * RequestStoredObjects.
 */
using CMGPIPS.Workflow;
using System.Management.Automation;

namespace CMGPIPS.Objects
{
    [Cmdlet(VerbsCommon.Get, "CMStored")]
    public class GetStored : ObjectsRetriever
    {
        protected override string ActionPath
        {
            get { return "RequestStoredObjects"; }
        }
    }
}
