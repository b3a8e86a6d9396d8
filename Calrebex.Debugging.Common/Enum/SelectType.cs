namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// All is 0 and the default; Appoint is 1.
    /// </summary>
    public enum SelectType
    {
        /// <summary>
        /// 播报所有
        /// </summary>
        All,
        /// <summary>
        /// 播报指定
        /// </summary>
        Appoint
    }
}
