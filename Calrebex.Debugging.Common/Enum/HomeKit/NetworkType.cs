/*
 * Explicit values: Calrebex is 0 and HomeKit is 1.
 */
using System;

namespace Calrebex.Debugging.Common.Enum.HomeKit
{
    public enum NetworkType
    {
        Calrebex=0,

        HomeKit=1
    }
}
