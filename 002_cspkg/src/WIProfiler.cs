using UnityEngine;

/// <summary>
/// Marks named sections of a frame for the engine's profiler. Each BeginSample needs its
/// EndSample.
/// </summary>
public static class WIProfiler
{
    public static void BeginSample(string name)
    {
        Profiler.BeginSample(name);
    }

    public static void EndSample()
    {
        Profiler.EndSample();
    }
}
