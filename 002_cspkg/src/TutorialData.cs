/// <summary>
/// Tracks which tutorial steps are done as two bit sets, one for the main line and one for
/// branches. Each ETutorialStep value is ORed in as a mask, and a step counts as done when any of
/// its bits is set. Marking a main-line step also marks every enum value numerically at or below
/// it, while a branch step is marked alone. Both sets go to the server only when a bit actually
/// changed. InitializeData stores the incoming sets and starts the tutorial manager,
/// InitTutorialSystem also creates its resources once assets are loaded, and Shutdown clears the
/// sets and shuts the manager down.
/// </summary>
public class TutorialData : IDataStore
{

    ulong mainlineStepData;
    ulong branchStepData;

    bool dataInitialized;

    public TutorialData()
    {
    }

    public void Init()
    {
    }

    public void Reset()
    {
    }

    public void Shutdown()
    {
        mainlineStepData = 0;
        branchStepData = 0;

        dataInitialized = false;

        MonoBehaviourSingleton<TutorialManager>.Instance.Shutdown();
    }

    public void InitializeData(ulong inMainlineStep, ulong inBranchStep)
    {
        mainlineStepData = inMainlineStep;
        branchStepData = inBranchStep;

        dataInitialized = true;

        WICore.InternalLog(string.Format("[dev_a] TutorialData::InitializeData {0} {1}", mainlineStepData, branchStepData));

        InitTutorialSystem();
    }

    // 两个条件都达标才真正做初始化
    // 1. 收到服务器发来的教程步骤数据
    // 2. 入世界前的资源已经加载完
    public void InitTutorialSystem()
    {
        if (dataInitialized)
        {
            MonoBehaviourSingleton<TutorialManager>.Instance.Init();
        }
        if (AssetStore.Instance.AssetsLoaded)
        {
            MonoBehaviourSingleton<TutorialManager>.Instance.CreateResource();
        }
    }

    // 在AssetStore资源异步加载完成时调用
    public void NotifyAssetLoaded()
    {
        // 每次load完都尝试创建资源
        // 即，只要能加载当前所需的资源，就建立
        MonoBehaviourSingleton<TutorialManager>.Instance.CreateResource();
    }

    public void SetTutorialStepDone(bool mainline, ETutorialStep step)
    {
        bool stepDataModified = false;

        if (mainline)
        {
            foreach (ETutorialStep s in System.Enum.GetValues(typeof(ETutorialStep)))
            {
                // For example, if the values were 1, 2, 4 and 8, marking step 4 sets bits 1, 2 and
                // 4, which gives 7.
                if (s <= step)
                {
                    stepDataModified |= MarkStepDone(ref mainlineStepData, s);
                }
            }
        }
        else
        {
            stepDataModified = MarkStepDone(ref branchStepData, step);
        }

        if (stepDataModified)
        {
            NotifyServerUpdateTutorialStep();
        }
    }

    public bool IsTutorialStepDone(bool mainline, ETutorialStep step)
    {
        ulong stepData = mainline ? mainlineStepData : branchStepData;
        return IsStepDone(stepData, step);
    }

    private bool MarkStepDone(ref ulong data, ETutorialStep step)
    {
        if (IsStepDone(data, step) == false)
        {
            data |= (ulong)step;
            return true;
        }

        return false;
    }

    private bool IsStepDone(ulong data, ETutorialStep step)
    {
        return ((ulong)step & data) != 0ul;
    }

    private void NotifyServerUpdateTutorialStep()
    {
        OnlineClient.Instance.OnlineRequest_Account_Set_TutorialStep(mainlineStepData, branchStepData);
    }

};
