/*
 * Reads a JSON array of controlled item delegations from a file and posts the whole array to the
 * objects service in one request.
 */
using System.Management.Automation;
using System.IO;
using System.Runtime.Serialization.Json;
using BriteLix.Interfaces;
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
            // GetUnresolvedProviderPathFromPSPath turns a PowerShell path, such as a relative one,
            // into a file system path without wildcard resolution.
            using (FileStream fs = File.OpenRead(this.GetUnresolvedProviderPathFromPSPath(this.DelegationsPath)))
            {
                ControlledItemDelegations[] sets = 
                    new DataContractJsonSerializer(typeof(ControlledItemDelegations[])).ReadObject(fs) as ControlledItemDelegations[];
                this.Connection.Query(CMGPIInterfaces.ObjectsMan, "Delegations", "POST", body: (object)sets);
            }
        }
    }
}
