/*
 * By declaration order, NoWithLocalTime is 0 and WithLocalTime is 1.
 */
using System;

namespace Calrebex.Debugging.Common.Enum
{
    public enum WiFiLowPowerDpTimeType
    {
        NoWithLocalTime,
        WithLocalTime
    }
}
