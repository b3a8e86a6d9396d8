using System;

namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// 设备能力级
    /// </summary>
    public enum DevicesCapability
    {
        /// <summary>
        /// 本地群组
        /// </summary>
        LocalGroup,
        /// <summary>
        /// 本地场景
        /// </summary>
        LocalScene,
        /// <summary>
        /// 网关DP
        /// </summary>
        GatewayFunctionDP,
        /// <summary>
        /// 无线MESH
        /// </summary>
        Sigmesh,

        /// <summary>
        /// 支持升级MCU固件
        /// </summary>
        SupportMCUUpgrade,
        /// <summary>
        /// 群组支持子购设备ID
        /// </summary>
         WithSubid
    }
}
