namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// ManualSetting is 0 and PhoneSetting is 1, by declaration order.
    /// </summary>
    public enum DelayArmingTimeType
    {
        /// <summary>
        /// 手动设置的
        /// </summary>
        ManualSetting,
        /// <summary>
        /// 手机推送的
        /// </summary>
        PhoneSetting
    }
}
