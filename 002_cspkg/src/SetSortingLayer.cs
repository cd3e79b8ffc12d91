/*
 * Applies the configured sorting layer and order to this GameObject, and its children when
 * applyToChilds is set, on Awake and again whenever ApplyEffect is called.
 */
using UnityEngine;

public class SetSortingLayer : MonoBehaviour
{
    public string sortingLayerName;
    public int orderInLayer;
    public bool applyToChilds = true;
    void Awake()
    {
        GameObjectUtil.SetSortingOrder(gameObject, sortingLayerName, orderInLayer, applyToChilds);
    }

    public void ApplyEffect()
    {
        GameObjectUtil.SetSortingOrder(gameObject, sortingLayerName, orderInLayer, applyToChilds);
    }
}
