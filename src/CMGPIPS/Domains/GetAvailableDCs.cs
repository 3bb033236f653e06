/*
 * Asks the domain manager for the domain controllers available in the given domain. Each
 * description returned is written to the pipeline as a separate object.
 */
using BriteLix;
using BriteLix.Interfaces;
using System.Management.Automation;

namespace CMGPIPS.Domains
{
    [Cmdlet(VerbsCommon.Get, "CMAvailableDCs")]
    public class GetAvailableDCs : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public string Domain { get; set; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();
            DCDescription[] dcs = Connection.Query<DCDescription[]>(CMGPIInterfaces.DomainsMan,
               ServiceConnection.MakeAction("AvailableDCs/{0}", Domain));

            foreach (DCDescription dc in dcs)
                WriteObject(dc);
        }
    }
}
