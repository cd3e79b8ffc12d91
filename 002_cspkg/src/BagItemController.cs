/*
 * One slot in the bag grid created by GUIWindow_Bag: Initialize shows a prop's count, icon and
 * background, plus a chapter badge for books and a soul marker for souls. Clicking its info button
 * moves the selection highlight from the bag's current slot to this one and loads this prop into
 * the bag's info panel.
 */
using UnityEngine;

public class BagItemController : MonoBehaviour
{
    public UIButton infoBtn;
    public UILabel countLabel;
    public UISprite propSprite;
    public UISprite selectSprite;
    public UISprite extendSprite;
    public UISprite soulSprite;
    public UISprite bgSprite;

    private PropInfo propInfo;
    private GUIWindow_Bag owner;

    void Awake()
    {
        // The selection highlight and chapter badge start hidden; ShowSelectEffect and Initialize
        // turn them on as needed.
        selectSprite.gameObject.SetActive(false);
        extendSprite.gameObject.SetActive(false);
    }

    void Start()
    {
        RegisterDelegates();
    }

    protected virtual void OnDestroy()
    {
        UnRegisterDelegates();
    }

    public void Initialize(PropInfo _propInfo, GUIWindow_Bag parent)
    {
        owner = parent;
        propInfo = _propInfo;
        countLabel.text = propInfo.propCount.ToString();
        propSprite.spriteNameHeight = propInfo.GetPropBaseData().PicStr;

        extendSprite.gameObject.SetActive(false);
        if (propInfo.propType == EPropType.EP_Book)
        {
            extendSprite.gameObject.SetActive(true);
            extendSprite.spriteNameHeight = GUISpriteUtil.GetBookChapterSpriteName(propInfo.propID);
        }

        if (propInfo.propType == EPropType.EP_Soul)
        {
            soulSprite.gameObject.SetActive(true);
        }
        else
        {
            soulSprite.gameObject.SetActive(false);
        }

        bgSprite.spriteNameWidth = GUISpriteUtil.GetPropSelectedSpriteName(propInfo.propID);

    }

    public void ShowSelectEffect(bool show)
    {
        selectSprite.gameObject.SetActive(show);
    }

    private void RegisterDelegates()
    {
        if (infoBtn != null)
        {
            EventDelegate.Add(infoBtn.onClick, OnInfoBtnClick); 
        }
    }

    private void UnRegisterDelegates()
    {
        if (infoBtn != null)
        {
            EventDelegate.Remove(infoBtn.onClick, OnInfoBtnClick);
        }        
    }

    private void OnInfoBtnClick()
    {
        // This needs the bag to already have a current slot; GUIWindow_Bag.ShowPropList sets one
        // to the first slot of each page it builds.
        owner.curBagItemController.ShowSelectEffect(false);
        owner.curBagItemController = this;
        owner.propInfoController.Initialize(propInfo, owner);
        ShowSelectEffect(true);

    }

}
