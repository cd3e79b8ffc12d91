/*
 * Tests GUIManager's window stack with no scene loaded. Each fact clears the stack with Begin,
 * builds bare windows with NewWindow, and shows them with a priority and a mode. It then asserts
 * on activeSelf and IsWindowOpened, and ends with End, which closes everything and destroys the
 * objects. GUIManager.Instance is shared by every fact, so Begin and End keep one fact's windows
 * from reaching the next.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The windows: a message box opened as the game opens it, filled by its own code and answered
/// by a tap; then the window-stack rules that GUIManager holds for exclusive and float windows
/// and the order in which hidden windows come back.
/// </summary>
public class GuiTests
{
    /// <summary>
    /// A window as GUIWindowManager hands it out: an inactive object whose editor-wired fields
    /// (labels, buttons) are blank widgets, made active by its first Show.
    /// </summary>
    static T NewWindow<T>(string name) where T : GUIWindow
    {
        GameObject go = new GameObject(name);
        // The object is made inactive before AddComponent, so Unity defers the window's Awake
        // until Show activates it. By then WireBlankFields has filled its fields.
        go.SetActive(false);
        T window = go.AddComponent<T>();
        EngineLoop.WireBlankFields(window);
        return window;
    }

    static void Begin()
    {
        // GUIManager.Instance is shared, so windows left open by an earlier fact are closed first.
        GUIManager.Instance.CloseAllWindows();
        // The controller is created only when missing, so one already set by another fact is kept.
        if (GUIManager.Instance.GUICommonController == null)
        {
            GUIManager.Instance.GUICommonController = new GUICommonController();
        }
    }

    static void End(params GUIWindow[] windows)
    {
        // Closing before destroying lets GUIManager release its windows while the objects still
        // exist.
        GUIManager.Instance.CloseAllWindows();
        foreach (GUIWindow window in windows)
        {
            // DestroyImmediate removes the objects at once. A plain Destroy waits for the end of a
            // frame, and these facts run no frames.
            Object.DestroyImmediate(window.gameObject);
        }
    }

    [Fact]
    public void MessageBoxShowsItsTextAndAnswersTheTappedButton()
    {
        Begin();
        MessageBox box = NewWindow<MessageBox>("MessageBox");
        MessageBoxResult answer = MessageBoxResult.None;

        // The callback records the answer. With the OK button type only the OK button should be
        // active.
        box.Show("The connection was lost.", result => answer = result, "Network", MessageBoxButtonsType.OK);

        Assert.True(GUIManager.Instance.IsWindowOpened(box));
        Assert.Equal("Network", box.labelTitle.text);
        Assert.Equal("The connection was lost.", box.labelInfo.text);
        Assert.True(box.okButton.gameObject.activeSelf);
        Assert.False(box.cancelButton.gameObject.activeSelf);

        // Tapping OK both reports OK through the callback and closes the box.
        Assert.True(UICamera.Tap(box.okButton.gameObject));

        Assert.Equal(MessageBoxResult.OK, answer);
        Assert.False(box.gameObject.activeSelf);
        Assert.False(GUIManager.Instance.IsWindowOpened(box));
        End(box);
    }

    [Fact]
    public void ExclusiveWindowOfEqualPriorityWaitsUntilTheOpenOneCloses()
    {
        Begin();
        GUIWindow first = NewWindow<GUIWindow>("First");
        GUIWindow second = NewWindow<GUIWindow>("Second");

        first.Show(null, EGUIWindowPriority.Normal, EGUIWindowShowMode.Exclusive);
        // An exclusive window of the same priority is queued rather than shown.
        second.Show(null, EGUIWindowPriority.Normal, EGUIWindowShowMode.Exclusive);

        Assert.True(first.gameObject.activeSelf);
        Assert.False(second.gameObject.activeSelf);
        Assert.False(GUIManager.Instance.IsWindowOpened(second));

        // Closing the open window brings the queued one up in its place.
        first.CloseWindow();

        Assert.False(first.gameObject.activeSelf);
        Assert.True(second.gameObject.activeSelf);
        Assert.True(GUIManager.Instance.IsWindowOpened(second));
        End(first, second);
    }

    [Fact]
    public void FloatWindowShowsOverAnOpenExclusiveWindow()
    {
        Begin();
        GUIWindow main = NewWindow<GUIWindow>("Main");
        GUIWindow tip = NewWindow<GUIWindow>("Tip");

        main.Show(null, EGUIWindowPriority.High, EGUIWindowShowMode.Exclusive);
        // A float window opens alongside an exclusive one, even at lower priority.
        tip.Show(null, EGUIWindowPriority.Low, EGUIWindowShowMode.Float);

        Assert.True(GUIManager.Instance.IsWindowOpened(main));
        Assert.True(GUIManager.Instance.IsWindowOpened(tip));
        End(main, tip);
    }

    [Fact]
    public void HigherWindowHidesTheOpenOnesAndTheyComeBackOneByOneLatestFirst()
    {
        Begin();
        GUIWindow low = NewWindow<GUIWindow>("Low");
        GUIWindow normal = NewWindow<GUIWindow>("Normal");
        GUIWindow high = NewWindow<GUIWindow>("High");

        low.Show(null, EGUIWindowPriority.Low, EGUIWindowShowMode.Exclusive);
        normal.Show(null, EGUIWindowPriority.Normal, EGUIWindowShowMode.Exclusive);
        // A higher-priority exclusive window hides the lower one instead of waiting behind it.
        Assert.False(low.gameObject.activeSelf);
        Assert.True(normal.gameObject.activeSelf);

        high.Show(null, EGUIWindowPriority.High, EGUIWindowShowMode.Exclusive);
        Assert.False(low.gameObject.activeSelf);
        Assert.False(normal.gameObject.activeSelf);
        Assert.True(high.gameObject.activeSelf);

        // The window hidden last comes back first, and only one exclusive window at a time.
        high.CloseWindow();
        Assert.True(normal.gameObject.activeSelf);
        Assert.False(low.gameObject.activeSelf);

        normal.CloseWindow();
        // Once the last of the higher windows closes, the lowest one is open again, not merely
        // active.
        Assert.True(low.gameObject.activeSelf);
        Assert.True(GUIManager.Instance.IsWindowOpened(low));
        End(low, normal, high);
    }

    [Fact]
    public void CloseAllWindowsDropsTheWaitingOnesToo()
    {
        Begin();
        GUIWindow open = NewWindow<GUIWindow>("Open");
        GUIWindow waiting = NewWindow<GUIWindow>("Waiting");
        open.Show(null, EGUIWindowPriority.Normal, EGUIWindowShowMode.Exclusive);
        waiting.Show(null, EGUIWindowPriority.Normal, EGUIWindowShowMode.Exclusive);

        // The waiting window was never shown, yet CloseAllWindows must remove it from the queue as
        // well.
        GUIManager.Instance.CloseAllWindows();

        Assert.False(open.gameObject.activeSelf);
        Assert.False(waiting.gameObject.activeSelf);
        // IsAnyWindowOpened is false, so nothing remains queued to come up later.
        Assert.False(GUIManager.Instance.IsAnyWindowOpened());
        End(open, waiting);
    }
}
