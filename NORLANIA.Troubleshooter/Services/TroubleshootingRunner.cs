/*
 * Collects results by running registered troubleshooters in registration order, awaiting each
 * before starting the next.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using NORLANIA.Troubleshooter.Troubleshooters;
using Instances = NORLANIA.Troubleshooter.Services.SimpleIoC;

namespace NORLANIA.Troubleshooter.Services;

public class TroubleshootingRunner
{
    private readonly IPlatform platform;

    public TroubleshootingRunner(IPlatform platform)
    {
        this.platform = platform;
    }

    /// <summary>
    /// Runs each registered check whose flag matches the platform, one after another.
    /// </summary>
    public async Task<List<(string toolName, TroubleShootResult result)>> RunAsync()
    {
        var results = new List<(string toolName, TroubleShootResult result)>();
        foreach (var (_, instance) in Instances.RegisteredTypes)
        {
            // On Windows only RunOnWindows counts; otherwise RunOnMacOs counts only on macOS, so
            // other systems run nothing. Null or non-troubleshooter entries are skipped.
            if (instance is ITroubleshooter troubleshooter
                && (this.platform.OperatingSystem_IsWindows() ? troubleshooter.RunOnWindows
                    : this.platform.OperatingSystem_IsMacOS() && troubleshooter.RunOnMacOs))
            {
                // The tool name is the concrete class name, which Zipper also uses as the folder
                // name in the ZIP.
                results.Add((troubleshooter.GetType().Name, await troubleshooter.RunAsync()));
            }
        }

        return results;
    }
}
