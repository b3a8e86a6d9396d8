namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// CloseLowPower is 0 and OpenLowPower is 1, matching LowPowerEnableType.
    /// </summary>
    public enum LowPowerEnabledType
    {
        /// <summary>
        /// 关闭低功耗
        /// </summary>
        CloseLowPower,
        /// <summary>
        /// 开启低功耗
        /// </summary>
        OpenLowPower
    }
}
