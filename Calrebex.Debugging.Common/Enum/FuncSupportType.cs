/*
 * Three values: NotSupport is 0, Support is 1, None is 2.
 */
namespace Calrebex.Debugging.Common.Enum
{
    public enum FuncSupportType
    {
        NotSupport,
        Support,
        None
    }
}
