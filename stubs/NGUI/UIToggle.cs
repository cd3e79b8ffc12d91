// Stand-in of the NGUI widget kit: UIToggle, a checkbox or a tab of a group (one of a group is on); fires onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : UIWidgetContainer
{
    public static List<UIToggle> list = new List<UIToggle>();

    public static UIToggle current;

    public int group = 0;

    public bool startsActive = false;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool mIsActive = true;
    bool mStarted = false;

    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted) startsActive = value;
            else if (group == 0 || value) Set(value);
        }
    }

    public static UIToggle GetActiveToggle(int group)
    {
        for (int i = 0; i < list.Count; ++i)
        {
            UIToggle toggle = list[i];
            if (toggle != null && toggle.group == group && toggle.mIsActive) return toggle;
        }
        return null;
    }

    void OnEnable() { if (!list.Contains(this)) list.Add(this); }

    void OnDisable() { list.Remove(this); }

    void Start() { ManuallyStart(); }

    /// <summary>What Start does: takes startsActive as the state, once.</summary>
    public void ManuallyStart()
    {
        if (mStarted) return;
        mIsActive = !startsActive;
        mStarted = true;
        Set(startsActive);
    }

    void OnClick()
    {
        if (enabled) value = !value;
    }

    /// <summary>Turning one of a group on turns the others of the group off; onChange runs on each change.</summary>
    void Set(bool state)
    {
        if (!mStarted)
        {
            mIsActive = state;
            startsActive = state;
            return;
        }
        if (mIsActive == state) return;
        if (group != 0 && state)
        {
            foreach (UIToggle cb in list.ToArray())
            {
                if (cb != this && cb != null && cb.group == group) cb.Set(false);
            }
        }
        mIsActive = state;
        if (current == null)
        {
            UIToggle tog = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = tog;
        }
        UIToggledObjects objects = GetComponent<UIToggledObjects>();
        if (objects != null) objects.Toggle(state);
    }
}
