/*
 * Shows a short status message in a UITextList, coloured for success or failure, with its
 * background sized to the text. Each DisplayMessage restarts one shared TweenAlpha that keeps the
 * list visible for duration seconds and fades it over another duration. A one-shot HideMessage
 * callback then clears the text.
 */
using UnityEngine;

public class MessageTextList : MonoBehaviour 
{
	public UITextList TextList;
	public UILabel TextListLabel;
	
	public Color TextColorNormal;
	public Color TextColorFail;
	
	private UISprite alphaSprite;
	private UISprite labelBackground;
	private TweenScale tc;
	private TweenAlpha ta;
	
	private void Awake()
	{
		tc = TextList.GetComponent<TweenScale>();
		labelBackground = TextListLabel.gameObject.GetComponent<UISprite>();
		alphaSprite = TextList.GetComponent<UISprite>();
		alphaSprite.alpha = 0f;
	}
	
	public bool DisplayMessage(string text, bool isFail, float duration = 3.0f)
	{
		if (!TextList)
		{
			return false;
		}
		
		TextList.textLabel.pivot = UIWidget.Pivot.Center;
		if (tc != null)
		{
			tc.ResetToBeginning();
			tc.enabled = false;
		}
		alphaSprite.alpha = 1f;
		TextList.Add(text);
		TextListLabel.color = isFail ? TextColorFail : TextColorNormal;
		
		Vector2 printSzie = TextListLabel.printedSize;
		// The background is 10 units taller than the printed text.
		labelBackground.height = Mathf.RoundToInt(printSzie.y) + 10;
		
		if (ta==null) {
			ta = TweenAlpha.Begin(TextList.gameObject, duration, 0f);
		}
		ta.duration = duration;
		ta.delay = duration;
		ta.onFinished.Clear();
		ta.ResetToBeginning();
		ta.enabled = true;
		EventDelegate.Add(ta.onFinished, HideMessage, true);
		return true;
	}
	
	public void HideMessage()
	{
		if( !TextList ) return;
		TextList.Clear();
	}
}
