using System;

namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// Default is 0; TimeOut is 1 and PreventAccidentalTouch 2.
    /// </summary>
    public enum NetConnectType
    {
        /// <summary>
        /// 默认无检测
        /// </summary>
        Default,
        /// <summary>
        /// 超时检测
        /// </summary>
        TimeOut,
        /// <summary>
        /// 防误触检测
        /// </summary>
        PreventAccidentalTouch
    }
}
