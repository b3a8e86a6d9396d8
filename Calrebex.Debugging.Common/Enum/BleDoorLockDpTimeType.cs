namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// ModuleSelfTime is 0; NoTime sits between the two time sources as 1.
    /// </summary>
    public enum BleDoorLockDpTimeType
    {
        /// <summary>
        /// 模组自身时间
        /// </summary>
        ModuleSelfTime,
        /// <summary>
        /// 无时间
        /// </summary>
        NoTime,
        /// <summary>
        /// MCU自身时间
        /// </summary>
        McuSelfTime
    }
}
