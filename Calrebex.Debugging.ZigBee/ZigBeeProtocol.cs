namespace Calrebex.Debugging.ZigBee
{
    /// <summary>
    /// ZigBee门锁串口协议命令字
    /// </summary>
    public enum ZigBeeCMD
    {
        /// <summary>
        /// Each value is the command byte sent on the serial link, so changing one breaks the frame
        /// format both ways.
        /// </summary>
        WakeUp = 0x00,                      //唤醒
        QueryProductInfo = 0x01,            //产品信息查询
        QueryModuleNetworkStatus = 0x02,    //模组网络状态查询
        ConfigModule = 0x03,                //配置模组
        Normal = 0x04,                      //命令下发
        AutoReport = 0x05,                  //状态上报
        ZigbeeTranOrder = 0x06,             //ZigBee事务通知
        DynamicPasswordUnlock = 0x07,       //动态密码开锁
        OffLinePasswordUnlock = 0x08,       //离线密码开锁
        FunctionTest = 0x09,                //功能测试
        QueryMcuVersion = 0x0A,             //MCU版本查询
        OtaUpgradeNotice = 0x0B,            //OTA升级通知
        OtaContentReq = 0x0C,               //OTA内容请求
        OtaResultReport = 0x0D,             //OTA结果上报
        StateReport = 0x23,                 //状态记录上报
        QueryTime = 0x24                    //时间同步
    }

    /// <summary>
    /// ZigBee通用串口协议命令字
    /// </summary>
    public enum CMDType
    {
        /// <summary>
        /// These bytes overlap ZigBeeCMD but mean other commands, for example 0x0B is
        /// OtaUpgradeNotice there and OTAVerReq here, so a byte is read only together with its
        /// protocol.
        /// </summary>
        ProductSelectInfo = 0x01,   //产品信息查询
        ReportModuleNetwork = 0x02, //网络状态上报
        ReportConfModule = 0x03,    //配置模组
        CmdLower = 0x04,            //命令下发
        PassiveReport = 0x05,       //被动上报
        ActiveReport = 0x06,        //主动上报
        TestVerification = 0x08,    //功能测试
        QueryKeyInfo = 0x09,        //查询按键信息
        SceneWakeUp = 0x0A,         //场景唤醒
        OTAVerReq = 0x0B,           //OTA版本请求
        OTA = 0x0C,                 //OTA升级通知
        OTAContentReq = 0x0D,       //OTA内容请求
        OTAResultReport = 0x0E,     //OTA结果上报
        TimeSync = 0x24             //时间同步
    }

    /// <summary>
    /// 带时间的状态记录上报命令字
    /// </summary>
    public enum TagType
    {
        /// <summary>
        /// Same byte as ZigBeeCMD.StateReport.
        /// </summary>
        T_23byte = 0x23
    }

    /// <summary>
    /// 公寓锁DP号（命令下发/状态上报数据的首字节）
    /// </summary>
    public enum TSLCmd
    {
        /// <summary>
        /// The value is the first data byte of a command or report, so it must match the lock's DP
        /// numbering.
        /// </summary>
        PwdManagement = 0x01,           //超级管理员密码管理
        TempPsswordModify = 0x02,       //修改临时密码
        TempPsswordDelete = 0x03,       //删除临时密码
        TempPsswordAdd = 0x04,          //添加临时密码
        TempPsswordFreeze = 0x05,       //冻结临时密码
        TempPsswordUnfreeze = 0x06,     //解冻临时密码
        TempPsswordEmpty = 0x07,        //清空临时密码
        TempPsswordResultReport = 0x08, //本地密码变更上报（取值为推定）
        RoomCardAdd = 0x24,             //添加房卡
        RoomCardDelete = 0x25,          //删除房卡
        RoomCardModify = 0x26,          //修改房卡
        RoomCardFreeze = 0x27,          //冻结房卡
        RoomCardUnfreeze = 0x28,        //解冻房卡
        LockStateQuery = 0x29           //查询门锁状态（取值为推定）
    }

    /// <summary>
    /// 超级管理员密码操作类型
    /// </summary>
    public enum Command44
    {
        Modify = 0x01,
        Freeze = 0x02,
        Unfreeze = 0x03,
        Reset = 0x04
    }

    /// <summary>
    /// 超级管理员密码成员类型（租户自10起）
    /// </summary>
    public enum Command44MemberType
    {
        Administrator = 0x01,
        Housekeeper = 0x02
    }

    /// <summary>
    /// 门锁状态查询类型（0：全部）
    /// </summary>
    public enum DoorLockStatusType
    {
        /// <summary>
        /// Per the summary, 0 means all types; it has no member here, so code asking for everything
        /// passes a cast 0.
        /// </summary>
        DoorStatus = 1,
        Mute = 2,
        Volume = 3,
        DefenseStatus = 4
    }

    /// <summary>
    /// 锁状态
    /// </summary>
    public enum LockStatus
    {
        Unlock = 1
    }

    /// <summary>
    /// OTA结果
    /// </summary>
    public enum OtaReport
    {
        /// <summary>
        /// Success is 0, so default(OtaReport) and an unset field both read as Success.
        /// </summary>
        Success = 0,
        Fail = 1
    }
}
