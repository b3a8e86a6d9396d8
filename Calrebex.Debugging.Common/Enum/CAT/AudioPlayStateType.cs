namespace Calrebex.Debugging.Common.Enum.CAT
{
    /// <summary>
    /// Free is 0; Playing, AbortedPlay and FinishPlay follow as 1 to 3.
    /// </summary>
    public enum AudioPlayStateType
    {
        /// <summary>
        /// 空闲
        /// </summary>
        Free,
        /// <summary>
        /// 播放中
        /// </summary>
        Playing,
        /// <summary>
        /// 中断播放
        /// </summary>
        AbortedPlay,
        /// <summary>
        /// 结束播放
        /// </summary>
        FinishPlay
    }
}
