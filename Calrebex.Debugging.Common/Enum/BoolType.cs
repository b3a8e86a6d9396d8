/*
 * Yes is 0 and No is 1, the reverse of bool-to-int conversion.
 */
namespace Calrebex.Debugging.Common.Enum
{
    public enum BoolType
    {
        Yes,
        No

    }
}
