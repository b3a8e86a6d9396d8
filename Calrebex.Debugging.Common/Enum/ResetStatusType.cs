namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// 设备复位状态
    /// </summary>
    public enum ResetStatusType
    {
        /// <summary>
        /// 本地状态恢复复位
        /// </summary>
        LocalReset,
        /// <summary>
        /// app下发恢复复位
        /// </summary>
        ResetByAPP,
        /// <summary>
        /// app下发恢复出厂设置复位
        /// </summary>
        FactoryResetByAPP
    }
}
