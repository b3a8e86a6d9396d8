using System;

namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// NormalDp is 0 and the default; RecordDp is 1.
    /// </summary>
    public enum DpDataType
    {
        //普通Dp值
        NormalDp,
        /// <summary>
        /// 记录型Dp值
        /// </summary>
        RecordDp
    }
}
