using System;

namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// DataReceivedSuccess is 0; the three error cases follow as 1 to 3.
    /// </summary>
    public enum SerialPortNetType
    {
        /// <summary>
        /// 成功接收到数据
        /// </summary>
        DataReceivedSuccess,
        /// <summary>
        /// 非配网状态（扫二维码）
        /// </summary>
        NotInDistributionState,
        /// <summary>
        /// 非法json数据
        /// </summary>
        IllegaljsonData,
        /// <summary>
        /// 其他错误
        /// </summary>
        OtherErr
    }
}
