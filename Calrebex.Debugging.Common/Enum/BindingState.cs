/*
 * Two values by declaration order: Unbound is 0, Bound is 1.
 */
namespace Calrebex.Debugging.Common.Enum
{
    public enum BindingState
    {
        Unbound,
        Bound
    }
}
