/*
 * The single member NoAuthority has value 1, and 0 has no name.
 */
namespace Calrebex.Debugging.Common.Enum
{
    public enum SendWeatherErrType
    {
        /// <summary>
        /// 无权限
        /// </summary>
        NoAuthority = 1
    }
}
