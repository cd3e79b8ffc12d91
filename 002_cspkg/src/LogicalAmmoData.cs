/*
 * Holds one ammo type's ID, name, speed and shadow flag behind paired setters and getters that
 * store and return values unchanged.
 */
using UnityEngine;

public class LogicalAmmoData
{
    private int ammoID;

    private string ammoName;

    private int speed;

    private bool displayShadow;

    public LogicalAmmoData(int id)
    {
        // Only the ID is set at construction; name stays null, speed 0 and the shadow flag false
        // until their setters run.
        ammoID = id;
    }

    public void SetAmmoID(int id)
    {
        ammoID = id;

    }

    public int GetAmmoID()
    {
        return ammoID;
    }

    public void SetAmmoName(string type)
    {
        ammoName = type;
    }
    
    public string GetAmmoName()
    {
        return ammoName;
    }

    public void SetAmmoSpeed(int inSpeed)
    {
        speed = inSpeed;
    }

    public int GetAmmoSpeed()
    {
        return speed;
    }

    public void SetAmmoDisplayShadow(bool isShadow)
    {
        displayShadow = isShadow;
    }

    public bool GetAmmoDisplayShadow()
    {
        return displayShadow;
    }


}
