/*
 * An empty Soldier subclass that adds no members, so all of its behaviour is inherited from
 * Soldier.
 */
using UnityEngine;

public class Tank : Soldier
{
}
