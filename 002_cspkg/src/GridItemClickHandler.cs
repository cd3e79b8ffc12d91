/*
 * Callback signature taking an int child ID and a GameObject, returning nothing.
 */
using UnityEngine;

public delegate void GridItemClickHandler(int childID, GameObject item);
