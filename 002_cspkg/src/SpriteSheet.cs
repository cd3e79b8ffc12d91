/*
 * Serializable settings for a sprite-frame drifting effect: the frames, frame interval, total
 * duration, burst count and spacing, random scale and path offsets, easing type and fade-out
 * threshold, each with a default editable in the inspector.
 */
using UnityEngine;

[System.Serializable]
public class SpriteSheet
{
    public EDriftingType type;
    public bool usePolyline = false;
    public bool uiStyle = false;
    public bool burstOut = false;
    public int loopCount = 0;            //粒子绽放数量
    public float randomScalePercent; //粒子随机缩放范围
    public EasingType easingType = EasingType.Cubic;  //粒子插值轨迹类型
    public Sprite[] sprites;


    // 帧之间的时间间隔
    public float frameInterval = 0.1f;
    // 粒子绽放的总时间
    public float duration = 1.2f;
    // 插值点的随机偏移度
    public int randomInterpPointDegree = 80;
    // 粒子绽放时间间隔
    public float effectInterval = 0.03f;
    // 粒子透明度闭值
    [Range(0f, 1f)] public float fadeOutPercent = 0.9f;
    public Vector2 randomMidRange = new Vector2(4f, 9f);
    public Vector2 randomEndRange = new Vector2(1.5f, 3.5f);
    
}
