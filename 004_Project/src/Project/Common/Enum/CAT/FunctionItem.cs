namespace Calrebex.Debugging.Common.Enum.CAT
{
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
        WifiPostionControll
    }
}
