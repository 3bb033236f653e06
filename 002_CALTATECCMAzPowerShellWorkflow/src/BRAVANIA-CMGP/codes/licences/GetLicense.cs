using System.Management.Automation;
using BriteLix;
using CMGPIPS.RESTBaseClasses;
using CMGPIPS.Properties;
using CMGPIPS.Utilities;
using BriteLix.Interfaces;


namespace CMGPIPS.Licensing
{
    [Cmdlet(VerbsCommon.Get, "CMLicense")]
    public class GetLicense : CMCmdlet
    {
        protected override void ProcessRecord()
        {
            base.ProcessRecord();
            LicenseData ld = Connection.Query<LicenseData>(CMGPIInterfaces.License,
                    "License", "GET");
            WriteObject(ld);
        }
    }
}
