/*
 * Defines Set-CMEntityDescription, which sets one object's description by posting the text as the
 * raw body to Description/{DN} on the EditorialMan interface.
 */
using BriteLix;
using BriteLix.Interfaces;
using System;
using System.Management.Automation;

namespace CMGPIPS.Workflow
{
    [Cmdlet(VerbsCommon.Set, "CMEntityDescription")]
    public class SetEntityDescription : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public String DistinguishedName { get; set; }

        [Parameter(Mandatory = true)]
        public String Description { get; set; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            // Description is mandatory, so PowerShell rejects null or empty text before this code
            // runs.
            Connection.Query(BriteLix.CMGPIInterfaces.EditorialMan,
                ServiceConnection.MakeAction("Description/{0}", DistinguishedName),
                ServiceConnection.POST,
                Description);
        }
    }
}
