using System;

namespace Calrebex.Debugging.Common.Enum.HomeKit
{
    /// <summary>
    /// HomeKit网络状态枚举
    /// </summary>
    public enum CurrNetStatus
    {
        /// <summary>
        /// 已绑定
        /// </summary>
        Bind=0,
        /// <summary>
        /// 未连接
        /// </summary>
        NotConnect,
        /// <summary>
        /// 已连接
        /// </summary>
        Connect,
        /// <summary>
        /// 配网中
        /// </summary>
        ConfigNetwork,
        /// <summary>
        /// 模组未连接路由器
        /// </summary>
        ModuleNotConnectedRoute,
        /// <summary>
        /// 模组网络正常,但未连接至云平台
        /// </summary>
        NotConnectedCloud,
        /// <summary>
        /// 模组网络正常，已连接至云平台(HomeKit配网)
        /// </summary>
        HKConnectedCloud,
        /// <summary>
        /// 配件数据上报
        /// </summary>
        AccessoriesTips,
        /// <summary>
        /// None is 8, after AccessoriesTips at 7. Only Bind is pinned, at 0; the rest count up by
        /// position, so inserting a state renumbers those after it.
        /// </summary>
        None
    }
}
