/*
 * Defines Get-CMCollisions, which sends one GET to Roles/Collisions/{container}/{object} on the
 * ObjectsMan interface and writes each returned UserRole to the pipeline.
 */
using BriteLix;
using BriteLix.Interfaces;
using System;
using System.Management.Automation;
using System.Runtime.Serialization.Json;

namespace CMGPIPS.Objects
{
    [Cmdlet(VerbsCommon.Get, "CMCollisions")]
    public class GetCollisions : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public String ContainerDistinguishedName { get; set; }

        [Parameter(Mandatory = true)]
        public String ObjectDistinguishedName { get; set; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            // Argument order matters: the container name fills {0} and the object name fills {1},
            // so swapping them asks about a different pair. The result is read as the same
            // UserRole type that Get-CMAssociatedUsers uses.
            var roles = Connection.Query<UserRole[]>(BriteLix.CMGPIInterfaces.ObjectsMan,
                ServiceConnection.MakeAction("Roles/Collisions/{0}/{1}", ContainerDistinguishedName, ObjectDistinguishedName),
                ServiceConnection.GET);

            foreach (var item in roles)
                WriteObject(item);
        }
    }
}
