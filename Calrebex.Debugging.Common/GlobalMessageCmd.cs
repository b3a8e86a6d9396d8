/*
 * Token strings for the MvvmLight Messenger. Each value equals its constant's name, and a sender
 * and a receiver only meet when they pass the same token.
 */
namespace Calrebex.Debugging.Common
{
    /// <summary>
    /// 消息命令（Messenger的token）；以EndPart结尾的是后缀，接在控件名称之后
    /// </summary>
    public static class GlobalMessageCmd
    {
        public const string LanguageChangeCmd = "LanguageChangeCmd";
        public const string DebuggingAssistantChangeCmd = "DebuggingAssistantChangeCmd";
        /// <summary>
        /// CatMCUBLL sends exception messages on this token for display.
        /// </summary>
        public const string SendCommonMessageShow = "SendCommonMessageShow";
        public const string OpenSetWindowCmd = "OpenSetWindowCmd";
        public const string OpenAboutWinCmd = "OpenAboutWinCmd";
        public const string UpgradeSoftwareCmd = "UpgradeSoftwareCmd";
        public const string NotifySetInfoChgCmd = "NotifySetInfoChgCmd";
        public const string NotifySetWinCloseCmd = "NotifySetWinCloseCmd";
        public const string NotifyTestReplyTypeCmd = "NotifyTestReplyTypeCmd";
        public const string MCUMainShowMsgCmd = "MCUMainShowMsgCmd";
        public const string ModuleMainShowMsgCmd = "ModuleMainShowMsgCmd";
        public const string ShowCorrectDataCmd = "ShowCorrectDataCmd";
        /// <summary>
        /// CommunicationServer sends a list holding the lost port's name on this token when a read
        /// fails.
        /// </summary>
        public const string SerialPortChangeCmd = "SerialPortChangeCmd";
        public const string SendEndTestCmd = "SendEndTestCmd";
        public const string SendWithDPFunctionChgCmd = "SendWithDPFunctionChgCmd";
        /// <summary>
        /// From here on the constants are suffixes: the full token is a control name followed by
        /// one of these.
        /// </summary>
        public const string DpMsgEndPart = "DpMsgEndPart";
        public const string DpMsgEndPartEx = "DpMsgEndPartEx";
        public const string DpMsgDevEndPart = "DpMsgDevEndPart";
        public const string DpDelMsgEndPart = "DpDelMsgEndPart";
        public const string GetDpCacheEndPart = "GetDpCacheEndPart";
        public const string SendDpCacheEndPart = "SendDpCacheEndPart";
        public const string SendDpExceptionEndPart = "SendDpExceptionEndPart";
        public const string StopDpExceptionEndPart = "StopDpExceptionEndPart";
        public const string SendDpExceptionToHexSendEndPart = "SendDpExceptionToHexSendEndPart";
    }
}
