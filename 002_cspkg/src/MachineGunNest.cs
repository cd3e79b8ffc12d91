/*
 * Building whose initialise and destroy overrides only call the Building base.
 */
using UnityEngine;

public class MachineGunNest : Building
{
    public override void Initialize(byte teamNum)
    {
        base.Initialize(teamNum);

    }

    public override void Destory()
    {
        base.Destory();
    }

}
