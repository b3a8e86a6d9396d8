namespace Calrebex.Debugging.Common.Enum.Gateway
{
    /// <summary>
    /// 设备心跳包
    /// </summary>
    public enum HearBeatManageType
    {
        /// <summary>
        /// 设备心跳包静音（暂停）
        /// </summary>
        CloseHeartBeat,

        /// <summary>
        /// 恢复心跳包
        /// </summary>
        RestoreHeartBeat
    }
}
