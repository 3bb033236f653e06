/*
 * Fetches every Intune tag the domain manager reports as available. Each tag is then emitted as
 * its own pipeline object.
 */
using BriteLix;
using BriteLix.Interfaces;
using System.Management.Automation;

namespace CMGPIPS.Domains
{
    [Cmdlet(VerbsCommon.Get, "CMAvailableTags")]
    public class GetAvailableTags : CMCmdlet
    {
        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            IntuneTag[] tags = Connection.Query<IntuneTag[]>(CMGPIInterfaces.DomainsMan, "AvailableTags");

            foreach (IntuneTag tag in tags)
                WriteObject(tag);
        }
    }
}
