using Calrebex.Debugging.Common.Help;

namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// States take 0 to 6 in declaration order and None is 7. Inserting a state shifts every later
    /// value, including None.
    /// </summary>
    public enum DevNetStatus
    {
        /// <summary>
        /// 网络状态（发送EZ）
        /// </summary>
        EZ,
        /// <summary>
        /// 网络状态（发送AP）
        /// </summary>
        AP,
        /// <summary>
        /// 配网成功过没有连上路由
        /// </summary>
        NotConnectedRoute,
        /// <summary>
        /// 配网成功连上路由
        /// </summary>
        ConnectedRoute,
        /// <summary>
        /// 连接云端
        /// </summary>
        ConnectedCloud,
        /// <summary>
        /// 低功耗模式
        /// </summary>
        LowPowerMode,
        /// <summary>
        /// 配网模式下同时开启Smartconfig和AP模式
        /// </summary>
        SmartconfigAndAPMode,
        None
    }
}
