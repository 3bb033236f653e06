/*
 * Posts the member list of an administrative container to the objects manager under the
 * container's distinguished name. The payload is the list of member names.
 */
using BriteLix;
using System.Management.Automation;
using BriteLix.Interfaces;

namespace CMGPIPS.Objects
{
    [Cmdlet(VerbsCommon.Set, "CMAdministrativeContainerMembers")]
    public class SetAdministrativeContainerMembers : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public string DistinguishedName
        {
            get;
            set;
        }

        [Parameter(Mandatory = false)]
        public string[] Members
        {
            get;
            set;
        }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();
            Connection.Query(CMGPIInterfaces.ObjectsMan,
                ServiceConnection.MakeAction("AdministrativeContainerMembers/{0}", DistinguishedName), "POST",
                (object)((Members == null) ? new string[] { } : Members));
        }
    }
}
