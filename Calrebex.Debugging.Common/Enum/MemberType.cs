namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// Values start at 1, so default(MemberType) is 0, which names no member.
    /// </summary>
    public enum MemberType
    {
        /// <summary>
        /// 管理员
        /// </summary>
        Administrator = 1,
        /// <summary>
        /// 成员
        /// </summary>
        Housekeeper = 2,
        /// <summary>
        /// 访客
        /// </summary>
        Tenant = 3,
        /// <summary>
        /// None is 4, not 0, so a zero-initialized field is not None.
        /// </summary>
        None = 4,
        /// <summary>
        /// 儿童（公寓锁本地密码成员，以下同）
        /// </summary>
        Child = 5,
        /// <summary>
        /// 访客
        /// </summary>
        Visitor = 6,
        /// <summary>
        /// 临时成员
        /// </summary>
        Temporary = 7
    }
}
