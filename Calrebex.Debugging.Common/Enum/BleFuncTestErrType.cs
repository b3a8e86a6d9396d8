/*
 * Two error kinds numbered implicitly: NoFindBleBeacon is 0, NoKey is 1.
 */
namespace Calrebex.Debugging.Common.Enum
{
    public enum BleFuncTestErrType
    {
        NoFindBleBeacon,
        NoKey
    }
}
