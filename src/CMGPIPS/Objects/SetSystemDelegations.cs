/*
 * Replaces the system delegations on an object by turning each PowerShell object into a typed
 * delegation, posting the array and waiting for the request. The values are read from the
 * dictionary that PSObject2Dictionary returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CMGPIPS.Objects;
using System.Management.Automation;
using BriteLix;
using BriteLix.Interfaces;

namespace CMGPIPS.Objects
{
	[Cmdlet(VerbsCommon.Set, "CMSystemDelegations")]
	public class SetSystemDelegations : CMCmdlet
	{
		[Parameter(Mandatory = true)]
		public string DistinguishedName
		{
			get;
			set;
		}

		[Parameter(Mandatory = true)]
		public PSObject[] Delegations;

		protected override void ProcessRecord()
		{
			base.ProcessRecord();
			// Conversion runs before anything is sent, so a bad entry stops the cmdlet before the
			// service is called.
			SystemDelegation[] delegations = Delegations.Select(CreateDelegation).ToArray();
			Guid requestID = Connection.Query<AsyncOperationResult>(CMGPIInterfaces.ObjectsMan,
			        ServiceConnection.MakeAction("ProcessSystemDelegations/{0}", DistinguishedName), "POST", (object)delegations).RequestID;
            WaitForRequestCompletion(requestID);
		}

        private SystemDelegation CreateDelegation(PSObject o)
        {
            // Login, Permission, IsInherited, IsDenied and Inheritable must all be present; a
            // missing key throws KeyNotFoundException.
            Dictionary<string, object> dict = PSObject2Dictionary(o);

            return new SystemDelegation()
            {
                Login = dict["Login"].ToString(),
                Permission = ReadPermission(dict["Permission"].ToString()),
                IsInherited = bool.Parse(dict["IsInherited"].ToString()),
                IsDenied = bool.Parse(dict["IsDenied"].ToString()),
                Inheritable = bool.Parse(dict["Inheritable"].ToString())
            };
        }

        /// <summary>
        /// Accepts either a number or an enum name.
        /// </summary>
        private GPOPermissions ReadPermission(string s)
        {
            int val;
            // Numeric text is cast directly, for example "2" gives (GPOPermissions)2, even if no
            // member has that value.
            if (Int32.TryParse(s, out val))
                return (GPOPermissions)val;

            // Otherwise the text is parsed by name, case-sensitively, and comma-separated names
            // are combined; an unknown name throws ArgumentException.
            return (GPOPermissions)Enum.Parse(typeof(GPOPermissions), s);
        }
    }
}
