namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// InAlarm is 0, so an unset value reads as in alarm, not NoAlarm.
    /// </summary>
    public enum AlarmState
    {
        /// <summary>
        /// 正在报警
        /// </summary>
        InAlarm,
        /// <summary>
        /// 无报警
        /// </summary>
        NoAlarm
    }
}
