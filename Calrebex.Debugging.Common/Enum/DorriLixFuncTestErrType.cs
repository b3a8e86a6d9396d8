/*
 * Two error kinds numbered implicitly: RSSIIsNotScanned is 0, NoKey is 1.
 */
namespace Calrebex.Debugging.Common.Enum
{
    public enum DorriLixFuncTestErrType
    {
        RSSIIsNotScanned,
        NoKey
    }
}
