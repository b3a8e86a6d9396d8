namespace Calrebex.Debugging.Common.Enum.CAT
{
    /// <summary>
    /// CloseMains is 0; the two firmware-loading stages follow as 1 and 2.
    /// </summary>
    public enum GNSSMainsState
    {
        /// <summary>
        /// GNSS电源状态关
        /// </summary>
        CloseMains = 0,

        /// <summary>
        /// GNSS电源状态正在skylo加载固件
        /// </summary>
        LoadingFirmware,

        /// <summary>
        /// GNSS电源状态skylo固件加载完成
        /// </summary>
        FinishLoadFirmware
    }
}
