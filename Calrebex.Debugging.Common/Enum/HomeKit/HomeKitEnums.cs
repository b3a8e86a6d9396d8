using System;

namespace Calrebex.Debugging.Common.Enum.HomeKit
{
    /// <remarks>
    /// 通道1 状态报备 | 和surface、云端连接状态
    /// </remarks>
    public enum CalrebexNetStatus
    {
        /// <summary>
        /// Values are fixed explicitly, so reordering members never changes their numbers.
        /// </summary>
        ConfigNetwork =0, //模组未联网 模组处于未激活状态
        ModuleNotConnectedRoute = 1,//模组连接路由失、信号弱等 wifi模组处于Homekit联网 sub-g模组处于联网模式
        NotConnectedCloud = 2,//模组连接路由器但离线 模组处在入网状态
        HKConnectedCloud = 3,//模组在线  模组已连接 Homekit和云端，
    }

}
