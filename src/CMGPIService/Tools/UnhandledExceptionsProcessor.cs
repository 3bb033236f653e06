/*
 * Captures a full-memory minidump and a copy of the trace log when the process hits an unhandled
 * exception or a caller reports a fatal error. Initialize must run first: it stores the logger
 * used by every later step and subscribes to AppDomain.UnhandledException. Handle names the
 * incident from the local time and writes the dump to the temp folder. It then moves the dump next
 * to the trace log and places a copy of that log beside it, with both files named after the
 * incident.
 */
using BriteLix;
using BriteLix.Tools;
using NLog;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using static BriteLix.Tools.WinApi;

namespace CMGPISvc.Tools
{
    static public class UnhandledExceptionsProcessor {
        /// <summary>
        /// Includes full memory plus handle, thread and unloaded-module data, so a dump can be as
        /// large as the process's memory.
        /// </summary>
        private const MinidumpType _dumpType = 
            MinidumpType.MiniDumpWithFullMemory 
            | MinidumpType.MiniDumpWithHandleData 
            | MinidumpType.MiniDumpWithUnloadedModules 
            | MinidumpType.MiniDumpWithFullMemoryInfo 
            | MinidumpType.MiniDumpWithThreadInfo;

        static Logger _logger = null;
        /// <summary>
        /// Set by Handle before CollectDump reads it to name the dump file.
        /// </summary>
        static string _incidentName = null;

        static public void Initialize(Logger logger) {
            _logger = logger;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            _logger.Debug("initialized");
        }

        static public void FatalError(Exception e) {
            _logger.Fatal(e);
            Handle();
        }

        static private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Handle();
        }

        static private void Handle() {
            // Names follow Incident-yyyy-MM-dd_HH-mm-ss in local time, so their resolution is one
            // second.
            _incidentName = string.Format("Incident-{0}", DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
            var dumpFileName = CollectDump();

            var fileLogName = PathTools.GetTracesFileName();

            if (string.IsNullOrWhiteSpace(fileLogName)) {
                _logger.Error("no way to find out log placement");
                // When the log location is unknown, the dump is left in the temp folder.
                return;
            }

            var dirName = Path.GetDirectoryName(fileLogName);

            var newDumpFileName = Path.Combine(dirName, string.Format("{0}.dmp", _incidentName));
            var newLogFileName =  Path.Combine(dirName, string.Format("{0}.log", _incidentName));

            // The log is copied with overwrite, while the dump is moved, so the temp copy no
            // longer exists afterwards.
            File.Copy(fileLogName, newLogFileName, true);
            _logger.Error("traces log file was copied from {0} to {1}", fileLogName, newLogFileName);

            File.Move(dumpFileName, newDumpFileName);
            _logger.Error("collected backup was moved from {0} to {1}", dumpFileName, newDumpFileName);
        }

        static private string CollectDump() {
            var dumpFileName = Path.Combine(InstanceSettings.TempFolder, string.Format("{0}.dmp", _incidentName));

            _logger.Error("collecting dump to " + dumpFileName);

            MINIDUMP_EXCEPTION_INFORMATION mei = new MINIDUMP_EXCEPTION_INFORMATION();
            mei.ThreadId = WinApi.GetCurrentThreadId();
            mei.ExceptionPointers = Marshal.GetExceptionPointers();
            // A value of 1 tells MiniDumpWriteDump that the exception pointers refer to memory in
            // the process being dumped.
            mei.ClientPointers = 1;

            using (var process = Process.GetCurrentProcess()) {
                // FileMode.CreateNew throws if a dump with the same incident name already exists,
                // as with two incidents in the same second.
                using (var dumpFile = new FileStream(dumpFileName, FileMode.CreateNew)) {
                    WinApi.MiniDumpWriteDump(
                        process.Handle,
                        (uint)process.Id,
                        dumpFile.SafeFileHandle,
                        _dumpType,
                        ref mei,
                        IntPtr.Zero,
                        IntPtr.Zero
                    );
                }
            }

            _logger.Error("process was dumped to {0} due to unhandled exception", dumpFileName);

            return dumpFileName;
        }
    }
}
