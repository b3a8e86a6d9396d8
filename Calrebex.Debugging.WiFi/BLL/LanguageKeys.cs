/*
 * Defines string constants used as keys into the language dictionary. Each value comes from
 * nameof, so it equals the member's simple name: Cmd_DownDpInfo holds "Cmd_DownDpInfo". Renaming a
 * member therefore silently changes the key it looks up.
 */
namespace Calrebex.Debugging.WiFi.BLL
{
    /// <summary>
    /// 语言字典键名（键名即成员名）
    /// </summary>
    public static class GCmdInfo
    {
        /// <summary>
        /// Because these are const, their values are copied into calling assemblies at compile
        /// time, so a changed key needs those assemblies rebuilt.
        /// </summary>
        public const string Cmd_DownDpInfo = nameof(Cmd_DownDpInfo);
        public const string Cmd_GetGreenTimeFail = nameof(Cmd_GetGreenTimeFail);
        public const string Cmd_GetLocalTimeFail = nameof(Cmd_GetLocalTimeFail);
        public const string Cmd_ModSendConfMode = nameof(Cmd_ModSendConfMode);
        public const string Cmd_ModSendGreenTime = nameof(Cmd_ModSendGreenTime);
        public const string Cmd_ModSendLocalTime = nameof(Cmd_ModSendLocalTime);
        public const string Cmd_ModSendMcuFileInfo = nameof(Cmd_ModSendMcuFileInfo);
        public const string Cmd_ModSendStartUpgrade = nameof(Cmd_ModSendStartUpgrade);
        public const string Cmd_ModuleQueryStatusReq = nameof(Cmd_ModuleQueryStatusReq);
        public const string Cmd_ModuleResetRsp = nameof(Cmd_ModuleResetRsp);
        public const string Cmd_ModuleSendDevNetStatus = nameof(Cmd_ModuleSendDevNetStatus);
        public const string Cmd_NoSupportNotInMCUandModule = nameof(Cmd_NoSupportNotInMCUandModule);
    }

    /// <summary>
    /// 语言字典键名（门锁）
    /// </summary>
    public static class EnumLanguage
    {
        /// <summary>
        /// The nested class keeps its name as written, and its members are reached as
        /// EnumLanguage.检测固件类型.Cmd_ModSendCaptureNodify and so on, yet nameof still gives only the
        /// last identifier, with no class prefix.
        /// </summary>
        public static class 检测固件类型
        {
            public const string Cmd_ModSendCaptureNodify = nameof(Cmd_ModSendCaptureNodify);
            public const string Cmd_ModSendEventInfo = nameof(Cmd_ModSendEventInfo);
            public const string Cmd_ModSendGetDpCache = nameof(Cmd_ModSendGetDpCache);
            public const string Cmd_ModSendOfflineDynamicPwd = nameof(Cmd_ModSendOfflineDynamicPwd);
            public const string Cmd_ModSendReportMcuSn = nameof(Cmd_ModSendReportMcuSn);
            public const string Cmd_ModSendTempPwdMultipleSchedule = nameof(Cmd_ModSendTempPwdMultipleSchedule);
            public const string Cmd_ModSendUploadImage = nameof(Cmd_ModSendUploadImage);
            /// <summary>
            /// The Dict_ keys sit in the same nested class as the Cmd_ keys, and their values
            /// likewise carry nothing beyond their own names.
            /// </summary>
            public const string Dict_ClearPassword = nameof(Dict_ClearPassword);
            public const string Dict_Fail = nameof(Dict_Fail);
            public const string Dict_Invalid = nameof(Dict_Invalid);
            public const string Dict_LimitedPassword = nameof(Dict_LimitedPassword);
            public const string Dict_No = nameof(Dict_No);
            public const string Dict_SinglePassword = nameof(Dict_SinglePassword);
            public const string Dict_Success = nameof(Dict_Success);
            public const string Dict_Unknown = nameof(Dict_Unknown);
            public const string Dict_Valid = nameof(Dict_Valid);
            public const string Dict_Yes = nameof(Dict_Yes);
        }
    }
}
