/*
 * Exposes the most recently awakened instance as a static lookup from a sprite to its alpha
 * texture, built in Awake from two parallel lists with null sprites skipped. A second instance is
 * logged and replaces the first, and destroying any instance clears the reference. Lookups return
 * null for a null or unmapped sprite.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpriteToAlphaTexture : MonoBehaviour
{
	public List<Sprite> sprites = new List<Sprite>();
	public List<Texture2D> alphaTextures = new List<Texture2D>();
	
	private Dictionary<Sprite, Texture2D> _mapping;
	private static SpriteToAlphaTexture _instance;
	
	public static SpriteToAlphaTexture GetInstance()
	{
		return _instance;
	}
	
	void Awake()
	{
		if(_instance != null)
		{
			WICore.GeneralLog("More then one instance of SpriteToAlphaTexture has been Created.");
		}
		_instance = this;
		_mapping = new Dictionary<Sprite, Texture2D>();
		int count = sprites.Count;
		for(int i =0;i<count;i++)
		{
			if(sprites[i] != null)
			{
				_mapping[sprites[i]] = alphaTextures[i];
			}
		}
	}
	
	void OnDestroy()
	{
		if(_instance != this)
		{
			WICore.GeneralLog("More then one instance of SpriteToAlphaTexture has been Created.");
		}
		_instance = null;
	}
	
	public Texture2D GetAlphaTexture(Sprite sprite)
	{
		Texture2D alphaTexture = null;
		if(sprite == null)
		{
			return null;
		}
		if(_mapping != null)
		{
            _mapping.TryGetValue(sprite, out alphaTexture);
		}
		return alphaTexture;
	}
}
