/*
 * Three values: StandardPowerConsumption is 0, LowPowerConsumption is 1, None is 2.
 */
namespace Calrebex.Debugging.Common.Enum
{
    public enum PowerConsumptionType
    {
        StandardPowerConsumption,
        LowPowerConsumption,
        None
    }
}
