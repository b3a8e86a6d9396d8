namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// MCU is 0 and Module is 1, by declaration order.
    /// </summary>
    public enum ActionType
    {
        /// <summary>
        /// MCU脚本
        /// </summary>
        MCU,
        /// <summary>
        /// 模组
        /// </summary>
        Module

    }
}
