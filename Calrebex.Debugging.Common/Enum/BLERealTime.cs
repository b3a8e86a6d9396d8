namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// commonTime is 0 and unixTime is 1, by declaration order.
    /// </summary>
    public enum BLERealTime
    {
        /// <summary>
        /// 无时区年月日时分秒格式
        /// </summary>
        commonTime,
        /// <summary>
        /// 时间戳格式
        /// </summary>
        unixTime
    }
}
