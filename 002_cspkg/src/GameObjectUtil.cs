/*
 * Static helpers for Unity scene objects: finding named children and components, walking or
 * clearing a hierarchy, setting layers and sorting order, nudging positions, playing short NGUI
 * scale and position tweens, and keeping NGUI grids laid out. The lookup helpers search the whole
 * subtree with GetComponentsInChildren, which includes the object itself, and return the first
 * name match. The message and Unit helpers climb to the top-level root first, so they reach the
 * whole hierarchy and not just the given branch. The class keeps no state between calls.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

public static class GameObjectUtil
{
	/// <summary>
	/// Visits every descendant when bRecursive is true and only direct children when it is false.
	/// The starting object itself is never passed to the handler.
	/// </summary>
	public static void IterateChildren(GameObject gameObject, ChildHandler childHandler, bool bRecursive)
	{
		DoIterate(gameObject, childHandler, bRecursive);
	}
	
	private static void DoIterate(GameObject gameObject, GameObjectUtil.ChildHandler childHandler, bool bRecursive)
	{
		// The handler runs on a child before its own children are visited. For A with child B and
		// grandchild C, the order is B, then C.
		foreach (Transform child in gameObject.transform)
		{
			childHandler(child.gameObject);
			if(bRecursive)
			{
				DoIterate(child.gameObject, childHandler, true);
			}
		}		
	}
	
	/// <summary>
	/// Callback type that IterateChildren and DoIterate invoke once for each visited child.
	/// </summary>
	public delegate void ChildHandler(GameObject child);
	
	/// <summary>
	/// 纹理缩放比例，PixelToUnit = 100 没有缩放
	/// 美术修改了纹理大小之后考虑缩放脚本中的偏移值之后修改此值
	/// </summary>
	public const int PixelToUnit = 100;
	public const string UnitRoot = "Main";

	#region layout
	public static GameObject GetChildGameObject(GameObject gameObject, string name, bool includeInactive = true)
	{
		// A null object or a null name returns null without searching.
		if(gameObject != null && name != null)
		{
			Transform[] children = gameObject.GetComponentsInChildren<Transform>(includeInactive);
			foreach (Transform transform in children)
			{
				// The search array starts with the object itself, so the root is returned when its
				// own name matches.
				if (transform.gameObject.name == name)
				{
					return transform.gameObject;
				}
			}
		}
		return null;
	}

	public static Transform GetChildTransform(GameObject gameObject, string name, bool includeInactive = true)
	{
		if(gameObject != null && name != null)
		{
			Transform[] children = gameObject.GetComponentsInChildren<Transform>(includeInactive);
			foreach (Transform transform in children)
			{
				if (transform.gameObject.name == name)
				{
					return transform;
				}
			}
		}
		return null;
	}

	public static T GetChildComponent<T>(GameObject gameObject, string name, bool includeInactive = true) where T : Component
	{
		T childComponet = default(T);
		// Returns null when no object has that name, or when the first match lacks a T component,
		// even if a later same-named object has one.
		GameObject childGameObject = GetChildGameObject(gameObject, name, includeInactive);
		if(childGameObject != null)
		{
			childComponet = childGameObject.GetComponent<T>();
		}
		return childComponet;
	}

	/// <summary>
	/// Extension method that sets the layer on the given transform first and then on every
	/// descendant, depth first.
	/// </summary>
	public static void SetLayerRecursively(this Transform trans, int layer) 
	{
		if (trans != null) 
		{
			trans.gameObject.layer = layer;
			foreach (Transform child in trans) {
				SetLayerRecursively(child, layer);
			}
		}
	}

	public static Transform GetFirstLevelChildTransform(GameObject gameObject, string name, bool includeInactive = true) 
	{
		if(gameObject != null && name != null)
		{
			// Searches the whole subtree but accepts only a match whose parent is the given
			// object, so a deeper object with the same name is skipped.
			Transform[] children = gameObject.GetComponentsInChildren<Transform>(includeInactive);
			foreach (Transform transform in children)
			{
				if (transform.gameObject.name == name &&
				    transform.parent == gameObject.transform) 
				{
					return transform;
				}
			}
		}
		return null;
	}
	#endregion layout

	public static void SendMessageInHierarchy(GameObject gameObject, string methodName, object value, SendMessageOptions options = SendMessageOptions.DontRequireReceiver)
	{
		if(gameObject != null)
		{
			// Going to the root means the broadcast also reaches objects outside the given
			// object's own branch.
			Transform root = gameObject.transform.root;
			root.gameObject.BroadcastMessage(methodName, value, options);
		}
	}

	public static Unit GetUnitScriptInHierarchy(GameObject gameObject)
	{
		if(gameObject != null)
		{
			Transform root = gameObject.transform.root;
			// Returns the first active Unit found under the top-level root, which may be on the
			// root itself.
			return root.GetComponentInChildren<Unit>();
		}
		return null;
	}

	/// <summary>
	/// 将屏幕坐标转换为地面坐标
	/// </summary>
	public static Vector3 ConvertScreenPointToGroundPoint(Vector3 screenPosition)
	{
		Ray ray = Camera.main.ScreenPointToRay(screenPosition);

		RaycastHit hit;
		// NameToLayer gives a layer index, and the shift turns it into a mask bit; index 8 becomes
		// mask 256.
		int groundLayerMask = LayerMask.NameToLayer(Layers.ground);
		if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << groundLayerMask))
			return hit.point;
		// When the ray hits nothing on the ground layer, the result is Vector3.zero.
		return Vector3.zero;
	}

	public static void SetSortingOrder(GameObject gameObject, String sortingLayerName, int orderInLayer = 0, bool applyToChilds = true)
	{
		// A negative order returns early and changes no renderer.
		if(gameObject == null ||
		   orderInLayer < 0)
		{
			return;
		}
		Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>(true);
		if(applyToChilds)
		{
			for (int i = 0; i < renderers.Length; i++)
			{
				renderers[i].sortingLayerName = sortingLayerName;
				renderers[i].sortingOrder = orderInLayer;
			}
		}
		else
		{
			// With applyToChilds false, only the first renderer in the returned array is changed.
			renderers[0].sortingLayerName = sortingLayerName;
			renderers[0].sortingOrder = orderInLayer;
		}
	}

	public static void DestroyChildren(GameObject go)
	{
		if(go == null)
		{
			return;
		}
		// Children are collected first because clearing a parent changes childCount and the child
		// indices while looping.
		List<Transform> ChildNodeList = new List<Transform>();
		for (int i = 0; i < go.transform.childCount; i++)
		{
			ChildNodeList.Add(go.transform.GetChild(i));
		}
		for (int i = 0; i < ChildNodeList.Count; i++)
		{
			// Detaching empties the parent right away, even though Destroy only takes effect later
			// in the frame.
			ChildNodeList[i].parent = null;
			GameObject.Destroy(ChildNodeList[i].gameObject);
		}
		ChildNodeList.Clear();
	}

	public static void DestroyImmediateChildren(GameObject go)
	{
		if(go == null)
		{
			return;
		}
		List<Transform> ChildNodeList = new List<Transform>();
		for (int i = 0; i < go.transform.childCount; i++)
		{
			ChildNodeList.Add(go.transform.GetChild(i));
		}
		// Same two-pass order as DestroyChildren, but each child is destroyed at once.
		for (int i = 0; i < ChildNodeList.Count; i++)
		{
			ChildNodeList[i].parent = null;
			GameObject.DestroyImmediate(ChildNodeList[i].gameObject);
		}
		ChildNodeList.Clear();
	}

	/// <summary>
	/// 给gameObject播个ping-pong的 放大 缩小动画
	/// <param name="go">要播放动画的目标物体</param>
	/// <param name="duration">动画播放时间，动画会保持这个时间放大到scale倍，再直接缩小到原状态</param>
	/// <param name="scale">放大比例</param>
	/// </summary>
	public static void PlayPingPongScaleAnimOnGameObject(GameObject go, float duration, float scale)
	{
		if(go == null)
		{
			return;
		}
		TweenScale tweenScale = go.GetComponent<TweenScale>();
		// An enabled TweenScale counts as a running animation, and the call does nothing rather
		// than start another one.
		if(tweenScale != null && tweenScale.enabled)
		{
			return;
		}

		tweenScale = TweenScale.Begin(go, duration, go.transform.localScale);
		// The curve is 0 at both ends and peaks near 0.625 at the midpoint. With scale 2, the
		// object grows to about 1.625 times its size and then returns to from.
		tweenScale.animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 2.5f, 2.5f), new Keyframe(1f, 0f, -2.5f, -2.5f));
		tweenScale.from = go.transform.localScale;
		tweenScale.to = go.transform.localScale * scale;
	}

	/// <summary>
	/// 给物体播放弹一下的动画
	/// </summary>
	/// <param name="posOffset">以localCoords作为坐标系的偏移量</param>
	public static void PlayPopupEffect(Transform transform, Vector3 posOffset, float duration = 0.2f, float scale = 1.1f) 
	{
		if(transform == null)
		{
			return;
		}
		TweenScale tweenScale = transform.gameObject.GetComponent<TweenScale>();
		if(tweenScale != null && tweenScale.enabled)
		{
			return;
		}
		
		AnimationCurve curve = new AnimationCurve(new Keyframe(0f, 0f, 2.5f, 2.5f), new Keyframe(1f, 0f, -2.5f, -2.5f));
		// A scale of 1 or a zero offset skips that tween. Both tweens share the same
		// rise-and-return curve, so the object ends at the tween's start values.
		if(scale != 1)
		{
			tweenScale = TweenScale.Begin(transform.gameObject, duration, transform.localScale * scale);
			tweenScale.animationCurve = curve;
		}
		if(posOffset != Vector3.zero)
		{
			TweenPosition tweenPosition = TweenPosition.Begin(transform.gameObject, duration, transform.localPosition + posOffset);
			tweenPosition.animationCurve = curve;
		}
	}
	
	/// <summary>
	/// 播放音频
	/// </summary>
	/// <param name="audioAsset">音频资源的实体</param>
	public static void PlayUISound(FMODAsset audioAsset)
	{
		NGUIToolsFMOD.PlaySound(audioAsset);
	}

	/// <summary>
	/// 获取sprite的现实zDepth
	/// </summary>
	public static float GetSpriteRendererZDepth(SpriteRenderer spriteRenderer) 
	{
		float zDepth = 0;
		if (spriteRenderer != null) 
		{
			zDepth = spriteRenderer.transform.localPosition.z;
			// The parent's z is added only when the parent is named "movement". A local z of 0.5
			// under a "movement" parent at z 1 gives 1.5.
			if(spriteRenderer.transform.parent != null &&
			   spriteRenderer.transform.parent.name == "movement")
			{
				zDepth += spriteRenderer.transform.parent.localPosition.z;
			}
		}
		return zDepth;
	}

	// Move point from current position to the locaPosition,
	public static void ChangeTransformLocalPosition(Transform transform, int x, int y, int z = 0)
	{
		Vector3 addVector3 = new Vector3(x, y, z);
		GameObjectUtil.ChangeTransformLocalPosition(transform, addVector3);
	}

	public static void ChangeTransformLocalPosition(Transform transform, Vector3 vector3)
	{
		if(transform == null)
		{
			return;
		}
		Vector3 destVector3 = transform.localPosition;
		destVector3 = destVector3 + vector3;
		transform.localPosition = destVector3;
	}

	public static void ForceUIGridReposition (UIGrid inUIGrid)
	{
		if (inUIGrid != null) {
			// An inactive grid is switched on just long enough to reposition, then set back to
			// its own earlier state, so its active state is the same afterwards.
			if (!inUIGrid.gameObject.activeInHierarchy) {
				bool wasActiveSelf = inUIGrid.gameObject.activeSelf;
				inUIGrid.gameObject.SetActive (true);
				inUIGrid.Reposition ();
				inUIGrid.gameObject.SetActive (wasActiveSelf);
			} else {
				inUIGrid.Reposition ();
			}
		}
	}
	
	public static void AddChildForGrid(UIGrid grid, GameObject childPrefab, int childCount )
	{
		if (grid != null && childPrefab != null && childCount > 0) {
			// Existing children count toward the target. Extra children are never removed, so a
			// grid with 5 children and a target of 3 keeps all 5.
			while (grid.transform.childCount < childCount) {
				NGUITools.AddChild (grid.gameObject, childPrefab);
			}
		}
	}
}
