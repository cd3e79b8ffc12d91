using System;
using System.IO;
using UnityEngine;
using Xunit;
using static StartTests;

/// <summary>
/// The setup window as the player uses it from home (the slide menu's Setup): the music switch,
/// confirmed with OK and kept in the saved settings, the log upload behind its confirm box, the
/// graphics level behind its restart box, and signing out.
/// </summary>
[Collection("Network")]
public class SettingsTests : IDisposable
{
    private const string Setup = "UI Root CommonGUI/Center/UIWinSetupPanel/";
    private const string MessageBox = "UI Root CommonGUI/Center/MessageBox/";

    private readonly GameServer.GameServerHost server;

    public SettingsTests()
    {
        Program.RealTime = false;
        server = StartTests.StartSplash();
        StartTests.SignInHome();
    }

    public void Dispose()
    {
        FMOD_StudioSystem.BackgroundMusicVolume = 1.0f;
        GUIWindow_Setup.IsUploadLogEnabled = true;
        SystemSettings.Instance.SetUserSettingLevel(SystemSettings.UserSettingLevel.Auto);
        StartTests.Unload();
        server.Stop();
    }

    private static void OpenSetup()
    {
        Assert.True(UICamera.Tap(GUIManager.Instance.GUIModulesController.GetButton(ModuleIconButton.ModuleType.Setup).gameObject));
        Assert.True(StartTests.FramesUntil(() => Program.Find(Setup + "buttonOk") != null, 30));
        StartTests.FramesUntil(() => false, 10);
    }

    [Fact]
    public void TurningTheMusicOffWithOkKeepsItOffInTheSavedSettings()
    {
        // The starting player has finished the tutorial: nothing steers the taps.
        Assert.False(TutorialManager.Instance.InTutorial());
        OpenSetup();
        Tap(Setup + "buttonBackgroundMusic");
        Assert.Null(Program.Find(Setup + "buttonBackgroundMusic/spriteBackgroundMusic"));
        Tap(Setup + "buttonOk");
        Assert.Equal(0f, FMOD_StudioSystem.BackgroundMusicVolume);
        Assert.Equal(0f, PersistanceDataManager.Instance.GetBackgroundMusicSystemSettingVolume());

        // Turned on again but closed without OK: the switch goes back to off.
        OpenSetup();
        Assert.Null(Program.Find(Setup + "buttonBackgroundMusic/spriteBackgroundMusic"));
        Tap(Setup + "buttonBackgroundMusic");
        Assert.Equal(1f, FMOD_StudioSystem.BackgroundMusicVolume);
        Tap(Setup + "btnClose");
        Assert.Equal(0f, FMOD_StudioSystem.BackgroundMusicVolume);
    }

    [Fact]
    public void TheLogIsUploadedOnlyOnceTheConfirmBoxSaysOk()
    {
        string uploads = Path.Combine(Application.persistentDataPath, FileUploader.UploadFolder);
        int before = Directory.Exists(uploads) ? Directory.GetFiles(uploads).Length : 0;

        OpenSetup();
        Tap(Setup + "buttonUploadLog");
        Tap(MessageBox + "cancelButton");
        Assert.Equal(before, Directory.Exists(uploads) ? Directory.GetFiles(uploads).Length : 0);
        Assert.True(GUIWindow_Setup.IsUploadLogEnabled);

        OpenSetup();
        Tap(Setup + "buttonUploadLog");
        Tap(MessageBox + "okButton");
        Assert.Equal(before + 1, Directory.GetFiles(uploads).Length);
        // The button stays off while that upload is pending.
        OpenSetup();
        Assert.False(Program.Find(Setup + "buttonUploadLog").GetComponent<UIButton>().enabled);
    }

    // A failed server operation's report asks in its box before the log goes up.
    [Fact]
    public void AFailedOperationsReportUploadsTheLogOnlyOnceItsBoxSaysOk()
    {
        string uploads = Path.Combine(Application.persistentDataPath, FileUploader.UploadFolder);
        int before = Directory.Exists(uploads) ? Directory.GetFiles(uploads).Length : 0;

        GUISystemEventObject report = new GUISystemEventObject(GUISystemEventType.ShowErrorTips);
        report.SetAdditionalData("CollectMine Failed! Result:1");
        GUIManager.Instance.DispatchEvent(report);
        Assert.Equal(before, Directory.Exists(uploads) ? Directory.GetFiles(uploads).Length : 0);
        Tap(MessageBox + "okButton");
        Assert.Equal(before + 1, Directory.GetFiles(uploads).Length);
    }

    [Fact]
    public void APickedGraphicsLevelAsksToRestartAndCancelKeepsTheOldOne()
    {
        OpenSetup();
        Tap(Setup + "AssetLevel/1");
        Tap(Setup + "buttonOk");
        Assert.Equal(SystemSettings.UserSettingLevel.Low, SystemSettings.Instance.GetUserSettingLevel());
        Tap(MessageBox + "cancelButton");
        Assert.Equal(SystemSettings.UserSettingLevel.Auto, SystemSettings.Instance.GetUserSettingLevel());
    }

    // The next start signs the last account in by itself; after signing out it stays on the login screen.
    [Fact]
    public void SigningOutShowsTheLoginScreenAndDropsTheStoredAccount()
    {
        StartTests.Unload();
        Program.Start("Splash");
        Assert.True(StartTests.FramesUntil(() => Application.loadedLevelName == "PlayerBaseMainScene" && LogicalWorld.Instance.PendingMapID == -1, 360));
        Assert.Equal("010001", PersistanceDataManager.Instance.ProfileOpenIdGet());
        OpenSetup();
        Tap(Setup + "buttonExit");
        Assert.True(StartTests.FramesUntil(() => Program.Find("UI Root GUI/Center/LoginInputPanel") != null, 300));
        Assert.True(string.IsNullOrEmpty(PersistanceDataManager.Instance.ProfileOpenIdGet()));
        StartTests.Unload();
        Program.Start("Splash");
        StartTests.FramesUntil(() => false, 360);
        Assert.Equal("Splash", Application.loadedLevelName);
        Assert.NotNull(Program.Find("UI Root GUI/Center/LoginInputPanel"));
    }
}
