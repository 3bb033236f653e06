/*
 * Defines New-CMAdministrativeContainer, which posts a RegisteredObject to
 * AdministrativeContainers on the ObjectsMan interface and writes the string the service returns.
 */
using BriteLix;
using BriteLix.Interfaces;
using System;
using System.Management.Automation;
using System.Runtime.Serialization.Json;

namespace CMGPIPS.Objects
{
    [Cmdlet(VerbsCommon.New, "CMAdministrativeContainer")]
    public class NewAdministrativeContainer : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public String Name { get; set; }

        [Parameter(Mandatory = false)]
        public String Description { get; set; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            // Description goes into SystemComment and is null when omitted. Only Name and
            // SystemComment are set on the posted object.
            var dn = Connection.Query<string>(BriteLix.CMGPIInterfaces.ObjectsMan,
                "AdministrativeContainers",
                ServiceConnection.POST,
                new RegisteredObject() { Name = Name, SystemComment = Description });

            // The returned string is written as it is, without parsing.
            WriteObject(dn);
        }
    }
}
