namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// Values are pinned to 1 through 4; 0 is not a member, so the default value names no state.
    /// </summary>
    public enum NBDevNetStatus
    {
        /// <summary>
        /// 搜索NB网
        /// </summary>
        SearchingNBNet=1,
        /// <summary>
        /// 已搜索到NB网
        /// </summary>
        SearchedNBNet=2,
        /// <summary>
        /// 连上Nb网络但没有绑定
        /// </summary>
        ConnectedNotBinding=3,
        /// <summary>
        /// 连上云端并绑定
        /// </summary>
        BindingAndConnectedCalrebex=4
    }
}
