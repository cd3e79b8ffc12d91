/// <summary>
/// Turns the player's VIP level into privilege bonuses. Each public getter looks up the VIP data
/// for one privilege type. When that data exists and the level is 1 to 20, it returns a multiplier
/// built from a percentage delta or a flat number delta; otherwise it returns 1.0 or 0.
/// </summary>
public static class VIPUtil{
    
    public const float defaultCoef = 1.0f;
    public const int defaultNum = 0;

    public static int VIPLevel{
        get{
            return DataManager.Instance.playerProfile.VIPLevel;
        }
    }

    public static float GetBuildUpgradeTimeCoef(){
        return GetCoefficient(EPrivilegeType.BuildUpgrade);
    }

    public static float GetSignInRewardCoef(){
        return GetCoefficient(EPrivilegeType.SignIn);
    }

    public static float GetShoppingCoef(){
        return GetCoefficient(EPrivilegeType.Shopping);
    }

    public static float GetLootCoef(){
        return GetCoefficient(EPrivilegeType.Loot);
    }

    public static float GetDiamondForResourceCoef(){
		return GetCoefficient(EPrivilegeType.DiamondForResource);
    }


    public static int GetSweepCardBonus(){
        return GetNumber(EPrivilegeType.SweepCard);
    }

    public static int GetTaskRewardBonus(){
        return GetNumber(EPrivilegeType.TaskReward);
    }



    //是否在VIP级别以内
    static bool CheckVIPLevel(){
        return VIPLevel > 0 && VIPLevel <= 20;
    }

    static float GetCoefficient(EPrivilegeType privilege){
        LogicalVIPData vipData = LogicalData.GetVIPData(privilege);

        if (vipData != null && CheckVIPLevel()){
            int coef = vipData.GetPercentageDelta(VIPLevel);
            // A delta of 15 gives (100 + 15) / 100 = 1.15, and a delta of -20 gives 0.8.
            return (100 + coef) / 100.0f;            
        }

        return defaultCoef;
    }

    static int GetNumber(EPrivilegeType privilege){
        LogicalVIPData vipData = LogicalData.GetVIPData(privilege);

        if (vipData != null && CheckVIPLevel()){
            return vipData.GetNumberDelta(VIPLevel);            
        }

        return defaultNum;
    }

}
