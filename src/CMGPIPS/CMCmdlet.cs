/*
 * Base class for the CM cmdlets. It supplies the ServiceConnection that derived cmdlets query,
 * falling back to the one stored by Connect-CMServer, and refuses to run without one. It also
 * holds the shared polling helpers. A derived cmdlet starts an asynchronous server request, gets a
 * request ID back and passes it here, and the helper polls once a second until the server reports
 * that the work has finished.
 */
using BriteLix;
using BriteLix.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using System.Threading;

namespace CMGPIPS
{
    public class CMCmdlet : PSCmdlet
    {
        /// <summary>
        /// This is the pause between polls. With _maxRetries at 60, RetrieveCount waits up to
        /// roughly one minute in total.
        /// </summary>
        private const int _timeToWaitMs = 1000;
        private const int _maxRetries = 60;

        [Parameter]
        public ServiceConnection Connection { get; set; }

        public CMCmdlet()
        {
            // Defaults to the process-wide connection from the most recent Connect-CMServer. That
            // connection may still be null at this point, and BeginProcessing catches that case.
            if (this.Connection == null)
            {
                this.Connection = ConnectServer.Connection;
            }
        }

        protected override void BeginProcessing()
        {
            // The -Connection parameter is bound after the constructor: check the connection in use here
            if (this.Connection == null)
            {
                // Reached when neither -Connection nor an earlier Connect-CMServer supplied a
                // connection.
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Polls ObjectsMan with the request ID in braced "B" form and sleeps between checks. There
        /// is no retry count, so it returns only once IsFinished is true.
        /// </summary>
        protected void WaitForRequestCompletion(Guid requestID)
        {
            while (!this.Connection.Query<LongOperationState>(
                CMGPIInterfaces.ObjectsMan,
                ServiceConnection.MakeAction("TakeUntakeControlResult/{0}", requestID.ToString("B"))).IsFinished)
            {
                this.Wait();
            }
        }

        protected void Wait()
        {
            Thread.Sleep(_timeToWaitMs);
        }

        /// <summary>
        /// Builds a string-keyed dictionary either by unpacking a wrapped dictionary or by copying
        /// the object's own properties.
        /// </summary>
        protected static Dictionary<string, object> PSObject2Dictionary(PSObject o)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();

            //Case 1: The incoming PSObject is dictionary itself, so transform the keys and the value collections in array, and that into a true dictionary
            if (o.Properties.Any(p => p.Name == "Keys"))
            {
                if (o.Properties.Any(p => p.Name == "Values"))
                {
                    if (o.Properties.Any(p => p.Name == "Count"))
                    {
                        int count = int.Parse(o.Properties["Count"].Value.ToString());

                        object[] keys = new object[count];
                        object[] vals = new object[count];
                        (o.Properties["Keys"].Value as System.Collections.ICollection).CopyTo(keys, 0);
                        (o.Properties["Values"].Value as System.Collections.ICollection).CopyTo(vals, 0);

                        for (int i = 0; i < keys.Length && i < vals.Length; ++i)
                        {
                            // Keys are turned into text, so keys with the same text collapse into
                            // one entry and the later value wins. For example, keys 1 and "1" give
                            // a single "1" entry.
                            dic[keys[i].ToString()] = vals[i];
                        }

                        return dic;
                    }
                }
            }

            // Case 2: This object is just an object itself
            foreach (PSPropertyInfo p in o.Properties)
            {
                dic[p.Name] = p.Value;
            }

            return dic;
        }

        protected void RetrieveCount(Guid requestId)
        {
            DataCounter result = null;
            // Makes at most 60 queries and sleeps after each null answer. If every answer is null,
            // null is written to the pipeline.
            for (int i = 0; i < _maxRetries && result == null; ++i)
            {
                result = this.Connection.Query<DataCounter>(CMGPIInterfaces.StatisticsMan, ServiceConnection.MakeAction("RequestStatistics/{0}", requestId));
                if (result == null)
                {
                    this.Wait();
                }
            }

            this.WriteObject(result);
        }
    }
}
