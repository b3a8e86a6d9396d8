namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// Fail is 0 here, while NewResultType puts Success at 0.
    /// </summary>
    public enum ResultType
    {
        /// <summary>
        /// 操作失败
        /// </summary>
        Fail,
        /// <summary>
        /// 操作成功
        /// </summary>
        Success
    }
}
