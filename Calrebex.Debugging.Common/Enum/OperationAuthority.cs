namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// Add is 1 and the rest count up implicitly, so inserting a member renumbers every one after
    /// it. Reset ends up as 7.
    /// </summary>
    public enum OperationAuthority
    {
        /// <summary>
        /// 增加
        /// </summary>
        Add = 1,
        /// <summary>
        /// 删除
        /// </summary>
        Delete,
        /// <summary>
        /// 修改
        /// </summary>
        Modify,
        /// <summary>
        /// 冻结
        /// </summary>
        Freeze,
        /// <summary>
        /// 解冻
        /// </summary>
        Unfreeze,
        /// <summary>
        /// 清空
        /// </summary>
        Empty,
        /// <summary>
        /// 重置
        /// </summary>
        Reset,
        /// <summary>
        /// None is 8 here, unlike MemberType.None. The apartment-lock members follow it, from
        /// SuperAdminModifyPassword = 9 to AlwaysOpeningStop = 16.
        /// </summary>
        None,
        /// <summary>
        /// 超级管理员修改密码（公寓锁本地密码变更）
        /// </summary>
        SuperAdminModifyPassword,
        /// <summary>
        /// 单次（公寓锁成员开锁权限，以下同）
        /// </summary>
        Once,
        /// <summary>
        /// 多次
        /// </summary>
        Times,
        /// <summary>
        /// 胁迫
        /// </summary>
        Duress,
        /// <summary>
        /// 禁止
        /// </summary>
        Forbidden,
        /// <summary>
        /// 取消禁止
        /// </summary>
        CancelProhibited,
        /// <summary>
        /// 常开开始
        /// </summary>
        AlwaysOpeningStart,
        /// <summary>
        /// 常开结束
        /// </summary>
        AlwaysOpeningStop

    }
}
