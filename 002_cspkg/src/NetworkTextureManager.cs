/*
 * Declares the texture download callback signature and the shared INetworkTextureManager instance,
 * plus two record types. One is a pending download holding its WWW and every callback waiting on
 * it; the other is a cached texture with creation time, last access time and hit count. CacheHits
 * bumps the count and access time; Reset empties a record.
 */
using System.Collections.Generic;
using UnityEngine;

// Prototypes
// ==========
public class NetworkTextureManager
{
	public delegate void DownloadTextureCallback(
		string url
		, bool isSuccess
		, Texture2D texture
		, Dictionary<string, string> headers
		);
	
	public static readonly INetworkTextureManager Instance = new NetworkTextureManagerImpl();
}

public class NetworkTextureData
{
	public string url;
	public float createTimeStamp;
	public WWW www;
	public List<NetworkTextureManager.DownloadTextureCallback> callbackList = new List<NetworkTextureManager.DownloadTextureCallback>();

	public NetworkTextureData (string url)
	{
		this.url = url;
		// Times use Time.realtimeSinceStartup, so timeScale does not affect them.
		this.createTimeStamp = Time.realtimeSinceStartup;
	}
}

public class CacheTextureData
{
	public string url;
	public Texture2D texture;
	public float createTimeStamp;
	public float lastTimeStamp;
	public int hits;
	
	public CacheTextureData (string url, 
		Texture2D texture)
	{
		this.url = url;
		this.texture = texture;
		this.createTimeStamp = Time.realtimeSinceStartup;
		this.lastTimeStamp = Time.realtimeSinceStartup;
	}
	
	public void CacheHits ()
	{
		++this.hits;
		this.lastTimeStamp = Time.realtimeSinceStartup;
	}
	
	public void Reset ()
	{
		this.url = null;
		this.texture = null;
		this.createTimeStamp = 0.0f;
		this.lastTimeStamp = 0.0f;
		this.hits = 0;
	}
}
