namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// LimitedPassword is 0, SinglePassword 1 and ClearPassword 2, by position.
    /// </summary>
    public enum DynamicPasswordType
    {
        /// <summary>
        /// 限次密码
        /// </summary>
        LimitedPassword,
        /// <summary>
        /// 一次性密码
        /// </summary>
        SinglePassword,
        /// <summary>
        /// 擦除密码
        /// </summary>
        ClearPassword
    }
}
