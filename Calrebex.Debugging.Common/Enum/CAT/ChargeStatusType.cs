namespace Calrebex.Debugging.Common.Enum.CAT
{
    /// <summary>
    /// Values start at 1, so 0 is not a member and the default value names no state. The other
    /// states run 2 to 7 in declaration order.
    /// </summary>
    public enum ChargeStatusType
    {
        /// <summary>
        /// 开始充电
        /// </summary>
        StartCharging = 1,

        /// <summary>
        /// 充电结束
        /// </summary>
        EndCharging,

        /// <summary>
        /// 电量低
        /// </summary>
        LowerElectricity,

        /// <summary>
        /// 电量极低
        /// </summary>
        TooLowerElectricity,

        /// <summary>
        /// 电池拔出
        /// </summary>
        BatteryUnplugged,

        /// <summary>
        /// 忘记拔充电器
        /// </summary>
        UnplugCharger,

        /// <summary>
        /// 充电故障
        /// </summary>
        ChargingFailure
    }
}
