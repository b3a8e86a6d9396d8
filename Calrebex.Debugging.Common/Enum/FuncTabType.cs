using Calrebex.Debugging.Common.Help;

namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// Tabs are numbered by position from 0, with BasicFunctions first. Inserting a tab renumbers
    /// every tab after it.
    /// </summary>
    public enum FuncTabType
    {
        BasicFunctions,
        DPCmd,
        HexSend,
        /// <summary>
        /// 临时密码
        /// </summary>
        TemporaryPassword,
        /// <summary>
        /// 动态密码
        /// </summary>
        DynamicPassword,
        /// <summary>
        /// 离线动态密码
        /// </summary>
        OfflineDynamicPassword,
        OTA,
        DPCache,
        /// <summary>
        /// 拍照锁
        /// </summary>
        PhotoLock,
        /// <summary>
        /// 天气
        /// </summary>
        Weather,
        /// <summary>
        /// 流服务
        /// </summary>
        StreamingService,
        FileDownload,
        /// <summary>
        /// 多地图
        /// </summary>
        MultipleMaps,
        ExpandingServices,
        VoiceModule,
        SweeperFunction,
        SubDevice,
        Infrared,
        SecuritySensing,
        PasswordManagement,
        LocalPasswordChange,
        RoomCardManagement,
        RemoteOpen,
        LowPower,
        /// <summary>
        /// 门锁
        /// </summary>
        DoorLock,
        /// <summary>
        /// 开锁方式
        /// </summary>
        UnlockMethod,
        /// <summary>
        /// 拓展功能
        /// </summary>
        ExpandFunctions,
        /// <summary>
        /// 测试
        /// </summary>
        Test,
        HomeKitCmd,
        /// <summary>
        /// 新增开锁方式
        /// </summary>
        AddUnlockMethod,
        /// <summary>
        /// 记录型DP值指令
        /// </summary>
        AttachedDPCmd,
        /// <summary>
        /// 文件服务传输
        /// </summary>
        NewFileTransfer,

        /// <summary>
        /// None is last at 32, and its value grows with each tab declared above it.
        /// </summary>
        None
    }
}
