using System;

namespace Calrebex.Debugging.Common.Enum.BLE
{
    ///<summary>
    /// 校验DP状态枚举
    /// </summary>
    public enum DoorLockDPStatusType
    {
        /// <summary>
        /// Success is 0; the failure reasons follow as 1 to 5 in this order.
        /// </summary>
        Success,//校验成功
        Fail,//交验失败
        BleInvalid,//蓝牙断开
        ExceededTime,//超时
        KeyInvalid,//密钥超时
        KeyError//密钥校验失败
    }
}
