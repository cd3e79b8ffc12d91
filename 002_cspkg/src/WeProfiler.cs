/*
 * Times named code sections with one shared Stopwatch that starts on the first StartSample.
 * StartSample stamps a start tick, StopSample adds the elapsed ticks to that name's per-frame
 * total, and OnFrameEnd folds each total into a smoothed average and resets it. StopSample for a
 * name never started is ignored.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;

public class WeProfiler
{
    public class ProfilingData
    {
        public long avgTime;
        public long ticksThisFrame;
        public long maxTime;
        public long minTime;
        public long startTicks;
    }

    private static Dictionary<string, ProfilingData> data = new Dictionary<string, ProfilingData>();
    private static Stopwatch watch = new Stopwatch();

    private static Boolean inited = false;

    public static void StartSample(string name)
    {
        if (!inited)
        {
            watch.Start();
            inited = true;
        }

        ProfilingData target;
        if (!data.TryGetValue(name, out target))
        {
            target = new ProfilingData();
            target.avgTime = 0;
            target.maxTime = 0;
            // minTime starts at 10000 ticks, so it only changes once an average drops below that.
            target.minTime = 10000;
            data[name] = target;
        }
        target.startTicks = watch.ElapsedTicks;
    }

    public static void StopSample(string name)
    {
        ProfilingData target;
        if (data.TryGetValue(name, out target))
        {
            long ticksEnd = watch.ElapsedTicks;
            long duration = ticksEnd - target.startTicks;
            target.ticksThisFrame += duration;
        }
    }

    public static void OnFrameEnd()
    {
        foreach (ProfilingData sample in data.Values)
        {
            // Exponential smoothing in Stopwatch ticks: an average of 100 and a frame total of 200
            // give 70 + 60 = 130, truncated by the cast.
            sample.avgTime = (long)(sample.avgTime * 0.7 + sample.ticksThisFrame * 0.3);
            sample.minTime = sample.minTime > sample.avgTime ? sample.avgTime : sample.minTime;
            sample.maxTime = sample.maxTime < sample.avgTime ? sample.avgTime : sample.maxTime;
            sample.ticksThisFrame = 0;
        }
    }

    public static ProfilingData GetProfileData(string name)
    {
        ProfilingData target;
        if (data.TryGetValue(name, out target))
            return target;
        return null;
    }
}
