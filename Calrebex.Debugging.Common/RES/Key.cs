/*
 * Lists the key strings used to look up text in the language dictionary. Each value comes from
 * nameof, so it equals the constant's own name; for example, Dict_Success holds the string
 * "Dict_Success". Renaming a constant changes its key, which must then match the dictionary entry.
 */
namespace Calrebex.Debugging.Common.RES
{
    /// <summary>
    /// 语言字典的键名
    /// </summary>
    public static class Key
    {
        public const string Cmd_ModSendOta = nameof(Cmd_ModSendOta);
        public const string Cmd_ModSendOtaContentReq = nameof(Cmd_ModSendOtaContentReq);
        public const string Cmd_ModSendOtaResultReport = nameof(Cmd_ModSendOtaResultReport);
        public const string Cmd_ModSendRecordReport = nameof(Cmd_ModSendRecordReport);
        public const string Cmd_ModSendTimeSync = nameof(Cmd_ModSendTimeSync);
        /// <summary>
        /// Nothing here checks that a dictionary entry exists for a key; the Cmd_ and Dict_
        /// prefixes are simply part of the key text.
        /// </summary>
        public const string Dict_Success = nameof(Dict_Success);
        public const string Dict_Fail = nameof(Dict_Fail);
        public const string Dict_Unknown = nameof(Dict_Unknown);
        public const string Dict_GatewayNotConnected = nameof(Dict_GatewayNotConnected);
        public const string Dict_GatewayConnected = nameof(Dict_GatewayConnected);
        public const string Dict_ServerEntered = nameof(Dict_ServerEntered);
        public const string Dict_GatewayAndServerConnected = nameof(Dict_GatewayAndServerConnected);
        public const string Dict_ServerNotConnected = nameof(Dict_ServerNotConnected);
        public const string Dict_GatewayConnectedNoServer = nameof(Dict_GatewayConnectedNoServer);
        public const string Dict_TransReportSucceeded = nameof(Dict_TransReportSucceeded);
        public const string Dict_TransReportFailed = nameof(Dict_TransReportFailed);
        public const string Dict_TransReportTimeOut = nameof(Dict_TransReportTimeOut);
        public const string Dict_TransReportBusy = nameof(Dict_TransReportBusy);
    }
}
