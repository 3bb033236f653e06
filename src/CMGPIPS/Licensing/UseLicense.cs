/*
 * Uploads a license file by opening it and posting the stream to the licensing manager's License
 * action.
 */
using System.Management.Automation;
using BriteLix;
using BriteLix.Interfaces;
using System.IO;

namespace CMGPIPS.Licensing
{
    [Cmdlet(VerbsOther.Use, "CMLicense")]
    public class UseLicense : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public string LicenseFilePath;

        protected override void ProcessRecord()
        {
            base.ProcessRecord();
            // FileMode.Open throws if the file does not exist, and the using block disposes the
            // stream once the query returns or fails.
            using (FileStream fs = new FileStream(this.LicenseFilePath, FileMode.Open))
            {
                Connection.Query(CMGPIInterfaces.LicensingMan,
                    "License", "POST", fs);
            }
        }
    }
}
