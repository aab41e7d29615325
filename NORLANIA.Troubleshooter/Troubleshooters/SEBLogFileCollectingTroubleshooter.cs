/*
 * Collects log files: Client.log and Runtime.log from a Logs folder under local application data
 * on Windows, and a single log from the user's Library/Logs folder on macOS.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace NORLANIA.Troubleshooter.Troubleshooters;

public partial class SEBLogFileCollectingTroubleshooter : PlatformSpecificCollectFilesTroubleshooter
{
    /// <summary>
    /// Backing lists for the Windows and macOS file sets, as (archive name, path on disk) pairs.
    /// </summary>
    private readonly List<(string Name, string ActualPath)> windows;
    private readonly List<(string Name, string ActualPath)> macOs;

    public SEBLogFileCollectingTroubleshooter(IPlatform platform)
        : base(platform)
    {
        // Both lists are built in the constructor on every platform. The base class picks which
        // one is read, so the other paths are computed but unused.
        var windowsLogs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SafeExamBrowser", "Logs");
        this.windows = new List<(string Name, string ActualPath)>
        {
            ("Client.log", Path.Combine(windowsLogs, "Client.log")),
            ("Runtime.log", Path.Combine(windowsLogs, "Runtime.log")),
        };
        // On macOS, UserProfile is the home folder, so this resolves to ~/Library/Logs followed by
        // the app's own folder.
        var macOsLogs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Library", "Logs", "SafeExamBrowser");
        this.macOs = new List<(string Name, string ActualPath)>
        {
            ("SafeExamBrowser.log", Path.Combine(macOsLogs, "SafeExamBrowser.log")),
        };
    }

    protected override List<(string Name, string ActualPath)> TargetFilesWindows => this.windows;
    protected override List<(string Name, string ActualPath)> TargetFilesMacOs => this.macOs;
}
