/*
 * By declaration order, Accumulation is 0 and ClearID is 1.
 */
namespace Calrebex.Debugging.Common.Enum
{
    public enum ProcessingMode
    {
        Accumulation,
        ClearID
    }
}
