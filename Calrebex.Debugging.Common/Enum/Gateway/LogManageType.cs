namespace Calrebex.Debugging.Common.Enum.Gateway
{
    /// <summary>
    /// 设备日志管理
    /// </summary>
    public enum LogManageType
    {
        /// <summary>
        /// 关闭调试日志
        /// </summary>
        CloseDebugLog,

        /// <summary>
        /// 开启调试日志
        /// </summary>
        OpenDebugLog
    }
}
