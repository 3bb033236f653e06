/*
 * Sends an arbitrary device-management action through the domain manager, with a chosen HTTP
 * method (GET by default) and optional data. The raw string reply is passed back.
 */
using System.Management.Automation;
using BriteLix;

namespace CMGPIPS.Domains
{
    [Cmdlet(VerbsLifecycle.Invoke, "CMDeviceManagement")]
    public class InvokeDeviceManagement : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public string Action { get; set; }
        [Parameter]
        public string Method { get; set; } = "GET";
        [Parameter]
        public string Data { get; set; } = null;

        protected override void ProcessRecord()
        {
            base.ProcessRecord();
            // Null or whitespace Data gives an empty argument array; otherwise Data travels as the
            // single extra argument.
            string response = Connection.Query<string>(CMGPIInterfaces.DomainsMan,
                ServiceConnection.MakeAction("InvokeDeviceManagement/{0}", Action), Method, string.IsNullOrWhiteSpace(Data) ? new string[] { } : new string[] { Data });
            // A null reply writes nothing, so callers see no output instead of a null object.
            if (response != null)
                WriteObject(response);
        }
    }
}
