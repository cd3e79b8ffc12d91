/*
 * Pools and applies visual buff effects on a unit. Static per-type lists, indexed by the integer
 * value of BuffName, are filled on first use. CreateOrGetCachedBuff takes instances from them and
 * FreeCachedBuff puts instances back. Each EffectbuffManager holds at most one buff per type, and
 * Update shows only the lowest-indexed one present, calling Leave on the buff it replaces and
 * Enter on the new one. ReSet and ReSetAll destroy the shown buff, return buffs to the pool and
 * empty their slots.
 */
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class EffectbuffManager
{
    /// <summary>
    /// One slot per BuffName value; AddEffectbuff for a type already present overwrites that slot.
    /// </summary>
    private BuffEffect[] buffList = new BuffEffect[BUFF_TYPE_COUNT];
    /// <summary>
    /// Slot of the buff whose Enter has been called, or -1 when no buff is shown.
    /// </summary>
    private int activeIndex = -1;
    private const int BUFF_TYPE_COUNT = 6;

    private static List<BuffEffect>[] buffCache = new List<BuffEffect>[BUFF_TYPE_COUNT];
    /// <summary>
    /// Prewarm counts per type in BuffName order; InitCache builds 50+40+20+50+50+1 = 211 instances
    /// in one pass.
    /// </summary>
    private static int[] numBuffToCache = new int[BUFF_TYPE_COUNT] { 50, 40, 20, 50, 50, 1 };
    private static bool cacheInited = false;

    private static void InitCache()
    {
        if(cacheInited)
        {
            return;
        }

        
        cacheInited = true;
        for (int i = 0; i < BUFF_TYPE_COUNT; i++)
        {
            buffCache[i] = new List<BuffEffect>();
            for (int j = 0; j < numBuffToCache[i]; j++)
            {
                // Uses the same factory that serves an empty pool, so pooled and fresh instances
                // are of the same class.
                BuffEffect buff = NewEffectbuff((BuffName)i);
                buffCache[i].Add(buff);

            } 
        }
    }

    public static BuffEffect CreateOrGetCachedBuff(BuffName buffType, Unit owner,EffectbuffCreateParameter para)
    {
        if (cacheInited == false)
        {
            InitCache();
        }
        int index = (int)buffType;
        int count = buffCache[index].Count;
        BuffEffect buff = null;

        if (count > 0)
        {
            // Takes the last entry so the removal shifts nothing; when the list is empty a new
            // instance is built instead.
            buff = buffCache[index][count-1];
            buffCache[index].RemoveAt(count - 1);
        }
        else
        {
            buff = NewEffectbuff(buffType);
        }
        // Owner and parameters are assigned on every hand-out, so a recycled buff takes its new
        // owner here.
        buff.owner = owner;
        buff.SetParameter(para);

        return buff;
    }

    /// <summary>
    /// Returns null for a value outside the six listed cases, and the caller's owner assignment
    /// would then throw.
    /// </summary>
    static BuffEffect NewEffectbuff(BuffName buffType)
    {
        BuffEffect buff = null;
        switch (buffType)
        {
            case BuffName.BN_Flame:
                {
                    buff = new InFlameBuffEffect();
                    break;
                }
            case BuffName.BN_Select:
                {
                    buff = new BeSelectedBuffEffect();
                    break;
                }
            case BuffName.BN_Shake:
                {
                    buff = new ShakeBuffEffect();
                    break;
                }
            case BuffName.BN_Smoke:
                {
                    buff = new InSmokeBuffEffect();
                    break;
                }
            case BuffName.BN_Stun:
                {
                    buff = new StunBuffEffect();
                    break;
                }
            case BuffName.BN_Treatment:
                {
                    buff = new TreatmentBuffEffect();
                    break;
                }
        }
        return buff;
    }

    public static void FreeCachedBuff(BuffEffect buff)
    {
        // Callers must free a buff only once; the list does not check whether the instance is
        // already pooled.
        int buffType = (int)buff.GetBuffName();
        buffCache[buffType].Add(buff);
    }

    public void AddEffectbuff(BuffEffect buff)
    {
        buffList[(int)buff.GetBuffName()] = buff;
    }

    public void Update()
    {
        // Scans in index order and stops at the first filled slot, so the lowest BuffName value
        // wins. Example: slot 4 is shown and a buff arrives in slot 2, so the next Update calls
        // Leave on 4 and Enter on 2.
        for (int i = 0; i < buffList.Length; i++)
        {
            if (buffList[i] != null)
            {
                // The activeIndex != i test keeps a buff that is already shown from getting Leave
                // and then Enter again.
                if (activeIndex > -1 && buffList[activeIndex] != null && activeIndex != i)
                {
                    buffList[activeIndex].Leave();
                }
                if (activeIndex != i)
                {
                    activeIndex = i;
                    buffList[i].Enter();
                }
                break;
            }
        }
    }

    public void ReSet(BuffName name)
    {
        int index = (int)name;
        BuffEffect buff = buffList[index];
        if (buff != null)
        {
            FreeCachedBuff(buff);
            // Only the shown buff has been entered, so only it gets Destroy, which calls Leave.
            // Clearing activeIndex lets the next Update enter the next buff in priority order.
            if (index == activeIndex)
            {
                buff.Destroy();
                activeIndex = -1;
            }
            buffList[index] = null;
        }
    }

    public void ReSetAll()
    {
        for (int i = 0; i < buffList.Length; i++)
        {
            if (buffList[i] != null)
            {
                if (i == activeIndex)
                {
                    buffList[i].Destroy();
                    activeIndex = -1;
                }
                FreeCachedBuff(buffList[i]);
                buffList[i] = null;
            }
        }
    }

    public bool Containbuff(BuffName name)
    {
        return buffList[(int)name] != null;
    }
}

public abstract class BuffEffect
{
    public Unit owner;
    public abstract BuffName GetBuffName();
    public virtual void SetParameter(EffectbuffCreateParameter para)
    {

    }

    public virtual void Enter()
    {
    }
    public virtual void Leave()
    {
    }
    public virtual void Destroy()
    {
        // Leave runs while owner is still set, since subclasses such as InSmokeBuffEffect call
        // into owner from Leave.
        Leave();
        owner = null;
    }
}

public class InSmokeBuffEffect : BuffEffect
{
    protected static readonly Vector4 inSmokeColorFrom = new Vector4(1f, 1f, 1f, 0.2f);
    /// <summary>
    /// Same value as the from color, so start and end colors are equal.
    /// </summary>
    protected static readonly Vector4 inSmokeColorTo = new Vector4(1f, 1f, 1f, 0.2f);

    public override void Enter()
    {
        // Material mode is switched before the color and restored after it in Leave, in mirrored
        // order.
        owner.EnterChangeMaterialBuff(ESpriteColorMode.ColorMode_Tint);
        owner.EnterChangeColorBuff(inSmokeColorFrom, inSmokeColorTo, false);
    }

    public override void Leave()
    {
        owner.LeaveChangeColorBuff();
        owner.LeaveChangeMaterialBuff();
        base.Leave();
    }

    public override BuffName GetBuffName()
    {
        return BuffName.BN_Smoke;
    }
}
