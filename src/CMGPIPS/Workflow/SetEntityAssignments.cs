/*
 * Defines Set-CMEntityAssignments, which turns loosely typed PowerShell objects into Assignment
 * records. It wraps them in an AssignmentsContainer and posts them in one request to
 * ProfileAssignment/{DN} on the EditorialMan interface.
 */
using System;
using System.Linq;
using System.Management.Automation;
using BriteLix;
using BriteLix.Interfaces;

namespace CMGPIPS.Workflow
{
    [Cmdlet(VerbsCommon.Set, "CMEntityAssignments")]
    public class SetEntityAssignments : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public String DistinguishedName { get; set; }

        [Parameter(Mandatory = true)]
        public PSObject[] Assignments { get; set; }

        /// <summary>
        /// Enum.Parse here is case-sensitive. It throws for a null string or for a name the enum
        /// lacks, and it also accepts numeric text such as "1".
        /// </summary>
        private T Parse<T>(string str) where T : Enum
        {
            return (T)Enum.Parse(typeof(T), str);
        }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            // Each input must carry AssignmentType, AzureADGroupID, FilteringType and FilterID,
            // read by those exact property names. ToArray runs every parse before the request, so
            // one bad entry aborts the whole call without sending anything.
            var assignments = Assignments.Select(pso => 
                new Assignment
                {
                    AssignmentType = Parse<AssignmentType>(pso.GetStringProperty(nameof(Assignment.AssignmentType))),
                    AzureADGroupID = pso.GetStringProperty(nameof(Assignment.AzureADGroupID)),
                    FilteringType = Parse<FilteringType>(pso.GetStringProperty(nameof(Assignment.FilteringType))),
                    FilterID = pso.GetStringProperty(nameof(Assignment.FilterID))
                }).ToArray();

            var aContainer = new AssignmentsContainer
            {
                Assignments = assignments
            };

            Connection.Query(BriteLix.CMGPIInterfaces.EditorialMan,
                ServiceConnection.MakeAction("ProfileAssignment/{0}", DistinguishedName),
                ServiceConnection.POST,
                aContainer);
        }
    }
}
