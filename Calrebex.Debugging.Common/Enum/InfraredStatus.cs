namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// Sending and end of sending are 0 and 1; learning start and end are 2 and 3.
    /// </summary>
    public enum InfraredStatus
    {
        /// <summary>
        /// 正在发射红外
        /// </summary>
        InfraredSending,
        /// <summary>
        /// 红外发射结束
        /// </summary>
        InfraredEnd,
        /// <summary>
        /// 开始学习（上报）
        /// </summary>
        InfraredStartLearn,
        /// <summary>
        /// 学习结束（上报）
        /// </summary>
        InfraredEndLearn
    }
}
