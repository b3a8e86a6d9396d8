using System;

namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// Subsection is 0 and the default; Combination is 1.
    /// </summary>
    public enum DataFormat
    {
        /// <summary>
        /// 分段发送
        /// </summary>
        Subsection,
        /// <summary>
        /// 组合项发送
        /// </summary>
        Combination
    }
}
