/*
 * Sets a building's base sprite from upgradeSprites, using the sprite index that building data
 * gives for a level, or gives it the enemy body sprite.
 */
using UnityEngine;

public class ChangeSprite : MonoBehaviour
{
    public Sprite enemyBodySprite;

    public Sprite[] upgradeSprites;

    private SpriteRenderer baseSpriteRender;

    /// <summary>
    /// Finds and keeps the renderer at Main/base on first call. With no building data the index is
    /// 0. An index past the array, e.g. 3 with three sprites, logs a warning and leaves the sprite
    /// unchanged.
    /// </summary>
    public void UpdateUpgradeSprite(int typeID, int buildingLevel)
    {
        if(null == baseSpriteRender)
        {
            Transform main = transform.FindChild("Main");
            if (main != null)
            {
                Transform baseSprite = main.FindChild("base");
                baseSpriteRender = baseSprite.GetComponent<SpriteRenderer>();
            }
        }

        LogicalBuildingData LBD = LogicalData.GetBuildingData(typeID);
        int sprite = 0;
        if(LBD != null)
        {
            sprite = LBD.GetBuildSprite(buildingLevel);
        }

         
        if (sprite > (upgradeSprites.Length - 1))
        {
            WICore.GeneralWarning("Dosen's exsit useful upgrading sprite");
            return;
        }


        baseSpriteRender.sprite = upgradeSprites[sprite];
    }

    /// <summary>
    /// Uses the renderer that UpdateUpgradeSprite keeps, so that method must have run first.
    /// </summary>
    public void ChangeToEnemySprite()
    {
        if (enemyBodySprite != null)
        {
            baseSpriteRender.sprite = enemyBodySprite;
        }
    }
}
