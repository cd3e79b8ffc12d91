/*
 * Runs two client paths end to end inside the test host. The first reads an island JSON file
 * through LogicalIslandDataReader and checks both its cache and LogicalMapLoader's OnMapLoaded
 * event. The second types an account into a hand-built LoginInputPanel and signs in through
 * WGPlatform until DataManager holds the account's open id and token. Both paths share state with
 * the network tests, so the class joins the Network collection.
 */
using UnityEngine;
using Xunit;

[Collection("Network")]
public class PlatformTests
{
    [Fact]
    public void IslandDataFileLoadsThroughTheJsonReaderAndIsCached()
    {
        const string islandKey = "LevelConfig/mountain/mountain_small_a";
        string notified = null;
        // The handler records the loaded map's name. It is detached in finally, so later loads in
        // other tests never write into this local.
        LogicalMapLoader.MapLoadedHandler onLoaded = name => notified = name;
        LogicalMapLoader.OnMapLoaded += onLoaded;
        try
        {
            // The original copies' cache, which no battle of another test fills (they read the other).
            Assert.True(LogicalIslandDataReader.Reader.ReadIslandData(islandKey, true));
            LogicalIslandData island = LogicalIslandDataReader.Reader.GetIsLandData(islandKey, true);

            // Values of LevelConfig/mountain/mountain_small_a.json; the file has no soldier groups.
            Assert.Equal(10, island.BaseInfo.skill_point_init);
            Assert.Equal(-8, island.BaseInfo.gunboat_x);
            Assert.Equal(30, island.BaseInfo.gunboat_z);
            Assert.Equal(90, island.BaseInfo.gunboat_rotation_y);
            Assert.False(island.BaseInfo.useSpecialAttackingMode);
            Assert.Null(island.SoldierGroupList);
            Assert.Equal(islandKey, notified);

            // A second read is served from the cache and raises no second notice.
            notified = null;
            Assert.True(LogicalIslandDataReader.Reader.ReadIslandData(islandKey, true));
            // Assert.Same proves that the cached object itself comes back, not a fresh copy read
            // from the file again.
            Assert.Same(island, LogicalIslandDataReader.Reader.GetIsLandData(islandKey, true));
            Assert.Null(notified);

            // A path with no file behind it yields false rather than an exception.
            Assert.False(LogicalIslandDataReader.Reader.ReadIslandData("LevelConfig/mountain/no_such_island", true));
        }
        finally
        {
            LogicalMapLoader.OnMapLoaded -= onLoaded;
        }
    }

    [Fact]
    public void TypedAccountSignsInThroughWGPlatformAndReachesOnlineClient()
    {
        // OnlineClient is initialised before any panel is built or the sign-in runs.
        OnlineClient.Instance.Init();
        WGPlatform platform = WGPlatform.Instance;

        // The login input panel as its prefab lays it out.
        GameObject panelObject = new GameObject("LoginInputPanel");
        UIInput account = AddInput(panelObject, "Username");
        UIInput password = AddInput(panelObject, "Password");
        GameObject signInObject = new GameObject("common_button_SignIn");
        signInObject.transform.SetParent(panelObject.transform);
        UIButton signIn = signInObject.AddComponent<UIButton>();
        LoginInputPanel panel = panelObject.AddComponent<LoginInputPanel>();

        // The panel is registered on GUIManager's login controller before PrepareUIs, so the
        // controller can reach the panel when the sign-in button is used.
        GUIManager.Instance.GUILoginController = new GUILoginController();
        GUIManager.Instance.GUILoginController.LoginInputPanel = panel;
        LoginGUIController login = new GameObject("LoginGUIController").AddComponent<LoginGUIController>();
        login.PrepareUIs();

        account.value = "10001";
        password.value = "typed password";
        // Execute invokes the button's onClick delegates directly, as a tap would, with no input
        // event involved.
        EventDelegate.Execute(signIn.onClick);

        // The sign-in answered for the typed account, and the login OnlineClient sends carries it.
        Assert.Equal(WGPlatform.ePlat.QQPLATID, WGPlatform.LastSelectedPlat);
        Assert.Equal("10001", WGPlatform.LoginInfo.Instance.GetAuthRet().open_id);
        Assert.Equal("10001", DataManager.Instance.playerProfile.OpenId);
        Assert.False(string.IsNullOrEmpty(DataManager.Instance.GetAccessToken()));
        Assert.Equal("openid", DataManager.Instance.GetSessionID());
    }

    /// <summary>
    /// Creates the named field with a child called "1" that carries the UIInput, the nesting the
    /// panel's prefab uses. The component is returned so the test can set its value.
    /// </summary>
    private static UIInput AddInput(GameObject panel, string name)
    {
        GameObject field = new GameObject(name);
        field.transform.SetParent(panel.transform);
        GameObject input = new GameObject("1");
        input.transform.SetParent(field.transform);
        return input.AddComponent<UIInput>();
    }
}
