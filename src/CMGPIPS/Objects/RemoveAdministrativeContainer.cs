/*
 * Deletes an administrative container from the objects manager. The PushDelegations switch decides
 * whether the request carries a PushDelegations flag.
 */
using System.Collections.Generic;
using BriteLix;
using System.Management.Automation;

namespace CMGPIPS.Objects
{
    [Cmdlet(VerbsCommon.Remove, "CMAdministrativeContainer")]
    public class RemoveAdministrativeContainer : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public string DistinguishedName
        {
            get;
            set;
        }

        [Parameter]
        public SwitchParameter PushDelegations
        {
            get;
            set;
        }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();
            // With the switch present the query string "?PushDelegations=true" is appended to the
            // action; without it the action is the plain container path.
            string action = PushDelegations.IsPresent ? ServiceConnection.MakeAction("AdministrativeContainers/{0}?PushDelegations=true", DistinguishedName) : ServiceConnection.MakeAction("AdministrativeContainers/{0}", DistinguishedName);
            Connection.Query(CMGPIInterfaces.ObjectsMan, action, "DELETE");
        }
    }
}
