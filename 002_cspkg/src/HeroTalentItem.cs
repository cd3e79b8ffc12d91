/*
 * Sets up one talent-book item. It shows the book through the GUIPropItem base when the ID is not
 * 0, and sets the talent icon and an optional extension icon. The learn button is offered when the
 * player holds copies of the book; the composite button is offered when there are none and the
 * talent is not complete. Each button is grayed out when its action is not available.
 */
using UnityEngine;

public class HeroTalentItem : GUIPropItem
{
    public UISprite TalentIcon;
    public UISprite TalentExtendSprite;
    public UISprite CompeleteSprite;
    public GameObject LearnButton;
    public GameObject CompositeButton;

    private int bookID;

    public int BookID
    {
        get { return bookID; }
    }

    public void SetTalentInfo(int inBookID, string talentIconName, int bookCount, bool shouldShowButton, bool shouldShowCompelete, string talentExtendIcon, bool canBookCombined, bool canBookLearned)
    {
        if (inBookID != 0)
        {
            this.Show(inBookID);
        }

        // Stored even when it is 0, so BookID always reflects the last call.
        bookID = inBookID;

        if (TalentIcon != null)
        {
            TalentIcon.spriteNameWidth = talentIconName;
        }

        if (TalentExtendSprite != null)
        {
            // An empty extension icon name hides the sprite; a non-empty one only sets the sprite
            // name and does not reactivate the object.
            if (talentExtendIcon != string.Empty)
            {
                TalentExtendSprite.spriteName = talentExtendIcon;
            }
            else
            {
                TalentExtendSprite.gameObject.SetActive(false);
            }
        }

        if (CompeleteSprite != null)
        {
            CompeleteSprite.gameObject.SetActive(shouldShowCompelete);
        }

        // With copies held, shouldShowButton controls the learn button and the composite button is
        // hidden. With none, shouldShowButton controls the composite button unless the talent is
        // complete.
        if (bookCount > 0)
        {
            if (LearnButton != null)
            { 
                LearnButton.gameObject.SetActive(shouldShowButton); 
            }
            if (CompositeButton != null)
            { 
                CompositeButton.gameObject.SetActive(false);
            }
        }
        else
        {
            if (LearnButton != null) 
            { 
                LearnButton.gameObject.SetActive(false); 
            }
            if (CompositeButton != null)
            {
                CompositeButton.gameObject.SetActive(shouldShowButton && !shouldShowCompelete);
            }
        }

        // Grayscale is applied to both buttons whether or not they are visible.
        NGUIUtils.SetGrayScale(CompositeButton, !canBookCombined, true);
        NGUIUtils.SetGrayScale(LearnButton, !canBookLearned, true);
    }

}
