/*
 * Base for cmdlets that list objects through an asynchronous request: derived classes supply the
 * action path, and this class starts the request and then either gets a count or pages through the
 * results.
 */
using System;
using BriteLix;
using System.Management.Automation;
using BriteLix.Interfaces;

namespace CMGPIPS.Objects
{
    public abstract class ObjectsRetriever : CMCmdlet
    {
        /// <summary>
        /// Static, so it is shared by every retriever and holds only the ID from the most recent
        /// request.
        /// </summary>
        public static Guid LastRequestID;

        [Parameter]
        public SwitchParameter CountOnly;

        /// <summary>
        /// Action that starts the request on the objects manager; each derived cmdlet provides its
        /// own.
        /// </summary>
        protected abstract string ActionPath { get; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();
            Guid requestID = Connection.Query<AsyncOperationResult>(CMGPIInterfaces.ObjectsMan, ActionPath).RequestID;
            LastRequestID = requestID;

            // With CountOnly the objects themselves are never fetched; RetrieveCount handles the
            // count and the method ends.
            if (CountOnly)
            {
                RetrieveCount(requestID);
                return;
            }

            // Polls ObjectsInRequest, writing each batch before checking IsFinished, so the last
            // batch is still emitted; Wait runs between polls only while results are unfinished.
            while (true)
            {
                RegisteredObjects objs = Connection.Query<RegisteredObjects>(CMGPIInterfaces.ObjectsMan, ServiceConnection.MakeAction("ObjectsInRequest/{0}", requestID));
                foreach (RegisteredObject obj in objs.Descriptions)
                    WriteObject(obj);

                if (objs.IsFinished)
                    break;

                Wait();
            }
        }

    }
}
