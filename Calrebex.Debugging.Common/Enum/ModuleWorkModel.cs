namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// MCUandModule is 0 and the default; ModuleSigle is 1.
    /// </summary>
    public enum ModuleWorkModel
    {
        /// <summary>
        /// mcu与模块共存
        /// </summary>
        MCUandModule,
        /// <summary>
        /// 模块独立工作
        /// </summary>
        ModuleSigle
    }
}
