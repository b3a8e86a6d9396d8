namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// MCUUpload is 0 and the default; ModuleInternalTime is 1.
    /// </summary>
    public enum BleOfflineTimeType
    {
        /// <summary>
        /// MCU上传临时密码离线数据时间
        /// </summary>
        MCUUpload,
        /// <summary>
        /// 模块内部时间
        /// </summary>
        ModuleInternalTime
    }
}
