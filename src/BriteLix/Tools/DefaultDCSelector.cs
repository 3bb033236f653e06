/*
 * Looks up the primary domain controller of a domain through the Win32 DsGetDcName call and
 * returns its name with the leading backslashes removed. On any failure it logs the error and
 * returns null instead of throwing.
 */
using NLog;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace BriteLix.Tools {
    public static class DefaultDCSelector {
        static private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        static public string Select(DomainName domainName) {
            _logger.Trace(string.Format("selecting default dc in {0}", domainName));

            string defaultDC = null;

            IntPtr buffer = IntPtr.Zero;

            try {
                // DS_PDC_REQUIRED limits the answer to the primary domain controller.
                int lastError = WinApi.DsGetDcName(null, domainName.FullyQualifiedDomainName, IntPtr.Zero, null, WinApi.DSGETDCNAME_FLAGS.DS_PDC_REQUIRED, out buffer);

                if (0 != lastError) {
                    _logger.Error(string.Format("DsGetDcName gave {0} on {1}", lastError, domainName));
                    // This Win32Exception is caught by the handler below, so the caller gets null
                    // rather than an exception.
                    throw new Win32Exception(lastError);
                }

                // The controller name comes back with two leading backslashes, so \\DC01 becomes
                // DC01.
                defaultDC = ((WinApi.DOMAIN_CONTROLLER_INFO)Marshal.PtrToStructure(buffer, typeof(WinApi.DOMAIN_CONTROLLER_INFO))).DomainControllerName.Trim('\\');

            } catch (Exception e) {
                _logger.Error(e, string.Format("error on dc looking for {0}", domainName));
            } finally {
                // The buffer is allocated by the API and is released with NetApiBufferFree here,
                // including after a failure.
                if (IntPtr.Zero != buffer) {
                    WinApi.NetApiBufferFree(buffer);
                }
            }

            _logger.Trace(string.Format("default dc for {0} is {1}", domainName, defaultDC));

            return defaultDC;
        }
    }
}
