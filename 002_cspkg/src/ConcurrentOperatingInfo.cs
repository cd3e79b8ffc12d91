    /// <summary>
    /// Stores two buildings, the one in process and a new one to operate, together with an
    /// operation type and flags for buying missing resources and using free building speed-up time.
    /// SetConcurrentOpInfo writes all five values in one call, and the properties change them one
    /// at a time. Reset clears the in-process building, the type and both flags but keeps the new
    /// building. Only ClearNewBuilding sets that one to null, so the two parts can be cleared at
    /// different times.
    /// </summary>
    public class ConcurrentOperatingInfo
    {      
        protected LogicalUnit              inProcessBuilding;
        protected LogicalUnit              newOperateBuilding;
        protected BuildingOperateType      buildOpType;
        protected bool                     buyMissingRes        = false;
        protected bool                     useBuildingFreeSpeedUpTime = false;
     
        public LogicalUnit InProcessBuilding
        {
            get
            {
                return this.inProcessBuilding;
            }
            set
            {
                this.inProcessBuilding = value;
            }
        }

        public LogicalUnit NewOperateBuilding
        {
            get
            {
                return this.newOperateBuilding;
            }
            set
            {
                this.newOperateBuilding = value;
            }
        }

        public BuildingOperateType BuildingOpType
        {
            get
            {
                return this.buildOpType;
            }
            set
            {
                this.buildOpType = value;
            }
        }

        public bool BuyMissingResouce
        {
            get
            {
                return this.buyMissingRes;
            }
            set
            {
                this.buyMissingRes = value;
            }
        }

        public bool UseBuildingFreeSpeedUpTime
        {
            get
            {
                return this.useBuildingFreeSpeedUpTime;
            }
            set
            {
                this.useBuildingFreeSpeedUpTime = value;
            }
        }

        /// <summary>
        /// buyRes and useTime default to false, so a three-argument call also clears flags set by
        /// an earlier call.
        /// </summary>
        public void SetConcurrentOpInfo(LogicalUnit opBuilding, LogicalUnit newOpBuilding, BuildingOperateType OpType, bool buyRes = false, bool useTime = false)
        {    
            this.inProcessBuilding         = opBuilding;
            this.newOperateBuilding        = newOpBuilding;
            this.buildOpType               = OpType;
            this.buyMissingRes             = buyRes;
            this.useBuildingFreeSpeedUpTime= useTime;
        }

        public void Reset()
        {
            this.inProcessBuilding = null;          
            this.buildOpType       = BuildingOperateType.BOT_None;
            this.buyMissingRes     = false;
            this.useBuildingFreeSpeedUpTime = false;
        }

        public void ClearNewBuilding()
        {
            this.newOperateBuilding = null;
        }
    }
