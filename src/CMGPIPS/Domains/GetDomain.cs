/*
 * Reads the domains known to the domain manager from its Domains action. Each description is
 * written separately to the pipeline.
 */
using BriteLix.Interfaces;
using System.Management.Automation;

namespace CMGPIPS.Domains
{
    [Cmdlet(VerbsCommon.Get, "CMDomain")]
    public class GetDomain : CMCmdlet
    {
        protected override void ProcessRecord()
        {
            base.ProcessRecord();
            DomainDescription[] domainDecs = Connection.Query<DomainDescription[]>(BriteLix.CMGPIInterfaces.DomainsMan,
               "Domains");

            foreach (DomainDescription domainDec in domainDecs)
                WriteObject(domainDec);
        }
    }
}
