namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// 老化轮询模式
    /// </summary>
    public enum AgingCycleMode
    {
        /// <summary>
        /// 不循环
        /// </summary>
        NoLoop,
        /// <summary>
        /// 天周期
        /// </summary>
        DayCycle,
        /// <summary>
        /// 周周期
        /// </summary>
        WeeklyCycle,
        /// <summary>
        /// 月周期
        /// </summary>
        MonthlyCycle
    }
}
