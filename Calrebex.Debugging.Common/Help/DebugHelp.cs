/*
 * Sets the MCU and module log prefixes in GlobalParas from a tool type and returns the type's
 * name.
 */
using Calrebex.Debugging.Common.Enum;

namespace Calrebex.Debugging.Common.Help
{
    public static class DebugHelp
    {
        /// <summary>
        /// 设置当前工具类型的MCU、模组调试助手名称（日志前缀），返回工具名称
        /// </summary>
        public static string GetDebugHelperName(ToolType type)
        {
            // For ToolType.NB the prefixes become "NB-MCU" and "NB-Module" and the result is "NB".
            GlobalParas.DebugMCUName = type + "-MCU";
            GlobalParas.DebugModuleName = type + "-Module";
            return type.ToString();
        }
    }
}
