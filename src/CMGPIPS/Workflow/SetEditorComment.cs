/*
 * Defines Set-CMEditorComment, which posts an ExtEditorComment for one object to
 * ExtEditorComment/{DN} on the EditorialMan interface.
 */
using BriteLix;
using BriteLix.Interfaces;
using System;
using System.Management.Automation;

namespace CMGPIPS.Workflow
{
    [Cmdlet(VerbsCommon.Set, "CMEditorComment")]
    public class SetEditorComment : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public String DistinguishedName { get; set; }

        /// <summary>
        /// Comment, Severity and ChangeTicketNumber are optional; any that are left out stay null
        /// in the posted object.
        /// </summary>
        [Parameter(Mandatory = false)]
        public String Comment { get; set; }

        [Parameter(Mandatory = false)]
        public String Severity { get; set; }

        [Parameter(Mandatory = false)]
        public String ChangeTicketNumber { get; set; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            // Comment maps to the EditorComment field, and Severity is passed on as plain text
            // without any check here.
            Connection.Query(BriteLix.CMGPIInterfaces.EditorialMan,
                ServiceConnection.MakeAction("ExtEditorComment/{0}", DistinguishedName),
                ServiceConnection.POST,
                new ExtEditorComment
                {
                    EditorComment = Comment,
                    Severity = Severity,
                    ChangeTicketNumber = ChangeTicketNumber
                });
        }
    }
}
