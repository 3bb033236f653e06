/*
 * Queries the audit service for operation statuses that match a filter hashtable or other
 * PSObject. ProcessFilter converts the filter into an OperationStatusFilter. That filter is posted
 * either as a general status request or, with WorkflowHistory, as the workflow history of one
 * distinguished name. The returned request ID is then used either to fetch only a count or to poll
 * the statuses request, writing each batch until it reports finished.
 */
using CMGPIPS.Migration;
using CMGPIPS.Workflow;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using OpStat = BriteLix.Interfaces.OperationStatuses;
using OpStatFilter = BriteLix.Interfaces.OperationStatusFilter;
using OpStatus = BriteLix.Interfaces.OperationStatus;
using OpType = BriteLix.Interfaces.CMGPIOperationType;
using OpRes = BriteLix.Interfaces.AsyncOperationResult;


namespace CMGPIPS.Audit
{
    [Cmdlet(VerbsCommon.Get, "CMEvents")]
    public class GetEvents : CMCmdlet
    {
        /// <summary>
        /// Parameter set names: the workflow set adds DistinguishedName and WorkflowHistory as
        /// mandatory, so plain filtering needs only Filter.
        /// </summary>
        private const string _retrieveEventsSet = "RetrieveEvents";
        private const string _retrieveWorkflowEventsSet = "RetrieveWorkflowEventsSet";

        // Filter fields
        private const string _minDateTimeField = "MinDateTime";
        private const string _maxDateTimeField = "MaxDateTime";
        private const string _actionsField = "Actions";
        private const string _objectNameField = "ObjectName";
        private const string _locationsField = "Locations";
        private const string _possibleStatusesField = "PossibleStatuses";
        private const string _userField = "User";
        private const string _versionField = "Version";
        private const string _editorCommentField = "EditorComment";
        private const string _severityField = "Severity";
        private const string _changeTicketNumberField = "ChangeTicketNumber";
        private const string _editorField = "Editor";
        private const string _approverField = "Approver";
        /// <summary>
        /// SortAscending must hold a boolean, because ProcessFilter casts it directly rather than
        /// converting it.
        /// </summary>
        private const string _fieldToSortField = "FieldToSort";
        private const string _sortAscendingField = "SortAscending";
        // End filter fields

        [Parameter(Mandatory = true, ParameterSetName = _retrieveEventsSet)]
        [Parameter(Mandatory = true, ParameterSetName = _retrieveWorkflowEventsSet)]
        public PSObject Filter;

        /// <summary>
        /// If not set retrieves all events according to filter.
        /// If this switch is set then cmdlet returns count of events which would be returned if this switch was set off.
        /// </summary>
        [Parameter(Mandatory = false)]
        public SwitchParameter CountOnly;

        /// <summary>
        /// Mandatory only in the workflow set; it fills the path WorkflowHistory/{name}.
        /// </summary>
        [Parameter(Mandatory = true, ParameterSetName = _retrieveWorkflowEventsSet)]
        public string DistinguishedName;

        /// <summary>
        /// Its presence alone selects the workflow history endpoint in ProcessRecord.
        /// </summary>
        [Parameter(Mandatory = true, ParameterSetName = _retrieveWorkflowEventsSet)]
        public SwitchParameter WorkflowHistory;

        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            // The filter is built before any request, so a bad enum name or a non-boolean
            // SortAscending fails here without contacting the service.
            var filterObj = ProcessFilter(this.Filter);

            var audit = this.Connection.Query<OpRes>(
                BriteLix.CMGPIInterfaces.AuditMan,
                WorkflowHistory.IsPresent
                    ? BriteLix.ServiceConnection.MakeAction("WorkflowHistory/{0}", this.DistinguishedName)
                    : "OperationsStatusesRequests",
                "POST",
                body: filterObj);

            // Count mode reuses the same request ID and skips polling.
            if (this.CountOnly)
            {
                this.RetrieveCount(audit.RequestID);
                return;
            }

            while (true)
            {
                // Polls always use the OperationsStatusesRequests path with the request ID, for
                // both kinds of initial request.
                var status = this.Connection.Query<OpStat>(
                    BriteLix.CMGPIInterfaces.AuditMan,
                    BriteLix.ServiceConnection.MakeAction("OperationsStatusesRequests/{0}", audit.RequestID),
                    "GET");

                foreach (var stat in status.Statuses) this.WriteObject(stat);

                // Checking if there is new data
                if (status.IsFinished) break;

                this.Wait();
            }
        }

        /// <summary>
        /// Build operation status filter object based on passed dictionary
        /// </summary>
        /// <param name="filter">Filter properties</param>
        /// <returns>Filter object which is passed as body of the request</returns>
        private OpStatFilter ProcessFilter(PSObject filter)
        {
            // Keys missing from the filter leave the matching property null, and any keys not
            // listed in the field constants are ignored.
            var dictFilter = PSObject2Dictionary(filter);
            // Scalar fields go through ToString, so a DateTime value becomes its culture-formatted
            // text. Locations accepts one value or many, because ConvertTo<object[]> wraps a
            // single item in an array.
            return new OpStatFilter()
            {
                MinDateTime = dictFilter.ContainsKey(_minDateTimeField) ? dictFilter[_minDateTimeField].ToString() : null,
                MaxDateTime = dictFilter.ContainsKey(_maxDateTimeField) ? dictFilter[_maxDateTimeField].ToString() : null,
                Actions = GetEnumArrField<OpType>(dictFilter, _actionsField),
                ObjectName = dictFilter.ContainsKey(_objectNameField) ? dictFilter[_objectNameField].ToString() : null,
                Locations = dictFilter.ContainsKey(_locationsField) ? LanguagePrimitives.ConvertTo<object[]>(dictFilter[_locationsField]).Select(s => s.ToString()).ToArray() : null,
                PossibleStatuses = GetEnumArrField<BriteLix.Interfaces.PossibleOperationStates>(dictFilter, _possibleStatusesField),
                User = dictFilter.ContainsKey(_userField) ? dictFilter[_userField].ToString() : null,
                Version = dictFilter.ContainsKey(_versionField) ? dictFilter[_versionField].ToString() : null,
                EditorComment = dictFilter.ContainsKey(_editorCommentField) ? dictFilter[_editorCommentField].ToString() : null,
                Severity = dictFilter.ContainsKey(_severityField) ? dictFilter[_severityField].ToString() : null,
                ChangeTicketNumber = dictFilter.ContainsKey(_changeTicketNumberField) ? dictFilter[_changeTicketNumberField].ToString() : null,
                Editor = dictFilter.ContainsKey(_editorField) ? dictFilter[_editorField].ToString() : null,
                Approver = dictFilter.ContainsKey(_approverField) ? dictFilter[_approverField].ToString() : null,
                FieldToSort = dictFilter.ContainsKey(_fieldToSortField) ? dictFilter[_fieldToSortField].ToString() : null,
                SortAscending = dictFilter.ContainsKey(_sortAscendingField) ? (bool?)dictFilter[_sortAscendingField] : null
            };
        }

        /// <summary>
        /// Converts one value or a list under key into enum values by name. Example: @('A','B')
        /// yields two members, while an unknown name makes Enum.Parse throw. Returns null when the
        /// key is absent.
        /// </summary>
        private T[] GetEnumArrField<T>(Dictionary<string, object> filter, string key)
        {
            return filter.ContainsKey(key)
                ? LanguagePrimitives.ConvertTo<object[]>(filter[key]).Select(s => (T)Enum.Parse(typeof(T), s.ToString())).ToArray()
                : null;
        }
    }
}
