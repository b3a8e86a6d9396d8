namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// 上报方式 0--主动 1--被动
    /// </summary>
    public enum ReportMode
    {
        /// <summary>
        /// 主动
        /// </summary>
        Active,
        /// <summary>
        /// 被动 
        /// </summary>
        Passive
    }
}
