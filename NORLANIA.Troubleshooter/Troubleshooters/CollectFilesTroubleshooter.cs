/*
 * Base for checks that read whole text files from paths supplied by a subclass, one result item
 * per file under its given name.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace NORLANIA.Troubleshooter.Troubleshooters;

public abstract class CollectFilesTroubleshooter : ITroubleshooter
{
    public abstract bool RunOnWindows { get; }
    public abstract bool RunOnMacOs { get; }

    protected abstract List<(string Name, string ActualPath)> TargetFiles { get; }

    public async Task<TroubleShootResult> RunAsync()
    {
        var result = new TroubleShootResult();
        try
        {
            foreach (var targetFile in this.TargetFiles)
            {
                var content = File.ReadAllText(targetFile.ActualPath);
                result.ResultItems.Add((targetFile.Name, content));
            }
        }
        catch (System.Exception ex)
        {
            result.Exception = ex;
        }

        return result;
    }
}
