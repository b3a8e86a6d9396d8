namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// The five results take 0 to 4 in declaration order, so NoPowerOffWhenStartCheck is the
    /// default value.
    /// </summary>
    public enum MCUUpgradeResultType
    {

        /// <summary>
        /// 开机查询时未断电
        /// </summary>
        NoPowerOffWhenStartCheck,
        /// <summary>
        /// 断电了，但已是最新版本
        /// </summary>
        PowerOffWhenNewest,
        /// <summary>
        /// 升级未结束，断电
        /// </summary>
        NoPowerOffWhenUpgrading,
        /// <summary>
        /// 升级结束且上报成功，没有断电
        /// </summary>
        PowerOffWhenUpgradeSuccess,
        /// <summary>
        /// 升级失败断电
        /// </summary>
        PowerOffWhenUpgradeFail
    }
}
