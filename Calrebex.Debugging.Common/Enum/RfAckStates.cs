/*
 * By declaration order, Success is 0 and Fail is 1.
 */
namespace Calrebex.Debugging.Common.Enum
{
    public enum RfAckStates
    {
        Success,
        Fail
    }
}
