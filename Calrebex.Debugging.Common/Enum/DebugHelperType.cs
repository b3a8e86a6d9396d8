/*
 * Eight helper kinds numbered 0 to 7 by declaration order, with None first at 0.
 */
using System;

namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// 调试助手类型
    /// </summary>
    public enum DebugHelperType
    {
        None,
        WiFi,
        Ble,
        ZigBee,
        Gateway,
        NB,
        DorriLix,
        Cat
    }
}
