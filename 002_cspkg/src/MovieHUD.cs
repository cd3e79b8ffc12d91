/*
 * Shows and hides a HUD overlay through its tweeners. Play runs every tweener in the requested
 * direction and activates the object. The first time a profile level icon exists, Play also moves
 * the object under the root of that icon's nickname label. OnTweenFinished hides the object only
 * when the last Play ran backward.
 */
using UnityEngine;

public class MovieHUD : MonoBehaviourBase
{

    public UITweener[] tweeners;
    public UISprite[] borders;

    bool parentChecked = false;
    bool playForward  =false;

    public void Play(bool forward)
    {
        // Stored so OnTweenFinished can tell whether the tween that just ended was the hide
        // direction.
        playForward = forward;

        // While profileLevelIcon is null the re-parenting is skipped and tried again on the next
        // Play, because parentChecked stays false.
        if (!parentChecked && GUIManager.Instance.GUIProfileController.profileLevelIcon != null)
        {
            this.transform.parent = GUIManager.Instance.GUIProfileController.profileLevelIcon.labelNickName.gameObject.transform.root;
            var sprites = GetComponentsInChildren<UISprite>();
            for (var i = 0; (sprites != null && i < sprites.Length); i++)
            {
                // Each child sprite is told its parent changed so it can re-resolve its anchors
                // and panel under the new root.
                sprites[i].ParentHasChanged();
            }

            this.parentChecked = true;
        }


        if (tweeners != null && tweeners.Length > 0)
        {
            for (int i = 0; i < tweeners.Length; ++i)
            {
                UITweener tw = tweeners[i];
                tw.Play(forward);
            }
        }

        for (var i = 0; i < this.borders.Length; ++i)
        {
            // Relative values of -0.01 and 1.01 stretch each border slightly past both edges of
            // the root, so no gap shows at the sides.
            borders[i].leftAnchor.target = this.cachedTransform.root;
            borders[i].leftAnchor.relative = -0.01f;
            borders[i].rightAnchor.target = cachedTransform.root;
            borders[i].rightAnchor.relative = 1.01f;
         }

        if (!this.gameObject.activeSelf) 
        {
            this.gameObject.SetActive(true);
            // The scale is reset only when the object was inactive; an already visible HUD keeps
            // its current scale while the tweens run.
            this.gameObject.transform.localScale = Vector3.one;
        }
    }

    public void OnTweenFinished()
    {
        if (!this.playForward)
        {
            // After a forward play the object stays active.
            this.gameObject.SetActive(false);
        }
    }

}
