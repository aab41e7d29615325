using NORLANIA.Troubleshooter.Services;
using NORLANIA.Troubleshooter.Troubleshooters;
using Instances = NORLANIA.Troubleshooter.Services.SimpleIoC;

namespace NORLANIA.Troubleshooter.Services;

/// <summary>
/// Runs the checks, using the platform to decide which apply to this operating system.
/// </summary>
public class TroubleshootingRunner
{
    private readonly IPlatform platform;

    public TroubleshootingRunner(IPlatform platform)
    {
        this.platform = platform;
    }
}
