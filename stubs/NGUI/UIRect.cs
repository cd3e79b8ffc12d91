// Stand-in of the NGUI widget kit: UIRect, the base of widgets and panels (anchors, cached transform, alpha).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    [System.Serializable]
    public class AnchorPoint
    {
        public Transform target;
        public float relative = 0f;
        public int absolute = 0;
        [System.NonSerialized] public UIRect rect;

        public AnchorPoint() { }
        public AnchorPoint(float relative) { this.relative = relative; }
    }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint(1f);
    public AnchorPoint bottomAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint(1f);

    protected GameObject mGo;
    protected Transform mTrans;
    protected UIRect mParent;
    protected bool mParentFound = false;

    public GameObject cachedGameObject { get { if (ReferenceEquals(mGo, null)) mGo = gameObject; return mGo; } }

    public Transform cachedTransform { get { if (ReferenceEquals(mTrans, null)) mTrans = transform; return mTrans; } }

    /// <summary>The nearest UIRect above this one.</summary>
    public UIRect parent
    {
        get
        {
            if (!mParentFound)
            {
                mParentFound = true;
                Transform t = cachedTransform.parent;
                mParent = t != null ? NGUITools.FindExistingInParents<UIRect>(t) : null;
            }
            return mParent;
        }
    }

    public abstract float alpha { get; set; }

    public bool isAnchored
    {
        get { return leftAnchor.target || rightAnchor.target || topAnchor.target || bottomAnchor.target; }
    }

    public virtual void ParentHasChanged() { mParentFound = false; }

    /// <summary>
    /// This is empty here, so anchors set with SetAnchor never move the rectangle; NGUI's UIRect
    /// recomputes its edges from the anchor targets.
    /// </summary>
    public void UpdateAnchors() { }

    public virtual void SetAnchor(Transform t)
    {
        leftAnchor.target = t;
        rightAnchor.target = t;
        topAnchor.target = t;
        bottomAnchor.target = t;
        leftAnchor.relative = 0f;
        rightAnchor.relative = 1f;
        bottomAnchor.relative = 0f;
        topAnchor.relative = 1f;
    }

    public void SetAnchor(GameObject go) { SetAnchor(go != null ? go.transform : null); }
}
