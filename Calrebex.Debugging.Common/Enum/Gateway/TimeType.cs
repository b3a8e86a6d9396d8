namespace Calrebex.Debugging.Common.Enum.Gateway
{
    /// <summary>
    /// 夏令时打开/关闭
    /// </summary>
    public enum TimeType
    {
        /// <summary>
        /// 无时间(默认方式)
        /// </summary>
        None,

        /// <summary>
        /// 夏令时时间
        /// </summary>
        DaylightSavingTime
    }
}
