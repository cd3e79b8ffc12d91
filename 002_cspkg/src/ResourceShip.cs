/*
 * An empty Unit subclass that adds no members, so all of its behaviour is inherited from Unit.
 */
using UnityEngine;

public class ResourceShip : Unit
{
}
