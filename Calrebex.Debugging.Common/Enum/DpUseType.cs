/*
 * Eleven values numbered 0 to 10 by declaration order: Default is 0, ZigBeeUart is 8 and
 * WiFiCommon is 10. Inserting a member earlier would renumber every member after it.
 */
using Calrebex.Debugging.Common.Help;

namespace Calrebex.Debugging.Common.Enum
{
    public enum DpUseType
    {
        Default,
        ZigBeeApartmentDoorLock,
        WiFiDoorLock,
        BleDoorLock,
        WiFiLowPower,
        NB,
        BleSinglePoint,
        Gateway,
        /// <summary>
        /// Zigbee串口协议(新)
        /// </summary>
        ZigBeeUart,
        ZigBeeDoorLock,
        /// <summary>
        /// WiFi通用开关
        /// </summary>
        WiFiCommon
    }
}
