using UnityEngine;
using WIHeroSystem;

/// <summary>
/// Zooka soldier; all behaviour comes from Soldier.
/// </summary>
public class Zooka : Soldier
{
}
