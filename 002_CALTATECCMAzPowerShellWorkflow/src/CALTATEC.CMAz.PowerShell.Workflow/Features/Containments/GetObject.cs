using BriteLix;
using CMGPIPS.Common;
using CMGPIPS.Utilities;
using CMGPIPS.Workflow;
using CALTATEC.CMAz.PowerShell.Common;
using CALTATEC.CMAz.PowerShell.Utilities;
using System;
using System.Management.Automation;

namespace CMGPIPS.Objects
{
    [Cmdlet(VerbsCommon.Get, "CMObject")]
    public class GetObject : ObjectsRetriever
    {
        [Parameter(Mandatory = true)]
        public String DistinguishedName { get; set; }
        
        protected override string ActionPath
        {
            get 
            {
                return ServiceConnection.MakeAction("RequestSingleObject/{0}", DistinguishedName);
            }
        }
    }
}
