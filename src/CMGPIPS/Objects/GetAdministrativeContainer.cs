/*
 * Defines Get-CMAdministrativeContainer, which inherits all request handling from ObjectsRetriever
 * and only supplies RequestAdministrativeContainers as its fixed action path.
 */
using BriteLix;
using BriteLix.Interfaces;
using System.Management.Automation;

namespace CMGPIPS.Objects
{
    [Cmdlet(VerbsCommon.Get, "CMAdministrativeContainer")]
    public class GetAdministrativeContainer : ObjectsRetriever
    {
        protected override string ActionPath
        {
            get 
            {
                return "RequestAdministrativeContainers";
            }
        }
    }
}
