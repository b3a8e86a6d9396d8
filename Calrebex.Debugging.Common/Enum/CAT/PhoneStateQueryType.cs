namespace Calrebex.Debugging.Common.Enum.CAT
{
    /// <summary>
    /// 电话通话状态查询
    /// </summary>
    public enum PhoneStateQueryType
    {
        /// <summary>
        /// 正在拨号
        /// </summary>
        Dialing,
        /// <summary>
        /// 空闲
        /// </summary>
        Idle,
        /// <summary>
        /// 通话失败
        /// </summary>
        CallFailed,
        /// <summary>
        /// 通话中
        /// </summary>
        Calling
    }
}
