/*
 * Reads the current license data from the licensing manager with a GET on its License action. The
 * result is written as one object.
 */
using System.Management.Automation;
using BriteLix;
using BriteLix.Interfaces;


namespace CMGPIPS.Licensing
{
    [Cmdlet(VerbsCommon.Get, "CMLicense")]
    public class GetLicense : CMCmdlet
    {
        protected override void ProcessRecord()
        {
            base.ProcessRecord();
            LicenseData ld = Connection.Query<LicenseData>(CMGPIInterfaces.LicensingMan,
                    "License", "GET");
            WriteObject(ld);
        }
    }
}
