namespace Calrebex.Debugging.Common.Enum.CAT
{
    /// <summary>
    /// Values start at 1, so 0 is not a volume type; ConverseVolume is 2.
    /// </summary>
    public enum VolumeType
    {
        /// <summary>
        /// 本地音量
        /// </summary>
        LocalVolume=1,

        /// <summary>
        /// 通话音量
        /// </summary>
        ConverseVolume
    }
}
