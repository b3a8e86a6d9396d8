/*
 * Monday is 0 and Sunday is 6, unlike System.DayOfWeek, where Sunday is 0.
 */
namespace Calrebex.Debugging.Common.Enum
{
    public enum WeekType
    {
        Monday,
        Tuesday,
        Wednesday,
        Thursday,
        Friday,
        Saturday,
        Sunday
    }
}
