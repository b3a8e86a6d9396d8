namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// ZigBee门锁：模组下发数据（命令字0x04）的首字节DP号，以及MCU转发上报所用的命令字
    /// </summary>
    public enum CMDZigbeeType
    {
        /// <summary>
        /// MCU状态上报命令字（转发下发的DP）
        /// </summary>
        ConcentratorReport = 0x05,

        /// <summary>
        /// 远程密码开门请求（模组远程密码开锁所发DP）
        /// </summary>
        RemoteOpenDoorRequest = 0x15,

        /// <summary>
        /// 创建临时密码
        /// </summary>
        CreateTemporaryPasswordRequest = 0x18,

        /// <summary>
        /// 删除临时密码
        /// </summary>
        DelTemporaryPasswordRequest = 0x19,

        /// <summary>
        /// 修改临时密码
        /// </summary>
        ModifyTemporaryPasswordRequest = 0x1A,

        /// <summary>
        /// 冻结临时密码
        /// </summary>
        FreezeTemporaryPasswordRequest = 0x1B,

        /// <summary>
        /// 解冻临时密码
        /// </summary>
        UnFreezeTemporaryPasswordRequest = 0x1C,

        /// <summary>
        /// 清空临时密码（新增，接在解冻之后）
        /// </summary>
        ClearTemporaryPasswordRequest = 0x1D,

        /// <summary>
        /// 匿名授权解锁请求（模组免密码远程开门所发DP）
        /// </summary>
        AnonymousRemoteOpenDoorRequest = 0x28,

        /// <summary>
        /// 密码授权解锁请求
        /// </summary>
        PasswordRemoteOpenDoorRequest = 0x30,

        /// <summary>
        /// 密码授权解锁请求V2（应答后另报锁状态）
        /// </summary>
        PasswordRemoteOpenDoorRequestV2 = 0x31,

        /// <summary>
        /// 以下各项与未列出的DP一样原样转发上报，协议未给出取值
        /// </summary>
        ZigBeeClearAppKeyRespond = 0xF0,
        /// <summary>
        /// These members count on from 0xF0, ending at ZigBeeDPReportResponse_ZONE2 = 0xF7 and
        /// ReportDataFromModuleZone2 = 0xF8. Inserting or reordering any of them shifts every later
        /// value. Only seven more members fit before the values pass one byte at 0xFF.
        /// </summary>
        ZigBeeDPReportRequest,
        ZigBeeDPReportResponse,
        ReportDataFromModule,
        ReportDpData,
        ReportSOSAlarm,
        ReportCriticalElectricity,
        ZigBeeDPReportResponse_ZONE2,
        ReportDataFromModuleZone2
    }
}
