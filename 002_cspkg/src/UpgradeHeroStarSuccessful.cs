/*
 * Success panel for a hero star upgrade. ShowSuccessfulPanel shows the hero's body sprite and
 * rebuilds the star grid with one star per star level, animating only the newest star. It then
 * shifts the row to center it and lays it out. The OK button forwards to the owner's
 * UpgradeHeroStarSuccessfulConfirm.
 */
using System.Collections.Generic;
using UnityEngine;

public class UpgradeHeroStarSuccessful : MonoBehaviour
{
    private GUIWindow_HeroInfoLvUp owner;
    public UIButton okBtn;
    public UIGrid starGrid;
    public UISprite characterSprite;
    public GameObject starPrefab;

    public void ShowSuccessfulPanel(int starLevel,int heroID, GUIWindow_HeroInfoLvUp inOwner)
    {
        owner = inOwner;

        characterSprite.spriteNameWidth = GUISpriteUtil.GetSoldierBodySpriteName((EUnitTypeID)heroID);

        int childNum = starGrid.transform.childCount;
        // Walks the children from the end, so removing them during the loop does not shift the
        // ones still to be visited.
        for (int i = childNum - 1; i >= 0; i--)
        {
            NGUITools.Destroy(starGrid.transform.GetChild(i).gameObject);
        }

        for (int i = 0; i < starLevel; i++)
        {
            GameObject star = NGUITools.AddChild(starGrid.gameObject, starPrefab.gameObject);
            // Only the last star, the one just gained, gets its Animator turned on.
            if (i == starLevel - 1)
            {
                star.GetComponent<Animator>().enabled = true;
            }
        }

        gameObject.SetActive(true);

        // Sets x to minus half the distance from the first cell to the last: for example, 3 stars
        // with cellWidth 40 give x = -40. A star level of 0 gives a positive offset of half a
        // cell.
        float offsetX = -(starLevel - 1) * starGrid.cellWidth/2;
        Vector3 offSet =  starGrid.transform.localPosition;
        offSet.x = offsetX;
        starGrid.transform.localPosition = offSet;
        starGrid.Reposition();
    }

    private void Awake()
    {
        EventDelegate.Add(okBtn.onClick, owner.UpgradeHeroStarSuccessfulConfirm);
    }

    private void Disable()
    {
        EventDelegate.Remove(okBtn.onClick, owner.UpgradeHeroStarSuccessfulConfirm);
    }
}
