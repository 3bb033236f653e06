/*
 * Lists the WMI filters the domain manager reports for a domain. Every filter in the returned
 * array is written to the pipeline on its own.
 */
using System.Management.Automation;
using BriteLix;
using BriteLix.Interfaces;

namespace CMGPIPS.Domains
{
    [Cmdlet(VerbsCommon.Get, "CMWMIFilters")]
    public class GetWMIFilters : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public string Domain { get; set; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();
            WMIFilter[] filters = Connection.Query<WMIFilter[]>(CMGPIInterfaces.DomainsMan,
              ServiceConnection.MakeAction("AvailableWMIFilters/{0}", Domain));

            foreach (WMIFilter filter in filters)
                WriteObject(filter);
        }
    }
}
