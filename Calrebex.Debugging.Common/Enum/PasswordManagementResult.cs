using System;

namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// Fail is 0 and Success is 1; the other outcomes follow as 2 to 4.
    /// </summary>
    public enum PasswordManagementResult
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
        /// 参数错误
        /// </summary>
        ParameterError,
        /// <summary>
        /// 其他
        /// </summary>
        Other
    }
}
