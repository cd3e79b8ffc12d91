/*
 * Static holder for a sprite sheet folder path and a sprite lookup by name.
 */
using UnityEngine;

public class SpriteAtlasUtil
{
    public static string SpriteAtlasFolder = "Assets/Resources/SpriteSheets/";

	public static Sprite GetSprite(string spriteName)
    {
        return null;
    }
}
