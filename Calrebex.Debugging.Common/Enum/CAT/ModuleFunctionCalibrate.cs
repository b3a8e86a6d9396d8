namespace Calrebex.Debugging.Common.Enum.CAT
{
    /// <summary>
    /// NoCalibrate is 0; a single value covers both calibrating and finished.
    /// </summary>
    public enum ModuleFunctionCalibrate
    {
        /// <summary>
        /// 未校准中
        /// </summary>
        NoCalibrate,

        /// <summary>
        /// 校准中&已完成
        /// </summary>
        Calibtated
    }
}
