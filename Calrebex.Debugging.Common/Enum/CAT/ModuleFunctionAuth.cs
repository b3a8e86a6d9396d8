namespace Calrebex.Debugging.Common.Enum.CAT
{
    /// <summary>
    /// 模组认证类型
    /// </summary>
    public enum ModuleFunctionAuth
    {
        /// <summary>
        /// 无认证
        /// </summary>
        NoAuth,

        /// <summary>
        /// 鉴权中&鉴权完成
        /// </summary>
        Authed
    }
}
