namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// 网关类型
    /// </summary>
    public enum GatewayType
    {
        /// <summary>
        /// 普通网关
        /// </summary>
        GeneralGateway,
        /// <summary>
        /// 安防网关
        /// </summary>
        SecurityGateway,
        /// <summary>
        /// None is 2 and last, so GeneralGateway, not None, is the default.
        /// </summary>
        None
    }
}
