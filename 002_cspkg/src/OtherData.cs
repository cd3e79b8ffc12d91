/*
 * Plain containers for collision regions, each with index, sprite index, size, offset and flag
 * array; a set holds an array of regions.
 */
using UnityEngine;

public class CollisionRegionData
{                                      
    public int Index;                   
    public int SpriteIndex;              
    public int Width;                   
    public int Height;                 
    public int OffsetX;                
    public int OffsetY;      
    public bool[] Flags;                
}

public class CollisionRegionDataSet
{
    public CollisionRegionData[] RegionDataList;        

}
