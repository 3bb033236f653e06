/*
 * Keeps a local copy of a resource no older than a given interval. RefreshFile checks the copy's
 * last write time and runs the refresh action only when the copy is missing or stale. The default
 * action downloads the source over HTTP or copies a file path over the cached copy.
 */
using NLog;
using System;
using System.IO;
using System.Net;

namespace BriteLix.Tools
{
    public static class CachedResource {
        private static readonly Logger _logger = LogManager.GetCurrentClassLogger();

        public static void RefreshFile(string sourceUri, string cachedName, TimeSpan refreshInterval) {
            RefreshFile(cachedName, refreshInterval, () => { Refresh(sourceUri, cachedName); });
        }

        public static void RefreshFile(string cachedName, TimeSpan refreshInterval, Action refresh) {
            if (TimeExtended(cachedName, refreshInterval)) {
                refresh();
            }
        }

        static bool TimeExtended(string fileName, TimeSpan refreshInterval) {
            // A missing file counts as expired, so the first call always fetches.
            bool result = true;

            if (File.Exists(fileName)) {
                var fileChanged = File.GetLastWriteTimeUtc(fileName);
                var now = DateTime.UtcNow;

                // With an interval of one hour and a last write at 10:00 UTC, the time 11:30 gives
                // 11:00 < 11:30 and the file is refreshed, while at 10:45 it is kept.
                result = fileChanged + refreshInterval < DateTime.UtcNow;

                _logger.Trace(string.Format("file {0} last write time {1}, refresh interval {2}, current time {3}. So result is {4}", fileName, fileChanged, refreshInterval, now, result));
            } else {
                _logger.Trace("file " + fileName + " not found");
            }

            return result;
        }

        static public void Refresh(string sourceUri, string cachedName) {
            _logger.Trace("refresh " + cachedName + " from " + sourceUri);

            // Any source starting with "http", including https, is fetched by GET; anything else
            // is treated as a file path.
            if (sourceUri.StartsWith("http")) {

                WebRequest request = HttpWebRequest.Create(sourceUri);
                request.Method = "GET";

                using (var response = request.GetResponse()) {
                    using (var stream = response.GetResponseStream()) {
                        // FileMode.Create truncates an existing cached file, so the download
                        // replaces it entirely.
                        using (var file = new FileStream(cachedName, FileMode.Create, FileAccess.Write)) {
                            stream.CopyTo(file);
                        }
                    }
                }

            } else {
                File.Copy(sourceUri, cachedName, true);
            }

            var fileSize = new FileInfo(cachedName).Length;

            _logger.Trace(string.Format("refresh was done, read {0}", fileSize));
        }
    }
}
