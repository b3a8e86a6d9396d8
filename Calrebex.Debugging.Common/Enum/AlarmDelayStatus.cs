namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// DelayNotCreated is the default; the stages run 0 to 2 in order.
    /// </summary>
    public enum AlarmDelayStatus
    {
        /// <summary>
        /// 延时未创建
        /// </summary>
        DelayNotCreated,
        /// <summary>
        /// 延时进行中
        /// </summary>
        DelayInProgress,
        /// <summary>
        /// 延时结束
        /// </summary>
        DelayEnd
    }
}
