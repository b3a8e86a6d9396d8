/*
 * Closed is explicitly 0, and StartUp follows as 1.
 */
namespace Calrebex.Debugging.Common.Enum.CAT
{
    public enum ControlCommandType
    {
        Closed = 0,
        StartUp
    }
}
