using System;

namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// OrdinaryMember is 0 and the default; Administrator is 1.
    /// </summary>
    public enum AdministratorFlagType
    {
        /// <summary>
        /// 普通成员
        /// </summary>
        OrdinaryMember,
        /// <summary>
        /// 管理员
        /// </summary>
        Administrator
    }
}
