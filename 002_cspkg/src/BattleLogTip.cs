/*
 * Fills a battle log tooltip with a title, a subtitle and a lost victory point count, skipping any
 * label that is not assigned.
 */
using UnityEngine;


public class BattleLogTip : MonoBehaviour
{	
	public UILabel lableTitle;
	public UILabel lableSubtitle;
    public UILabel labelVictoryPointLost;
	public UIWidget container;
	
	/// <summary>
	/// Virtual, so derived tips can replace or extend how the fields are shown.
	/// </summary>
	public virtual void Show(string title, string subTitle, int victoryPointLost)
	{
		if(lableTitle != null)
		{
			lableTitle.text = title;
		}
		
		if(lableSubtitle != null)
		{
			lableSubtitle.text = subTitle;			
		}

        if (labelVictoryPointLost != null)
        {
            labelVictoryPointLost.text = victoryPointLost.ToString();
            
            // Show the whole island icon with the text
            if (labelVictoryPointLost.gameObject.transform.parent != null)
            {
                labelVictoryPointLost.gameObject.transform.parent.gameObject.SetActive(victoryPointLost != 0);
            }
            else
            {
                labelVictoryPointLost.gameObject.SetActive(victoryPointLost != 0);
            }
        }
	}
}
