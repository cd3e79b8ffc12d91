/*
 * Holds a list of NGUI UIAtlas references, assigned in the inspector, on a GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class AtlasRef : MonoBehaviour {
    public List<UIAtlas> altas = new List<UIAtlas>();
}
