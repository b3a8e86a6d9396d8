/*
 * Enums built on the CatCmdCommon bytes: each member is assigned from a constant, so casting a
 * CmdType or subtype to byte gives exactly that protocol value.
 */
namespace Calrebex.Debugging.CAT
{
    /// <summary>
    /// MCU侧发送的CAT.1命令字
    /// </summary>
    public static class MCUCommCmd
    {
        public enum CmdType
        {
            CAT_MCU_RESET = CatCmdCommon.ModuleResetReq,
            CAT_SET_MODE = CatCmdCommon.SetModeReq,
            CAT_GET_SYSLTM = CatCmdCommon.GreenTimeReq,
            CAT_QUERY_MEMORY = CatCmdCommon.MemoryReq,
            CAT_GET_LCLTM = CatCmdCommon.LocalTimeReq,
            /// <summary>
            /// CAT_REPORT takes OpenWeatherReq (0x20), not either status-report constant (0x07 or
            /// 0x22).
            /// </summary>
            CAT_REPORT = CatCmdCommon.OpenWeatherReq,
            CAT_GET_RSSI = CatCmdCommon.RssiReq,
            CAT_STOP_HB = CatCmdCommon.StopHeartbeatReq,
            CAT_GET_NETSTATUS = CatCmdCommon.CurrentNetStatusReq,
            /// <summary>
            /// The subtypes for this 0x71 command are the members of CAT_GETININFO_SUBTYPE below.
            /// </summary>
            CAT_GETMODULAR_INFO = CatCmdCommon.SubCmd
        }

        /// <summary>
        /// 获取模组信息（CAT_GETMODULAR_INFO）的子类型
        /// </summary>
        public enum CAT_GETININFO_SUBTYPE
        {
            CAT_GET_QUERY_MODE = CatCmdCommon.McuSendCatWorkModeReq,
            GPRS_IMSI = CatCmdCommon.McuSendIMSIReq,
            GPRS_ICCID = CatCmdCommon.McuSendIMCIReq,
            GPRS_IMEI = CatCmdCommon.McuSendGetIMEIReq
        }
    }
}
