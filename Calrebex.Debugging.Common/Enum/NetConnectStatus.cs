namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// Offline is 0, so an unset value reads as offline.
    /// </summary>
    public enum NetConnectStatus
    {
        /// <summary>
        /// 离线
        /// </summary>
        Offline,
        /// <summary>
        /// 在线
        /// </summary>
        Online
    }
}
