namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// PassCodeVerification is 0; the three failure results follow as 1 to 3 in declaration order.
    /// </summary>
    public enum DynamicPasswordCheckResult
    {
        /// <summary>
        /// 口令校验
        /// </summary>
        PassCodeVerification,
        /// <summary>
        /// 密码校验失败
        /// </summary>
        PasswordVerificationFailed,
        /// <summary>
        /// 设备未激活
        /// </summary>
        DeviceIsNotActivated,
        /// <summary>
        /// 数据长度错误
        /// </summary>
        DataLengthError
    }
}
