using System;

namespace Calrebex.Debugging.Common.Enum.HomeKit
{
    /// <summary>
    /// Bind, NotConnect and Connect share CurrNetStatus values, but AccessoriesTips is 3 here and 7
    /// there.
    /// </summary>
    public enum HomeKitNetStatus
    {
        /// <summary>
        /// 已绑定
        /// </summary>
        Bind,

        /// <summary>
        /// 未连接
        /// </summary>
        NotConnect,

        /// <summary>
        /// 已连接
        /// </summary>
        Connect,

        /// <summary>
        /// 配件数据上报
        /// </summary>
        AccessoriesTips
    }
}
