namespace Calrebex.Debugging.Common.Enum.CAT
{
    /// <summary>
    /// The off state is pinned to 0; the on state follows as 1.
    /// </summary>
    public enum GNSSMainPowerState
    {
        /// <summary>
        /// GNSS主电源状态-关
        /// </summary>
        CloseMains = 0,

        /// <summary>
        /// GNSS主电源状态-开
        /// </summary>
        OpenMains
    }
}
