using System;

namespace Calrebex.Debugging.Common.Enum.HomeKit
{
    /// <summary>
    /// 模组功能类型（homekit）
    /// </summary>
    public enum HomeKitModuleFunctionsEnum
    {
        /// <summary>
        /// 获取国家码
        /// </summary>
        GetCountryCode=2,

        /// <summary>
        /// 获取模块SN
        /// </summary>
        GetModuleSN=3,

        /// <summary>
        /// 获取全部指令
        /// </summary>
        GetAllInfo=0xFF
    }
}
