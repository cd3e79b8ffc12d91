/*
 * An actor that runs timed callbacks as update modules. AddTimer wraps a WorldTimerRoutine in a
 * LogicalRoutineModule, which calls OnBegin at once and sleeps until the delay has passed in
 * frames. It then calls OnTime once, or repeatedly at the loop interval while OnTime returns true.
 * Each timer gets an increasing id, which CancelTimer uses to find and remove its module.
 */
using UnityEngine;

public class LogicalWorldTimer : LogicalActor
{
    /// <summary>
    /// Last id handed out; ids start at 1 because the counter is pre-incremented.
    /// </summary>
    protected uint worldTimerID;
    public LogicalWorldTimer ()
    {
        worldTimerID = 0;
    }

    public uint AddTimer(WorldTimerRoutine inRoutine, int nDelayTimeInMS, bool isLoop = false, int nLoopInteravlInMS = 0)
    {
        LogicalRoutineModule module = CreateUpdateModule(typeof(LogicalRoutineModule), this, 1) as LogicalRoutineModule;
        module.SetTimerRoutineInfo(inRoutine, nDelayTimeInMS, isLoop, nLoopInteravlInMS);

        ++worldTimerID;
        // The id is assigned after SetTimerRoutineInfo, so OnBegin has already run before the
        // module has its id.
        module.RoutineTimerID = worldTimerID;

        return worldTimerID;
    }

    public void CancelTimer(uint inTimerID)
    {
        // Ids above the last one issued cannot exist, so cancelling them does nothing.
        if (inTimerID > worldTimerID)
        {
            return;
        }

        LogicalModule module = FindModule(delegate(LogicalModule inModule) 
            {
                
                if (inModule is LogicalRoutineModule)
                {
                    LogicalRoutineModule routineModule = inModule as LogicalRoutineModule;
                    if (routineModule.RoutineTimerID == inTimerID)
                    {
                        return true;;
                    }
                }
                return false;
            });

        RemoveMoudle(module);
    }

    protected class LogicalRoutineModule : LogicalUpdateModule
    {
        protected WorldTimerRoutine timerRoutine;
        protected bool isLoop;
        protected int loopIntervalFrameNum;
        protected uint routineTimerID;
        public LogicalRoutineModule(LogicalActor inOwner, int inUpdateFrameNum) : base(inOwner, inUpdateFrameNum)
        {
            loopIntervalFrameNum = 0;
        }

        public uint RoutineTimerID
        {
            get
            {
                return routineTimerID;
            }
            set
            {
                routineTimerID = value;
            }
        }
        public void SetTimerRoutineInfo(WorldTimerRoutine inRoutine, int nDelayTimeInMS, bool inIsLoop = false, int nLoopInteravlInMS = 0)
        {
            timerRoutine = inRoutine;
            isLoop = inIsLoop;
            if (isLoop)
            {
                if (nLoopInteravlInMS <= 0)
                {
                    WICore.InternalWarning(string.Format("SetTimerRoutineInfo nLoopInteravlInMS [{0}] can't be less than 0", nLoopInteravlInMS));
                    // A non-positive interval is clamped to 1 ms before conversion to frames.
                    nLoopInteravlInMS = 1; //不能小于1ms
                }
                loopIntervalFrameNum = LogicalWorld.Instance.Game.TimeInMillisecondToFrameCount(nLoopInteravlInMS);
            }
            inRoutine.OnBegin();
            // A delay of zero or less only logs a warning and sets no awake frame.
            if (nDelayTimeInMS > 0)
            {
                int delayFrameNum = LogicalWorld.Instance.Game.TimeInMillisecondToFrameCount(nDelayTimeInMS);
                SetAwakeFrame(LogicalWorld.Instance.FrameCount + delayFrameNum);
            }
            else
            {
                WICore.InternalWarning(string.Format("SetTimerRoutineInfo nDelayTimeInMS [{0}] must be greater than 0", nDelayTimeInMS));
            }
        }

        public override ModuleSleepType Update()
        {
            bool isRenew=false;
            // A looping routine is rescheduled only while OnTime returns true; a non-looping
            // routine's OnTime result is ignored, and the module returns SleepType_Forever after
            // one call.
            if (isLoop)
            {
                isRenew = timerRoutine.OnTime();
                if (isRenew)
                {
                    SetAwakeFrame(LogicalWorld.Instance.FrameCount + loopIntervalFrameNum);
                }
            }
            else
            {
                timerRoutine.OnTime();
            }
            if (isRenew)
            {
                return ModuleSleepType.SleepType_None;
            }
            return ModuleSleepType.SleepType_Forever;
        }
    }
}
