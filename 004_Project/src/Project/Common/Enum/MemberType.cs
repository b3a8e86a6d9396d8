namespace Calrebex.Debugging.Common.Enum
{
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
        None = 4
    }
}
