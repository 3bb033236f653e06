/*
 * Defines Get-CMContainer as an ObjectsRetriever whose only addition is the fixed action path
 * RequestContainers.
 */
using System.Management.Automation;

namespace CMGPIPS.Objects
{
    [Cmdlet(VerbsCommon.Get, "CMContainer")]
    public class GetContainer : ObjectsRetriever
    {
        protected override string ActionPath
        {
            get
            {
                return "RequestContainers";
            }
        }
    }
}
