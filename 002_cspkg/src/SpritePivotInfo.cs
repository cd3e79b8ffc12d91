/*
 * Turns the inspector's parallel name and pivot lists into a lookup in Awake. An unknown name
 * yields a zero pivot, and when names repeat the later entry wins.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SpritePivotInfo : MonoBehaviour {

	public List<System.String> spriteNameList = new List<System.String>();
	public List<Vector2> pivotList = new List<Vector2>();
	
	private Dictionary<System.String, Vector2> pivotInfoList;
	
	public Vector2 GetSpritePivot(String spriteName)
	{
		if(pivotInfoList.ContainsKey(spriteName))
		{
			return pivotInfoList[spriteName];
		}
		return new Vector2(0.0f, 0.0f);		
	}
	
	void Awake()
	{
		pivotInfoList = new Dictionary<String, Vector2>();
		int count = spriteNameList.Count;
		for(int i=0;i<count;i++)
		{
			pivotInfoList[spriteNameList[i]] = pivotList[i];
		}
	}
}
