namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// Success is 0 here, the reverse of ResultType where Fail is 0.
    /// </summary>
    public enum NewResultType
    {
        /// <summary>
        /// 操作成功
        /// </summary>
        Success,
        /// <summary>
        /// 操作失败
        /// </summary>
        Fail
    }
}
