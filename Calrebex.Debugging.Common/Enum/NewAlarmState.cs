namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// CancelAlarm is 0, so an unset value reads as not alarming.
    /// </summary>
    public enum NewAlarmState
    {
        /// <summary>
        /// 取消报警
        /// </summary>
        CancelAlarm,
        /// <summary>
        /// 正在报警
        /// </summary>
        Alarming
    }
}
