/*
 * Fades a GameObject and every SpriteRenderer and TextMesh below it to transparent over a given
 * time, then deactivates the object. Start caches the child components, FadeOut resets alpha to 1
 * and sets a per-second rate, and Update lowers the alpha and writes it into each cached colour.
 */
using UnityEngine;

public class SpriteRendererFading : MonoBehaviour {

    protected bool isFading = false;
    protected float alphaDelta = 0;
    protected float curAlpha = 1;

    protected SpriteRenderer[] _spriteRenderers = null;
    
    protected TextMesh[] _textMeshes = null;

    // Use this for initialization
    void Start()
    {
        _spriteRenderers = this.gameObject.GetComponentsInChildren<SpriteRenderer>();
        _textMeshes = this.gameObject.GetComponentsInChildren<TextMesh>();
    }

    // Update is called once per frame
    void Update()
    {
        if (isFading)
        {
            // Alpha drops by 1/duration per second; with a duration of 2 it falls 0.5 each second
            // and is transparent after about two seconds.
            curAlpha -= alphaDelta * Time.deltaTime;
            if (curAlpha < 0)
            {
                curAlpha = 0;
                isFading = false;
                // The object is deactivated, but the loops below still run in this call and write
                // alpha 0.
                this.gameObject.SetActive(false);
            }

            if (_spriteRenderers != null)
            {
                foreach (SpriteRenderer spr in _spriteRenderers)
                {
                    Color temp = spr.color;
                    temp.a = curAlpha;
                    spr.color = temp;
                }
            }
            if (_textMeshes != null)
            {
                foreach (TextMesh tm in _textMeshes)
                {
                    Color temp = tm.color;
                    temp.a = curAlpha;
                    tm.color = temp;
                }
            }
        }
    }

    public void FadeOut(float duration)
    {
        // The lower limit of 0.1 caps the rate at 10 per second and rules out division by zero or
        // a negative rate.
        if (duration < 0.1f)
        {
            duration = 0.1f;
        }
        alphaDelta = 1.0f / duration;
        curAlpha = 1.0f;
        isFading = true;
    }
}
