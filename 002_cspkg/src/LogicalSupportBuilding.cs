/*
 * Two building types that add nothing to the verification data of LogicalBuilding: LogicalMapRoom
 * and LogicalSupportBuilding both pass size and data straight through to the base. They differ
 * only in ToString, where the support building also reports its type name and an IsStartingFire
 * flag.
 */
using System.IO;
using msg;

public class LogicalMapRoom : LogicalBuilding, ILogicalVerifiable
{
    #region public方法

    public LogicalMapRoom(EUnitTypeID inTypeID) :
        base(inTypeID)
    {

    }


    #region 需要帧同步的方法，重载接口方法

    public override int GetFullVerificationDataSize()
    {
        int res = 0;
        // Adds no bytes; GetFullVerificationData writes only the base data, so the two stay in
        // step.
        res += base.GetFullVerificationDataSize();
        return res;
    }

    public override void GetFullVerificationData(ref MemoryStream memoryStreamForVerificationData)
    {
        base.GetFullVerificationData(ref memoryStreamForVerificationData);
    }

    public override string ToString()
    {
        // Unlike most of the building strings, this one uses a fixed class label instead of
        // GetType().Name, so subclasses still print LogicalMapRoom.
        return string.Format("[LogicalMapRoom: ActorId={0}, ActorStatus={1}, Location={2}, Data={3}, X(aka M)={4}, Y(aka N)={5}, Level={6}, TeamNum={7}, ResTime={8}, HP={9}/{10}]",
            ActorId, GetActorStatus(), Location, data, x, y, lvl, GetTeamNum(), res_time, hitpoints, maxHitpoints);
    }

    #endregion

    #endregion
}

/// <summary>
/// 支持性建筑，含声纳塔
/// </summary>
public class LogicalSupportBuilding : LogicalBuilding, ILogicalVerifiable
{
    #region 全局变量

    protected bool IsStartingFire = false;
    #endregion

    #region public方法

    public LogicalSupportBuilding(EUnitTypeID inTypeID) :
        base(inTypeID)
    {

    }


    #region 需要帧同步的方法，重载接口方法

    public override int GetFullVerificationDataSize()
    {
        int res = 0;
        // The same pass-through as the map room: no extra bytes are added.
        res += base.GetFullVerificationDataSize();
        return res;
    }

    public override void GetFullVerificationData(ref MemoryStream memoryStreamForVerificationData)
    {
        base.GetFullVerificationData(ref memoryStreamForVerificationData);
    }

    public override string ToString()
    {
        return string.Format("[LogicalSupportBuilding({0}): ActorId={1}, ActorStatus={2}, Location={3}, Data={4}, X(aka M)={5}, Y(aka N)={6}, Level={7}, TeamNum={8}, ResTime={9}, IsStartingFire={10}, HP={11}/{12}]",
            GetType().Name, ActorId, GetActorStatus(), Location, data, x, y, lvl, GetTeamNum(), res_time, IsStartingFire, hitpoints, maxHitpoints);
    }

    #endregion


    #endregion
}
