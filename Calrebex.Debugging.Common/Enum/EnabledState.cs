/*
 * Enable is 0 and DisEnable is 1, the reverse of bool-to-int conversion.
 */
using System;

namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// 开启或禁用开关
    /// </summary>
    public enum EnabledState
    {
        Enable,
        DisEnable
    }
}
