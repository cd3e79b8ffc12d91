using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The mainline tutorial as a new player meets it from the start: its dialogues and arrow steer
/// the taps with the home's buttons hidden, each step is saved on the server stand-in, a new
/// sign-in resumes after the last saved step, and the end shows the buttons again.
/// </summary>
[Collection("Network")]
public class TutorialTests : IDisposable
{
    private const string Speech = "UI Root/Dialogue(Clone)/Root/SpeechAnchor/SpeechBubble/Text";
    private const string SlideMenu = "UI Root GUI/BottomLeft/SlideMenu";

    private readonly GameServer.GameServerHost server;

    public TutorialTests()
    {
        Program.RealTime = false;
        server = StartTests.StartSplash();
    }

    public void Dispose()
    {
        StartTests.Unload();
        server.Stop();
    }

    // The dialogue shows the text, written out; a tap on it goes on.
    private static void TapDialogue(string tid)
    {
        Assert.True(StartTests.FramesUntil(() => Program.Find(Speech) != null && Program.Find(Speech).GetComponent<UILabel>().text == L10NUtil.GetText(tid), 300));
        StartTests.FramesUntil(() => false, 10);
        Program.Run("tap UI Root/Dialogue(Clone)/Background", Console.Out);
        StartTests.FramesUntil(() => false, 40);
    }

    private bool Saved(ETutorialStep step)
    {
        return StartTests.FramesUntil(() => (server.Player.RequiredStep & (ulong)step) != 0, 60);
    }

    [Fact]
    public void ANewPlayerIsGuidedThroughTheMainlineAndItsButtonsShowAtTheEnd()
    {
        StartTests.SignInHome("20001");
        Assert.Equal(0ul, server.Player.RequiredStep);
        TapDialogue("TID_TUTORIAL_WELCOME");
        Assert.Null(Program.Find(SlideMenu));
        Assert.True(Saved(ETutorialStep.Step00));

        TapDialogue("TID_TUTORIAL_UPGRADE");
        Assert.Equal(ETutorialOp.Upgrade_Start, TutorialManager.Instance.GetTargetOp());
        StartTests.FramesUntil(() => false, 60);
        // A touch on another building than the house is refused: no popup menu there.
        Program.Run("touch HQ(Clone)", Console.Out);
        StartTests.FramesUntil(() => false, 10);
        Assert.Null(Program.Find("HQ(Clone)/PopupMenu(Clone)"));
        Assert.True(TutorialManager.Instance.ShouldDisableSelection(UnitManager.GetBuilding((int)EUnitTypeID.HQ).logicalUnit));

        Program.Run("touch Housing(Clone)", Console.Out);
        StartTests.FramesUntil(() => false, 10);
        Program.Run("touch Housing(Clone)/PopupMenu(Clone)/PopupMenuItem(Clone)[1]", Console.Out);
        StartTests.FramesUntil(() => false, 10);
        Program.Run("tap UI Root CommonGUI/Center/UIWinBuildingUpgrade/ButtonWidget/UpgradeButton", Console.Out);
        Assert.True(Saved(ETutorialStep.Step01));

        TapDialogue("TID_TUTORIAL_FINISH");
        Assert.True(Saved(ETutorialStep.Step02));
        Assert.False(TutorialManager.Instance.InTutorial());
        Assert.NotNull(Program.Find(SlideMenu));
    }

    [Fact]
    public void ADialogueFinishedByATapReportsItsEndOnce()
    {
        StartTests.SignInHome("10001");
        int ends = 0;
        TutorialManager.Instance.BeginDialogue(Dialogue.ESide.BottomLeft, L10NUtil.GetText("TID_TUTORIAL_WELCOME"), null, accomplishDelegate: success => ++ends);
        TapDialogue("TID_TUTORIAL_WELCOME");
        StartTests.FramesUntil(() => false, 30);
        Assert.Equal(1, ends);
    }

    [Fact]
    public void ASecondSignInResumesAfterTheLastSavedStep()
    {
        StartTests.SignInHome("20002");
        TapDialogue("TID_TUTORIAL_WELCOME");
        Assert.True(Saved(ETutorialStep.Step00));

        StartTests.Unload();
        Program.Start("Splash");
        StartTests.SignInHome("20002");
        Assert.True(StartTests.FramesUntil(() => Program.Find(Speech) != null && Program.Find(Speech).GetComponent<UILabel>().text == L10NUtil.GetText("TID_TUTORIAL_UPGRADE"), 300));
        Assert.True(TutorialManager.Instance.InMainlineTutorial());
        Assert.Null(Program.Find(SlideMenu));
    }
}
