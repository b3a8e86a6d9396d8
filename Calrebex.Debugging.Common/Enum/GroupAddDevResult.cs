namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// 群组添加设备结果
    /// </summary>
    public enum GroupAddDevResult
    {
        /// <summary>
        /// 添加成功
        /// </summary>
        Success = 0,
        /// <summary>
        /// 超出群组限制
        /// </summary>
        OutGroupLimit = 1,
        /// <summary>
        /// 子设备超时
        /// </summary>
        SubDevTimeout = 2,
        /// <summary>
        /// 超出范围
        /// </summary>
        OutRange = 3,
        /// <summary>
        /// 写入文件错误
        /// </summary>
        WriteFileError = 4,
        /// <summary>
        /// 其他错误
        /// </summary>
        OtherErr = 5,
    }
}
