/*
 * Base class for deployed game objects, adding a cached Transform, an asset type ID stored through
 * SetAssetTypeID, and empty virtual Init and Reset hooks for subclasses to fill.
 */
using UnityEngine;

/// <summary>
/// 所有 deploy gameobject都需要继承自这个
/// </summary>
public class MonoBehaviourBase : MonoBehaviour
{
    [HideInInspector]
    public Transform cachedTransform
    {
        get
        {
            // Filled from transform on the first read and reused on every later read.
            if (mTrans == null)
            {
                mTrans = transform;
            }
            return mTrans;
        }
    }

    protected Transform mTrans = null;
    protected EAssetTypeID assetTypeID;

    public EAssetTypeID AssetTypeID
    {
        get { return assetTypeID; }
    }

    /// <summary>
    /// 初始化，及第一次创建之后的celar数据重新构建
    /// 比如以前的Start函数
    /// </summary>
    public virtual void Init()
    {
    }

    /// <summary>
    /// 每帧需要更新的，比如 Update 函数，ObjectPull获取后的Reset
    /// </summary>
    public virtual void Reset()
    {
    }

    /// <summary>
    /// OnDestroy函数，及应用程序退出函数
    /// </summary>
    public virtual void Shutdown()
    {
        // Overrides should call the base method so that pending Invoke calls and coroutines still
        // stop.
        CancelInvoke();
        StopAllCoroutines();
    }

    public void SetAssetTypeID(EAssetTypeID inAssetTypeID)
    {
        assetTypeID = inAssetTypeID;
    }
}
