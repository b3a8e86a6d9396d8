namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// Disarm is 0 and the default; the two defense modes are 1 and 2.
    /// </summary>
    public enum ArmingMode
    {
        /// <summary>
        /// 撤防
        /// </summary>
        Disarm,
        /// <summary>
        /// 在家防御
        /// </summary>
        DefenseAtHome,
        /// <summary>
        /// 离家防御
        /// </summary>
        DefenseLeaveHome
    }
}
