/*
 * Two values, Customize at 0 and Null at 1; the trailing comma adds no member.
 */
namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// 存在类型
    /// </summary>
    public enum ExistType
    {
        Customize,
        Null,

    }
}
