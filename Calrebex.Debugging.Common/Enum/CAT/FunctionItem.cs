namespace Calrebex.Debugging.Common.Enum.CAT
{
    /// <summary>
    /// Members have no explicit values, so each one's number is its declaration position, counted
    /// from 0.
    /// </summary>
    public enum FunctionItem
    {
        /// <summary>
        /// 蓝牙控制
        /// </summary>
        BluetoothControll,

        /// <summary>
        /// 低功耗控制
        /// </summary>
        LowPowerControll,

        /// <summary>
        /// wifi定位控制
        /// </summary>
        WifiPostionControll,

        /// <summary>
        /// wifi定位周期（子命令0x88）
        /// </summary>
        WifiPositionCycle,

        /// <summary>
        /// wifi定位轮询（子命令0x89）
        /// </summary>
        WifiPositionLoop
    }
}
