/*
 * Three states numbered 0 to 2, with None last at 2.
 */
using System;

namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// 数据状态
    /// </summary>
    public enum DataState
    {
        Send,
        Receive,
        None
    }
}
