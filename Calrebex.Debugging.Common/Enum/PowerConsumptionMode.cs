/*
 * By declaration order, LowPower is 0 and NormalPower is 1.
 */
namespace Calrebex.Debugging.Common.Enum
{
    public enum PowerConsumptionMode
    {
        LowPower,
        NormalPower
    }
}
