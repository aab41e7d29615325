/*
 * Reports six text values about the running system as (name, value) pairs: the OS description and
 * version, the OS and process architecture, the .NET runtime description and the processor count.
 * It is enabled for both Windows and macOS, and every value comes from the runtime without
 * starting a process.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace NORLANIA.Troubleshooter.Troubleshooters;

public partial class OsInformationTroubleshooter : SimpleResultTroubleShooter
{
    public override bool RunOnWindows => true;

    public override bool RunOnMacOs => true;

    protected override IEnumerable<(string, string)> EnumerateInfo()
    {
        yield return ("OSDescription", RuntimeInformation.OSDescription);
        yield return ("OSVersion", Environment.OSVersion.ToString());
        yield return ("OSArchitecture", RuntimeInformation.OSArchitecture.ToString());
        yield return ("ProcessArchitecture", RuntimeInformation.ProcessArchitecture.ToString());
        yield return ("FrameworkDescription", RuntimeInformation.FrameworkDescription);
        yield return ("ProcessorCount", Environment.ProcessorCount.ToString());
    }
}
