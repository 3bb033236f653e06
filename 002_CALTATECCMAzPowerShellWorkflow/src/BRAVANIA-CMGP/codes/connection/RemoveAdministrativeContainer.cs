using System.Collections.Generic;
using BriteLix;
using CMGPIPS.Properties;
using System.Management.Automation;
using CMGPIPS.RESTBaseClasses;
using CMGPIPS.Utilities;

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
            string action = PushDelegations.IsPresent ? ServiceConnection.MakeAction("AdministrativeContainers/{0}?PushDelegations=true", DistinguishedName) : ServiceConnection.MakeAction("AdministrativeContainers/{0}", DistinguishedName);
            Connection.Query(CMGPIInterfaces.Objects, action, "DELETE");
        }
    }
}
