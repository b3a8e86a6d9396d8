/*
 * CloseLowPower is 0, OpenLowPower is 1, and Null is a third value at 2.
 */
namespace Calrebex.Debugging.Common.Enum
{
    public enum LowPowerEnableType
    {
        CloseLowPower,
        OpenLowPower,
        Null
    }
}
