/// <summary>
/// Logical data holder for Task.
/// Connects Logical Data Systems with Data Sources (C2S message with binary protocol or other data system). 
/// </summary>
public class LogicalTaskData
{
    // data
    public ETaskType taskType;                  // task type
    public int taskSubType;                     // task sub type
    public string taskName;                     // task name
    public string taskTitle;                    // localized task title string
    public string taskDescription;              // localized task desc string
    public string taskIcon;                     // localized task icon string

    public int mapId;                           // map id

    public ulong completedTime;                 // complete time

    public int diamondReward;                   // diamond reward
    public int totalProgress;                   // task total progress
    public int progress;                        // task progress
	public bool completed;                      // whether is completed
    public bool gotReward;                      // had obtain task reward
    public string propName;                     // reward prop name
    public int propReward;                      // prop reward in prop segment

    public LogicalTaskData()
    {
        // Unknown is the default until SetTaskType maps a known value.
        taskType = ETaskType.ETTUnknown;
        taskSubType = 0;
        taskName = string.Empty;
        taskTitle = string.Empty;
        taskDescription = string.Empty;
        taskIcon = string.Empty;
        mapId = 0;
        diamondReward = 0;
        totalProgress = 0;
        progress = 0;
        completed = false;
        gotReward = false;
        // Zero means no completion time has been recorded.
        completedTime = 0;
        propName = string.Empty;
        propReward = 0;
    }

    /// <summary>
    /// Only sign-in, daily and primary are kept; any other number, including one that names another
    /// enum member, becomes ETTUnknown.
    /// </summary>
    public void SetTaskType(int type)
    {
        switch((ETaskType)type)
        {
            case ETaskType.ETTSignIn:
                taskType = ETaskType.ETTSignIn;
                break;
            case ETaskType.ETTDaily:
                taskType = ETaskType.ETTDaily;
                break;
            case ETaskType.ETTPrimary:
                taskType = ETaskType.ETTPrimary;
                break;
            default:
                taskType = ETaskType.ETTUnknown;
                break;
        }
    }
}
