    /// <summary>
    /// Holds one building operation: operation type, data value, x/y position, index, level, start,
    /// end and total times, end type and a transporter index. The constructor calls Reset, so a new
    /// instance starts with zero fields and the None operation and end types. Reset can be called
    /// again to reuse the same object.
    /// </summary>
    public class BuildingOperationInfo
    {
        //for op building
        public BuildingOperateType operationType;
        public int data;
        public int x;
        public int y;
        public int index;
        public int lvl;
        public uint start_Time;
        public uint end_Time;
        public uint total_Time;
        public EndOperateBuildingType endType;

        public int TransporterIndex;

    public BuildingOperationInfo()
    {
        Reset();
    }

    public void Reset()
    {
        data = 0;
        x = 0;
        y = 0;
        index = 0;
        lvl = 0;
        start_Time = 0;
        end_Time = 0;
        total_Time = 0;
        TransporterIndex = 0;
        endType = EndOperateBuildingType.ECBT_None;
        operationType = BuildingOperateType.BOT_None;
    } 
        
    }
