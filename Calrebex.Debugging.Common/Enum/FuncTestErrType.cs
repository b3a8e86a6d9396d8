/*
 * Two error kinds numbered implicitly: NoSsid is 0, NoKey is 1.
 */
namespace Calrebex.Debugging.Common.Enum
{
    public enum FuncTestErrType
    {
        NoSsid,
        NoKey
    }
}
