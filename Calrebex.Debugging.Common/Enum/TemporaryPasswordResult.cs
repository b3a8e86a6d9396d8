namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// Same numbering as RoomCardResult, member for member, from Fail = 0 to InvalidTime = 5.
    /// </summary>
    public enum TemporaryPasswordResult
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
        DuplicatePassword,
        /// <summary>
        /// 密码已满
        /// </summary>
        PasswordFull,
        /// <summary>
        /// 密码不存在
        /// </summary>
        PasswordNoExist,
        /// <summary>
        /// 有效时间无效
        /// </summary>
        InvalidTime
    }
}
