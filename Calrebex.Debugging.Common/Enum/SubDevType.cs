namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// Values are pinned to 1 through 4; 0 is not a member, so the default names no type.
    /// </summary>
    public enum SubDevType
    {
        /// <summary>
        /// Zigbee子设备
        /// </summary>
        ZigBee = 1,
        /// <summary>
        /// 蓝牙子设备
        /// </summary>
        Ble = 2,
        /// <summary>
        /// 红外子设备
        /// </summary>
        Infrared = 3,

        /// <summary>
        /// 其他子设备
        /// </summary>
        Other = 4
    }
}
