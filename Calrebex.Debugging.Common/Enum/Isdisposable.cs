namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// Disposable is 0 and Nodisposable is 1, by declaration order.
    /// </summary>
    public enum Isdisposable
    {
        /// <summary>
        /// 关闭
        /// </summary>
        Disposable,
        /// <summary>
        /// 打开
        /// </summary>
        Nodisposable
    }
}
