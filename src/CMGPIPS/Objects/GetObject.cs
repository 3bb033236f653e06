/*
 * Defines Get-CMObject, an ObjectsRetriever that targets one object by its distinguished name.
 */
using BriteLix;
using CMGPIPS.Workflow;
using System;
using System.Management.Automation;

namespace CMGPIPS.Objects
{
    [Cmdlet(VerbsCommon.Get, "CMObject")]
    public class GetObject : ObjectsRetriever
    {
        [Parameter(Mandatory = true)]
        public String DistinguishedName { get; set; }
        
        /// <summary>
        /// The path is rebuilt from DistinguishedName on every read, giving
        /// RequestSingleObject/{DN} for the bound parameter.
        /// </summary>
        protected override string ActionPath
        {
            get 
            {
                return ServiceConnection.MakeAction("RequestSingleObject/{0}", DistinguishedName);
            }
        }
    }
}
