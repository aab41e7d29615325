using System.Collections.Generic;

namespace NORLANIA.Troubleshooter.Troubleshooters;

/// <summary>
/// Picks the file list for the current operating system through the injected platform.
/// </summary>
public abstract class PlatformSpecificCollectFilesTroubleshooter : CollectFilesTroubleshooter
{
    private readonly IPlatform platform;

    protected PlatformSpecificCollectFilesTroubleshooter(IPlatform platform)
    {
        this.platform = platform;
    }

    public override bool RunOnWindows { get; }
    public override bool RunOnMacOs { get; }

    /// <summary>
    /// Lists used when the platform reports Windows or macOS; subclasses supply both.
    /// </summary>
    protected abstract List<(string Name, string ActualPath)> TargetFilesWindows { get; }
    protected abstract List<(string Name, string ActualPath)> TargetFilesMacOs { get; }

    /// <summary>
    /// Sealed so subclasses cannot bypass the per-platform lists.
    /// </summary>
    protected sealed override List<(string Name, string ActualPath)> TargetFiles { get; }
}
