/*
 * Holds a named set of integer values keyed by strings, such as the key constants declared here.
 * SetIntValue adds or overwrites an entry, and GetIntValue reads it back through a ref parameter.
 */
using System.Collections.Generic;

public class LogicalExperienceLevelsData
{
    public const string ExpPointsKey = "ExpPoints";
    public const string MaxOutpostsKey = "MaxOutposts";
    public const string AttackCostKey = "AttackCost";
    public const string PhysicalKey = "Physical";

    private string internalName;
    private Dictionary<string, int> intData = new Dictionary<string,int>();

    public LogicalExperienceLevelsData(string internalName)
    {
        this.internalName = internalName;
    }

    public string InternalName
    {
        get { return internalName; }
    }

    /// <summary>
    /// Returns false and leaves value untouched when the key is absent, so callers should preset a
    /// default before calling.
    /// </summary>
    public bool GetIntValue(string key, ref int value)
    {
        if (intData != null && intData.ContainsKey(key))
        {
            value = intData[key];
            return true;
        }
        else
        {
            return false;
        }
    }

    public void SetIntValue(string key, int value)
    {
        if (!intData.ContainsKey(key))
        {
            intData.Add(key, value);   
        }
        else
        {
            intData[key] = value;
        }
    }
}
