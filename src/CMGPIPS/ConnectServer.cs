/*
 * Implements Connect-CMServer. It builds a ServiceConnection from the backend switch, server and
 * port, and authenticates it with the chosen AuthSource unless -SkipAuthentication is given. The
 * connection is stored in the static Connection that CMCmdlet uses as its default. It is also
 * written to the pipeline so it can be passed explicitly through -Connection.
 */
using BriteLix;
using System.Management.Automation;

namespace CMGPIPS
{
    [Cmdlet(VerbsCommunications.Connect, "CMServer")]
    public class ConnectServer : Cmdlet
    {
        [Parameter(Mandatory = true)]
        public string Server { get; set; }

        [Parameter]
        public int Port { get; set; }

        [Parameter]
        public SwitchParameter SkipAuthentication { get; set; }

        [Parameter]
        public SwitchParameter UseBackend { get; set; }

        [Parameter]
        public AuthSource AuthSource { get; set; }

        /// <summary>
        /// Shared by every cmdlet in the process. Each run of this cmdlet replaces the previous
        /// connection.
        /// </summary>
        public static ServiceConnection Connection { get; private set; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            Connection = new ServiceConnection(this.UseBackend.IsPresent, this.Server, this.Port);

            if (!SkipAuthentication.IsPresent)
            {
                switch (this.AuthSource)
                {
                    case AuthSource.ActiveDirectory:
                        Connection.ConnectWithWindowsAuthentication();
                        break;
                    case AuthSource.AzureAD:
                        Connection.ConnectWithAzureAD();
                        break;
                    default:
                        // Any AuthSource value other than the two handled above stops the cmdlet.
                        throw new System.NotImplementedException();
                }
            }

            this.WriteObject(Connection);
        }
    }
}
