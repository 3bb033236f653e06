/*
 * Asks the domain manager which domain controller is set for a domain, using the same DomainsDCs
 * action that Set-CMDomainDC posts to, and writes the returned name as a string.
 */
using System.Management.Automation;
using BriteLix;

namespace CMGPIPS.Domains
{
    [Cmdlet(VerbsCommon.Get, "CMDomainDC")]
    public class GetDomainDC : CMCmdlet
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
            string dcFQDN = Connection.Query<string>(CMGPIInterfaces.DomainsMan,
                ServiceConnection.MakeAction("DomainsDCs/{0}", Domain));

            WriteObject(dcFQDN);
        }
    }
}
