/*
 * Keeps two pools of effect objects, drifting sprites and drifting texts, each made from an
 * asset-store prefab and parented under this object, and plays resource, experience and burst
 * effects with them. Init fills both pools once. The play methods take the first available element
 * and create a new one when none is free, so a pool can grow past its starting size. Sprite
 * effects run in a coroutine that launches one sprite per step, with a wait between steps.
 * Shutdown shuts down and destroys every pooled object and clears both pools, so Init can build
 * them again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EffectManager : MonoBehaviourSingleton<EffectManager>
{
	bool							initialized					= false;
	List<DriftingSprite> 			driftingSpritePool			= new List<DriftingSprite>();
	int								driftingSpritePoolSize		= 50;
	List<DriftingTextEffect>		driftingTextPool			= new List<DriftingTextEffect>();
	int								driftingTextPoolSize		= 5;
	/// <summary>
	/// Added to the start position of the resource count text; the constructor sets it to 2 units
	/// up on the y axis.
	/// </summary>
	Vector3							collectCountTextEffectOffset;		

	
	public EffectManager() 
	{
		collectCountTextEffectOffset = new Vector3(0.0f, 2.0f, 0.0f );
	}

	
	public override	void Init()
	{
		// Stops a repeated Init from filling the pools a second time.
		if(initialized)
		{
			return;
		}
		initialized = true;
		
		InitDriftingSpritePool();
		InitDriftingTextPool();
	}
	
	public override void Shutdown()
	{
		base.Shutdown();
		for(int index = 0; index < driftingSpritePool.Count; index++)
		{
			driftingSpritePool[index].Shutdown();
		}
		for(int index = 0; index < driftingTextPool.Count; index++)
		{
			driftingTextPool[index].Shutdown();
		}
		
		// Destroys every child of this object, which includes each pooled object created under
		// this transform.
		foreach(Transform imageEffect in cachedTransform)
		{
			MonoBehaviour.Destroy(imageEffect.gameObject);
		}

		driftingSpritePool.Clear();
		driftingTextPool.Clear();
		// Cleared so a later Init rebuilds both pools.
		initialized = false;
		WICore.GeneralLog(string.Format("EffectManager Shutdown...", new object[0]));
	}
	
	void InitDriftingSpritePool()
	{
		for(int index = 0; index < driftingSpritePoolSize; index++)
		{
			CreateDriftingSprite();
		}
	}
	
	DriftingSprite CreateDriftingSprite()
	{
		// When the asset is missing this returns null, so the pool stays empty and an effect
		// coroutine stops at its first step.
		if(AssetStore.Instance.FindAsset(100000069) == null)
		{
			return null;
		}
		
		GameObject gameObj = (GameObject)Object.Instantiate(AssetStore.Instance.FindAsset(100000069));
		gameObj.transform.parent = transform;
		// Starts inactive and only shows once it is taken from the pool.
		gameObj.SetActive(false);
		
		DriftingSprite	driftingSpriteElement = gameObj.GetComponent<DriftingSprite>();
		if(driftingSpriteElement != null)
		{
			driftingSpriteElement.defaultParent = gameObj.transform.parent;
			// If the prefab has no DriftingSprite, the object still stays as a child but is not
			// pooled, and null is returned.
			driftingSpritePool.Add(driftingSpriteElement);
		}

		return driftingSpriteElement;
	}
	
	DriftingSprite GetDriftingSprite()
	{
		DriftingSprite element;
		for(int index = 0; index < driftingSpritePool.Count; index++)
		{
			element = driftingSpritePool[index];
			if(element.IsAvailable())
			{
				return element;
			}
		}
		// Reached only when every pooled sprite is busy, so the pool grows by one.
		return CreateDriftingSprite();
	}
	
	public void PlayResourceIncrementAnimation(Vector3 iconStartPosition, Vector3 textStartPosition, int resType, int resourceCount, bool showTextEffcet = true, bool uiStyle = false, bool clampCount = false)
	{
		Vector3 toViewportPoint = GUIManager.Instance.GUIProfileController.GetResourceIconViewportPoint(resType);

		// Currency passes a magnitude of 2.0 to the count calculation and every other type passes
		// 1.0.
		float resTypeCountMagnitude = (resType == (int)EResourceType.Currency) ? 2.0f : 1.0f;
		int	effectCount = OperationUtil.GetEffectCountByNumericalValue(resourceCount, clampCount, resTypeCountMagnitude);
		if(effectCount > 0)
		{
			StartCoroutine(StartDriftingSpriteEffect(iconStartPosition, toViewportPoint, DriftingSprite.GetDriftingType( (EResourceType)resType ), uiStyle, false, effectCount));
		}

		if(showTextEffcet)
		{
			PlayDriftingText(resourceCount.ToString(), textStartPosition, collectCountTextEffectOffset, OperationUtil.GetResourceTextColorByType((EResourceType)resType));
		}
	}
	
	public void PlayExperienceAnimation(Vector3 startPosition, int xpIncrement)
	{
		Vector3 toViewportPoint = GUIManager.Instance.GUIProfileController.GetXPIconViewportPoint();
		int	effectCount = OperationUtil.GetEffectCountByNumericalValue(xpIncrement, true);
		if(effectCount > 0)
		{
			StartCoroutine(StartDriftingSpriteEffect(startPosition, toViewportPoint, EDriftingType.XP, false, false, effectCount));
		}
	}
	
	public void PlayBurstOutEffect(Vector3 startPosition, int resType, int effectCount)
	{
		// A burst has no icon to fly to, so it passes a zero target with burstOut set.
		Vector3 toViewportPoint = new Vector3(0f, 0f, 0f);
		
		if( effectCount > 0 )
		{
			StartCoroutine(StartDriftingSpriteEffect(startPosition, toViewportPoint, DriftingSprite.GetDriftingType( (EResourceType)resType ), false, true, effectCount));
		}
	}
	
	IEnumerator StartDriftingSpriteEffect(Vector3 startPosition, Vector3 targetViewportPoint, EDriftingType driftingType, bool uiStyle, bool burstOut, int effectCount)
	{
		for(int index = 0; index < effectCount; index++)
		{
			DriftingSprite driftingSprite = GetDriftingSprite();
			if(driftingSprite != null)
			{
				// Marks the first and last sprite: with effectCount 3, index 0 gets (true, false),
				// index 1 gets (false, false) and index 2 gets (false, true).
				driftingSprite.StartDrifting(startPosition, targetViewportPoint, driftingType, uiStyle, burstOut, (index == 0), (index == (effectCount-1)));
			}
			else
			{
				// Ends the whole sequence as soon as no sprite can be had.
				yield break;
			}
			
			// The pause before the next sprite uses the effectInterval of the sprite just
			// launched.
			yield return new WaitForSeconds(driftingSprite.effectInterval);	
		}
	}
	
	void InitDriftingTextPool()
	{
		for(int index = 0; index < driftingTextPoolSize; index++)
		{
			CreateDriftingText();
		}
	}
	
	DriftingTextEffect CreateDriftingText()
	{
		if(AssetStore.Instance.FindAsset(100000070) == null)
		{
			return null;
		}
		
		// Text objects are created at the origin with the camera's rotation and, unlike sprites,
		// are not deactivated.
		GameObject gameObj = (GameObject)Object.Instantiate(AssetStore.Instance.FindAsset(100000070), Vector3.zero, CameraController.cameraRot);
		gameObj.transform.parent = transform;
		
		DriftingTextEffect	driftingTextElement = gameObj.GetComponent<DriftingTextEffect>();
		if(driftingTextElement != null)
		{
			driftingTextPool.Add(driftingTextElement);
		}

		return driftingTextElement;
	}
	
	DriftingTextEffect GetDriftingText()
	{
		DriftingTextEffect element;
		for(int index = 0; index < driftingTextPool.Count; index++)
		{
			element = driftingTextPool[index];
			if(element.IsAvailable())
			{
				return element;
			}
		}
		return CreateDriftingText();
	}
	
	public void PlayDriftingText(string newText, Vector3 inStartPosition, Vector3 posOffset, Color textColor, float duration = 1.0f)
	{
		DriftingTextEffect driftingText = GetDriftingText();
		// If no text element exists or can be created, the text is skipped without error.
		if(driftingText != null)
		{
			driftingText.BeginEffect(newText, inStartPosition, posOffset, textColor, duration);
		}
	}
}
