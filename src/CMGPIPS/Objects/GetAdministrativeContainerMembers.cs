/*
 * Defines Get-CMAdministrativeContainerMembers, which sends one GET for the members of a
 * container, named by its distinguished name, to the ObjectsMan interface and writes each returned
 * string to the pipeline separately.
 */
using BriteLix;
using BriteLix.Interfaces;
using System;
using System.Management.Automation;

namespace CMGPIPS.Objects
{
    [Cmdlet(VerbsCommon.Get, "CMAdministrativeContainerMembers")]
    public class GetAdministrativeContainerMembers : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public String DistinguishedName { get; set; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            var members = Connection.Query<String[]>(BriteLix.CMGPIInterfaces.ObjectsMan,
                ServiceConnection.MakeAction("AdministrativeContainerMembers/{0}", DistinguishedName),
                ServiceConnection.GET);

            // An empty array writes nothing to the pipeline.
            foreach (var item in members)
                WriteObject(item);
        }
    }
}
