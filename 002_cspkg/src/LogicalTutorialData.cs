/*
 * Holds the configuration of one tutorial: tutorial-wide flags and strings in single fields, plus
 * an ordered list of guideline entries addressed by zero-based index. Per-guideline setters grow
 * the list on demand with blank entries, so entries can be filled in any order. Per-guideline
 * getters only read existing entries; for an out-of-range index they log a warning and return a
 * default instead of throwing. The tutorial-wide setters take an index but ignore it, so the last
 * call wins whatever index is passed. The string constants are not read inside this class.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Logical data holder of tutorial data.
/// Connects Logical Data Systems with Data Sources (C2S message with binary protocol or other data system). 
/// </summary>
public class LogicalTutorialData
{
    // the following keys are storage structure for special treatment of format 
    public const string MainlineKey = "Mainline";
    /// <summary>
    /// Keys for the tutorial-wide values; by name, each pairs with one of the index-ignoring
    /// setters such as SetDisabled or SetTutorialStep.
    /// </summary>
    public const string DisabledKey = "Disabled";
    public const string DisablePlacementKey = "DisablePlacement";
    public const string RestartOnFailureKey = "RestartOnFailure";
    public const string PendingOnWindowKey = "PendingOnWindow";
    public const string CanNotPendingKey = "CanNotPending";
    public const string TutorialStepKey = "TutorialStep";
    public const string TutorialScenarioKey = "TutorialScenario";
    
    /// <summary>
    /// Keys for per-guideline values; by name, each pairs with a field of LogicalGuidelineData and
    /// with a setter that uses its index.
    /// </summary>
    public const string MileStoneKey = "MileStone";
    public const string AbortOnFailureKey = "AbortOnFailure";
    public const string SkipOnAbortKey = "SkipOnAbort";
    public const string GuidelineClassKey = "GuidelineClass";
    public const string TargetOpKey = "TargetOp";
    public const string TargetNameKey = "TargetName";
    public const string TargetIDKey = "TargetID";
    public const string TargetValueKey = "TargetValue";
    public const string TargetPositionKey = "TargetPosition";
    public const string TargetSizeKey = "TargetSize";
    public const string TargetOffsetKey = "TargetOffset";
    public const string TextKey = "Text";
    public const string TextOnFailureKey = "TextOnFailure";
    public const string TextAlignRightKey = "TextAlignRight";
    public const string IconKey = "Icon";
    public const string ButtonIconKey = "ButtonIcon";
    public const string ReplayFileKey = "ReplayFile";
    public const string ClearSelectionKey = "ClearSelection";
    
    /// <summary>
    /// Only tutorialName is set by the constructor; the other tutorial-wide fields keep their
    /// defaults (null for strings, false for flags) until a setter runs.
    /// </summary>
    private string tutorialName;                // tutorial name
    private string tutorialStep;                // tutorial step
    private string tutorialScenario;            // tutorial scenario
    private bool mainline;                      // main line
    private bool disabled;                      // is it closed
    private bool disablePlacement;              // disable deploy
    private bool restartOnFailure;              // restart on failure
    private bool pendingOnWindow;               // tutorial is interrupted when popup window is opened
    private bool canNotPending;                 // can't be paused
    
    /// <summary>
    /// Initialized inline so it is never null; it only grows, through GetGuidelineDataWhenSetting,
    /// and no member here removes or reorders entries.
    /// </summary>
    private List<LogicalGuidelineData> guidelineDataList = new List<LogicalGuidelineData>();

    // the structure of each guideline
    public class LogicalGuidelineData
    {
        /// <summary>
        /// The constructor sets nothing, so every field starts at its type default (false, 0 or
        /// null); a padding entry created when a setter skips ahead therefore reads as blank.
        /// </summary>
        public bool mileStone;                  // whether this step is a milestone
        public bool abortOnFailure;             // abort on failure
        public bool skipOnAbort;                // skip on abort
        public string guidelineClass;           // guideline class
        public string targetOp;                 // target operation
        public string targetName;               // target name
        public int targetID;                    // target ID
        public int targetValue;                 // target value
        public string targetPosition;           // targeting the location of the guidance frame
        public string targetSize;               // targeting guidance frame Size
        public string targetOffset;             // targeting a guidance frame offset
        public string text;                     // tips text content
        public string textOnFailure;            // tips text content on failure
        public bool textAlignRight;             // tooltips right aligned
        public string icon;                     // guidance icon
        public string buttonIcon;               // guidance button icon
        public string replayFile;               // replay file
        public bool clearSelection;             // whether to clear the selection

        public LogicalGuidelineData()
        {}
    }

    /// <summary>
    /// Constructors
    /// </summary>
    public LogicalTutorialData(string tutorialName)
    {
        // There is no setter for the name, so it stays fixed for the life of the object; a null
        // argument is stored as given.
        this.tutorialName = tutorialName;
    }

    /// <summary>
    /// External Interface
    /// </summary>
    public string TutorialName
    {
        get { return tutorialName; }
    }

    /// <summary>
    /// These read-only properties return the same fields as the matching Get methods further down,
    /// so either form sees the latest setter call.
    /// </summary>
    public string TutorialStep
    {
        get { return tutorialStep; }
    }

    public string TutorialScenario
    {
        get { return tutorialScenario; }
    }

    public bool Mainline
    {
        get { return mainline; }
    }

    public bool Disabled
    {
        get { return disabled; }
    }

    public bool DisablePlacement
    {
        get { return disablePlacement; }
    }

    public bool RestartOnFailure
    {
        get { return restartOnFailure; }
    }

    public bool PendingOnWindow
    {
        get { return pendingOnWindow; }
    }

    public bool CanNotPending
    {
        get { return canNotPending; }
    }

    /// <summary>
    /// Counts every entry created so far, including blank padding entries added when a setter was
    /// called with an index past the end; it is 0 until the first per-guideline setter runs.
    /// </summary>
    public int GetGuidelineCount()
    {
        return guidelineDataList.Count;
    }

    /// <summary>
    /// Removes redundant code for getting an element from the data vector.
    /// </summary>
    private LogicalTutorialData.LogicalGuidelineData GetGuidelineDataWhenGetting(int index, string functionName)
    {
        // Valid indices run from 0 to Count - 1. With 3 entries, index 3 or -1 logs a warning
        // naming the calling method and returns null, which each getter maps to its own default.
        if (index < 0 || index >= guidelineDataList.Count)
        {
            WICore.InternalWarning(string.Format("mlee: In {0}, index = {1} is invalid.", functionName, index));
            return null;
        }
        return guidelineDataList[index];
    }

    /// <summary>
    /// Removes redundant code for setting an element in the data vector.
    /// </summary>
    private LogicalTutorialData.LogicalGuidelineData GetGuidelineDataWhenSetting(int index, string functionName)
    {
        // A negative index cannot be padded to, so it is logged and null is returned; the calling
        // setter then writes nothing.
        if (index < 0)
        {
            WICore.InternalWarning(string.Format("mlee: In {0}, index = {1} is invalid.", functionName, index));
            return null;
        }
        else if (index >= guidelineDataList.Count)
        {
            // Appends blank entries until the index exists: with 2 entries, index 4 appends 3
            // entries (indices 2, 3 and 4) and the one at 4 is returned.
            while (index >= guidelineDataList.Count)
            {
                guidelineDataList.Add(new LogicalGuidelineData());
            }
        }
        // The stored instance itself is returned, so setters change the entry in place and need
        // not write it back into the list.
        return guidelineDataList[index];
    }

    /// <summary>
    /// Please note that, in the setting and acquisition functions defined under the various preparations are not really need to use the index, leaving it for the future, to maintain consistency.
    /// </summary>
    public void SetMainline(int index, bool value)
    {
        // The index is ignored: SetMainline(0, true) and SetMainline(5, true) both change the same
        // single flag, and the latest call wins.
        mainline = value;
    }

    /// <summary>
    /// Tutorial-wide getters take no index, since there is only one value per tutorial.
    /// </summary>
    public bool GetMainline()
    {
        return mainline;
    }

    public void SetDisabled(int index, bool value)
    {
        disabled = value;
    }
    
    public bool GetDisabled()
    {
        return disabled;
    }

    public void SetDisablePlacement(int index, bool value)
    {
        disablePlacement = value;
    }

    public bool GetDisablePlacement()
    {
        return disablePlacement;
    }

    public void SetRestartOnFailure(int index, bool value)
    {
        restartOnFailure = value;
    }

    public bool GetRestartOnFailure()
    {
        return restartOnFailure;
    }
    
    public void SetPendingOnWindow(int index, bool value)
    {
        pendingOnWindow = value;
    }

    public bool GetPendingOnWindow()
    {
        return pendingOnWindow;
    }

    /// <summary>
    /// The index is ignored as with the other flags; CanNotPending is stored apart from
    /// PendingOnWindow, and nothing here keeps the two consistent.
    /// </summary>
    public void SetCanNotPending(int index, bool value)
    {
        canNotPending = value;
    }

    public bool GetCanNotPending()
    {
        return canNotPending;
    }

    /// <summary>
    /// The index is ignored as above; an unset step reads as null, not as an empty string.
    /// </summary>
    public void SetTutorialStep(int index, string value)
    {
        tutorialStep = value;
    }

    public string GetTutorialStep()
    {
        return tutorialStep;
    }

    public void SetTutorialScenario(int index, string value)
    {
        // The index is ignored; the scenario string is stored as given, null included.
        tutorialScenario = value;
    }

    public string GetTutorialScenario()
    {
        return tutorialScenario;
    }

    public void SetGuidelineClass(int index, string value)
    {
        // Creates this entry, and any gap before it, if missing, so SetGuidelineClass(2, ...) on
        // an empty list leaves GetGuidelineCount at 3; a negative index only logs and drops the
        // value.
        LogicalGuidelineData gData = GetGuidelineDataWhenSetting(index, "LogicalTutorialData::SetGuidelineClass()");
        if (gData != null)
        {
            // Reached only for an index of 0 or more, after the list has been padded to include
            // it.
            gData.guidelineClass = value;
        }
    }

    public string GetGuidelineClass(int index)
    {
        LogicalGuidelineData gData = GetGuidelineDataWhenGetting(index, "LogicalTutorialData::GetGuidelineClass()");
        // An invalid index and an entry whose class was never set both yield null; only
        // GetGuidelineCount tells them apart.
        return gData != null ? gData.guidelineClass : null;
    }

    public void SetMileStone(int index, bool value)
    {
        LogicalGuidelineData gData = GetGuidelineDataWhenSetting(index, "LogicalTutorialData::SetMileStone()");
        if (gData != null)
        {
            gData.mileStone = value;
        }
    }

    public bool GetMileStone(int index)
    {
        LogicalGuidelineData gData = GetGuidelineDataWhenGetting(index, "LogicalTutorialData::GetMileStone()");
        // An out-of-range index reads as false, the same as a milestone flag that was never set.
        return gData != null ? gData.mileStone : false;
    }

    public void SetAbortOnFailure(int index, bool value)
    {
        LogicalGuidelineData gData = GetGuidelineDataWhenSetting(index, "LogicalTutorialData::SetAbortOnFailure()");
        if (gData != null)
        {
            gData.abortOnFailure = value;
        }
    }

    public bool GetAbortOnFailure(int index)
    {
        LogicalGuidelineData gData = GetGuidelineDataWhenGetting(index, "LogicalTutorialData::GetAbortOnFailure()");
        return gData != null ? gData.abortOnFailure : false;
    }

    public void SetSkipOnAbort(int index, bool value)
    {
        LogicalGuidelineData gData = GetGuidelineDataWhenSetting(index, "LogicalTutorialData::SetSkipOnAbort()");
        if (gData != null)
        {
            gData.skipOnAbort = value;
        }
    }

    public bool GetSkipOnAbort(int index)
    {
        LogicalGuidelineData gData = GetGuidelineDataWhenGetting(index, "LogicalTutorialData::GetSkipOnAbort()");
        return gData != null ? gData.skipOnAbort : false;
    }

    public void SetTargetOp(int index, string value)
    {
        LogicalGuidelineData gData = GetGuidelineDataWhenSetting(index, "LogicalTutorialData::SetTargetOp()");
        if (gData != null)
        {
            gData.targetOp = value;
        }
    }

    public string GetTargetOp(int index)
    {
        LogicalGuidelineData gData = GetGuidelineDataWhenGetting(index, "LogicalTutorialData::GetTargetOp()");
        // Returns null for an invalid index, unlike GetTargetName, which returns an empty string
        // in that case.
        return gData != null ? gData.targetOp : null;
    }

    public void SetTargetName(int index, string value)
    {
        LogicalGuidelineData gData = GetGuidelineDataWhenSetting(index, "LogicalTutorialData::SetTargetName()");
        if (gData != null)
        {
            gData.targetName = value;
        }
    }

    public string GetTargetName(int index)
    {
        LogicalGuidelineData gData = GetGuidelineDataWhenGetting(index, "LogicalTutorialData::GetTargetName()");
        // A missing entry gives an empty string, but an existing entry whose name was never set
        // still gives null, so callers may see either.
        return gData != null ? gData.targetName : string.Empty;
    }

    public void SetTargetID(int index, int value)
    {
        LogicalGuidelineData gData = GetGuidelineDataWhenSetting(index, "LogicalTutorialData::SetTargetID()");
        if (gData != null)
        {
            gData.targetID = value;
        }
    }

    public int GetTargetID(int index)
    {
        LogicalGuidelineData gData = GetGuidelineDataWhenGetting(index, "LogicalTutorialData::GetTargetID()");
        // 0 stands both for an invalid index and for an ID that was never set.
        return gData != null ? gData.targetID : 0;
    }

    public void SetTargetValue(int index, int value)
    {
        LogicalGuidelineData gData = GetGuidelineDataWhenSetting(index, "LogicalTutorialData::SetTargetValue()");
        if (gData != null)
        {
            gData.targetValue = value;
        }
    }

    public int GetTargetValue(int index)
    {
        LogicalGuidelineData gData = GetGuidelineDataWhenGetting(index, "LogicalTutorialData::GetTargetValue()");
        return gData != null ? gData.targetValue : 0;
    }

    /// <summary>
    /// Position, size and offset are kept as raw strings; nothing here parses or checks their
    /// format.
    /// </summary>
    public void SetTargetPosition(int index, string value)
    {
        LogicalGuidelineData gData = GetGuidelineDataWhenSetting(index, "LogicalTutorialData::SetTargetPosition()");
        if (gData != null)
        {
            gData.targetPosition = value;
        }
    }

    public void SetTargetSize(int index, string value)
    {
        LogicalGuidelineData gData = GetGuidelineDataWhenSetting(index, "LogicalTutorialData::SetTargetSize()");
        if (gData != null)
        {
            gData.targetSize = value;
        }
    }

    public void SetTargetOffset(int index, string value)
    {
        LogicalGuidelineData gData = GetGuidelineDataWhenSetting(index, "LogicalTutorialData::SetTargetOffset()");
        if (gData != null)
        {
            gData.targetOffset = value;
        }
    }

    public string GetTargetPosition(int index)
    {
        LogicalGuidelineData gData = GetGuidelineDataWhenGetting(index, "LogicalTutorialData::GetTargetPosition()");
        // Like size and offset, returns null both for an invalid index and for a value never set.
        return gData != null ? gData.targetPosition : null;
    }

    public string GetTargetSize(int index)
    {
        LogicalGuidelineData gData = GetGuidelineDataWhenGetting(index, "LogicalTutorialData::GetTargetSize()");
        return gData != null ? gData.targetSize : null;
    }

    public string GetTargetOffset(int index)
    {
        LogicalGuidelineData gData = GetGuidelineDataWhenGetting(index, "LogicalTutorialData::GetTargetOffset()");
        return gData != null ? gData.targetOffset : null;
    }

    public void SetText(int index, string value)
    {
        LogicalGuidelineData gData = GetGuidelineDataWhenSetting(index, "LogicalTutorialData::SetText()");
        if (gData != null)
        {
            gData.text = value;
        }
    }

    public string GetText(int index)
    {
        LogicalGuidelineData gData = GetGuidelineDataWhenGetting(index, "LogicalTutorialData::GetText()");
        // Null for an invalid index; GetTextOnFailure below follows the same rule.
        return gData != null ? gData.text : null;
    }

    public void SetTextOnFailure(int index, string value)
    {
        LogicalGuidelineData gData = GetGuidelineDataWhenSetting(index, "LogicalTutorialData::SetTextOnFailure()");
        if (gData != null)
        {
            gData.textOnFailure = value;
        }
    }

    public string GetTextOnFailure(int index)
    {
        LogicalGuidelineData gData = GetGuidelineDataWhenGetting(index, "LogicalTutorialData::GetTextOnFailure()");
        return gData != null ? gData.textOnFailure : null;
    }

    public void SetTextAlignRight(int index, bool value)
    {
        // Same per-index pattern: the entry is created if missing, and a negative index drops the
        // value.
        LogicalGuidelineData gData = GetGuidelineDataWhenSetting(index, "LogicalTutorialData::SetTextAlignRight()");
        if (gData != null)
        {
            gData.textAlignRight = value;
        }
    }

    public bool GetTextAlignRight(int index)
    {
        LogicalGuidelineData gData = GetGuidelineDataWhenGetting(index, "LogicalTutorialData::GetTextAlignRight()");
        return gData != null ? gData.textAlignRight : false;
    }

    public void SetIcon(int index, string value)
    {
        LogicalGuidelineData gData = GetGuidelineDataWhenSetting(index, "LogicalTutorialData::SetIcon()");
        if (gData != null)
        {
            gData.icon = value;
        }
    }

    public string GetIcon(int index)
    {
        LogicalGuidelineData gData = GetGuidelineDataWhenGetting(index, "LogicalTutorialData::GetIcon()");
        // An invalid index gives an empty string, as in GetButtonIcon and GetReplayFile, while an
        // existing entry with no icon set still gives null.
        return gData != null ? gData.icon : string.Empty;
    }

    public void SetButtonIcon(int index, string value)
    {
        LogicalGuidelineData gData = GetGuidelineDataWhenSetting(index, "LogicalTutorialData::SetButtonIcon()");
        if (gData != null)
        {
            gData.buttonIcon = value;
        }
    }

    public string GetButtonIcon(int index)
    {
        LogicalGuidelineData gData = GetGuidelineDataWhenGetting(index, "LogicalTutorialData::GetButtonIcon()");
        return gData != null ? gData.buttonIcon : string.Empty;
    }

    public void SetReplayFile(int index, string value)
    {
        // The replay file name is stored as given; nothing here checks that such a file exists.
        LogicalGuidelineData gData = GetGuidelineDataWhenSetting(index, "LogicalTutorialData::SetReplayFile()");
        if (gData != null)
        {
            gData.replayFile = value;
        }
    }

    public string GetReplayFile(int index)
    {
        LogicalGuidelineData gData = GetGuidelineDataWhenGetting(index, "LogicalTutorialData::GetReplayFile()");
        return gData != null ? gData.replayFile : string.Empty;
    }

    public void SetClearSelection(int index, bool value)
    {
        LogicalGuidelineData gData = GetGuidelineDataWhenSetting(index, "LogicalTutorialData::SetClearSelection()");
        if (gData != null)
        {
            gData.clearSelection = value;
        }
    }

    public bool GetClearSelection(int index)
    {
        LogicalGuidelineData gData = GetGuidelineDataWhenGetting(index, "LogicalTutorialData::GetClearSelection()");
        // As with the other flags, an out-of-range index reads as false rather than raising an
        // error.
        return gData != null ? gData.clearSelection : false;
    }
}
