/*
 * Base for checks that yield name and content pairs; the sequence is fully enumerated
 * synchronously into a completed task.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NORLANIA.Troubleshooter.Troubleshooters;

public abstract class SimpleResultTroubleShooter : ITroubleshooter
{
    public virtual bool RunOnWindows { get; }

    public virtual bool RunOnMacOs { get; }

    public virtual Task<TroubleShootResult> RunAsync()
    {
        try
        {
            return Task.FromResult(new TroubleShootResult { ResultItems = new List<(string, string)>(this.EnumerateInfo()) });
        }
        catch (Exception ex)
        {
            // An enumeration error drops any pairs already yielded, leaving an empty item list
            // beside the exception.
            return Task.FromResult(new TroubleShootResult { Exception = ex });
        }
    }

    protected abstract IEnumerable<(string, string)> EnumerateInfo();
}
