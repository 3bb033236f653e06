/*
 * Defines Search-CMContainment, which runs an asynchronous search over either GPOs or Intune
 * profiles. It builds a SearchFilter and posts it to Search to start the operation. It then polls
 * Search/{RequestID}, writing each batch of items as it arrives, until the result reports
 * IsFinished.
 */
using BriteLix;
using BriteLix.Interfaces;
using System.Management.Automation;

namespace CMGPIPS.Workflow
{
    [Cmdlet(VerbsCommon.Search, "CMContainment")]
    public class SearchContainment : CMCmdlet
    {
        /// <summary>
        /// GPO and Intune sit in separate mandatory parameter sets, so they cannot be combined in
        /// one call.
        /// </summary>
        [Parameter(ParameterSetName = nameof(GPO), Mandatory = true)]
        public SwitchParameter GPO { get; set; }
        [Parameter(ParameterSetName = nameof(Intune), Mandatory = true)]
        public SwitchParameter Intune { get; set; }

        [Parameter(Mandatory = true)]
        public string Pattern{ get; set; }

        /// <summary>
        /// Operator and Place are optional; when omitted they keep their enum's default value.
        /// </summary>
        [Parameter()]
        public BriteLix.Interfaces.SearchFilter.Operators Operator{ get; set; }

        [Parameter()]
        public BriteLix.Interfaces.SearchFilter.Places Place{ get; set; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            // Only GPO.IsPresent is tested, so any call without -GPO searches the Intune profile
            // types.
            var filter = new BriteLix.Interfaces.SearchFilter()
            {
                ObjectTypes = GPO.IsPresent ? RegisteredObject.TypesGPO : RegisteredObject.TypesIntuneProfile,
                Pattern = this.Pattern,
                Operator = this.Operator,
                Place = this.Place,
            };

            var opResult = Connection.Query<AsyncOperationResult>(BriteLix.CMGPIInterfaces.SearchMan,
                ServiceConnection.MakeAction("Search"),
                ServiceConnection.POST,
                filter);

            while (true)
            {
                var result = Connection.Query<SearchResults>(BriteLix.CMGPIInterfaces.SearchMan,
                    ServiceConnection.MakeAction("Search/{0}", opResult.RequestID),
                    ServiceConnection.GET);

                foreach (var item in result.Items)
                    WriteObject(item);

                // Items are written before the finish check. Wait runs between polls, and there is
                // no poll limit.
                if (result.IsFinished)
                    break;

                this.Wait();
            }
        }
    }
}
