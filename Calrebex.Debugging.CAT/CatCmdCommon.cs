/*
 * Byte constants for the CAT.1 serial protocol. They hold the main command words, which
 * CatMCUBLL.DataAnalysis compares with a frame's first CMD byte and MCUCommCmd reuses as enum
 * values. They also hold two sets of subcommand codes for commands 0x71 and 0x72. Being const, the
 * values are compiled into every assembly that uses them, so a change needs those assemblies
 * rebuilt as well.
 */
namespace Calrebex.Debugging.CAT
{
    /// <summary>
    /// CAT.1串口协议命令字（模组与MCU两侧共用）
    /// </summary>
    public static class CatCmdCommon
    {
        #region 命令字

        /// <summary>
        /// 心跳检测
        /// </summary>
        public const byte HeartbeatInfoReq = 0x00;

        /// <summary>
        /// 查询产品信息
        /// </summary>
        public const byte QueryStatusReq = 0x01;

        /// <summary>
        /// 查询MCU设定的模块工作模式
        /// </summary>
        public const byte CatWorkModeReq = 0x02;

        /// <summary>
        /// 报告设备联网状态
        /// </summary>
        public const byte DevNetStatusReq = 0x03;

        /// <summary>
        /// 重置模组
        /// </summary>
        public const byte ModuleResetReq = 0x04;

        /// <summary>
        /// 设置Cat.1工作模式
        /// </summary>
        public const byte SetModeReq = 0x05;

        /// <summary>
        /// 状态上报（异步）
        /// </summary>
        public const byte McuReportRealTimeReq = 0x07;

        /// <summary>
        /// 升级启动
        /// </summary>
        public const byte StartUpgradeReq = 0x0A;

        /// <summary>
        /// 升级包传输
        /// </summary>
        public const byte TransOtaFileReq = 0x0B;

        /// <summary>
        /// 获取格林时间
        /// </summary>
        public const byte GreenTimeReq = 0x0C;

        /// <summary>
        /// 模组功能检测
        /// </summary>
        public const byte CheckModuleFunReq = 0x0E;

        /// <summary>
        /// 获取模组内存
        /// </summary>
        public const byte MemoryReq = 0x0F;

        /// <summary>
        /// 获取本地时间
        /// </summary>
        public const byte LocalTimeReq = 0x1C;

        /// <summary>
        /// 打开天气服务
        /// </summary>
        public const byte OpenWeatherReq = 0x20;

        /// <summary>
        /// 天气数据下发
        /// </summary>
        public const byte SendWeatherReq = 0x21;

        /// <summary>
        /// 状态上报（同步）
        /// </summary>
        public const byte SyncReportStatusReq = 0x22;

        /// <summary>
        /// 获取信号强度
        /// </summary>
        public const byte RssiReq = 0x24;

        /// <summary>
        /// 关闭心跳
        /// </summary>
        public const byte StopHeartbeatReq = 0x25;

        /// <summary>
        /// 获取当前网络状态
        /// </summary>
        public const byte CurrentNetStatusReq = 0x2B;

        /// <summary>
        /// 获取模组MAC
        /// </summary>
        public const byte ModuleMacReq = 0x2D;

        /// <summary>
        /// 查询类子命令
        /// </summary>
        public const byte SubCmd = 0x71;

        /// <summary>
        /// 设置类子命令
        /// </summary>
        public const byte SpecialSubCmd = 0x72;

        #endregion

        #region 子命令（SubCmd）

        /// <summary>
        /// Codes for SubCmd (0x71) occupy three ranges, 0x01-0x04, 0x10-0x12 and 0x20-0x28; the
        /// first four are also the values of MCUCommCmd.CAT_GETININFO_SUBTYPE.
        /// </summary>
        public const byte McuSendCatWorkModeReq = 0x01;
        public const byte McuSendIMSIReq = 0x02;
        /// <summary>
        /// MCUCommCmd exposes this value under the name GPRS_ICCID.
        /// </summary>
        public const byte McuSendIMCIReq = 0x03;
        public const byte McuSendGetIMEIReq = 0x04;
        /// <summary>
        /// The second range is three consecutive codes, 0x10 to 0x12; 0x05 to 0x0F are unassigned
        /// in this set.
        /// </summary>
        public const byte McuSendGNSSInfoReq = 0x10;
        public const byte McuSendGNSSSignalReq = 0x11;
        public const byte McuSendGNSSSpeedReq = 0x12;
        /// <summary>
        /// The third range runs without gaps from here up to 0x28.
        /// </summary>
        public const byte McuSendWiFiInfoReq = 0x20;
        public const byte McuSendLBSPositionReq = 0x21;
        public const byte McuSendMainsStateReq = 0x22;
        public const byte McuSendCallRelaReq = 0x23;
        public const byte McuSendMessageReq = 0x24;
        public const byte McuSendPowerQueryReq = 0x25;
        public const byte McuSendChargeStateQueryReq = 0x26;
        /// <summary>
        /// With 0x28 last, 0x29 is the next free code in this range.
        /// </summary>
        public const byte McuSendSDKAudioPlayReq = 0x27;
        public const byte McuSendAudioStateQueryReq = 0x28;

        #endregion

        #region 子命令（SpecialSubCmd）

        /// <summary>
        /// Codes for SpecialSubCmd (0x72) start at 0x81, above every SubCmd code, so the two sets
        /// never share a value; 0x84 is not defined here.
        /// </summary>
        public const byte McuSendGNSSPositionReq = 0x81;
        public const byte McuSendWiFiPositionReq = 0x82;
        public const byte McuSendResetGNSSReq = 0x83;
        public const byte McuSendMainPowerReq = 0x85;
        public const byte McuSendGnssSwitchReq = 0x86;
        public const byte McuSendVolumeSetReq = 0x87;

        #endregion
    }
}
