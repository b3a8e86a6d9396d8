namespace Calrebex.Debugging.Common.Enum.CAT
{
    /// <summary>
    /// 上网状态
    /// </summary>
    public enum NetStatusType
    {
        /// <summary>
        /// SIM卡未连接
        /// </summary>
        SIMNotConnect,

        /// <summary>
        /// 搜索网络
        /// </summary>
        SearchNet,

        /// <summary>
        /// 注册不成功
        /// </summary>
        RegisterNotCon,

        /// <summary>
        /// 连入网络并获取IP地址
        /// </summary>
        ConnNetGetIP,

        /// <summary>
        /// 已连入云端
        /// </summary>
        ConnectCloud,

        /// <summary>
        /// SIM卡网络拒绝
        /// </summary>
        SimRefuseRegister,
        /// <summary>
        /// None is last at 6, after SimRefuseRegister. Inserting a state above it changes None's
        /// value and that of every later state.
        /// </summary>
        None
    }
}
