/*
 * Defines Get-CMDelegated, an ObjectsRetriever whose action path is chosen from switch parameters
 * grouped into seven parameter sets. An object-kind switch (GPO, Container or IntuneProfile) is
 * combined with ToEdit or ToApprove, or the All switch is used on its own. ActionPath turns the
 * bound switches into one of ten paths under RequestDelegatedObjects.
 */
using BriteLix;
using CMGPIPS.Workflow;
using System;
using System.Management.Automation;

namespace CMGPIPS.Objects
{
    [Cmdlet(VerbsCommon.Get, "CMDelegated")]
    public class GetDelegated : ObjectsRetriever
    {
        /// <summary>
        /// GPO is mandatory in both GPO sets, so choosing either of those sets binds it. Container
        /// and IntuneProfile are optional in their own sets.
        /// </summary>
        [Parameter(ParameterSetName = nameof(GPOToEdit), Mandatory = true)]
        [Parameter(ParameterSetName = nameof(GPOToApprove), Mandatory = true)]
        public SwitchParameter GPO { get; set; }

        [Parameter(ParameterSetName = nameof(ContainerToEdit))]
        [Parameter(ParameterSetName = nameof(ContainerToApprove))]
        public SwitchParameter Container { get; set; }

        [Parameter(ParameterSetName = nameof(IntuneProfileToEdit))]
        [Parameter(ParameterSetName = nameof(IntuneProfileToApprove))]
        public SwitchParameter IntuneProfile { get; set; }

        /// <summary>
        /// ToEdit is mandatory in all three editing sets, and that is what separates them from the
        /// approving sets, where ToApprove is optional.
        /// </summary>
        [Parameter(ParameterSetName = nameof(GPOToEdit), Mandatory = true)]
        [Parameter(ParameterSetName = nameof(ContainerToEdit), Mandatory = true)]
        [Parameter(ParameterSetName = nameof(IntuneProfileToEdit), Mandatory = true)]
        public SwitchParameter ToEdit { get; set; }

        [Parameter(ParameterSetName = nameof(GPOToApprove))]
        [Parameter(ParameterSetName = nameof(ContainerToApprove))]
        [Parameter(ParameterSetName = nameof(IntuneProfileToApprove))]
        public SwitchParameter ToApprove { get; set; }

        [Parameter(ParameterSetName = nameof(All), Mandatory = true)]
        public SwitchParameter All { get; set; }

        /// <summary>
        /// The attributes name their sets with nameof, which yields the identifier; here it equals
        /// each constant's value, so renaming a constant renames its parameter set. The All set
        /// takes its name from the All property instead.
        /// </summary>
        private const string GPOToEdit = "GPOToEdit";
        private const string GPOToApprove = "GPOToApprove";
        private const string ContainerToEdit = "ContainerToEdit";
        private const string ContainerToApprove = "ContainerToApprove";
        private const string IntuneProfileToEdit = "IntuneProfileToEdit";
        private const string IntuneProfileToApprove = "IntuneProfileToApprove";

        protected override string ActionPath
        {
            get 
            { 
                // Checks run in a fixed order: the object kind first (GPO, then Container, then
                // IntuneProfile), then ToEdit before ToApprove. For example, -GPO -ToApprove gives
                // RequestDelegatedObjects/GPO/Approving. All gives the bare
                // RequestDelegatedObjects, and if no switch is set at all the getter throws
                // InvalidOperationException.
                if (GPO)
                {
                    // The kind-only path, such as RequestDelegatedObjects/GPO, is returned when
                    // neither ToEdit nor ToApprove is set.
                    if (ToEdit)
                        return "RequestDelegatedObjects/GPO/Editing";
                    else if (ToApprove)
                        return "RequestDelegatedObjects/GPO/Approving";
                    else
                        return "RequestDelegatedObjects/GPO";
                }
                else if (Container)
                {
                    if (ToEdit)
                        return "RequestDelegatedObjects/Container/Editing";
                    else if (ToApprove)
                        return "RequestDelegatedObjects/Container/Approving";
                    else
                        return "RequestDelegatedObjects/Container";
                }
                else if (IntuneProfile)
                {
                    if (ToEdit)
                        return "RequestDelegatedObjects/IntuneProfile/Editing";
                    else if (ToApprove)
                        return "RequestDelegatedObjects/IntuneProfile/Approving";
                    else
                        return "RequestDelegatedObjects/IntuneProfile";
                }
                else if (All)
                    return "RequestDelegatedObjects";
                else
                    throw new InvalidOperationException();
            }
        }
    }
}
