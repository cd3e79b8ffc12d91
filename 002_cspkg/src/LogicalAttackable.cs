/*
 * Holds the combat stats of an attackable actor and adds its current and maximum hitpoints to the
 * verification data the base actor produces. GetFullVerificationDataSize and
 * GetFullVerificationData extend the base byte stream in step, and GetProtoBufVerificationData
 * copies the same two values into the message detail. Damage and health-bar blink notifications go
 * out through two events. Protected virtual methods raise these events, and subclasses can
 * override those methods.
 */
using System;
using System.Text;
using System.IO;
using JsonFx.Json;
using msg;


/// <summary>
///  破坏物基础类
/// </summary>
public class LogicalAttackable : LogicalActor,ILogicalVerifiable
{
    [JsonIgnore]
    public int attackRange;
    [JsonIgnore]
    public int minAttackRange;
    [JsonIgnore]
    public int maxAttackRange;
    /// <summary>
    /// Unlike the fields around it, this one has no JsonIgnore attribute, so JsonFx serialization
    /// includes it.
    /// </summary>
    public int InitAttackSpeed;
    [JsonIgnore]
    public int attackSpeed;        // 原始攻击速度
    [JsonIgnore]
    public int damage;            // 原始攻击力
    [JsonIgnore]
    public int initRealDamage;     // 实际攻击力
    [JsonIgnore]
    public int DamageOverFiveSeconds; //总伤害
    [JsonIgnore]
    public int damageSpread;
    [JsonIgnore]
    public int damageRadius;
    [JsonIgnore]
    public int reloadTime;
    [JsonIgnore]
    public int shotsBeforeReload;
    [JsonIgnore]
    public bool groundTargets;
    [JsonIgnore]
    public bool airTargets;

    [JsonIgnore]
    public int defenseValue; //物理护甲
    [JsonIgnore]
    public int defenderZ;
    [JsonIgnore]
    public int defenderCount;
    [JsonIgnore]
    public string defenderSoldier;
    
    /// <summary>
    /// 当前血量
    /// </summary>
    [JsonIgnore]
    public int hitpoints;
    [JsonIgnore]
    public int initMaxHitpoints;
    [JsonIgnore]
    public int maxHitpoints;

    public delegate void TakeDamageHandler(DamageInfo info);
    public event TakeDamageHandler EventTakeDamage;

    public delegate void MakeHealthBarBlinkHandler();
    public event MakeHealthBarBlinkHandler EventMakeHealthBarBlink;

    public LogicalAttackable()
    {
    }

    //--------------------------------------------------------------------------------------------------------------
    public override int GetFullVerificationDataSize()
    {
        // Eight bytes on top of the base size, one Int32 each for hitpoints and maxHitpoints; this
        // must match what GetFullVerificationData writes.
        int length = 0;
        length += base.GetFullVerificationDataSize();
        length += 4; // hitpoints
        length += 4; // maxHitpoints
        return length;
    }

    //--------------------------------------------------------------------------------------------------------------
    public override void GetFullVerificationData(ref MemoryStream memoryStreamForVerificationData)
    {
        base.GetFullVerificationData(ref memoryStreamForVerificationData);
        // Written after the base data and in the order the size method counts them; BitConverter
        // uses the machine's byte order.
        memoryStreamForVerificationData.Write(BitConverter.GetBytes(hitpoints), 0, 4);
        memoryStreamForVerificationData.Write(BitConverter.GetBytes(maxHitpoints), 0, 4);
    }

    //--------------------------------------------------------------------------------------------------------------
	public override void GetProtoBufVerificationData(ref LogicalActorDetail actorDetail)
    {
        base.GetProtoBufVerificationData(ref actorDetail);
        actorDetail.hitpoints = hitpoints;
        actorDetail.max_hitpoints = maxHitpoints;
    }

    //--------------------------------------------------------------------------------------------------------------
    public override String ToString()
    {
        // Damage shows the original attack value next to the five-second total.
        return String.Format("[LogicalAttackable({0}): ActorId={1}, ActorStatus={2}, Location={3}, HP={4}/{5}, Damage={6}/{7}]",this.GetType().Name, ActorId, GetActorStatus(), Location, hitpoints, maxHitpoints, damage, DamageOverFiveSeconds);
    }

    /// <summary>
    /// Raises EventTakeDamage only when something has subscribed, so a unit with no listeners takes
    /// damage without any notification.
    /// </summary>
    protected virtual void OnTakeDamage(DamageInfo info)
    {
        if (EventTakeDamage != null)
        {
            EventTakeDamage(info);
        }
    }
    protected virtual void OnMakeHealthBarBlink()
    {
        if(EventMakeHealthBarBlink != null)
        {
            EventMakeHealthBarBlink();
        }
    }
}
