namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// NotOnline is 0; NetworkAccess is 1 and NetworkException 2.
    /// </summary>
    public enum ModuleNetStatus
    {
        /// <summary>
        /// 未连接网络
        /// </summary>
        NotOnline,
        /// <summary>
        /// 网络接入
        /// </summary>
        NetworkAccess,
        /// <summary>
        /// 网络异常
        /// </summary>
        NetworkException
    }
}
