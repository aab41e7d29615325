/*
 * Holds a static, ordered list of type and instance pairs that the runner scans.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using NORLANIA.Troubleshooter.Troubleshooters;

namespace NORLANIA.Troubleshooter.Services;

public class SimpleIoC
{
    public static List<(Type, object)> RegisteredTypes = new()
    {
        (typeof(IPlatform), null),
    };

    /// <summary>
    /// Re-registering a type swaps its instance in place, keeping one entry per type at its first
    /// position; new types are appended.
    /// </summary>
    public static void Register<T>(T inst)
        where T : class
    {
        for (var i = 0; i < RegisteredTypes.Count; i++)
        {
            if (RegisteredTypes[i].Item1 == typeof(T))
            {
                RegisteredTypes[i] = (typeof(T), inst);
                return;
            }
        }

        RegisteredTypes.Add((typeof(T), inst));
    }
}
