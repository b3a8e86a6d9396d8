namespace Calrebex.Debugging.Common.Enum.CAT
{
    /// <summary>
    /// LocalTrumpt is 0 and UplinkPlay is 1, by declaration order.
    /// </summary>
    public enum SDKAudioPortType
    {
        /// <summary>
        /// 本地播报
        /// </summary>
        LocalTrumpt,
        /// <summary>
        /// 上行播放
        /// </summary>
        UplinkPlay
    }
}
