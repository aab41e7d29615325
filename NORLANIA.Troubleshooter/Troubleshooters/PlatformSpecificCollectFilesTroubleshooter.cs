/*
 * Lets a file-collecting check list separate paths for Windows and macOS and picks the set
 * matching the current platform.
 */
using System.Collections.Generic;

namespace NORLANIA.Troubleshooter.Troubleshooters;

public abstract class PlatformSpecificCollectFilesTroubleshooter : CollectFilesTroubleshooter
{
    private readonly IPlatform platform;

    protected PlatformSpecificCollectFilesTroubleshooter(IPlatform platform)
    {
        this.platform = platform;
    }

    public override bool RunOnWindows { get; } = true;
    public override bool RunOnMacOs { get; } = true;

    protected abstract List<(string Name, string ActualPath)> TargetFilesWindows { get; }
    protected abstract List<(string Name, string ActualPath)> TargetFilesMacOs { get; }

    /// <summary>
    /// Evaluated on each access; Windows takes priority, and any other system yields an empty list,
    /// so the check returns no items.
    /// </summary>
    protected sealed override List<(string Name, string ActualPath)> TargetFiles =>
        this.platform.OperatingSystem_IsWindows() ? this.TargetFilesWindows
        : this.platform.OperatingSystem_IsMacOS() ? this.TargetFilesMacOs
        : new List<(string Name, string ActualPath)>();
}
