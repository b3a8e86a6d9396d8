namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// NoTime is 0 and the default; Timestamp is last at 3.
    /// </summary>
    public enum GatewayDpTimeType
    {
        NoTime,
        LocalTime,
        /// <summary>
        /// 夏令时时间
        /// </summary>
        GreenTime,
        /// <summary>
        /// 时间戳
        /// </summary>
        Timestamp
    }
}
