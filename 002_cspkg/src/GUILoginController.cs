using UnityEngine;

/// <summary>
/// Builds only the splash-scene login button and login input panel; every other scene gets nothing
/// from this class.
/// </summary>
public class GUILoginController : IGUISubsystem
{
	// for login scene
    public UIButton QQButton;
    public UIButton WXButton;
    public LoginInputPanel LoginInputPanel;

    // ////////////////////////////////////////////////////////////////////////
    // life cycle of the sub-system
    //

    public GUILoginController()
    {
    }

    public void Init()
    {
        CreateUIs();
    }

    public void Reset()
    {
        QQButton = null;
        WXButton = null;
        LoginInputPanel = null;
    }

    public void Shutdown()
    {
    }

    public void DispatchEvent(GUISystemEventObject e)
    {
    }

    protected void CreateUIs()
    {
        // Skips creation until splash assets are loaded; Init must be called again later to build
        // the button.
        if (!AssetStore.Instance.SplashAssetsReady())
            return;

        ESceneType currentSceneType = GUIManager.Instance.CurrentSceneType;
        bool inSplashScene = (currentSceneType == ESceneType.Splash);

        if (inSplashScene && QQButton == null)
        {
            QQButton = GUIManager.Instance.GUIFactory.AttachAsset<UIButton>(
                           EAssetTypeID.UIBtnQQLogin,
                           new Vector3(0.0f, 55.0f),
                           EGUIAnchor.Bottom,
                           EGUILayer.GUI,
                           false);
            // Starts hidden; it has to be activated elsewhere once login is allowed. A null result
            // from AttachAsset throws here.
            QQButton.gameObject.SetActive(false);
        }

        // On the desktop the player signs in with the account typed into this panel.
        if (inSplashScene && LoginInputPanel == null)
        {
            LoginInputPanel = GUIManager.Instance.GUIFactory.AttachAsset<LoginInputPanel>(
                           EAssetTypeID.UICtlLoginInputPanel,
                           new Vector3(0.0f, 0.0f),
                           EGUIAnchor.Center,
                           EGUILayer.GUI,
                           false);
        }
    }
}
