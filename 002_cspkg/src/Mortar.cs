/*
 * Building subtype that adds nothing; all behaviour comes from Building.
 */
using UnityEngine;

public class Mortar : Building
{
}
