namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// ScanSpecifiedRoutes is 0 and ConnectSpecifiedRoutes is 1.
    /// </summary>
    public enum FuncTestType
    {
        /// <summary>
        /// 扫描指定路由器
        /// </summary>
        ScanSpecifiedRoutes,
        /// <summary>
        /// 连接指定路由
        /// </summary>
        ConnectSpecifiedRoutes

    }
}
