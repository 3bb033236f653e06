/*
 * Defines Get-CMLogs, which downloads the Logs stream from the SettingsMan interface and outputs
 * it as a single byte array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using System.IO;
using BriteLix.Interfaces;
using CMGPIPS;

namespace CMGPIPS.Settings
{
    [Cmdlet(VerbsCommon.Get, "CMLogs")]
    public class GetLogs : CMCmdlet
    {
        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            using (Stream rStream = this.Connection.QueryStream(BriteLix.CMGPIInterfaces.SettingsMan,
                "Logs",
                BriteLix.ServiceConnection.GET))
            {
                // The whole response is buffered in memory before any output, and both streams are
                // disposed by their using blocks.
                using (var mStream = new MemoryStream())
                {
                    rStream.CopyTo(mStream);
                    // WriteObject without enumeration sends the array down the pipeline as one
                    // object, not byte by byte.
                    WriteObject(mStream.ToArray());
                }
            }
        }
    }
}
