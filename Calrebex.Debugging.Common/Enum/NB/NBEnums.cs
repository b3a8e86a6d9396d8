/*
 * Enums for NB module settings, covering the cloud connection mode and the power-consumption mode.
 */
using System;

namespace Calrebex.Debugging.Common.Enum.NB
{
    public enum ConnectCloudMode
    {
        isp = 0, // 电信卡---需要激活
        calrebex = 1,//密钥卡/卡池-----不需要激活
    }


    /// <summary>
    /// 模组功耗模式
    /// </summary>
    public enum PowerConsumMode
    {
        /// <summary>
        /// A default-initialized PowerConsumMode value is zero, which reads as psm.
        /// </summary>
        psm = 0,
        drx = 1,
        edrx = 2
    }
}
