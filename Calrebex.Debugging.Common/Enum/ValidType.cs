namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// Valid is 0, so an unset value reads as valid.
    /// </summary>
    public enum ValidType
    {
        /// <summary>
        /// 有效
        /// </summary>
        Valid,
        /// <summary>
        /// 无效
        /// </summary>
        Invalid
    }
}
