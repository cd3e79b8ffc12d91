/*
 * An empty Building subclass that adds no members, so all of its behaviour is inherited from
 * Building.
 */
using UnityEngine;

public class Crate : Building
{
}
