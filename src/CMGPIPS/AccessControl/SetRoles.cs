using System.Management.Automation;
using System.IO;
using System.Runtime.Serialization.Json;
using imp_cont_dels= BriteLix.Interfaces.ControlledItemDelegations;
using BriteLix;

namespace CMGPIPS.AccessControl
{
    [Cmdlet(VerbsCommon.Set, "CMRoles")]
    public class SetRoles : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public string DelegationsPath;

        protected override void ProcessRecord()
        {
            base.ProcessRecord();
            using (FileStream fs = File.OpenRead(this.GetUnresolvedProviderPathFromPSPath(this.DelegationsPath)))
            {
                imp_cont_dels[] sets = 
                    new DataContractJsonSerializer(typeof(imp_cont_dels[])).ReadObject(fs) as imp_cont_dels[];
                this.Connection.Query(CMGPIInterfaces.ObjectsMan, "Delegations", "POST", body: (object)sets);
            }
        }
    }
}
