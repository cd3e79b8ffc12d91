/*
 * Holds one replaceable list of ints named for unreached stars after a match.
 */
using System.Collections.Generic;
using UnityEngine;


public class MatchResultDataStorage : IDataStore
{
    List<int> unReachStarList= new List<int>();

    public List<int> UnReachStarList
    {
        get
        {
            return unReachStarList;
        }
        set
        {
            // Replaces the whole list reference rather than copying its items.
            unReachStarList = value;
        }
    }

    public void Init()
    {
    }

    public void Reset()
    {
    }

    public void Shutdown()
    {
    }
}
