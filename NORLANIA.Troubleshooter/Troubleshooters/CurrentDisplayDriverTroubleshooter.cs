/*
 * Queries each display adapter's name, driver version and driver date by starting PowerShell
 * without a profile or window, and stores its standard output as one text item named
 * DisplayDrivers. It is flagged for Windows only, and every failure is caught and kept on the
 * result, so the method returns normally.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace NORLANIA.Troubleshooter.Troubleshooters;

public partial class CurrentDisplayDriverTroubleshooter : ITroubleshooter
{
    /// <summary>
    /// Ten seconds, in milliseconds.
    /// </summary>
    private const int PowerShellQueryTimeoutMilliseconds = 10000;

    public bool RunOnWindows { get; } = true;
    public bool RunOnMacOs { get; }

    /// <summary>
    /// Lists the display adapters with their driver through PowerShell; a missing PowerShell, a
    /// timeout or a non-zero exit code is recorded in Exception.
    /// </summary>
    public async Task<TroubleShootResult> RunAsync()
    {
        var result = new TroubleShootResult();
        try
        {
            using var process = Process.Start(new ProcessStartInfo("powershell",
                "-NoProfile -NonInteractive -Command \"Get-CimInstance Win32_VideoController | Format-List Name, DriverVersion, DriverDate\"")
            {
                RedirectStandardOutput = true,
                UseShellExecute = false,
                CreateNoWindow = true,
            });
            // Reading starts before the wait, so a full output pipe cannot stall PowerShell while
            // it is being waited on.
            var output = process.StandardOutput.ReadToEndAsync();
            using var timeout = new CancellationTokenSource(PowerShellQueryTimeoutMilliseconds);
            try
            {
                await process.WaitForExitAsync(timeout.Token);
            }
            catch (OperationCanceledException)
            {
                // Kill(true) ends the whole process tree. The timeout is then rethrown as a
                // TimeoutException and recorded by the outer catch.
                process.Kill(true);
                throw new TimeoutException($"PowerShell did not answer within {PowerShellQueryTimeoutMilliseconds} ms.");
            }

            if (process.ExitCode != 0)
                throw new InvalidOperationException($"PowerShell exited with code {process.ExitCode}.");
            // The output is awaited only after a zero exit code, so a failed run adds no item.
            result.ResultItems.Add(("DisplayDrivers", await output));
        }
        catch (Exception ex)
        {
            result.Exception = ex;
        }

        return result;
    }
}
