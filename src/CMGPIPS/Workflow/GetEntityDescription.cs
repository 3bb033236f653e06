/*
 * Implements Get-CMEntityDescription. It fetches the Description text for the given distinguished
 * name from EditorialMan and writes it as a string.
 */
using BriteLix;
using System.Management.Automation;

namespace CMGPIPS.Workflow
{
    [Cmdlet(VerbsCommon.Get, "CMEntityDescription")]
    public class GetEntityDescription : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public string DistinguishedName { get; set; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            string description = this.Connection.Query<string>(CMGPIInterfaces.EditorialMan, ServiceConnection.MakeAction("Description/{0}", DistinguishedName));
            this.WriteObject(description);
        }
    }
}
