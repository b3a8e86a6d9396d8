namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// 查询RSSI失败返回的type
    /// </summary>
    public enum QueryRssiFailType
    {
        /// <summary>
        /// 设备没有连上路由
        /// </summary>
        DevNoConnectedRoute,
    }
}
