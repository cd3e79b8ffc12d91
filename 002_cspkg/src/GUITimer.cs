/*
 * Runs a callback as a WorldTimerRoutine tick, capped at a maximum number of calls.
 */
using UnityEngine;

public class GUITimer : WorldTimerRoutine
{
    public delegate void TimerCallBack();

    private event GUITimer.TimerCallBack TimerFunction;

    private int calledTimes;

    private int maxCalledTimes;

    public GUITimer(GUITimer.TimerCallBack callBack, int inMaxCalledTimers)
    {
        this.TimerFunction = callBack;
        // Counts below 1 are raised to 1, so the callback always runs at least once.
        this.maxCalledTimes = ((inMaxCalledTimers >= 1) ? inMaxCalledTimers : 1);
    }

    public override bool OnTime()
    {
        this.TimerFunction();
        this.calledTimes++;
        // Returning false ends the routine. Example: with a max of 3, the calls return true, true,
        // false.
        return this.calledTimes < this.maxCalledTimes;
    }
}
