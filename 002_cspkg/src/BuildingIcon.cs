/*
 * Shows a unit icon using the UI2DSprite children under this object. Awake records the root scale
 * and the first sprite's size, then clears and hides every sprite. ShowIcon restores those
 * recorded values, picks a source object and hands the sprites to GUISpriteUtil.ShowUnitIcon.
 */
using UnityEngine;

public class BuildingIcon : MonoBehaviour
{
    protected UI2DSprite[] unit2DSpriteArray;
    protected Vector3 unitIconRootOriginalScale;
    protected int spriteWidth;
    protected int spriteHeight;

    void Awake()
    {
        SetupUI2DSprite();
    }

    protected virtual void SetupUI2DSprite()
    {
        unitIconRootOriginalScale = transform.localScale;
        // Inactive children are included, so sprites already hidden in the hierarchy are still
        // collected.
        unit2DSpriteArray = transform.GetComponentsInChildren<UI2DSprite>(true);
        if (unit2DSpriteArray != null && unit2DSpriteArray[0] != null)
        {
            spriteWidth = unit2DSpriteArray[0].width;
            spriteHeight = unit2DSpriteArray[0].height;
        }
        if (unit2DSpriteArray != null)
        {
            ResetUI2DSprite();
        }
    }

    public virtual void ResetUI2DSprite()
    {
        if (unit2DSpriteArray != null)
        {
            foreach (UI2DSprite sprite in unit2DSpriteArray)
            {
                sprite.sprite2D = null;
                sprite.gameObject.SetActive(false);
            }
        }
    }

    public void ShowIcon(int typeID, int level = 0, GameObject buildingObject = null, bool grayScale = false, bool rotation = true, bool keepInRect = true, bool usePrefabAsSpriteSource = true)
    {
        if (unit2DSpriteArray != null && unit2DSpriteArray[0] != null)
        {
            // Restores the scale and size recorded at setup, so any change made to them by an
            // earlier call does not carry over.
            transform.localScale = unitIconRootOriginalScale;
            unit2DSpriteArray[0].width = spriteWidth;
            unit2DSpriteArray[0].height = spriteHeight;
            // With the default usePrefabAsSpriteSource of true, any supplied buildingObject is
            // replaced by the prefab for typeID and level. A ChangeSprite on that prefab's root,
            // if present, is updated to the level before the icon is drawn.
            if (usePrefabAsSpriteSource || buildingObject == null)
            {
                buildingObject = GameClient.Instance.ClientMapLoader.GetUnitPrefab(typeID, level);
                ChangeSprite changeSprite = buildingObject.transform.root.GetComponent<ChangeSprite>();
                if (changeSprite != null)
                {
                    changeSprite.UpdateUpgradeSprite(typeID, level);
                }
            }
            GUISpriteUtil.ShowUnitIcon(buildingObject, (EUnitTypeID)typeID, unit2DSpriteArray, grayScale, rotation, keepInRect);
        }
    }

    public Transform GetBuildingIconTransform()
    {
        if (unit2DSpriteArray != null)
        {
            // Returns the parent of the first sprite on the first pass; an empty array falls
            // through to null.
            foreach (UI2DSprite sprite in unit2DSpriteArray)
            {
                return sprite.transform.parent;
            }
        }
        return null;
    }
}
