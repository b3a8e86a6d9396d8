namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// Fail is 0, so an unset value reads as failure. Values follow declaration order up to
    /// InvalidTime = 5.
    /// </summary>
    public enum RoomCardResult
    {
        /// <summary>
        /// 失败--生成动态密码错误
        /// </summary>
        Fail,
        /// <summary>
        /// 成功
        /// </summary>
        Success,
        /// <summary>
        /// 密码重复
        /// </summary>
        Duplicate,
        /// <summary>
        /// 存储已满
        /// </summary>
        Full,
        /// <summary>
        /// 不存在
        /// </summary>
        NoExist,
        /// <summary>
        /// 有效时间无效
        /// </summary>
        InvalidTime
    }
}
