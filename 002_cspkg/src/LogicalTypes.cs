/*
 * Converts names and raw integers from data into the game's enum IDs, and sorts numeric type IDs
 * into groups by fixed ranges and lookup tables. The name parsers all go through TryParseToEnum,
 * which matches member names exactly. On a miss they report through WICore.GeneralError and return
 * a fallback value instead of throwing. The static ID arrays are shared tables: GetUnitGroupIDs
 * hands them out directly and the Is/Can checks scan them linearly, so editing an array changes
 * every caller's answer at once.
 */
using System;
using System.Collections.Generic;
using JsonFx.Json;

/// <summary>
/// 所有逻辑类型
/// </summary>
public static class LogicalTypes
{
    /// <summary>Sides of a battle by team number; Satellite stands for no side.</summary>
    public enum ETeamID { TeamID_Own = 0, TeamID_Foe = 1, TeamID_Satellite = 2 }

    static Dictionary<string, int> fl;

    /// <summary>
    /// Group tables returned by GetUnitGroupIDs. An ID may sit in more than one table; for example,
    /// 1000001 is both an economy unit and a resource producer.
    /// </summary>
    public static readonly int[] economyUnitIDs = { 1000001, 1000005, 1000004, 1000008, 1000003, 1000007, 1000002, 1000006, 1000009 };
    public static readonly int[] defenseUnitIDs = { 1000026, 1000028, 1000024, 1000022, 1000023, 1000020, 1000021, 1000050, 12000000, 12000001 };
    public static readonly int[] supportUnitIDs = { 1000018, 1000010, 1000017, 1000048, 1000051 };
    /// <summary>
    /// Every entry here also appears in economyUnitIDs. CanProduceResource scans only this list.
    /// </summary>
    public static readonly int[] produceResourceUnitIDs = { 1000001, 1000002, 1000003, 1000004 };
    /// <summary>
    /// Holds the same eight IDs that open defenseUnitIDs, without its two 12000000-range entries.
    /// IsDefenseBuilding scans this list, so a change to one array is not reflected in the other.
    /// </summary>
    public static readonly int[] defenseBuildingIDs = { 1000026,1000028,1000024,1000022,1000023,1000020,1000021,1000050 };


    /// <summary>
    /// Matches the string against member names with Enum.IsDefined, which is case-sensitive and
    /// accepts no numeric strings or surrounding spaces. A null string throws rather than returning
    /// false.
    /// </summary>
    public static bool TryParseToEnum<TEnum>(string probablyEnumAsString, out TEnum enumValue) where TEnum : struct
    {
        // The out value must be set before any return, so it defaults to the first entry of
        // Enum.GetValues. .NET orders that array by unsigned value, so a negative member such as
        // None = -1 sorts last and is not the fallback. An enum with no members would throw here.
        enumValue = (TEnum)Enum.GetValues(typeof(TEnum)).GetValue(0);

        if (!Enum.IsDefined(typeof(TEnum), probablyEnumAsString))
            return false;

        enumValue = (TEnum)Enum.Parse(typeof(TEnum), probablyEnumAsString);

        return true;
    }

    /// <summary>
    /// Same pattern as TryParseToEnum, but for an integer. The cast happens only after
    /// Enum.IsDefined confirms the value names a member, so an undefined number is never returned
    /// as an unnamed enum value.
    /// </summary>
    public static bool TryParseIntToResourceEnum(int inRessourceID, out EResourceType resEnumValue)
    {
        resEnumValue = (EResourceType)Enum.GetValues(typeof(EResourceType)).GetValue(0);

        if (!Enum.IsDefined(typeof(EResourceType), inRessourceID))
            return false;

        resEnumValue = (EResourceType)inRessourceID;

        return true;
    }

    /// <summary>
    /// Integer counterpart of TryParseIntToResourceEnum for ENextGenerationMapType, with the same
    /// first-value fallback on failure.
    /// </summary>
    public static bool TryParseIntToNextGenerationMapType(int inMapType, out ENextGenerationMapType mapEnumType)
    {
        mapEnumType = (ENextGenerationMapType)Enum.GetValues(typeof(ENextGenerationMapType)).GetValue(0);

        if (!Enum.IsDefined(typeof(ENextGenerationMapType), inMapType))
            return false;

        mapEnumType = (ENextGenerationMapType)inMapType;

        return true;
    }

    public static int BookTypeNameToBookTypeID(string BookTypeName)
    {
        // The None initialisation is overwritten by TryParseToEnum, so on failure the result is
        // set back to None (-1).
        EBookTypeID eNum = EBookTypeID.None;
        if (!TryParseToEnum(BookTypeName, out eNum))
        {
            eNum = EBookTypeID.None;
            WICore.GeneralError(string.Format("BookTypeNameToBookTypeID Failed! With Name: {0}", BookTypeName));
        }

        return (int)eNum;
    }

    public static EUnitTypeID InternalNameToID(string internalName)
    {
        string tmpStr = string.Empty;
        // Leading, trailing and inner spaces are stripped before matching, so "Big Bertha " would
        // match a member named BigBertha. A null name throws at Trim.
        tmpStr = internalName.Trim();
        tmpStr = tmpStr.Replace(" ", string.Empty);

        // TryParseToEnum overwrites this initial value, so a failed parse returns the first value
        // of Enum.GetValues for EUnitTypeID rather than Unused. Only the logged error marks the
        // failure.
        EUnitTypeID eNum = EUnitTypeID.Unused;
        if (!TryParseToEnum(tmpStr, out eNum))
        {
            WICore.GeneralError(string.Format("InternalNameToID Failed! With Name: {0}", internalName));
        }
        return eNum;
    }

    /// <summary>
    /// Unlike InternalNameToID, the name is matched as given, with no trimming, so stray spaces
    /// make it fail. On failure the result is the value TryParseToEnum left, not the None initial
    /// value.
    /// </summary>
    public static EPropID PropNameToPropID(string name)
    {
        EPropID eNum = EPropID.None;
        if (!TryParseToEnum(name, out eNum))
        {
            WICore.GeneralError(string.Format("PropNameToID Failed! With Name: {0}", name));
        }
        return eNum;
    }


    /// <summary>
    /// Same exact-case match as PropNameToPropID. On failure the value TryParseToEnum left is
    /// returned; because GetValues puts None (-1) last, that value is boomcannon_projectile.
    /// </summary>
    public static EAmmoTypeID AmmoNameToAmmoID(string name)
    {
        EAmmoTypeID eNum = EAmmoTypeID.None;
        if (!TryParseToEnum(name, out eNum))
        {
            WICore.GeneralError(string.Format("AmmoNameToAmmoID Failed! With Name: {0}", name));
        }
        return eNum;
    }

    /// <summary>
    /// Maps the four resource names onto EResourceType and three other names onto fixed integer
    /// IDs. A null or unknown name falls to the default branch, which logs the error and returns
    /// -1.
    /// </summary>
    public static int ResourceNameToID(string name)
    {
        switch (name)
        {
            case "Resource1":
                return (int)EResourceType.Gold;
            case "Resource2":
                return (int)EResourceType.Wood;
            case "Resource3":
                return (int)EResourceType.Stone;
            case "Resource4":
                return (int)EResourceType.Metal;
            case "BagCurrency":
                return 18;
            case "SpeedUpTime":
                return 128;
            case "RevengeTicket":
                return 129;
            default:
                WICore.GeneralError(string.Format("ResourceNameToID Failed , With Name:{0}", name));
                return -1;
        }
    }

    /// <summary>
    /// True only for integers that are the value of a named EUnitTypeID member.
    /// </summary>
    public static bool IsValidTypeID(int typeID)
    {
        return Enum.IsDefined(typeof(EUnitTypeID), typeID);
    }

    /// <summary>
    /// Same test as IsMine: only the two mine types count as traps.
    /// </summary>
    public static bool IsTrapID(EUnitTypeID id)
    {
        return id == EUnitTypeID.Mine || id == EUnitTypeID.TankMine;
    }

    /// <summary>
    /// Inclusive range, so the nine IDs 8000000 through 8000008 pass.
    /// </summary>
    public static bool IsObstacleID(EUnitTypeID id)
    {
        return (int)id >= 8000000 && (int)id <= 8000008;
    }

    /// <summary>
    /// Only six unit types map to skills; every other ID yields ESkillType.None. This includes
    /// AttackSpeedUp and CrystalArrow, so those two do not come back unchanged after
    /// SkillTypeToTypeID and then this method.
    /// </summary>
    public static ESkillType TypeIDToSkillType(EUnitTypeID typeID)
    {
        ESkillType retVal = ESkillType.None;

        switch (typeID)
        {
            case EUnitTypeID.Artillery:
                retVal = ESkillType.Artillery;
                break;
            case EUnitTypeID.Airstrike:
                retVal = ESkillType.Airstrike;
                break;
            case EUnitTypeID.Flare:
                retVal = ESkillType.Flare;
                break;
            case EUnitTypeID.Medkit:
                retVal = ESkillType.Medkit;
                break;
            case EUnitTypeID.Smoke:
                retVal = ESkillType.Smoke;
                break;
            case EUnitTypeID.Stun:
                retVal = ESkillType.Stun;
                break;
        }

        return retVal;
    }

    /// <summary>
    /// Covers eight skill types. None and any other value return EUnitTypeID.None.
    /// </summary>
    public static EUnitTypeID SkillTypeToTypeID(ESkillType skillType)
    {
        EUnitTypeID typeID = EUnitTypeID.None;

        switch (skillType)
        {
            case ESkillType.Artillery:
                typeID = EUnitTypeID.Artillery;
                break;
            case ESkillType.Airstrike:
                typeID = EUnitTypeID.Airstrike;
                break;
            case ESkillType.Flare:
                typeID = EUnitTypeID.Flare;
                break;
            case ESkillType.Medkit:
                typeID = EUnitTypeID.Medkit;
                break;
            case ESkillType.Smoke:
                typeID = EUnitTypeID.Smoke;
                break;
            case ESkillType.Stun:
                typeID = EUnitTypeID.Stun;
                break;
            case ESkillType.AttackSpeedUp:
                typeID = EUnitTypeID.AttackSpeedUp;
                break;
            case ESkillType.CrystalArrow:
                typeID = EUnitTypeID.CrystalArrow;
                break;
        }

        return typeID;
    }

    /// <summary>
    /// Casts without validation. An undefined integer falls through the switch and returns None.
    /// </summary>
    public static ESkillType TypeIDToSkillType(int typeID)
    {
        return TypeIDToSkillType((EUnitTypeID)typeID);
    }

    /// <summary>
    /// Basic resources are the integer values 0 through 3 inclusive, which matches the 4 returned
    /// by GetBasicResourceCount.
    /// </summary>
    public static bool IsBasicResource(int resType)
    {
        return (resType >= 0 && resType <= 3);
    }

    public static bool IsBasicResource(EResourceType resType)
    {
        int resID = (int)resType;
        return IsBasicResource(resID);
    }

    public static int GetBasicResourceCount()
    {
        return 4;
    }

    public static bool IsUniversalResourceStorage(int typeID)
    {
        return (typeID == 1000000) || (typeID == 1000009);
    }

    public static bool IsDedicatedResourceStorage(int typeID)
    {
        int dummyResType = 0;
        return IsDedicatedResourceStorage(typeID, ref dummyResType);
    }

    /// <summary>
    /// Each of the four IDs 1000005 through 1000008 maps to one resource type, which is written
    /// into resType. For any other ID the method returns false and leaves resType as the caller
    /// passed it.
    /// </summary>
    public static bool IsDedicatedResourceStorage(int typeID, ref int resType)
    {
        bool retValue = true;

        if (typeID == 1000005)
        {
            resType = (int)EResourceType.Gold;
        }
        else if (typeID == 1000006)
        {
            resType = (int)EResourceType.Wood;
        }
        else if (typeID == 1000007)
        {
            resType = (int)EResourceType.Stone;
        }
        else if (typeID == 1000008)
        {
            resType = (int)EResourceType.Metal;
        }
        else
        {
            retValue = false;
            return retValue;
        }

        return retValue;
    }

    /// <summary>
    /// Returns the shared static array itself, not a copy, so writes into the result change the
    /// table for every later lookup. Groups other than Economy, Defense and Support give null.
    /// </summary>
    public static int[] GetUnitGroupIDs(EUnitGroup group)
    {
        int[] resultIDs = null;

        switch (group)
        {
            case EUnitGroup.Economy:
                resultIDs = economyUnitIDs;
                break;
            case EUnitGroup.Defense:
                resultIDs = defenseUnitIDs;
                break;
            case EUnitGroup.Support:
                resultIDs = supportUnitIDs;
                break;
        }

        return resultIDs;
    }

    /// <summary>
    /// Linear scan of produceResourceUnitIDs. For example, 1000002 returns true, while 1000005,
    /// though an economy unit, returns false.
    /// </summary>
    public static bool CanProduceResource(int typeID)
    {
        if (produceResourceUnitIDs != null)
        {
            return Array.Exists(produceResourceUnitIDs, (element) => { return element == typeID; });
        }
        else
        {
            return false;
        }
    }

    public static bool IsDefenseBuilding(int buildingID)
    {
        if (defenseBuildingIDs != null)
        {
            return Array.Exists(defenseBuildingIDs, (element) => { return (element == buildingID); });
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// GetUnitGroupIDs returns null for an unlisted group, and that null makes the answer false
    /// rather than throwing.
    /// </summary>
    public static bool IsUnitGroup(int typeID, EUnitGroup group)
    {
        int[] ids = GetUnitGroupIDs(group);
        if (ids != null)
        {
            return Array.Exists(ids, (element) => { return element == typeID; });
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Strict bounds: only 2000008 through 2000020 count as heroes, so 2000007 and 2000021 do not.
    /// </summary>
    public static bool IsHero(int soldierID)
    {
        return soldierID > 2000007 && soldierID < 2000021;
    }

    /// <summary>
    /// The four officer IDs 2000014 to 2000017 all lie inside the IsHero range, so every officer
    /// also passes IsHero.
    /// </summary>
    public static bool IsOfficer(int soldierID)
    {
        return soldierID == 2000017 || soldierID == 2000016 || soldierID == 2000015 || soldierID == 2000014;
    }

    public static bool IsMine(EUnitTypeID typeID)
    {
        return (typeID == EUnitTypeID.Mine)
            || (typeID == EUnitTypeID.TankMine);
    }

    /// <summary>
    /// Unlisted types get string.Empty rather than null.
    /// </summary>
    public static string TypedIDToSocketFileName(EUnitTypeID id)
    {
        switch (id)
        {
            case EUnitTypeID.Rifleman:
                return "SG_marine";
            case EUnitTypeID.Zooka:
                return "SG_Zooka";
            case EUnitTypeID.Heavy:
                return "SG_Heavy";
            case EUnitTypeID.Healer:
                return "SG_Medic";
            case EUnitTypeID.Tank:
                return "SG_Tank";
            case EUnitTypeID.GuanYu:
                return "herojin";
            case EUnitTypeID.SunSX:
                return "SG_HeroSunSX";
            case EUnitTypeID.LiuBei:
                return "SG_HeroLiuB";
            case EUnitTypeID.SunCe:
                return "SG_HeroSunC";
            case EUnitTypeID.ZhangJiao:
                return "SG_HeroZhangJ";
            case EUnitTypeID.Mortar:
                return "Mortar_LV1";
            case EUnitTypeID.MachineGunNest:
                return "SG_machinegun_LV1";
            case EUnitTypeID.Cannon:
                return "SG_Cannon_LV1";
            case EUnitTypeID.BigBertha:
                return "SG_Supercannon_LV1";
            case EUnitTypeID.MissileLauncher:
                return "SG_RocketLauncher_LV1";
            case EUnitTypeID.FlameThrower:
                return "SG_FlameThrower_LV1";
        }

        return string.Empty;
    }

    /// <summary>
    /// Ranges are inclusive and checked in order. For example, 2000021 is a Character even though
    /// IsHero rejects it, and an ID outside all three ranges gives None.
    /// </summary>
    public static EUnitTypeIDGroup GetUnitType(int unitID)
    {
        if (unitID >= 2000000
            && unitID <= 2000021)
        {
            return EUnitTypeIDGroup.Character;
        }
        else if (unitID >= 1000000
            && unitID <= 1000056)
        {
            return EUnitTypeIDGroup.Building;
        }
        else if (unitID >= 3000000
           && unitID <= 3000008)
        {
            return EUnitTypeIDGroup.Skill;
        }
        return EUnitTypeIDGroup.None;
    }

    /// <summary>
    /// Null or empty names skip the search and return None.
    /// </summary>
    public static EUnitTypeID SoldierIconNameToTypeID(string iconName)
    {
        if (!string.IsNullOrEmpty(iconName))
        {
            // Tries IDs 1999999 through 2000020 in rising order and returns the first whose enum
            // name StringUtil.ContainsIgnoreCase finds in iconName. If several names occur, the
            // lowest ID wins.
            for (int loopValue = 1999999; loopValue < 2000021; loopValue++)
            {
                EUnitTypeID unitID = (EUnitTypeID)loopValue;
                // For a value with no named member, ToString gives its digits, so an icon name
                // containing those digits would match that number.
                if (StringUtil.ContainsIgnoreCase(iconName, unitID.ToString()))
                {
                    return unitID;
                }
            }
        }
        return EUnitTypeID.None;
    }


    public static bool IsPropID(int propID)
    {
        return Enum.IsDefined(typeof(EPropID), propID);
    }

    public static bool IsResourceTypeID(int resID)
    {
        return Enum.IsDefined(typeof(EResourceType), resID);
    }

    public static EPropType GetPropTypeByID(int propID)
    {
        // Integer division keeps the millions prefix: 24000005 / 1000000 = 24 gives a disposable
        // prop. A prefix of 23 or 25, or a negative ID whose quotient is 0, falls through to
        // EP_None.
        if (propID / 1000000 == 24)
        {
            return EPropType.EP_DisposableProp;
        }
        else if (propID / 1000000 == 22)
        {
            return EPropType.EP_Star;
        }
        else if (propID / 1000000 == 21)
        {
            return EPropType.EP_Book;
        }
        else if (propID / 1000000 == 20)
        {
            return EPropType.EP_Soul;
        }
        else
        {
            return EPropType.EP_None;
        }
    }
}
