/*
 * Animates a pooled icon that flies from a start point along a four-point spline or a two-segment
 * polyline, cycling sprite frames and fading out near the end. A caller checks IsAvailable, then
 * calls StartDrifting. StartDrifting picks the first SpriteSheet that matches the type, UI style
 * and burst mode, copies that sheet's timing and randomness settings, and builds the path. Each
 * Update advances the frames, re-aims the end point for 3D non-burst drifts, moves the object and
 * sets its alpha. StopDrifting then resets it once the duration has elapsed. Non-burst drifts that
 * are first or last in their group notify the profile GUI when they stop.
 */
using UnityEngine;
using System;
using JsonFx.Json;

/// <summary>
/// Icon kinds that can drift. None makes StartDrifting return at once. XP is never produced by
/// GetDriftingType, but GetPlayerInfoType maps it to Level.
/// </summary>
public enum EDriftingType{
    /// common resources type
    None = 0,
    Gold,
    Wood,
    Stone,
    Iron,
    XP,
    LotteryBox,
    Coin,
    Diamond
}

public class DriftingSprite : MonoBehaviourBase
{
    #region EnumConst

    /// <summary>
    /// Distance from the start to the random middle control point for 3D drifts. The UI counterpart
    /// below is in GUI camera world units, so it is much smaller.
    /// </summary>
    const float randomInterpPointDist = 6.0f; 
    const float randomInterpPointDistForUI = 0.2f;
    /// <summary>
    /// Share of the journey spent on the first polyline leg. With a 1.5 s duration the first leg
    /// takes 0.6 s and the second 0.9 s.
    /// </summary>
    const float polylineFirstHalfPercent = 0.4f; 

    #endregion

    #region OutterDepends

    public UI2DSprite sprite2D;
    public SpriteRenderer spriteRenderer;
    /// <summary>
    /// StartDrifting searches these in order, and the first sheet whose type, uiStyle and burstOut
    /// all match supplies the frames and motion settings.
    /// </summary>
    public SpriteSheet[] resourceSheets;

    #endregion


    #region InnerStats

    private EDriftingType type;
    private bool firstInGroup;
	private bool lastInGroup;
    private Sprite[] sprites;
    private int currentFrame;
    /// <summary>
    /// Remaining full frame cycles. It only matters when loopCountLimit is set.
    /// </summary>
    private int loopCount;
    /// <summary>
    /// True only when the matched sheet gave a positive loopCount; otherwise frames cycle for the
    /// whole drift.
    /// </summary>
    private bool loopCountLimit;
    private float randomScalePercent;
    [HideInInspector] public float effectInterval;

    private float frameInterval = 0.1f;
    private float duration = 1.5f;  // seconds

    private float nextFrameTime = 0.0f;
    /// <summary>
    /// Journey fraction at which alpha starts falling linearly from 1 to 0. Each matched sheet
    /// overwrites it.
    /// </summary>
    private float fadeOutPercent = 0.9f;
    private bool started = false;

    private Color fadeColor = Color.white;

    private float startTime;

    private Vector3 startPosition;

    /// <summary>
    /// Viewport x and y of the destination. For 3D non-burst drifts UpdateTargetPosition rewrites
    /// its z each frame as the depth passed to ViewportToWorldPoint.
    /// </summary>
    private Vector3 targetViewportPoint;
    /// <summary>
    /// Points from the scene back toward the main camera. It is fixed once in Awake and used to
    /// measure the start point's depth.
    /// </summary>
    private Vector3 cameraClipPlaneNormal;

    private Vector2 randomEndRange;
    private Vector2 randomMidRange;

    /// <summary>
    /// Control points: start, two middle points and end, interpolated by Spline.Interp in Update.
    /// </summary>
    private Spline.Path splinePath = new Spline.Path();
    private EasingType easingType = EasingType.Cubic;

    private float fracJourney;

    private int randomInterpPointDegree = 80;
    
    private bool debugSplinePath = false;

    // use UI2DSprite style
    private bool uiStyle;
    // burst out effect or suck to target
    private bool burstOut;
    /// <summary>
    /// Maps the elapsed journey fraction to spline progress for non-burst spline drifts. Update
    /// clamps the result to 0..1.
    /// </summary>
    public AnimationCurve esasingCurve = new AnimationCurve(
        new Keyframe(0f, 0f, 1.8f, 1.8f), 
        new Keyframe(1f, 1f, 1.8f, 1.8f));

    /// <summary>
    /// Same role as esasingCurve, but used when burstOut is set.
    /// </summary>
    public AnimationCurve burstCurve = new AnimationCurve(
        new Keyframe(0f, 0f, 1.8f, 1.8f), 
        new Keyframe(1f, 1f, 1.8f, 1.8f));

    /// <summary>
    /// When set, motion follows the two 2-point paths instead of splinePath: from the start to a
    /// random middle point, then from that point to the target.
    /// </summary>
    private bool usePolyline;
    private Spline.Path polylinePathFirstHalf = new Spline.Path();
    private Spline.Path polylinePathSecondHalf = new Spline.Path();

    #endregion

    /// <summary>
    /// Looks up Camera.main once and reuses the cached transform afterwards.
    /// </summary>
    private Transform cameraTransform
    {
        get
        {
            if (mCameraTransform != null)
            {
                return mCameraTransform;
            }
            else 
            {
                return mCameraTransform = Camera.main.transform;
            }
        }
    }

    private Transform mCameraTransform;
    [HideInInspector] public Transform defaultParent;
    private Camera uiCamera;

    /// <summary>
    /// Caches NGUI's main camera on first use.
    /// </summary>
    private Camera GUICamera
    {
        get
        {
            if (uiCamera != null)
            {
                return uiCamera;
            }
            else 
            {
                return uiCamera = UICamera.mainCamera;
            }
        }
    }

    private Transform uiParent;

    /// <summary>
    /// Root transform of the GUI camera's NGUI hierarchy. UI drifts are parented here so they
    /// render in the GUI.
    /// </summary>
    private Transform GUIParent
    {
        get
        {
            if (uiParent != null)
            {
                return uiParent;
            }
            else 
            {
                return uiParent = NGUITools.GetRoot(GUICamera.gameObject).transform;
            }
        }
    }

    /// <summary>
    /// Camera used for path directions and viewport conversions: the GUI camera for UI drifts, the
    /// main scene camera otherwise.
    /// </summary>
    private Camera relatedCamera
    {
        get
        {
            return uiStyle ? GUICamera : Camera.main;
        }
    }

    /// <summary>
    /// Allocates the path arrays once, so StartDrifting only overwrites their entries. The
    /// clip-plane normal is taken from the camera direction at this moment.
    /// </summary>
    void Awake()
    {   
        if(spriteRenderer == null || sprite2D == null)
        {
            WICore.InternalError("DriftingSprite error, incorrect reference setup");
        }

        cameraClipPlaneNormal = -1.0f * cameraTransform.forward;
        splinePath.path = new Vector3[4];
        polylinePathFirstHalf.path = new Vector3[2];
        polylinePathSecondHalf.path = new Vector3[2];
    }
    
    /// <summary>
    /// Maps resource types to drift icons. Any unlisted resource type returns None, which
    /// StartDrifting ignores.
    /// </summary>
    public static EDriftingType GetDriftingType(EResourceType resType)
    {   
        EDriftingType type = EDriftingType.None;
        switch(resType)
        {
        case EResourceType.Gold:
            type = EDriftingType.Gold;
            break;
        case EResourceType.Wood:
            type = EDriftingType.Wood;
            break;
        case EResourceType.Stone:
            type = EDriftingType.Stone;
            break;
        case EResourceType.Metal:
            type = EDriftingType.Iron;
            break;
        case EResourceType.Diamond:
            type = EDriftingType.Diamond;
            break;
        case EResourceType.TreasureBox:
            type = EDriftingType.LotteryBox;
            break;
        case EResourceType.Currency:
            type = EDriftingType.Coin;
            break;
        default:
            break;
        }
        
        return type;
    }

    /// <summary>
    /// StopDrifting uses this to tell the profile GUI which item the drift belongs to. LotteryBox
    /// and None fall through to EPlayerInfoType.None.
    /// </summary>
    public static EPlayerInfoType GetPlayerInfoType(EDriftingType driftingType)
    {
        EPlayerInfoType type = EPlayerInfoType.None;
        
        switch(driftingType)
        {
        case EDriftingType.Gold:
            type = EPlayerInfoType.Gold;
            break;
        case EDriftingType.Wood:
            type = EPlayerInfoType.Wood;
            break;
        case EDriftingType.Stone:
            type = EPlayerInfoType.Stone;
            break;
        case EDriftingType.Iron:
            type = EPlayerInfoType.Iron;
            break;
        case EDriftingType.Diamond:
            type = EPlayerInfoType.Diamond;
            break;
        case EDriftingType.XP:
            type = EPlayerInfoType.Level;
            break;
        case EDriftingType.Coin:
            type = EPlayerInfoType.Coin;
            break;
        }
        
        return type;
    }

    // Start drifting, called externally

    // Be aware of the camera zoom in and out will affect the size of the world position scaler,
    // the easiest way is to calculate screen position of the targetViewportPoint
	public void StartDrifting(Vector3 startPos, 
	                          Vector3 targetViewportPoint, 
	                          EDriftingType inDriftingType, 
      						  bool inUIStyle,
      						  bool inBurstOut,
	                          bool isFirst,
                              bool isLast)
    {
        // The instance stays unstarted, so IsAvailable still reports it as free.
        if(inDriftingType == EDriftingType.None)
        {
            return;
        }

        type = inDriftingType;
		firstInGroup = isFirst;
		lastInGroup = isLast;
        // Find correct sheet
        sprites = null;
        for(int i = 0; i < resourceSheets.Length; ++i)
        {
            if(resourceSheets[i].type == inDriftingType && 
                resourceSheets[i].uiStyle == inUIStyle && 
				resourceSheets[i].burstOut == inBurstOut)
            {
                uiStyle = inUIStyle;
                burstOut = inBurstOut;
                sprites = resourceSheets[i].sprites;
                duration = resourceSheets[i].duration;
                fadeOutPercent = resourceSheets[i].fadeOutPercent;
                easingType = resourceSheets[i].easingType;
                usePolyline = resourceSheets[i].usePolyline;
                randomScalePercent = resourceSheets[i].randomScalePercent;
                randomInterpPointDegree = resourceSheets[i].randomInterpPointDegree;
                randomEndRange = resourceSheets[i].randomEndRange;
                randomMidRange = resourceSheets[i].randomMidRange;
                loopCount = resourceSheets[i].loopCount;
                // A count of zero or less means unlimited looping.
                loopCountLimit = loopCount > 0;
                effectInterval = resourceSheets[i].effectInterval;
                
                break;
            }
        }

        // No sheet matched: nothing is shown and started stays false, although type and the group
        // flags were already overwritten above.
        if(sprites == null)
        {
            return;
        }

        started = true;

        // record initial values
        startTime = Time.time;
        this.targetViewportPoint = targetViewportPoint;
        startPosition = startPos;
        cachedTransform.position = startPosition;
        nextFrameTime = Time.time + frameInterval;
        sprite2D.gameObject.SetActive(uiStyle);
        spriteRenderer.gameObject.SetActive(!uiStyle);
        cachedTransform.parent = uiStyle ? GUIParent : defaultParent;
        // 3D drifts multiply the current local scale by a random factor; randomScalePercent 0.2
        // gives a factor between 0.8 and 1.2. Reset sets the scale back to one, so the factors do
        // not compound when the instance is reused.
        cachedTransform.localScale = uiStyle ? Vector3.one : cachedTransform.localScale * (1.0f + UnityEngine.Random.Range(-randomScalePercent, randomScalePercent));
        // Avoid direct rotation assign to 3d sprite since it should keep in the same rotation as camera
        // It depends spring in camera and the rotation value here setted to identity tends to be out of state
        cachedTransform.rotation = uiStyle ? Quaternion.identity : CameraController.cameraRot;

        // Shows the first frame at once, so nothing stale appears before the first frame tick.
        UpdateSprite(sprites[0]);

        // Replace shader for android
        if(RalteRiaPlatform.ShouldReplaceSpriteShaderForAndroid())
        {
            RalteRiaPlatform.ReplaceSpriteShaderForAndroid(gameObject);
        }

        splinePath.path[0] = startPos;
        // Rotating about the camera's viewing axis tilts the camera's up vector, so the bend of
        // the path points in a random on-screen direction. The angle is a whole number of degrees;
        // with 80 it falls between -80 and 79.
        Quaternion randomOuterOffset = Quaternion.AngleAxis(UnityEngine.Random.Range(-randomInterpPointDegree, randomInterpPointDegree), relatedCamera.transform.forward);
        float firstInterpDist = uiStyle ? randomInterpPointDistForUI : randomInterpPointDist;
		if(!usePolyline)
		{
	        // Burst: both middle points sit at one spot, a random randomMidRange distance along
	        // the tilted up vector. The end then drops from there by a random randomEndRange
	        // distance straight down the camera's up axis, so the icon pops out and falls.
	        if(burstOut)
	        {
	            float randomBurstDist = UnityEngine.Random.Range(randomMidRange.x, randomMidRange.y);
	            Vector3 secondControlPoint = startPosition + randomOuterOffset * relatedCamera.transform.up * randomBurstDist;
	            Vector3 thirdControlPoint = secondControlPoint + ((relatedCamera.transform.up * UnityEngine.Random.Range(randomEndRange.x, randomEndRange.y)) * -1.0f);
	            
	            splinePath.path[1] = secondControlPoint;
	            splinePath.path[2] = secondControlPoint;
	            splinePath.path[3] = thirdControlPoint;
	        }
	        else
	        {   
	            // Suck-to-target: both middle points share one point firstInterpDist away. For UI
	            // drifts the end is set just below; for 3D drifts UpdateTargetPosition sets it
	            // every frame.
	            splinePath.path[1] = startPosition + randomOuterOffset * relatedCamera.transform.up * firstInterpDist;
	            splinePath.path[2] = startPosition + randomOuterOffset * relatedCamera.transform.up * firstInterpDist;
	        }
		}
		else
		{
			polylinePathFirstHalf.path[0] = startPosition;
			polylinePathFirstHalf.path[1] = startPosition + randomOuterOffset * relatedCamera.transform.up * firstInterpDist;
			// The second leg starts exactly where the first leg ends, so the two legs join.
			polylinePathSecondHalf.path[0] = startPosition + randomOuterOffset * relatedCamera.transform.up * firstInterpDist;
		}

        // UI drifts fix their end point once here from the target's viewport point as passed in.
        // For UI burst spline drifts this replaces the falling end point computed above.
        if(uiStyle)
        {
			if(!usePolyline)
			{
	            splinePath.path[splinePath.Length - 1] = relatedCamera.ViewportToWorldPoint(targetViewportPoint);
			}
			else
			{
				polylinePathSecondHalf.path[polylinePathSecondHalf.Length - 1] = relatedCamera.ViewportToWorldPoint(targetViewportPoint);
			}
        }

        gameObject.SetActive(true);
    }

    /// <summary>
    /// Pool check: true until a StartDrifting call finds a sheet, and true again after Reset.
    /// </summary>
    public bool IsAvailable()
    {
        return !started;
    }

    public override void Shutdown()
    {
        base.Shutdown(); 
        Reset();
    }

    /// <summary>
    /// Returns the instance to its pooled state: stopped, hidden, parented to defaultParent and at
    /// unit scale.
    /// </summary>
    public override void Reset()
    {
        started = false;

        gameObject.SetActive(false);

        cachedTransform.parent = defaultParent;
        cachedTransform.localScale = Vector3.one;
    }

    /// <summary>
    /// Reset runs first. Then, for non-burst drifts, the group's first member reports the effect
    /// start, passing true as the last argument only when it is also the last. A last member that
    /// is not also first makes the second call. Middle members and burst drifts report nothing.
    /// </summary>
    private void StopDrifting()
    {   
        Reset();
        
        if(type != EDriftingType.None && !burstOut)
        {
			// Check wether this is the first or last one in the group
			// if it is this emit should be synchronized with actual value changing logic
			if(firstInGroup)
			{
				GUIManager.Instance.GUIProfileController.SetPlayerInfoItemEffectStarted(GetPlayerInfoType(type), true, (firstInGroup && lastInGroup));
			}
			else if(lastInGroup)
			{
				GUIManager.Instance.GUIProfileController.SetPlayerInfoItemEffectStarted(GetPlayerInfoType(type), false, false);
			}
        }

		// Clears the group flags, so a later stop of this instance cannot repeat the report unless
		// StartDrifting sets them again.
		firstInGroup = false;
		lastInGroup = false;
    }

    /// <summary>
    /// Uses the signed distance between the camera and the plane through the start point as the
    /// viewport depth, so the end point stays at the start point's depth while the camera moves or
    /// zooms. If the start is 10 units in front of the camera, the end lands 10 units deep under
    /// the target's viewport x and y.
    /// </summary>
    private void UpdateTargetPosition()
    {   
        // Update z value based on the real value
        float clippingPlaneDist = Math3d.SignedDistancePlanePoint(cameraClipPlaneNormal, startPosition, cameraTransform.position);
        targetViewportPoint.Set(targetViewportPoint.x, targetViewportPoint.y, clippingPlaneDist);

		if(!usePolyline)
		{
	        // Re-setting the end point of spline path
	        splinePath.path[splinePath.Length - 1] = relatedCamera.ViewportToWorldPoint(targetViewportPoint);
		}
		else
		{
			polylinePathSecondHalf.path[polylinePathSecondHalf.Length - 1] = relatedCamera.ViewportToWorldPoint(targetViewportPoint);
		}
    }

    /// <summary>
    /// Assigns the frame to the renderer that matches the style. Where the platform needs
    /// replacement sprite shaders, it swaps in a material built from the shader and the sprite's
    /// alpha texture; when no alpha texture is found, the current material is kept.
    /// </summary>
    private void UpdateSprite(Sprite sprite)
    {   
        if(sprite2D == null || spriteRenderer == null)
        {
            return;
        }

        if(uiStyle)
        {
            sprite2D.sprite2D = sprite;
            sprite2D.KeepAspectRatioBasedOnWidth(0, true);
            if(RalteRiaPlatform.ShouldReplaceSpriteShaderForAndroid())
            {
                string shaderName = sprite2D.shader.name;
                if(!RalteRiaPlatform.IsKnawnAndroidShader(sprite2D.shader.name))
                {
                    shaderName = RalteRiaPlatform.GetSpriteShaderForAndroid(sprite2D.shader.name);
                }
                
                Texture2D alphaTex = RalteRiaPlatform.spriteToAlphaTexture.GetAlphaTexture(sprite);
                if(alphaTex != null)
                {
                    sprite2D.material = RalteRiaPlatform.GetAndroidSpecificMaterialByShader(shaderName, alphaTex);
                }
            }
        }
        else
        {
            spriteRenderer.sprite = sprite;
            if(RalteRiaPlatform.ShouldReplaceSpriteShaderForAndroid())
            {
                string shaderName = spriteRenderer.sharedMaterial.shader.name;
                string newShaderName = shaderName;
                if(!RalteRiaPlatform.IsKnawnAndroidShader(shaderName))
                {
                    newShaderName = RalteRiaPlatform.GetSpriteShaderForAndroid(shaderName);
                }
                
                Texture2D alphaTex = RalteRiaPlatform.spriteToAlphaTexture.GetAlphaTexture(sprite);
                if(alphaTex != null)
                {
                    spriteRenderer.material = RalteRiaPlatform.GetAndroidSpecificMaterialByShader(newShaderName, alphaTex);
                }
            }
        }
    }
    
    #region UnityMessage

    /// <summary>
    /// Runs every frame only while started: it steps the animation, re-aims the target, moves the
    /// object, fades it and stops it at the end of the journey.
    /// </summary>
    void Update()
    {
        if(started)
        {   
            // means this instance has been setted as it is currently used,
            // first we updates the sprite texture
            if(Time.time >= nextFrameTime)
            {
                // if the loopCount does not reach the limit(default is 0, unlimited)
                if(!loopCountLimit || (loopCountLimit && loopCount > 0))
                {   
                    // decrease the loopCount if it is limited and it is the last frame loop
                    if(loopCountLimit && currentFrame + 2 > sprites.Length)
                    {
                        // Taken each time the last frame is passed while limited. When the count
                        // reaches zero, the outer check stops frame changes, but movement and
                        // fading go on.
                        --loopCount;
                    }

                    nextFrameTime = Time.time + frameInterval;
                    // Steps through the frames every frameInterval (0.1 s) and wraps to 0 after
                    // the last one. With four sprites, starting at 0, and loopCount 2, the frames
                    // run 0,1,2,3,0,1,2,3,0 and then stay on frame 0.
                    currentFrame = (currentFrame + 2) > sprites.Length ? 0 : currentFrame + 1;

                    // If there is only one sprite, there'll be no difference
                    UpdateSprite(sprites[currentFrame]);
                }
            }
            
            // Only 3D non-burst drifts re-aim, because their end point depends on where the camera
            // is now.
            if(!uiStyle && !burstOut)
            {
                // Keep the distance between the target and the sprite 
                UpdateTargetPosition();
            }

            // Last, update the object position
            fracJourney = (Time.time - startTime) / duration;

			// fracJourney is elapsed time divided by duration and is not clamped. It can pass 1 on
			// the final frame, which the Clamp01 calls and the stop check below absorb.
			Vector3 resultPos;
			if(!usePolyline)
			{
	            AnimationCurve curve = burstOut ? burstCurve : esasingCurve;
	            float percent = Mathf.Clamp01(curve.Evaluate(fracJourney));
	            resultPos = Spline.Interp(splinePath, percent, easingType, false, false);
			}
			else
			{
				// The journey fraction is split between the two legs. At 0.2 the first leg is at
				// 0.2/0.4 = 0.5; at 0.7 the second leg is at (0.7-0.4)/0.6 = 0.5.
				if(fracJourney <= polylineFirstHalfPercent)
				{
					float percent = Mathf.Clamp01(fracJourney / polylineFirstHalfPercent);
					resultPos = Spline.Interp(polylinePathFirstHalf, percent, easingType, false, true);
				}
				else
				{
					float percent = Mathf.Clamp01((fracJourney - polylineFirstHalfPercent) / (1.0f - polylineFirstHalfPercent));
					resultPos = Spline.Interp(polylinePathSecondHalf, percent, easingType, true, false);
				}
			}

            // UI drifts convert the path point to screen pixels and clamp it to the screen as a
            // 0..1 viewport point. They then convert it back to world space and round the local x
            // and y to whole units to snap to pixels.
            if(uiStyle && relatedCamera != null)
            {	
                Vector2 viewPort = relatedCamera.WorldToScreenPoint(resultPos);
                viewPort.x = Mathf.Clamp01(viewPort.x / Screen.width);
                viewPort.y = Mathf.Clamp01(viewPort.y / Screen.height);
                cachedTransform.position = relatedCamera.ViewportToWorldPoint(viewPort);
                
                // force snaping to pixels
                viewPort = cachedTransform.localPosition;
                viewPort.x = Mathf.Round(viewPort.x);
                viewPort.y = Mathf.Round(viewPort.y);
                cachedTransform.localPosition = viewPort;
            }
            else
            {
                cachedTransform.position = resultPos;
            }

            // Update sprite color, ui and 3d follow different method
            fadeColor.a = Mathf.Clamp01(fracJourney < fadeOutPercent ? 1.0f : (1.0f - fracJourney) / (1.0f - fadeOutPercent));
            // Alpha stays 1 until fadeOutPercent and then falls linearly: with 0.9, fracJourney
            // 0.95 gives (1-0.95)/(1-0.9) = 0.5. UI sprites take the alpha directly; 3D sprites
            // set their material color to white with that alpha.
            if(uiStyle)
            {
                sprite2D.alpha = fadeColor.a;
            }
            else
            {
                spriteRenderer.material.color = fadeColor;
            }
            
            // The end of the journey returns the instance to the pool and sends any group
            // notification.
            if(fracJourney >= 1.0f)
            {   
                StopDrifting();
            }
        }
    }
    
    /// <summary>
    /// Draws the spline and the current progress in the editor, only when debugSplinePath is set.
    /// </summary>
    void OnDrawGizmos()
    {
        if(started && debugSplinePath)
        {   
            Spline.GizmoDraw(splinePath.path, fracJourney, easingType, true, false);
        }
    }
    #endregion
}
