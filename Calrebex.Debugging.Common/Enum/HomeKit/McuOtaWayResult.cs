/*
 * Three results numbered implicitly: Success is 0, IllegalData is 1, SetFailed is 2.
 */
using System;

namespace Calrebex.Debugging.Common.Enum.HomeKit
{
    /// <summary>
    /// mcu升级方式检测结果
    /// </summary>
    public enum McuOtaWayResult
    {
        Success,
        IllegalData,
        SetFailed
    }
}
