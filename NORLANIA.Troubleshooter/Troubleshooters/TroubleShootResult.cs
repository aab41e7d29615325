/*
 * Result of one check: name and content pairs, plus any exception raised.
 */
using System;
using System.Collections.Generic;

namespace NORLANIA.Troubleshooter.Troubleshooters;

public class TroubleShootResult
{
    public Exception Exception { get; set; }
    public List<(string, string)> ResultItems { get; set; } = new List<(string, string)>();
}
