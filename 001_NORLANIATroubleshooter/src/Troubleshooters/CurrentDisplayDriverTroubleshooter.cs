namespace NORLANIA.Troubleshooter.Troubleshooters;

public partial class CurrentDisplayDriverTroubleshooter : ITroubleshooter
{
    /// <summary>
    /// Ten seconds, in milliseconds.
    /// </summary>
    private const int PowerShellQueryTimeoutMilliseconds = 10000;

    public bool RunOnWindows { get; }
    public bool RunOnMacOs { get; }
}
