/*
 * Steps a panel through a sprite sequence, one frame per button click. Show(true) activates it,
 * stores the completion callback and displays frame 0. Each OnButtonClick advances frameIndex, and
 * once no sprite is left it raises EventAccomplished(true) and hides itself. OnEnable moves it
 * under the UI camera's parent, resets its scale and re-anchors the background.
 */
using UnityEngine;

public class Diagram
	: MonoBehaviourBase
{
	public delegate void AccomplishDelegate(bool success=true);
	public event AccomplishDelegate EventAccomplished;
	
	public UIWidget widgetBackground;
	public UI2DSprite sprite2D;
	public Sprite[] sprites;
	
	private byte frameIndex;
	
	void Start()
	{
		if (null != widgetBackground)
		{
			widgetBackground.SetAnchor(this.gameObject.transform.root);
		}
	}
		
	void OnEnable()
	{
		CheckParent();
	}
	
	void CheckParent()
	{
		if (base.transform.parent != UICamera.mainCamera.transform.parent)
		{
			base.transform.parent = UICamera.mainCamera.transform.parent;
			base.transform.localScale = Vector3.one;
			if (null != widgetBackground)
			{
				widgetBackground.SetAnchor(this.gameObject.transform.root);
				widgetBackground.ResizeCollider();
			}
		}
	}
	
	public void Show(bool visible, AccomplishDelegate accomplishDelegate = null)
	{
		gameObject.SetActive(visible);
		
		// Replaces any earlier callback, so Show(false) with the default argument clears it.
		EventAccomplished = accomplishDelegate;
		
		if (visible)
		{
			frameIndex = 0;
			ShowNextSprite();
		}
	}
	
	public void OnButtonClick()
	{
		// With three sprites, Show(true) shows 0 and two clicks show 1 and 2. The third click
		// finds index 3 out of range, so it finishes and hides.
		frameIndex = (byte)(frameIndex + 1);
		if (!ShowNextSprite())
		{
			if (null != EventAccomplished) EventAccomplished(true);
			this.Show(false);
		}
	}
	
	bool ShowNextSprite()
	{
		if (null!=sprite2D && null!=sprites && sprites.Length>0 && frameIndex >= 0 && frameIndex < sprites.Length)
		{
			sprite2D.sprite2D = sprites[frameIndex];
			
			return true;
		}
		
		return false;
	}
}
