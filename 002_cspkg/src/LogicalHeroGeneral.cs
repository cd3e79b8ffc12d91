/*
 * Turns a hero unit type into its combat setup: the constructor picks the ammo and fire mode from
 * unitTypeID, Initialize attaches that hero's skill object, and OnActiveSkill plays that hero's
 * skill effects. RealFire, GetBulletDamage and CalcDamageFactorByArmor then use that setup during
 * combat. Initialize must run after construction, because its switch reads the unitTypeID that the
 * base constructor received.
 */
using System;

public class LogicalHeroGeneral : LogicalHeroBase
{
    
    protected bool isFireBullet = true;
    
    public LogicalHeroGeneral(EUnitTypeID inTypeID)
        : base(inTypeID)
    {
        // Every type except SunSX keeps isFireBullet true and fires bullets. Types not listed fall
        // back to bazooka ammo.
        SoliderType = inTypeID;
        switch (unitTypeID)
        {
            case EUnitTypeID.GuanYu:
                ammoType = EAmmoTypeID.BazookaAmmo;
                break;
            case EUnitTypeID.SunSX:
                ammoType = EAmmoTypeID.RifleAmmo;
                isFireBullet = false;
                break;
            case EUnitTypeID.LiuBei:
                ammoType = EAmmoTypeID.MachineGunAmmo;
                break;
            case EUnitTypeID.SunCe:
                ammoType = EAmmoTypeID.MachineGunAmmo;
                break;
            case EUnitTypeID.ZhangJiao:
                ammoType = EAmmoTypeID.MachineGunAmmo;
                break;
            default:
                ammoType = EAmmoTypeID.BazookaAmmo;
                break;
        }

        // Heroes have no wind-up before an attack, and each attack is followed by a pause of 400
        // to 830.
        intervalBeforeAttacking = 0;
        intervalMinAfterAttacking = 400;
        intervalMaxAfterAttacking = 830;
    }

    public override void Initialize(byte teamNum)
    {
        // The base is initialized first, and the skill is then chosen per type. All five listed
        // heroes use a cooldown argument of 20000. For any other type, whatever skillEffectNugget
        // already holds is kept.
        base.Initialize(teamNum);

        
        switch (unitTypeID)
        {
            case EUnitTypeID.GuanYu:
                skillEffectNugget = new ChargeAttackNugget(this, ESkillType.SwordRangeAttack, 20000, 2000, 1000, true, 1500, 1500, 250);
                break;
            case EUnitTypeID.SunSX:
                skillEffectNugget = new ChargeAttackNugget(this, ESkillType.CrystalArrow, 20000, 2000, 1000, true, SkillEffectNugget.InfiniteRange, SkillEffectNugget.InfiniteRange, 150);
                break;
            case EUnitTypeID.LiuBei:
                skillEffectNugget = new SelfMutilationRangeHeal(this, 20000, 2000);
                break;
            case EUnitTypeID.SunCe:
                skillEffectNugget = new AttackSpeedUpNugget(this, 20000, 5000);
                break;
            case EUnitTypeID.ZhangJiao:
                skillEffectNugget = new ThunderBoltNugget(this, 20000, 10000, 300, 200, 1000);
                break;
            default:
  				  break;
        }
    }
    public override string ToString()
    {
        // X and Y are labelled with their M and N aliases. The status is taken from
        // CurrentActionStatus, not from GetActorStatus as in the soldier classes.
        return string.Format("[LogicalHeroGeneral: ActorId={0}, ActionStatus={1}, Location={2}, Data={3}, X(aka M)={4}, Y(aka N)={5}, Level={6}, HP={7}/{8}, Damage={9}/{10}]", ActorId, CurrentActionStatus.ToString(), Location, data, x, y, lvl, hitpoints, maxHitpoints, damage, DamageOverFiveSeconds);
    }

    protected override int GetBulletDamage()
    {
       
        // Damage scaled by attack speed and then by the ratio InitAttackSpeed / attackSpeed,
        // computed in floating point before rounding down.
        int damageBullet = (int)Math.Floor((double)(damage * attackSpeed / 1000));
        // Second step: the value is scaled by InitAttackSpeed / attackSpeed. With damage 100,
        // attackSpeed 800 and InitAttackSpeed 1000, the first step gives 80 and this one gives
        // 80*1000/800 = 100. When nothing is lost to rounding, the two scalings cancel.
        damageBullet = (int)Math.Floor(damageBullet * (double)InitAttackSpeed / attackSpeed);

        return damageBullet;
    }

    protected override void RealFire()
    {
        // Set to false only for SunSX, which fires a projectile instead of a bullet.
        if (isFireBullet)
        {
            FireBullet();
        }
        else
        {
            FireProjectile();
        }
    }

    public override int GetGuardRadius()
    {
        // Fixed at 1200 for every hero type, whatever its ammo or range.
        return 1200;
    }

    public override void PlayVictoryAnimation()
    {

    }

    public override void PlayLoopVictoryAnimation()
    {

    }

    public override void OnActiveSkill()
    {
        // Only LiuBei and ZhangJiao play effects here. LiuBei plays one effect attached to himself
        // and a heal hit effect at his location. ZhangJiao plays his effect at the skill's target
        // position, not at the hero.
        switch (unitTypeID)
        {
            case EUnitTypeID.GuanYu:
                break;
            case EUnitTypeID.SunSX:
                break;
            case EUnitTypeID.LiuBei:
                OnPlayEffect(EAssetTypeID.None, 1, Location, this, 1.0f);
                OnPlayEffect(EAssetTypeID.Medic_hit02, 1, Location, null, 1.0f);
                break;
            case EUnitTypeID.ZhangJiao:
                OnPlayEffect(EAssetTypeID.SG_Hero_zhangjiao02, 1, Skill.TargetPosition, null, 1.0f);
                break;
            default:
                break;
        }
    }

    public override bool IsShouldBeSelected()
    {
        return true;
    }

    public override bool CanActiveSkill()
    {
        // A stunned hero, or any hero while the match is retreating or has ended, cannot activate
        // its skill.
        if (IsStunned() || LogicalWorld.Instance.Game.MatchStatus == EMatchStatus.Retreating
            || LogicalWorld.Instance.Game.MatchStatus == EMatchStatus.BattleEnded)
        {
            return false;
        }
        return true;
    }

    protected override float CalcDamageFactorByArmor(DamageInfo info)
    {
        // ThunderBoltNugget sets isCriticalHit on its DamageInfo, so damage of that kind takes the
        // 0.3 factor here. Every other hit keeps a factor of 1.
        if (info.isCriticalHit)
        {
            return 0.3f;
        }

        return 1;
    }
}
