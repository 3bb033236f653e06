using CMGPIPS.Properties;
using System.Management.Automation;
using BriteLix;
using CMGPIPS.RESTBaseClasses;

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
            string dcFQDN = Connection.Query<string>(CMGPIInterfaces.Management,
                ServiceConnection.MakeAction("DomainsDCs/{0}", Domain));

            WriteObject(dcFQDN);
        }
    }
}
