/*
 * Defines Get-CMAssociatedUsers: one GET to Roles/{DN} on the ObjectsMan interface returns the
 * UserRole entries tied to the given item, and each entry is written to the pipeline as its own
 * object.
 */
using BriteLix;
using BriteLix.Interfaces;
using System;
using System.Management.Automation;
using System.Runtime.Serialization.Json;

namespace CMGPIPS.Objects
{
    [Cmdlet(VerbsCommon.Get, "CMAssociatedUsers")]
    public class GetAssociatedUsers : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public String ItemDistinguishedName { get; set; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            // The distinguished name fills the {0} slot of the action path.
            var roles = Connection.Query<UserRole[]>(BriteLix.CMGPIInterfaces.ObjectsMan,
                ServiceConnection.MakeAction("Roles/{0}", ItemDistinguishedName),
                ServiceConnection.GET);

            foreach (var item in roles)
                WriteObject(item);
        }
    }
}
