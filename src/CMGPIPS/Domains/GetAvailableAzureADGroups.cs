/*
 * Lists Azure AD groups in the domain manager that match a name, or fetches one group by ID, and
 * writes the results to the pipeline. Name and Id are mandatory in separate parameter sets.
 */
using BriteLix;
using BriteLix.Interfaces;
using System.Management.Automation;

namespace CMGPIPS.Domains
{
    [Cmdlet(VerbsCommon.Get, "CMAvailableAzureADGroups")]
    public class GetAvailableAzureADGroups : CMCmdlet
    {
        [Parameter(Mandatory = true, ParameterSetName = "ByName")]
        public string Name { get; set; }
        [Parameter(Mandatory = true, ParameterSetName = "ById")]
        public string Id { get; set; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            // A null or whitespace Id means the ByName set was bound, so the name query is used.
            if (string.IsNullOrWhiteSpace(Id))
            {
                AzureADGroup[] aadGroups = Connection.Query<AzureADGroup[]>(CMGPIInterfaces.DomainsMan,
                  ServiceConnection.MakeAction("AvailableGroups/{0}", Name));

                // Groups are written one by one so each becomes its own pipeline object.
                foreach (AzureADGroup aadGroup in aadGroups)
                    WriteObject(aadGroup);
            }
            else
            {
                AzureADGroup aadGroup = Connection.Query<AzureADGroup>(CMGPIInterfaces.DomainsMan,
                   ServiceConnection.MakeAction("AvailableGroupsByID/{0}", Id));
                WriteObject(aadGroup);
            }
        }
    }
}
