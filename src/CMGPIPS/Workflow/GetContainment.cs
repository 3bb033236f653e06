/*
 * Implements Get-CMContainment. It asks ApprovalMan for the Settings of the given distinguished
 * name and writes each returned ComparisonElement to the pipeline separately.
 */
using BriteLix;
using BriteLix.Interfaces;
using System.Management.Automation;

namespace CMGPIPS.Workflow
{
    [Cmdlet(VerbsCommon.Get, "CMContainment")]
    public class GetContainment : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public string DistinguishedName { get; set; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            ComparisonElement[] elems = this.Connection.Query<ComparisonElement[]>(CMGPIInterfaces.ApprovalMan, ServiceConnection.MakeAction("Settings/{0}", DistinguishedName));
            foreach (var elem in elems)
            {
                this.WriteObject(elem);
            }
        }
    }
}
