/*
 * Downloads a user's photo from the forms-auth service and writes it to the pipeline as one byte
 * array.
 */
using BriteLix;
using System.IO;
using System.Management.Automation;

namespace CMGPIPS.AccessControl
{
    [Cmdlet(VerbsCommon.Get, "CMUserPhoto")]
    public class GetUserPhoto : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public string UserLogin { get; set; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            using (var s = this.Connection.QueryStream(CMGPIInterfaces.FormsAuth, ServiceConnection.MakeAction("Photos/{0}", UserLogin), "GET"))
            {
                using (var ms=new MemoryStream())
                {
                    // Copying into memory yields the whole photo as a single array, and both
                    // streams are disposed after writing.
                    s.CopyTo(ms);
                    WriteObject(ms.ToArray());
                }
            }
        }
    }
}
