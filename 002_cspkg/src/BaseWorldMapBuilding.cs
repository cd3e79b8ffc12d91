/*
 * An empty abstract MonoBehaviour base type for world map building components.
 */
using UnityEngine;



public abstract class BaseWorldMapBuilding : MonoBehaviour
{
}
