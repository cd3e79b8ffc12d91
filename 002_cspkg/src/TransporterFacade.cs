/*
 * Updates a transporter's look: a flag sprite chosen by fill state and a number from 0 to 99 drawn
 * with digit sprites.
 */
using UnityEngine;

public class TransporterFacade : MonoBehaviour 
{
	//指挥方舟外观
	public Sprite FlagRed;
	public Sprite FlagGreen;
	public Sprite FlagYellow;
	public Sprite[] Numbers;

	public SpriteRenderer flagRenderer;
	public SpriteRenderer num1Renderer;
	public SpriteRenderer num2Renderer;
	public SpriteRenderer num3Renderer;

	public void SetFlag(ETransporterFlagState state)
	{
		// A state not listed in the switch leaves the current flag sprite unchanged.
		if(flagRenderer != null)
		{
			switch(state)
			{
			case ETransporterFlagState.Full:
				flagRenderer.sprite = FlagGreen;
				break;
			case ETransporterFlagState.Training:
				flagRenderer.sprite = FlagYellow;
				break;	
			case ETransporterFlagState.NotFull:
				flagRenderer.sprite = FlagRed;
				break;	
			}
		}
	}
	
	//根据number的数值分解（<=99），num1,num2,num3分别index
	public void SetNumber(int number)
	{
	    
		// A single digit goes to the third renderer and the other two are cleared: 7 shows
		// Numbers[7] alone.
		if (number >= 0 && number <= 9)
		{
	        num1Renderer.sprite = null;
	        num2Renderer.sprite = null;
	        num3Renderer.sprite = Numbers[number];
	    }
		else if (number >= 10 && number <= 99)
		{
	        num3Renderer.sprite = null;
	        // Two digits split across the first two renderers: 42 gives Numbers[4] and Numbers[2].
	        // Each digit is set only when the array has that index.
	        int high     = number / 10;
	        int low      = number % 10;
            if (num1Renderer != null && Numbers.Length > high)
	        {
				
	            num1Renderer.sprite = Numbers[high];
	        }
            if (num2Renderer != null && Numbers.Length > low)
	        {
	            num2Renderer.sprite = Numbers[low];
	        }
	    }
		else
		{
			// Any value outside 0..99 is reported and leaves every renderer unchanged.
			WICore.InternalError(string.Format("[Cat] SetNumber Error! Transporter Capacity Out of Range. Numer:{0}",number));
		}
	}

}
