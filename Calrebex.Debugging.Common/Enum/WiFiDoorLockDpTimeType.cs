/*
 * Three values: LocalTime is 0, GreenTime is 1, None is 2.
 */
namespace Calrebex.Debugging.Common.Enum
{
    public enum WiFiDoorLockDpTimeType
    {
        LocalTime,
        GreenTime,
        None
    }
}
