namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// Normal is 0 here, the reverse of AlarmState where alarming comes first.
    /// </summary>
    public enum AlarmStatus
    {
        /// <summary>
        /// 正常
        /// </summary>
        Normal,
        /// <summary>
        /// 报警
        /// </summary>
        Alarming
    }
}
