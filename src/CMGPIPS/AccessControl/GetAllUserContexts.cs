/*
 * Starts a server-side request for all user contexts, then either reports only its count or polls
 * the request by its ID. Each poll writes the returned batch of contexts, and polling continues
 * until the server marks the request finished, waiting between polls.
 */
using System.Management.Automation;
using BriteLix;
using BriteLix.Interfaces;

namespace CMGPIPS.AccessControl
{
    [Cmdlet(VerbsCommon.Get, "CMAllUserContexts")]
    public class GetAllUserContexts : CMCmdlet
    {
        [Parameter]
        public SwitchParameter CountOnly;

        protected override void ProcessRecord()
        {
            base.ProcessRecord();
            // The RequestID returned here keys the count lookup and every later poll.
            var res = this.Connection.Query<AsyncOperationResult>(CMGPIInterfaces.FormsAuth, "RequestAllUserContexts", "GET");

            if(this.CountOnly)
            {
                this.RetrieveCount(res.RequestID);
                return;
            }

            while (true)
            {
                var contexts = this.Connection.Query<UserContexts>(CMGPIInterfaces.FormsAuth, ServiceConnection.MakeAction("AllUserContexts/{0}", res.RequestID), "GET");
                foreach (var context in contexts.Contexts)
                    this.WriteObject(context);

                // Wait runs only while more batches remain, so a finished request returns without
                // a final delay.
                if (contexts.IsFinished) break;
                this.Wait();
            }
        }
    }
}
