/*
 * Implements New-CMGPO. It POSTs a NewGPODescription built from the parameters to EditorialMan,
 * which returns a request ID. It then polls ObjectsMan for the objects registered under that
 * request, writing each description as it arrives until the request is finished.
 */
using BriteLix;
using BriteLix.Interfaces;
using System.Management.Automation;

namespace CMGPIPS.Workflow
{
    [Cmdlet(VerbsCommon.New, "CMGPO")]
    public class NewGPO : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public string DisplayName { get; set; }

        [Parameter(Mandatory = true)]
        public string DomainFQDN { get; set; }

        [Parameter]
        public string TemplateGPOPath { get; set; }

        [Parameter]
        public SwitchParameter Checkout { get; set; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            // TemplateDN is null when -TemplateGPOPath is omitted.
            NewGPODescription desc = new NewGPODescription
            {
                Name = this.DisplayName,
                Domain = this.DomainFQDN,
                TemplateDN = this.TemplateGPOPath,
                Checkout = this.Checkout
            };

            System.Guid requestId = this.Connection.Query<AsyncOperationResult>(CMGPIInterfaces.EditorialMan, "NewGPO", "POST", desc).RequestID;
            RegisteredObjects results;
            do
            {
                results = this.Connection.Query<RegisteredObjects>(CMGPIInterfaces.ObjectsMan, ServiceConnection.MakeAction("ObjectsInRequest/{0}", requestId));

                foreach (var result in results.Descriptions)
                {
                    this.WriteObject(result);
                }

                // Sleeps only after an empty batch, so while results keep arriving it queries
                // again immediately. The loop ends once IsFinished is true, after that last batch
                // has been written.
                if (results.Descriptions.Length == 0)
                {
                    this.Wait();
                }
            }
            while (!results.IsFinished);
        }
    }
}
