/*
 * Defines Get-CMIntuneSettings with two parameter sets: -All lists tenant identifiers, and
 * -TenantId fetches the stored app registration material for one tenant. ProcessRecord branches on
 * the All switch, and each branch makes one GET to the DomainsMan interface.
 */
using System.Management.Automation;
using System.Runtime.Serialization.Json;
using BriteLix;
using BriteLix.Interfaces;

namespace CMGPIPS.Settings
{
    [Cmdlet(VerbsCommon.Get, "CMIntuneSettings")]
    public class GetIntuneSettings : CMCmdlet
    {
        [Parameter(ParameterSetName = "get", Mandatory = true)]
        public string TenantId { get; set; }

        [Parameter(ParameterSetName = "enumerate", Mandatory = true)]
        public SwitchParameter All { get; set; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            // Branching on All matches the parameter sets because All is mandatory only in the
            // enumerate set, so in the get set it is false.
            if (All)
                Enumerate();
            else
                GetTenantMaterial();
        }

        private void Enumerate()
        {
            var ids = this.Connection.Query<string[]>(BriteLix.CMGPIInterfaces.DomainsMan,
                "Tenants",
                BriteLix.ServiceConnection.GET);

            foreach (var item in ids)
                WriteObject(item);
        }

        private void GetTenantMaterial()
        {
            // The material comes back as one AppRegistrationMaterial object, which is written
            // whole.
            var material = Connection.Query<AppRegistrationMaterial>(BriteLix.CMGPIInterfaces.DomainsMan,
                ServiceConnection.MakeAction("Tenants/{0}", TenantId), 
                BriteLix.ServiceConnection.GET);

            WriteObject(material);
        }
    }
}
