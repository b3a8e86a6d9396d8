namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// LowPowerStatus is 0, so a default value reads as low power.
    /// </summary>
    public enum ElectricityDetectionResult
    {
        /// <summary>
        /// 低电量状态
        /// </summary>
        LowPowerStatus,
        /// <summary>
        /// 正常电量状态
        /// </summary>
        NormalPowerStatus
    }
}
