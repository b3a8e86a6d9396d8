namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// Check is 0 and the default; Open is 1.
    /// </summary>
    public enum DynamicPwdControlOperationType
    {
        /// <summary>
        /// 口令校验
        /// </summary>
        Check,
        /// <summary>
        /// 开锁
        /// </summary>
        Open
    }
}
