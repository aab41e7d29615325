/*
 * A check: per-platform opt-in flags and an async run returning results.
 */
using System.Threading.Tasks;

namespace NORLANIA.Troubleshooter.Troubleshooters;

public interface ITroubleshooter
{
    bool RunOnWindows { get; }
    bool RunOnMacOs { get; }

    Task<TroubleShootResult> RunAsync();
}
