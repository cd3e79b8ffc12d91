/*
 * Floating text effect: BeginEffect shows the object, sets the TextMesh text and colour and
 * records the start time. Update then lerps the object from the start to start plus offset over
 * the duration, fades the cached material's alpha toward the end, and calls Reset at the end to
 * hide it and mark it free.
 */
using UnityEngine;
using JsonFx.Json;

public class DriftingTextEffect : MonoBehaviourBase {


    #region Inspector Settings

    public TextMesh textMesh;
    public float duration = 1.0f;
    public float fadeOutStartPercent = 0.8f;
    private Material mat;

    private Vector3 startPosition;
    private Vector3 endPosition;

    private Color fadeColor = Color.white;
    private float effectStartTime = 0.0f;
    private bool started = false;

    #endregion

    #region MonoBehaviour functions

    void Awake()
    {
        gameObject.SetActive(false);
        fadeOutStartPercent = Mathf.Clamp(fadeOutStartPercent, 0.0f, 1.0f);
        // Caches the renderer's material. Without a TextMesh it stays null and Update does
        // nothing.
        mat = textMesh != null ? textMesh.renderer.material : null;
    }

    public bool IsAvailable()
    {
        return !started;
    }

    /// <summary>
    /// Shows the object even when no TextMesh is set, but only marks it started when a TextMesh
    /// exists.
    /// </summary>
    public void BeginEffect(string newText, Vector3 inStartPosition, Vector3 posOffset, Color textColor, float inDuration = 1.0f)
    {
        gameObject.SetActive(true);
        
        if(textMesh != null)
        {
            textMesh.text = newText;
            textMesh.color = textColor;
            startPosition = inStartPosition;
            endPosition = inStartPosition + posOffset;
            duration = inDuration;
            effectStartTime = Time.time;
            started = true;
        }
    }

    public override void Reset()
    {
        started = false;
        gameObject.SetActive(false);
    }

    public override void Shutdown()
    {
        base.Shutdown();
        
        Reset();
    }

    void Update()
    {
        if(duration > 0.0f && gameObject.activeSelf && mat != null)
        {
            float fracJourney = (Time.time - effectStartTime) / duration;

            transform.position = Vector3.Lerp(startPosition, endPosition, Mathf.Clamp(fracJourney, 0.0f, 1.0f));
                
            // Fading starts at fadeOutStartPercent. With 0.8, fracJourney 0.9 gives percent 0.5
            // and alpha 0.5; earlier frames clamp to full opacity.
            float percent = (fracJourney - fadeOutStartPercent) / (1.0f - fadeOutStartPercent);
            percent = Mathf.Clamp(percent, 0.0f, 1.0f);
            fadeColor.a = Mathf.Lerp(1.0f, 0.0f, percent);
            mat.color = fadeColor;

            if(fracJourney >= 1.0f)
            {
                Reset();
            }
        }
    }

    #endregion

}
