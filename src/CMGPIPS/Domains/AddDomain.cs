/*
 * Registers a domain with the service by posting the Domain value, wrapped as an FQDN object, to
 * the Domains action of the domain manager. The typed response is requested but dropped, so
 * nothing reaches the pipeline.
 */
using System.Management.Automation;
using BriteLix.Interfaces;

namespace CMGPIPS.Domains
{
    [Cmdlet(VerbsCommon.Add, "CMDomain")]
    public class AddDomain : CMCmdlet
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
            Connection.Query<BriteLix.Interfaces.DomainDescription[]>(BriteLix.CMGPIInterfaces.DomainsMan,
                "Domains", "POST", new DomainFQDN() { FQDN = Domain });
        }
    }
}
