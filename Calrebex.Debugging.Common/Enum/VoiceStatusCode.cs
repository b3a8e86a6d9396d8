namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// All seven codes are pinned, 0 through 6, so reordering the members keeps their values.
    /// </summary>
    public enum VoiceStatusCode
    {
        /// <summary>
        /// 空闲
        /// </summary>
        Free = 0,
        /// <summary>
        /// 静音无拾音能力
        /// </summary>
        MicSilentState = 1,
        /// <summary>
        /// 等待唤醒
        /// </summary>
        Awaken = 2,
        /// <summary>
        /// 正在录音
        /// </summary>
        Recording = 3,
        /// <summary>
        /// 正在识别
        /// </summary>
        Identifying = 4,
        /// <summary>
        /// 识别成功
        /// </summary>
        IdentifySuccess = 5,
        /// <summary>
        /// 识别失败
        /// </summary>
        RecognitionFailure = 6
    }
}
