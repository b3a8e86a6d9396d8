namespace Calrebex.Debugging.Common.Enum.CAT
{
    /// <summary>
    /// Closed is pinned to 0 and Opened follows as 1.
    /// </summary>
    public enum GNSSSwitchType
    {
        /// <summary>
        /// 关闭
        /// </summary>
        Closed = 0,

        /// <summary>
        /// 开启
        /// </summary>
        Opened
    }
}
