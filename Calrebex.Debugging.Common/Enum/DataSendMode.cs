using System;

namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// 数据发送方式 0--单次 1--定时
    /// </summary>
    public enum DataSendMode
    {
        /// <summary>
        /// 单次
        /// </summary>
        Single,
        /// <summary>
        /// 定时 
        /// </summary>
        Timing
    }
}
