/*
 * Maps domain names to domain controllers from a JSON file in the application directory, read once
 * by the static constructor into a lowercase-keyed dictionary. Lookups lowercase the requested
 * FQDN and return the mapped controller, or null when there is no entry.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace BriteLix.Tools
{
    [DataContract]
    public class DomainToDCMapItem
    {
        [DataMember]
        public String domainFqdn
        {
            get;
            set;
        }

        [DataMember]
        public String dc
        {
            get;
            set;
        }
    }

    /// <summary>
    /// This may be needed in cases where DNS cannot resolve a domain's FQDN to a
    /// Domain Controller IP address/name.
    /// </summary>
    public static class DomainToDCMap
    {
        private const String _domainMap = "DomainToDCMap.json";
        private static readonly Logger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Keys are lowercased FQDNs; if the file lists a domain twice, the later entry wins.
        /// </summary>
        private static readonly Dictionary<String, String> _dcs = new Dictionary<String, String>();
        static DomainToDCMap()
        {
            // Runs once, on first use of the class; an exception here makes every later use throw
            // TypeInitializationException.
            DomainToDCMapItem[] domainMap = JsonFile.Read<DomainToDCMapItem[]>(PathTools.MakePathInAppDir(_domainMap));
            foreach(DomainToDCMapItem domain in domainMap)
            {
                _dcs[domain.domainFqdn.ToLower()] = domain.dc;
            }
            _logger.Debug(string.Format("DomainToDCMap contains {0}", _dcs.Count));
            foreach (KeyValuePair<String, String> pair in _dcs)
            {
                _logger.Debug("DomainToDCMap " + pair.Key + " => " + pair.Value);
            }
        }

        public static String GetDC(DomainName domain)
        {
            String dc = null;

            // Lowercasing matches the constructor's keys, so "Corp.Example" finds an entry stored
            // as "corp.example".
            String domainFqdn = domain.FullyQualifiedDomainName.ToLower();
            if (_dcs.ContainsKey(domainFqdn))
            {
                dc = _dcs[domainFqdn];
                _logger.Trace("GetDC " + domainFqdn + " => " + dc);
            }
            else
            {
                _logger.Trace("GetDC " + domainFqdn + " => null (use default)");
            }

            // Null tells callers to fall back to their default controller lookup.
            return dc;
        }
    }
}
