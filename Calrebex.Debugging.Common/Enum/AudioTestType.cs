namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// QueryCurrentStatus is pinned to 160 (0xA0); the three test modes take 0, 1 and 2.
    /// </summary>
    public enum AudioTestType
    {
        /// <summary>
        /// 关闭音频环回测试模式
        /// </summary>
        CloseAudioTest,
        /// <summary>
        /// 开启 MIC1 音频环回测试模式
        /// </summary>
        Mic1AudioLoopTest,
        /// <summary>
        /// 开启 MIC2 音频环回测试模式
        /// </summary>
        Mic2AudioLoopTest,
        /// <summary>
        /// 查询MIC当前音频环回测试状态 
        /// </summary>
        QueryCurrentStatus = 160//0xA0
    }
}
