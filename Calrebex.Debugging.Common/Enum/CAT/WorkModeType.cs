namespace Calrebex.Debugging.Common.Enum.CAT
{
    /// <summary>
    /// 模组工作模式类型
    /// </summary>
    public enum WorkModeType
    {
        /// <summary>
        /// 全功能模式
        /// </summary>
        FullFunctionMode=1,

        /// <summary>
        /// 飞行模式
        /// </summary>
        FlightMode=4,

        /// <summary>
        /// 最小功能模式
        /// </summary>
        SmallestMode=0
    }
}
