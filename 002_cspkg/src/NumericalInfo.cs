/*
 * Row that shows a name with up to two values and an optional icon; Show fills the texts, and
 * SetIcon sets the sprite and reports an internal error when the atlas has no sprite of that name.
 */
using UnityEngine;

public class NumericalInfo : MonoBehaviour
{
    #region serialized state in inspector
    public UISprite     spriteIcon;         //Pretty icon
    public UILabel      labelName;          //Pretty name
    public UILabel      labelValue1st;      //Pretty value1
    public UILabel      labelValue2nd;      //Pretty value2
    public GameObject   effect;             //Pretty effect
    #endregion

    #region public methods
    public void Show(string name, string firstValue, string secondValue = "" , bool bChangeColor = false , bool bshowEffect = false )
    {
        // The effect is only ever switched on here; a later call with bshowEffect false leaves it
        // as it was.
        if( bshowEffect )
        {
            effect.gameObject.SetActive( true ); 
        }
        if (labelName != null)
        {
            labelName.text = name;
        }
        if (labelValue1st != null)
        {
            labelValue1st.text = firstValue;
        }
        if (labelValue2nd != null)
        {
            labelValue2nd.gameObject.SetActive(!string.IsNullOrEmpty(secondValue));

            // When firstValue is empty, secondValue moves into the first label and the second
            // label is cleared, and bChangeColor tints whichever label ends up holding
            // secondValue. Example: Show("Atk", "", "+5") shows +5 in the first label.
            if (firstValue != string.Empty)
            {
				labelValue2nd.text = secondValue;
 
				if (bChangeColor)
				{
					labelValue2nd.color = new Color( 0.745f , 0.973f , 0.302f );
				}
            }
            else
            {
                labelValue1st.text = secondValue;
                labelValue2nd.text = string.Empty;

				if (bChangeColor)
				{
					labelValue1st.color = new Color(0.745f, 0.973f, 0.302f);
				}
            }
        }
    }

    public void SetIcon(string iconName)
    {
        if (spriteIcon != null)
        {
            // An empty name hides the icon object, but the name is still assigned and checked
            // against the atlas below.
            if (string.IsNullOrEmpty(iconName))
            {
                spriteIcon.transform.gameObject.SetActive(false);
            }
            else
            {
                spriteIcon.transform.gameObject.SetActive(true);
            }
            spriteIcon.spriteName = iconName;

            UISpriteData sd = spriteIcon.GetAtlasSprite();
            if (sd == null)
            {
                WICore.InternalError("[jdoe] NumericalInfo::SetIcon incorrect iconName " + iconName);
            }
        }
    }
    #endregion
}
