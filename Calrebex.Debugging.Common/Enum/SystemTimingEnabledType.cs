using System;

namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// 设备状态--系统计时(达到上限后是否重新计时)
    /// </summary>
    public enum SystemTimingEnabledType
    {
        /// <summary>
        /// 关闭系统计时
        /// </summary>
        CloseSystemTiming,

        /// <summary>
        /// 打开系统时间
        /// </summary>
        OpenSystemTiming
    }
}
