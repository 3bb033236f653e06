/*
 * Turns a service interface and an action into a full HTTPS URL. Each interface maps to a template
 * whose placeholders take the server, port and action. Backend mode uses the CMGPI paths as they
 * stand, while frontend mode rewrites them to api/1.0 paths and uses a different default port.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BriteLix
{
    public class UriBuilder {
        /// <summary>
        /// In each template {0} is the server, {1} the port and {2} the action; this shared static
        /// map is used directly in backend mode.
        /// </summary>
        private static readonly Dictionary<CMGPIInterfaces, string> _backendUris = new Dictionary<CMGPIInterfaces, string>() {
            {CMGPIInterfaces.WinAuth,        "https://{0}:{1}/CMGPI/WinAuth/{2}"},
            {CMGPIInterfaces.FormsAuth,      "https://{0}:{1}/CMGPI/FormsAuth/{2}"},
            {CMGPIInterfaces.DomainsMan,     "https://{0}:{1}/CMGPI/DomainsMan/{2}"},
            {CMGPIInterfaces.ObjectsMan,     "https://{0}:{1}/CMGPI/ObjectsMan/{2}"},
            {CMGPIInterfaces.SettingsMan,    "https://{0}:{1}/CMGPI/SettingsMan/{2}"},
            {CMGPIInterfaces.EditorialMan,   "https://{0}:{1}/CMGPI/EditorialMan/{2}"},
            {CMGPIInterfaces.ApprovalMan,    "https://{0}:{1}/CMGPI/ApprovalMan/{2}"},
            {CMGPIInterfaces.StatisticsMan,  "https://{0}:{1}/CMGPI/StatisticsMan/{2}"},
            {CMGPIInterfaces.AuditMan,       "https://{0}:{1}/CMGPI/AuditMan/{2}"},
            {CMGPIInterfaces.LicensingMan,   "https://{0}:{1}/CMGPI/LicensingMan/{2}"},
            {CMGPIInterfaces.SearchMan,      "https://{0}:{1}/CMGPI/SearchMan/{2}"},
            {CMGPIInterfaces.SamlAuth,       "https://{0}:{1}/CMGPI/SamlAuth/{2}"},
            {CMGPIInterfaces.MigrationMan,   "https://{0}:{1}/CMGPI/MigrationMan/{2}"}
        };

        private const int _defaultFrontendPort = 443;
        private const int _defaultBackendPort = 8000;

        private readonly string _server;
        private readonly int _port;
        private readonly Dictionary<CMGPIInterfaces, string> _uris;

        #region Constructor

        public UriBuilder(bool useBackend, string server, int port) {
            // Port 0 selects a default below; any value outside 0 to 65535 throws.
            if (port < 0 || port > 65535) {
                throw new ArgumentOutOfRangeException();
            }

            _server = server;
            // Port 0 gives 8000 when useBackend is true and 443 when it is false; any other port
            // is kept.
            _port = (0 == port)
                ? ((useBackend) ? _defaultBackendPort : _defaultFrontendPort)
                : port;
            // Frontend mode builds a new map for each instance and leaves the shared static map
            // untouched.
            _uris = (useBackend) 
                ? _backendUris 
                : _backendUris.Select(pair => MakeFrontendPair(pair)).ToDictionary(pair => pair.Key, pair => pair.Value);
        }

        #endregion

        public string BuildUri(CMGPIInterfaces i, string action) {
            // Only interfaces present in the map are accepted; any other value throws
            // InvalidOperationException.
            if (!_uris.ContainsKey(i)) {
                throw new InvalidOperationException();
            }

            return string.Format(_uris[i], _server, _port, action);
        }

        #region Helpers

        private KeyValuePair<CMGPIInterfaces, string> MakeFrontendPair(KeyValuePair<CMGPIInterfaces, string> pair) {
            var value = pair.Value.Replace("CMGPI", "api/1.0");
            return new KeyValuePair<CMGPIInterfaces, string>(pair.Key, value);
        }

        #endregion
    }
}
