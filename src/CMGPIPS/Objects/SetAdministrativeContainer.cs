/*
 * Creates or updates an administrative container by posting a RegisteredObject to the objects
 * manager. The request is sent once, and the cmdlet does not wait on a request ID the way the
 * register cmdlets do.
 */
using BriteLix;
using System.Management.Automation;
using BriteLix.Interfaces;

namespace CMGPIPS.Objects
{
    [Cmdlet(VerbsCommon.Set, "CMAdministrativeContainer")]
    public class SetAdministrativeContainer : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public string DistinguishedName
        {
            get;
            set;
        }

        [Parameter(Mandatory = true)]
        public string Name
        {
            get;
            set;
        }

        [Parameter(Mandatory = false)]
        public string Description
        {
            get;
            set;
        }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();
            // Description is stored as SystemComment, and it stays null when the optional
            // parameter is omitted.
            RegisteredObject obj = new RegisteredObject()
            {
                DistinguishedName = this.DistinguishedName,
                Name = this.Name,
                SystemComment = this.Description
            };
            Connection.Query(CMGPIInterfaces.ObjectsMan, "AdministrativeContainers", "POST", obj);
        }
    }
}
