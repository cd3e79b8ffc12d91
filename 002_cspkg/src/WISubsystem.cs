/*
 * Base class whose virtual lifecycle hooks do nothing until a subclass overrides them.
 */
using UnityEngine;

public class WISubsystem
{
    public WISubsystem() { }

    public virtual void PreInit () { }
    public virtual void Init () { }
    public virtual void Update () { }
    public virtual void Reset () { }
    public virtual void Shutdown () { }
}
