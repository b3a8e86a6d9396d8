/*
 * The explicit values make Yes 0 and No 1, opposite to bool-to-int conversion.
 */
using System;

namespace Calrebex.Debugging.Common.Enum.HomeKit
{
    /// <summary>
    /// 是或者否
    /// </summary>
    public enum IsOrNot
    {
        Yes=0,

        No=1
    }
}
