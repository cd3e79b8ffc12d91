/*
 * Resource building type that adds no behavior or verification fields of its own: the size and the
 * data both defer to LogicalBuilding. Only ToString differs, reporting the type name, hit points
 * and an IsStartingFire flag.
 */
using System.IO;
using msg;

/// <summary>
/// 资源建筑，暂时属于空壳类，这个类生成以后应该是用来保存资源建筑玩家拥有数量的地方
/// 最好资源枚举也在这里
/// 目前包括弹药仓库、粮仓、钢材仓库（均继承资源建筑基类）
/// </summary>
public class LogicalResourceBuilding : LogicalBuilding, ILogicalVerifiable
{

    #region 全局变量

    protected bool IsStartingFire = false;
    #endregion

    #region public方法

    public LogicalResourceBuilding(EUnitTypeID inTypeID) :
        base(inTypeID)
    {

    }

    #region 需要帧同步的方法，重载接口方法

    public override int GetFullVerificationDataSize()
    {
        int res = 0;
        // Adds nothing, so the byte count matches the pass-through GetFullVerificationData below.
        res += base.GetFullVerificationDataSize();
        return res;
    }

    public override void GetFullVerificationData(ref MemoryStream memoryStreamForVerificationData)
    {
        base.GetFullVerificationData(ref memoryStreamForVerificationData);
    }

    public override string ToString()
    {
        return string.Format("[LogicalResourceBuilding({0}): ActorId={1}, ActorStatus={2}, Location={3}, Data={4}, X(aka M)={5}, Y(aka N)={6}, Level={7}, TeamNum={8}, ResTime={9}, IsStartingFire={10}, HP={11}/{12}]",
            GetType().Name, ActorId, GetActorStatus(), Location, data, x, y, lvl, GetTeamNum(), res_time, IsStartingFire, hitpoints, maxHitpoints);
    }

    #endregion


    #endregion
}
