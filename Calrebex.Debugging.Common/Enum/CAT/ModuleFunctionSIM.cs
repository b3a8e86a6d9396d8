namespace Calrebex.Debugging.Common.Enum.CAT
{
    /// <summary>
    /// 模组功能sim卡
    /// </summary>
    public enum ModuleFunctionSIM
    {
        /// <summary>
        /// 检测失败
        /// </summary>
        DetectFailed,

        /// <summary>
        /// 检测成功
        /// </summary>
        DetectSuccessfully
    }
}
