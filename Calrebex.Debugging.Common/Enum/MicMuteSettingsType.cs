namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// QueryMuteStatus is pinned to 160 (0xA0), the same value as in AudioTestType.
    /// </summary>
    public enum MicMuteSettingsType
    {
        /// <summary>
        ///此为默认定值，mic拾音能力正常
        /// </summary>
        MICOpen,
        /// <summary>
        /// mic静音，拾音关闭
        /// </summary>
        MICMute,
        /// <summary>
        /// 查询当前mute状态
        /// </summary>
        QueryMuteStatus = 160//0xA0

    }
}
