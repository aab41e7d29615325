/*
 * Contract for handing off all tools' results; the workflow reads true as a successful upload.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using NORLANIA.Troubleshooter.Troubleshooters;

namespace NORLANIA.Troubleshooter.Services;

public interface ITroubleshootResultsProcessor
{
    Task<bool> ProcessResultsAsync(List<(string toolName, TroubleShootResult result)> results);
}
