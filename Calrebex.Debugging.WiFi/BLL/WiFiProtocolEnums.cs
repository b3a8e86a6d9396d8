namespace Calrebex.Debugging.WiFi.BLL
{
    /// <summary>
    /// Wi-Fi通用串口协议命令字（模块端接收MCU的帧）
    /// </summary>
    public enum FrameFlagEnum : byte
    {
        /// <summary>
        /// The underlying type is byte, so a command byte taken from a frame casts straight to this
        /// enum. Bytes with no member here, such as 0x06, 0x08 and 0x09, still cast without error,
        /// and only Enum.IsDefined tells them apart.
        /// </summary>
        Heartbeat = 0x00,//心跳
        QueryProInfo = 0x01,//查询产品信息
        QueryMcuDevInfo = 0x02,//查询MCU工作模式
        ReportNetworkStatus = 0x03,//报告设备联网状态
        PanelReset = 0x04,//重置Wi-Fi
        WorkMode = 0x05,//重置Wi-Fi并选择配网模式
        ReportAction = 0x07,//状态上报
        UpgradeStart = 0x0A,//启动升级
        TransFile = 0x0B,//升级包传输
        QueryGreenTime = 0x0C,//获取格林时间
        TestFunction = 0x0E,//Wi-Fi功能测试（扫描指定路由）
        QueryRemainingMemory = 0x0F,//获取模块内存
        USERDEFIND2MCU = 0x1C,//获取本地时间
        OpenWeatherData = 0x20,//打开天气服务
        SetWeatherData = 0x21,//天气数据下发
        ControlReportAction = 0x22,//状态上报（同步）
        QuerySignalStrength = 0x24,//获取当前Wi-Fi信号强度
        StopHeartbeat = 0x25,//关闭心跳
        OpenStreamSever = 0x26,//打开流服务
        OpenStreamTrans = 0x27,//开启流数据传输
        StreamTrans = 0x28,//流数据传输
        StreamTransFinished = 0x29,//结束流数据传输
        UartSetting = 0x2A,//串口配网
        GetNetStatus = 0x2B,//获取当前网络状态
        overseaTestFunction = 0x2C,//Wi-Fi功能测试（连接指定路由）
        GetMac = 0x2D,//获取模块MAC
        UsrCmdPulse = 0x2E,//红外状态通知
        InfraredTest = 0x2F,//红外进入收发产测
        UpgradeMultiMap = 0x30,//多地图传输
        UpgradeFileSize = 0x31,//文件下载包大小
        UpgradeFile = 0x32,//文件下载传输
        RFRelatedAgreements = 0x33,//RF学习相关
        OpenServerTime = 0x34,//扩展服务
        BleFunctionTest = 0x35,//蓝牙功能性测试
        AttachDpTypeService = 0x36,//获取DP附带信息服务
        FileTransferAsync = 0x37,//新功能设置/文件传输
        ReportRunState = 0x60,//语音模组状态码上报
        MicMuteSettings = 0x61,//MIC静音设置
        SpeakerVolume = 0x62,//speaker音量设置
        AudioTest = 0x63,//音频产测
        WakeUpTest = 0x64,//唤醒产测
        PCPMcuFuncTest = 0x65,//MCU功能设置
        CnIotService = 0x70,//国内物联网服务
    }

    /// <summary>
    /// Wi-Fi通用串口协议命令字（MCU端主动发出）
    /// </summary>
    public enum ProtocolTcent : byte
    {
        /// <summary>
        /// These codes repeat those in FrameFlagEnum (Reset and PanelReset are both 0x04). The byte
        /// alone does not say which enum applies; the direction of the frame does.
        /// </summary>
        Reset = 0x04,//重置Wi-Fi
        SwitchMode = 0x05,//重置Wi-Fi并选择配网模式
        SystemTimeRequest = 0x0C,//获取格林时间
        TestCmd = 0x0E,//Wi-Fi功能测试（扫描指定路由）
        QueryMemoryConfig = 0x0F,//获取模块内存
        SystemTimeStampQuery = 0x1C,//获取本地时间
        QueryRSSI = 0x24,//获取当前Wi-Fi信号强度
        WifiTest = 0x2C,//Wi-Fi功能测试（连接指定路由）
        ModuleInfoReport = 0x34,//扩展服务（设置模块信息）
        DisableBleLpm = 0x35,//蓝牙功能（开启蓝牙遥控）
        QueryCloudAttachStatus = 0x36,//获取DP附带信息服务
        FileUpgradeSliceSwitchRsp = 0x37,//文件传输
        DevWakeup = 0x65,//MCU功能设置（唤醒模块）
    }

    /// <summary>
    /// Wi-Fi通用串口协议命令字（MCU端扩展服务）
    /// </summary>
    public enum CmdWiFiEnum : byte
    {
        /// <summary>
        /// Each value also appears in FrameFlagEnum (0x30, 0x34, 0x36), so the same command byte
        /// can be read through either enum.
        /// </summary>
        MultiMapFileTrans = 0x30,//多地图传输
        CallMCUSynWiFiCmd = 0x34,//扩展服务
        WiFiMCUSynDpData = 0x36,//获取DP附带信息服务
    }

    /// <summary>
    /// 扩展服务（0x34）子命令
    /// </summary>
    public enum ServerCmdType : byte
    {
        OpenServicesRequest = 0x01,//打开模块时间服务通知
        LocalTimeSync = 0x02,//模块时间服务通知结果
        WeatherStack = 0x03,//主动请求天气服务数据
        InmodeOut = 0x04,//打开模块重置状态通知
        ModuleStatusManage = 0x05,//模块重置状态通知
        GetSessionID = 0x06,//获取地图会话ID
        SetGetWifiModuleData = 0x07,//获取模块信息
        SetLogAdjustParam = 0x08,//日志调节
        SetDefaultValueParam = 0x09,//设置模块信息
        /// <summary>
        /// Values are hex. TestMode is 0x10, which is 16 and not the number after 0x09, so
        /// sub-commands 0x0A to 0x0F have no member.
        /// </summary>
        TestMode = 0x10,//产测状态控制
        TestStatusReport = 0x11,//产测状态上报
        RemoteControl = 0x20,//远程控制指令下发
    }

    /// <summary>
    /// 新功能设置/文件传输（0x37）子命令
    /// </summary>
    public enum FileTransSubCmd : byte
    {
        /// <summary>
        /// Zero is a member, so default(FileTransSubCmd) and an unset field read as
        /// SetEnableTransfer.
        /// </summary>
        SetEnableTransfer = 0x00,//新功能设置通知
        FirmwareFunDownloadNotify = 0x01,//文件下载通知
        FirmwareFunDownloadInfoSyn = 0x02,//文件下载信息同步
        FirmwareFunDownloadTransfer = 0x03,//文件下载传输
        UpdateStatusNotify = 0x04,//文件传输中断/状态
        FirmwareFunExecResults = 0x05,//文件执行结果
        UploadNotify = 0x06,//文件上传通知
        UploadReply = 0x07,//文件上传传输
        ReportResult = 0x08,//文件传输结果反馈
    }

    /// <summary>
    /// HomeKit串口协议命令字（MCU端）
    /// </summary>
    public enum FrameCmd : byte
    {
        cHeartbeatInfoReq = 0x00,//心跳
        cQueryProductInfoReq = 0x01,//查询产品信息
        cModuleSenWorkMode = 0x02,//模块查询MCU工作模式
        /// <summary>
        /// This has the same value as cModuleSenWorkMode. A 0x02 byte cannot tell the two apart,
        /// and ToString on it may return either name.
        /// </summary>
        cModSenWorkMode = 0x02,//回复工作模式
        cModuleSendDevNetStatus = 0x03,//报告设备联网状态
        cModuleResetRsp = 0x04,//重置Wi-Fi
        cDownDpInfo = 0x06,//命令下发
        cUpDpInfo = 0x07,//状态上报
        cModuleQueryStatusReq = 0x08,//状态查询
        cModSendStartUpgrade = 0x0A,//启动升级
        cModSendMcuFileInfo = 0x0B,//升级包传输
        cModSendGreenTime = 0x0C,//获取格林时间
        cModSendWiFiFuncTest = 0x0E,//Wi-Fi功能测试
        cModSendGetMemory = 0x0F,//获取模块内存
        cModSendLocalTime = 0x1C,//获取本地时间
        cModSendCurrentWiFiRSSI = 0x24,//获取信号强度
        cModSendCloseHeartbeat = 0x25,//关闭心跳
        cModSendCurrentWiFiNetStatus = 0x2B,//获取当前网络状态
        cModSendWiFiConnectTest = 0x2C,//Wi-Fi功能测试（连接指定路由）
        cModSendGetModuleMac = 0x2D,//获取模块MAC
        cModSendGetModuleData = 0x34,//获取模块信息
        cModSendServiceConfigCmd = 0x36,//HomeKit服务配置
        cModSendNewFuncSetNotify = 0x37,//新功能设置
    }

    /// <summary>
    /// HomeKit服务配置（0x36）子命令
    /// </summary>
    public enum FrameCmdValue : byte
    {
        ServiceConfigQuery = 0x01,//查询服务ID和特征
        ServiceConfig = 0x02,//服务ID和特征配置
        HomeKitCmdDown = 0x03,//HomeKit命令下发
        HomeKitCmdUp = 0x04,//HomeKit状态上报
        FeaturesConfig = 0x05,//特征配置
        FeatureValueConfig = 0x06,//特征值配置
    }

    /// <summary>
    /// Wi-Fi门锁DP点编号。代码中有依据的：Dp4Unlock(4)、PhoneRemoteUnlockConfig(0x02)与EmergencyUnlock(0x27)（数据注释）、
    /// BleAutoRapidPwd(50，Dp50ReturnStatus)；其余按涂鸦门锁标准DP推断，须与门锁实际DP表核对
    /// </summary>
    public enum DoorLockDpId : byte
    {
        /// <summary>
        /// Numbers are hex. A DP id given in decimal must be converted, for example BleAutoRapidPwd
        /// 0x32 is 50 and DatabaseID 0x36 is 54.
        /// </summary>
        UnlockInfo = 0x01,//开锁方式录入
        PhoneRemoteUnlockConfig = 0x02,//手机远程开锁配置
        Dp4Unlock = 0x04,//动态密码开锁
        LockAlarm = 0x08,//告警
        UnlockFailAlarm = 0x09,//开锁失败告警
        PwdUnlockConfig = 0x0A,//密码开锁配置
        BatteryLevel = 0x0B,//电量
        PowerInfo = 0x0C,//电源信息
        VoiceSettings = 0x1C,//语音设置
        VoicePrompt = 0x1F,//提示音
        PowerOnOffConfig = 0x21,//上电配置
        EmergencyUnlock = 0x27,//应急开锁
        MusicVolume = 0x28,//门铃音量
        DoorV3Volume = 0x29,//门锁音量
        VolumeSettings = 0x2A,//音量设置
        BleWifiNet = 0x2B,//蓝牙配网
        BleAutoRapidPwd = 0x32,//蓝牙自动快速密码
        AddTempPassword = 0x33,//添加临时密码
        DeleteTempPassword = 0x34,//删除临时密码
        ModifyTempPassword = 0x35,//修改临时密码
        DatabaseID = 0x36,//同步开锁方式
    }

    /// <summary>
    /// Bh门锁中与标准DP编号不同的DP（按数据注释推断）
    /// </summary>
    public enum BhDoorLockDpId : byte
    {
        /// <summary>
        /// Member names match DoorLockDpId but the numbers differ, so map between the two by name
        /// and never by casting the byte. Casting DoorLockDpId.AddTempPassword gives 0x33, which
        /// has no member here, instead of 0x20.
        /// </summary>
        DatabaseID = 0x03,//同步开锁方式
        PowerInfo = 0x06,//电源信息
        AddTempPassword = 0x20,//添加临时密码
        DeleteTempPassword = 0x21,//删除临时密码
    }

    /// <summary>
    /// 临时密码有效类型（添加临时密码DP第16字节）
    /// </summary>
    public enum TempPasswordDeleteFlagType : byte
    {
        /// <summary>
        /// This is the zero value, so an unset field reads as EffectTime.
        /// </summary>
        EffectTime = 0x00,//时效
        Once = 0x01,//单次
        Cycle = 0x02,//周期
        Clean = 0x03,//清空
    }
}
