/*
 * Looks up assignment filters in the domain manager either by ID or by distinguished name. The two
 * lookups sit in separate parameter sets, and the ID lookup returns a single filter where the name
 * lookup returns an array.
 */
using BriteLix;
using BriteLix.Interfaces;
using System.Management.Automation;

namespace CMGPIPS.Domains
{
    [Cmdlet(VerbsCommon.Get, "CMAvailableAssignmentFilters")]
    public class GetAvailableAssignmentFilters : CMCmdlet
    {
        [Parameter(Mandatory = true, ParameterSetName = "ById")]
        public string Id { get; set; }
        [Parameter(Mandatory = true, ParameterSetName = "ByDistinguishedName")]
        public string DistinguishedName { get; set; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            // An Id that is null or whitespace means the ByDistinguishedName set was bound, so the
            // distinguished name drives the query.
            if (string.IsNullOrWhiteSpace(Id))
            {
                AssignmentFilter[] assignmentFilters = Connection.Query<AssignmentFilter[]>(CMGPIInterfaces.DomainsMan,
                  ServiceConnection.MakeAction("ApplicableAssignmentFilters/{0}", DistinguishedName));

                // Each filter is written on its own, so the pipeline receives separate objects
                // rather than one array.
                foreach (AssignmentFilter assignmentFilter in assignmentFilters)
                    WriteObject(assignmentFilter);
            }
            else
            {
                AssignmentFilter assignmentFilter = Connection.Query<AssignmentFilter>(CMGPIInterfaces.DomainsMan,
                   ServiceConnection.MakeAction("AssignmentFilterByID/{0}", Id));
                WriteObject(assignmentFilter);
            }
        }
    }
}
