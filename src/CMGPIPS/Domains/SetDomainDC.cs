/*
 * Sets the domain controller used for a domain by posting the DC value to the DomainsDCs action
 * for that domain. Get-CMDomainDC reads it back from the same action.
 */
using System.Management.Automation;
using BriteLix;

namespace CMGPIPS.Domains
{
    [Cmdlet(VerbsCommon.Set, "CMDomainDC")]
    public class SetDomainDC : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public string Domain
        {
            get;
            set;
        }

        [Parameter(Mandatory = true)]
        public string DC
        {
            get;
            set;
        }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();
            Connection.Query(BriteLix.CMGPIInterfaces.DomainsMan,
                ServiceConnection.MakeAction("DomainsDCs/{0}", Domain), "POST", DC);
        }
    }
}
