/*
 * Animates the loading screen with a progress bar fed by ShowLoadingProgress, a trailing-dots
 * label and a one-time hint. Start prepares five dot strings, from empty to four dots. The first
 * positive progress value picks a hint through GetHintTID and switches Update on; Update then
 * copies the latest percent to the bar and advances the dots every fourth frame. GetHintTID is
 * static and draws from LogicalData's hint table according to the town hall level saved in
 * PersistanceDataManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoginProgressBar : MonoBehaviour 
{
    /// <summary>
    /// The dots advance once every STAGE_STEPSIZE frames and cycle through STAGE_COUNT+1 states,
    /// from 0 to STAGE_COUNT dots.
    /// </summary>
    private const int STAGE_STEPSIZE = 4;
    private const int STAGE_COUNT = 4;

    public UIProgressBar progressBar;
    public UILabel labelLoading;
    public UILabel labelLoadingAppend;
    public UILabel labelTip;

    private int currentStage = 0;
    
    private string textLoading;
    private string[] textAppends;
    private float progressPercent;
    
    private bool isBeginLoading;

     void Start()
    {
       textLoading = L10NUtil.GetText("TID_LOADING");
        // Example with STAGE_COUNT 4: the entries are "", ".", "..", "..." and "....".
        textAppends = new string[(STAGE_COUNT+1)];
        for (int i = 0; i <=STAGE_COUNT; i++)
        {
            string newText=string.Empty; 
            for (int j = 0; j < i; j++)
            {
                newText = string.Format("{0}{1}", newText, ".");
            }
            textAppends[i]=newText;
        }
        progressBar.value = 0;
        labelLoading.text = textLoading;
        labelTip.text = string.Empty;
       
    }

    public void ShowLoadingProgress(float progressPercent)
    {
        // Zero progress neither shows a hint nor starts the bar; the hint is loaded once, at the
        // first positive value.
        if(!isBeginLoading &&progressPercent > 0)
        {
            LoadHint();
            isBeginLoading = true;
        }
        this.progressPercent = progressPercent;
    }


    void Update ()
    {       
        if (isBeginLoading)
        {
            progressBar.value = progressPercent;
		}
                      
        if (isBeginLoading && labelLoadingAppend != null)
        {
            if (Time.frameCount % STAGE_STEPSIZE == 0)
            {
                currentStage++;
                // Wraps after the four-dot state, so with 5 states of 4 frames each the label
                // repeats every 20 frames.
                if (currentStage > STAGE_COUNT)
                {
                    currentStage = 0;
                }
                labelLoadingAppend.text = textAppends[currentStage];
            }
        }
    }

    /// <summary>
    /// Returns a hint text id suited to the saved town hall level, or empty when no table can be
    /// loaded or the chosen entry is null. A level of 0 or below always gets entry 0.
    /// </summary>
    public static string GetHintTID()
    {
        Dictionary<int, HintData> HintDatabase = LogicalData.HintDatabase;
        if (HintDatabase == null)
        {
            // Loads the table on demand when it has not been loaded yet.
            LogicalData.LoadHintsData(true);
            HintDatabase = LogicalData.HintDatabase;
        }


        if (HintDatabase != null && HintDatabase.Count > 0)
        {
            int tryTimes = 0;
            int level = PersistanceDataManager.Instance.ProfileTownHallLevelGet();

            WICore.GeneralLog(string.Format("LoadHint Get Level:{0}", level));
            int maxCount = HintDatabase.Count;
            HintData realData = null;

            if (level <= 0)
            {
                realData = HintDatabase[0];
            }
            else if (level > 0)
            {
                //Repeat until get a suitable one
                bool hit = false;
                while (!hit)
                {
                    // Random.Range with int bounds excludes the maximum, so keys 0 to Count-1 are
                    // drawn, treating the table as keyed densely from 0.
                    int Id = UnityEngine.Random.Range(0, maxCount);

                    HintData data = HintDatabase[Id];
                    if (data != null && level >= data.minLevel && level <= data.maxLevel)
                    {
                        realData = data;
                        hit = true;
                        break;
                    }
                    if (data != null)
                        WICore.GeneralLog(string.Format("LoadHint:{3} Level:{0}, hitLevel({1}, {2})", level, data.minLevel, data.maxLevel, data.tid));
                    // protection must hit
                    tryTimes++;
                    // After more than 20 misses, the next non-null miss is accepted regardless of
                    // its level range; for example, level 5 may end with an entry for levels 1-3.
                    if (tryTimes > 20 && data != null)
                    {
                        WICore.GeneralLog(string.Format("Fail to Load Random Hint after retry 20 times, use default, Level:{0}", level));
                        realData = data;
                        break;
                    }
                }
            }
            string hintTid = string.Empty;
            if (realData != null)
            {
                hintTid = realData.tid;
            }
            return hintTid;
        }

        return string.Empty;
    }

    private void LoadHint()
    {
        string hintTid = GetHintTID();
        
        // An empty id leaves the tip label blank, as Start set it.
        if (!string.IsNullOrEmpty(hintTid))
        {
            labelTip.text = L10NUtil.GetText(hintTid);
            labelTip.gameObject.SetActive(true);
        }
    }

}
