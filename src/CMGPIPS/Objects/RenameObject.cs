/*
 * Renames an object by posting the new name to the ObjectNames action for its distinguished name.
 * The cmdlet then waits for the asynchronous request to complete.
 */
using System;
using BriteLix;
using System.Management.Automation;
using BriteLix.Interfaces;

namespace CMGPIPS.Objects
{
    [Cmdlet(VerbsCommon.Rename, "CMObject")]
    public class RenameObject : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public string DistinguishedName
        {
            get;
            set;
        }

        [Parameter(Mandatory = true)]
        public string NewName
        {
            get;
            set;
        }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();
            Guid requestID = Connection.Query<AsyncOperationResult>(CMGPIInterfaces.ObjectsMan, ServiceConnection.MakeAction("ObjectNames/{0}", DistinguishedName), "POST", NewName).RequestID;
            WaitForRequestCompletion(requestID);
        }
    }
}
