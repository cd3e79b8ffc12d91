using UnityEngine;
using WIHeroSystem;

/// <summary>
/// Rifleman soldier; all behaviour comes from Soldier.
/// </summary>
public class Rifleman : Soldier
{
}
