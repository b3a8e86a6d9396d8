/*
 * Three values numbered 0 to 2: CustomTime, UnixTime, then CustomTimeProposal.
 */
namespace Calrebex.Debugging.Common.Enum
{
    public enum RealTimeType
    {
        CustomTime,
        UnixTime,
        CustomTimeProposal
    }
}
