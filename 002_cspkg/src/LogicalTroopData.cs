/// <summary>
/// Holds one troop entry's soldier type, current and maximum counts, hero flag and training times,
/// and derives from those times whether it is training.
/// </summary>
public class LogicalTroopData
{
    public EUnitTypeID SoldierType;
    public int SoldierNum;
    public int MaxSoldierNum;
    public bool IsHero;
    public bool IsTraining;
    public uint TrainStartTime;
    public uint TrainEndTime;
    public uint TrainTotalTime;

    public LogicalTroopData(EUnitTypeID type, int inSoldierNum, int inMaxSoldierNum, bool inIsHero, uint inTrainStartTime, uint inTrainEndTime, uint inTrainTotalTime)
    {
        SoldierType = type;
        SoldierNum = inSoldierNum;
        MaxSoldierNum = inMaxSoldierNum;
        IsHero = inIsHero;

        TrainStartTime = inTrainStartTime;
        TrainEndTime = inTrainEndTime;
        TrainTotalTime = inTrainTotalTime;

        IsTraining = true;
        // Both times zero means not training; any nonzero start or end time counts as training.
        if (TrainStartTime == 0 && TrainEndTime == 0)
        {
            IsTraining = false;
        }
    }
}
