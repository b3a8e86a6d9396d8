namespace Calrebex.Debugging.Common.Enum.CAT
{
    /// <summary>
    /// LowLevel gets 0 implicitly; HighLevel is pinned to 1.
    /// </summary>
    public enum LevelType
    {
        /// <summary>
        /// 低
        /// </summary>
        LowLevel,

        /// <summary>
        /// 高
        /// </summary>
        HighLevel = 1
    }
}
