namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// MIC时长类型
    /// </summary>
    public enum DurationType
    {
        /// <summary>
        /// 一直开启
        /// </summary>
        Always,
        /// <summary>
        /// 指定时长
        /// </summary>
        Specified
    }
}
