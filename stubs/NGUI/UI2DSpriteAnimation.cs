// Stand-in of the NGUI widget kit: UI2DSpriteAnimation, which steps a UI2DSprite through its frames.
using UnityEngine;

public class UI2DSpriteAnimation : MonoBehaviour
{
    public int framerate = 20;

    public bool ignoreTimeScale = true;

    public bool loop = true;

    public Sprite[] frames;

    UI2DSprite mUnitySprite;
    int mIndex = 0;
    float mUpdate = 0f;

    public bool isPlaying { get { return enabled; } }

    void Start() { Play(); }

    void Update()
    {
        if (frames == null || frames.Length <= 1 || framerate == 0) return;
        float time = ignoreTimeScale ? RealTime.time : Time.time;
        if (mUpdate < time)
        {
            mUpdate = time;
            int newIndex = framerate > 0 ? mIndex + 1 : mIndex - 1;
            if (!loop && (newIndex < 0 || newIndex >= frames.Length))
            {
                enabled = false;
                return;
            }
            mIndex = (newIndex + frames.Length) % frames.Length;
            UpdateSprite();
            mUpdate = time + Mathf.Abs(1f / framerate);
        }
    }

    void UpdateSprite()
    {
        // Only a UI2DSprite on this object receives the frame; NGUI's class also sets the sprite
        // of a SpriteRenderer.
        if (mUnitySprite == null) mUnitySprite = GetComponent<UI2DSprite>();
        if (mUnitySprite != null && frames != null && mIndex < frames.Length) mUnitySprite.sprite2D = frames[mIndex];
    }

    public void Play()
    {
        if (frames != null && frames.Length > 0)
        {
            if (!enabled && !loop)
            {
                int newIndex = framerate > 0 ? mIndex + 1 : mIndex - 1;
                if (newIndex < 0 || newIndex >= frames.Length) mIndex = framerate < 0 ? frames.Length - 1 : 0;
            }
            enabled = true;
            UpdateSprite();
        }
    }

    public void Pause() { enabled = false; }

    public void ResetToBeginning()
    {
        mIndex = framerate < 0 ? (frames != null ? frames.Length - 1 : 0) : 0;
        UpdateSprite();
    }
}
