/*
 * Sixteen tools numbered 0 to 15 by declaration order, with UARTCommon at 0 and None at 15. A
 * member added before None shifts None's value.
 */
using System;
using Calrebex.Debugging.Common.Help;

namespace Calrebex.Debugging.Common.Enum
{
    public enum ToolType
    {
        /// <summary>
        /// 通用串口工具
        /// </summary>

        UARTCommon,
        ZigbeeDoorLock,
        ApartmentDoorLock,
        BLEDoorLock,
        Gateway,
        WiFi,
        ZigBeeApartmentDoorLock,
        WiFiDoorLock,
        WiFiLowPower,
        NB,
        BLE,
        BLEMesh,
        DorriLix,

        HomeKit,
        Cat1,
        None
    }
}
