/*
 * Defines Get-CMObjectsStates, which fetches the current states of several objects in a single
 * request and writes each RegisteredObjectCurrentState to the pipeline.
 */
using BriteLix;
using BriteLix.Interfaces;
using System;
using System.Management.Automation;
using System.Runtime.Serialization.Json;

namespace CMGPIPS.Objects
{
    [Cmdlet(VerbsCommon.Get, "CMObjectsStates")]
    public class GetObjectsStates : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public String[] DistinguishedNames { get; set; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            // The names are sent as a POST body rather than in the path. The cast to object makes
            // the whole array pass as one body value instead of an argument list.
            var states = Connection.Query<RegisteredObjectCurrentState[]>(BriteLix.CMGPIInterfaces.ObjectsMan,
                "ObjectsStates",
                ServiceConnection.POST,
                (object)DistinguishedNames);

            foreach (var item in states)
                WriteObject(item);
        }
    }
}
