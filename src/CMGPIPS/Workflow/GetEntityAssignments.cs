/*
 * Implements Get-CMEntityAssignments. It fetches the ProfileAssignment data for the given
 * distinguished name from EditorialMan and writes it as one AssignmentsContainer object.
 */
using BriteLix;
using BriteLix.Interfaces;
using System.Management.Automation;

namespace CMGPIPS.Workflow
{
    [Cmdlet(VerbsCommon.Get, "CMEntityAssignments")]
    public class GetEntityAssignments : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public string DistinguishedName { get; set; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            AssignmentsContainer assignments = this.Connection.Query<AssignmentsContainer>(CMGPIInterfaces.EditorialMan, ServiceConnection.MakeAction("ProfileAssignment/{0}", DistinguishedName));
            this.WriteObject(assignments);
        }
    }
}
