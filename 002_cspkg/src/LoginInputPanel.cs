/*
 * Collects a numeric account and a password for typed sign-in and hands them to OnLoginCallback,
 * which LoginGUIController sets in PrepareUIs. Awake locates the sign-in button and both input
 * fields among the panel's children. OnEnable and OnDisable attach and detach the click handler,
 * so it is active only while the panel is enabled.
 */
using UnityEngine;

public class LoginInputPanel : MonoBehaviour 
{

    private static readonly string NAME_SignInBtn = "common_button_SignIn";

    public delegate void LoginInputPanelOnLoginHandler(uint uin, string pswd);
    UIButton signInButton;
    UIInput uinInput;
    UIInput passwordInput;

    public LoginInputPanelOnLoginHandler OnLoginCallback;

	void Awake () 
    {
        GameObject tempGO;
        tempGO =GameObjectUtil.GetChildGameObject(gameObject, NAME_SignInBtn, true);
        if (tempGO != null)
        {
            signInButton = tempGO.GetComponent<UIButton>();
        } 
        
        tempGO = GameObjectUtil.GetChildGameObject(gameObject, "Username", true);
	    if (tempGO !=null )
	    {
	        tempGO = GameObjectUtil.GetChildGameObject(tempGO, "1", true);
	        uinInput = tempGO.GetComponent<UIInput>();
	        // Accepting only digits keeps the field parseable as a uint; returning (char)0 drops
	        // the typed character.
	        uinInput.onValidate = ValideUin;
	    }

        tempGO = GameObjectUtil.GetChildGameObject(gameObject, "Password", true);
	    if (tempGO != null)
	    {
	        tempGO = GameObjectUtil.GetChildGameObject(tempGO, "1", true);
	        passwordInput = tempGO.GetComponent<UIInput>();
	    }
	}

    void OnEnable()
    {
        if (signInButton != null)
        {
            EventDelegate.Add(signInButton.onClick, OnSignInButtonClicked);
        }
    }

    void OnDisable()
    {
        if (signInButton != null)
        {
            EventDelegate.Remove(signInButton.onClick, OnSignInButtonClicked);
        }
    }


    char ValideUin(string text, int charIndex, char addedChar)
    {
        if (addedChar>='0' && addedChar<='9')
        {
            return addedChar;
        }
        return (char)0;
    }

    void OnSignInButtonClicked()
    {
        if (OnLoginCallback != null)
        {
            uint uin;
            // An empty field or a number above uint.MaxValue fails to parse, and the click is
            // ignored.
            if (!uint.TryParse(uinInput.value, out uin))
            {
                return;
            }
            string pswd = passwordInput.value;
            OnLoginCallback(uin, pswd);
        } 
    }
}
