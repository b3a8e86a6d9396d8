/*
 * Two values numbered implicitly: GetWayTime is 0, MCUReportTime is 1.
 */
namespace Calrebex.Debugging.Common.Enum
{
    public enum DpTimeType
    {
        GetWayTime,
        MCUReportTime
    }
}
