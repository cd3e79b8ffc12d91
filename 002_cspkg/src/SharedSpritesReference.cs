using UnityEngine;

/// <summary>
/// A ultilty component to contain sprite to use to build SharedSprites
/// Should be attach to the overall buiding root gameobject
/// </summary>
public class SharedSpritesReference : MonoBehaviour
{
	/// <summary>
	/// Holds references only; nothing here reads the array.
	/// </summary>
	public Sprite[] SharedSprites;
}
