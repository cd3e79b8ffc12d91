using UnityEngine;
using System;

using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Debug tool that logs the positions of children named Build1 to Build400 as tab-separated rows.
/// </summary>
public class CloudGridNumberGenerator : MonoBehaviour
{
	private GameObject CloudGrid;
	public GameObject[] radarLevels;
	public GameObject buildingPrefab;
	public GameObject BuildingsObject;
	private float xDelta = 6.5f;
	/// <summary>
	/// Never set in the shown code, so it stays 0 and every vertical step in GetPosFromIndex is
	/// zero.
	/// </summary>
	private float yDelta;

    void Start()
    {
        // call compute locations
        ComputeBuildingPositions();
    }

    // position of a block in the hexagonal spiral grid, found by its index
    private Vector3 GetPosFromIndex(int index)
    {
        Vector3[] directions = new Vector3[6];
        directions[0] = new Vector3(-xDelta, -yDelta / 2.0f, 0);
        directions[1] = new Vector3(0, -yDelta, 0);
        directions[2] = new Vector3(xDelta, -yDelta / 2.0f, 0);
        directions[3] = new Vector3(xDelta, yDelta / 2.0f, 0);
        directions[4] = new Vector3(0, yDelta, 0);
        directions[5] = new Vector3(-xDelta, yDelta / 2.0f, 0);

        // find the ring that holds the index
        int ring = 1;
        int currentIndex = 1;
        // Ring numbers start at 1, so an index of 0 or below still returns the top cell of ring 1,
        // not the centre.
        while (currentIndex + ring * 6 <= index)
        {
            currentIndex += ring * 6;
            ring++;
        }

        // walk along the ring until the index is reached
        Vector3 position = new Vector3(0, yDelta * ring, 0);
        // Walks up to six sides of r steps each and stops as soon as the running index matches.
        for (int side = 0; side < 6 && currentIndex != index; ++side)
        {
            for (int step = 0; step < ring; ++step)
            {
                position += directions[side];
                currentIndex++;
                if (currentIndex == index)
                {
                    break;
                }
            }
        }
        return position;
    }

    /// <summary>
    /// Computes the building positions. It calculates the building position 
    /// by getting the child transform of BuildingsObject and getting the 
    /// position in unity coordinates. This is written to the console, and 
    /// can easily be transferred into a Excel spreadsheet to keep loaded.
    /// </summary>
    void ComputeBuildingPositions()
    {
        // check building objects array is setup
        if (BuildingsObject == null)
        {
            WICore.GeneralWarning("No Buildings Object found, ComputeBuildingPositions Exit");
            return;
        }

        int building_count = 400; // how many buildings to find
        StringBuilder bp_str_builder = new StringBuilder();
        int building_found_count = 0;
        for (int i = 1; i <= building_count; ++i)
        {
            string building_name = string.Format("Build{0}", i);
            Transform bp_trans = GameObjectUtil.GetChildTransform(BuildingsObject, building_name, false);
            if (bp_trans != null)
            {
                Vector3 temp_pos = bp_trans.position;
                // Coordinates are scaled by 100 and truncated to whole numbers, and z is also
                // shifted by -800. Example: (1.234, 0.5, 9) becomes 123, 50, 100.
                bp_str_builder.Append(string.Format("{0}\t{1}\t{2}\t{3}\r\n", i, (int)(temp_pos.x * 100f), 
                                                (int)(temp_pos.y * 100f),
                                                (int)(temp_pos.z * 100f) - 800));
                building_found_count++;
            }
            else
            {
                WICore.GeneralWarning(String.Format("building with id {0} no found", i));
            }
        }

        // write out final log message
        WICore.GeneralLog(String.Format("ComputeBuildingPositions get {0} building positions, {1} expected:\r\n{2}",
            building_found_count, building_count, bp_str_builder.ToString()));
    }
}
