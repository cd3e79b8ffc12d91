using UnityEngine;
using WIHeroSystem;

/// <summary>
/// Tank soldier; all behaviour comes from Soldier.
/// </summary>
public class Tank : Soldier
{
}
