/*
 * Deletes a domain from the service by sending DELETE to the Domains action built around the
 * domain name. No result is written to the pipeline.
 */
using System.Management.Automation;
using BriteLix;

namespace CMGPIPS.Domains
{
    [Cmdlet(VerbsCommon.Remove, "CMDomain")]
    public class RemoveDomain : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public string Domain
        {
            get;
            set;
        }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();
            Connection.Query<object>(CMGPIInterfaces.DomainsMan,
                ServiceConnection.MakeAction("Domains/{0}", Domain), "DELETE");
        }
    }
}
