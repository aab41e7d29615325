using System.Collections.Generic;

namespace NORLANIA.Troubleshooter.Troubleshooters;

public partial class SEBLogFileCollectingTroubleshooter : PlatformSpecificCollectFilesTroubleshooter
{
    /// <summary>
    /// Backing lists for the Windows and macOS file sets, as (archive name, path on disk) pairs.
    /// </summary>
    private readonly List<(string Name, string ActualPath)> windows;
    private readonly List<(string Name, string ActualPath)> macOs;
    protected override List<(string Name, string ActualPath)> TargetFilesWindows { get; }
    protected override List<(string Name, string ActualPath)> TargetFilesMacOs { get; }
}
