using System;

namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// 设备能力级--optional
    /// </summary>
    public enum EquipmentCapacityType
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
        /// 带DP功能
        /// </summary>
        WithDPFunction,
        /// <summary>
        /// 无线MESH
        /// </summary>
        SigMesh,
        /// <summary>
        /// 支持升级MCU固件
        /// </summary>
        SupportMCUUpgrade,
        /// <summary>
        /// 群组支持子猫设备ID
        /// </summary>
        GroupWithDeviceID
    }
}
