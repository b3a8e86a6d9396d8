namespace Calrebex.Debugging.Common.Enum.CAT
{
    /// <summary>
    /// Stop is 0 and the default; Play, Pause and Restore follow as 1 to 3.
    /// </summary>
    public enum SDKAudioControlType
    {
        /// <summary>
        /// 停止
        /// </summary>
        Stop,

        /// <summary>
        /// 播放
        /// </summary>
        Play,

        /// <summary>
        /// 暂停
        /// </summary>
        Pause,

        /// <summary>
        /// 恢复播放
        /// </summary>
        Restore
    }
}
