using System;

namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// 配网方式
    /// </summary>
    public enum DistributionNetworkMode
    {
        /// <summary>
        ///  配网模式下同时开启Smartconfig和AP模式
        /// </summary>
        SmartconfigAndAP,
        /// <summary>
        /// 配网模式下只开启AP模式
        /// </summary>
        OnlyAP,
        /// <summary>
        /// Null is 2 and comes last, so SmartconfigAndAP, not Null, is the default value.
        /// </summary>
        Null
    }
}
