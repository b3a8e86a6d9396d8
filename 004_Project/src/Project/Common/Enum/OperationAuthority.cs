namespace Calrebex.Debugging.Common.Enum
{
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
        None

    }
}
