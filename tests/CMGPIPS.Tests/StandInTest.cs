using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Management.Automation;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CMGPIPS.Tests;

/// <summary>
/// Each test gets a fresh CMGPI server stand-in started from the sample directory, and a PowerShell
/// runspace that imports the built module and connects to it as a user would.
/// </summary>
public abstract class StandInTest : IDisposable
{
    public const string Corp = "corp.example.com";
    public const string Branch = "branch.corp.example.com";
    public const string Tenant = "8f3c2a10-5b7e-4d21-9c6a-2e1f0b7d4a90";
    public const string DefaultPolicy = "CN={31B2F340-016D-11D2-945F-00C04FB984F9},CN=Policies,CN=System,DC=corp,DC=example,DC=com";
    public const string Baseline = "CN={5E1C2B7A-3D4F-4A6B-8C9D-0E1F2A3B4C5D},CN=Policies,CN=System,DC=corp,DC=example,DC=com";
    public const string Workstations = "OU=Workstations,DC=corp,DC=example,DC=com";
    public const string EdgeProfile = "CN=b7e1d2c3-0a4f-4e6b-9d8c-1f2e3a4b5c6d,CN=SettingsCatalog,DC=8f3c2a10-5b7e-4d21-9c6a-2e1f0b7d4a90";

    public static readonly string StandInDir = Metadata("StandInDir");
    private static readonly string ModulePath = Path.Combine(AppContext.BaseDirectory, "CMGPIPS.dll");

    private readonly Process _server;
    private readonly PowerShell _ps;
    protected readonly int Port;

    protected StandInTest(bool connect = true)
    {
        Port = FreePort();
        var dll = Path.Combine(StandInDir, "bin", Metadata("Configuration"), "net10.0", "CMGPIServer.dll");
        var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true };
        foreach (var a in new[] { dll, "--directory", Path.Combine(StandInDir, "sample-directory.json"), "--port", Port.ToString(),
                                  "--cert", Path.Combine(StandInDir, ".cert", "localhost.pem"), "--key", Path.Combine(StandInDir, ".cert", "localhost.key") })
            start.ArgumentList.Add(a);
        _server = Process.Start(start);
        // The ready signal is the server's first stdout line. A null result means the stream
        // closed before any line was written, and a timeout after 60 seconds is treated the same
        // way; both report whatever the server wrote to stderr.
        var ready = _server.StandardOutput.ReadLineAsync();
        if (!ready.Wait(TimeSpan.FromSeconds(60)) || ready.Result == null)
            throw new InvalidOperationException("the stand-in did not start: " + _server.StandardError.ReadToEnd());

        _ps = PowerShell.Create();
        Run($"Import-Module '{ModulePath}'");
        // With connect set to false, the module is imported but no connection is made.
        if (connect)
            Run($"$null = Connect-CMServer -Server localhost -Port {Port} -UseBackend");
    }

    /// <summary>
    /// Reads AssemblyMetadata attributes from the test assembly. Single throws if the key is absent
    /// or repeated, so a missing key fails when the static fields are initialized.
    /// </summary>
    private static string Metadata(string key) =>
        typeof(StandInTest).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().Single(a => a.Key == key).Value;

    protected static int FreePort()
    {
        // Binding to port 0 makes the OS choose an unused loopback port. The listener is stopped
        // right away so the server can bind that port.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>Runs a script in the test's runspace; any error fails the test.</summary>
    protected Collection<PSObject> Run(string script)
    {
        // Clearing the commands and the error stream first keeps each call's pipeline and errors
        // apart from the previous call. Runspace variables still persist between calls.
        _ps.Commands.Clear();
        _ps.Streams.Error.Clear();
        var result = _ps.AddScript(script).Invoke();
        // Errors written to the error stream are gathered into one InvalidOperationException, with
        // their messages joined by "; ".
        if (_ps.HadErrors)
            throw new InvalidOperationException(string.Join("; ", _ps.Streams.Error.Select(e => e.Exception.Message)));
        return result;
    }

    /// <summary>
    /// Unwraps each PSObject to its BaseObject and casts it. Output of any other type throws
    /// InvalidCastException and fails the test.
    /// </summary>
    protected T[] Run<T>(string script) => Run(script).Select(o => (T)o.BaseObject).ToArray();

    /// <summary>Runs a script that must fail and answers the error the user sees.</summary>
    protected string Fails(string script)
    {
        var e = Assert.ThrowsAny<Exception>(() => Run(script));
        // For a RuntimeException thrown by Invoke, the message comes from its ErrorRecord.
        // Otherwise it is the joined message that Run built.
        return e is RuntimeException r ? r.ErrorRecord.Exception.Message : e.Message;
    }

    public void Dispose()
    {
        _ps.Dispose();
        // Kill(true) also ends any child processes the server started.
        _server.Kill(true);
        _server.Dispose();
    }
}
