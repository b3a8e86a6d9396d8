/*
 * Three kinds numbered 0 to 2: Single, Multi, then Schedule.
 */
namespace Calrebex.Debugging.Common.Enum
{
    public enum TempPwdGroupType
    {
        Single,
        Multi,
        Schedule
    }
}
