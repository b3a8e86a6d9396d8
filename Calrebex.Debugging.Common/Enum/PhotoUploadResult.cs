using System;

namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// UploadSuccess is 0; the four failure causes take 1 to 4 in order, with FailByOther last.
    /// </summary>
    public enum PhotoUploadResult
    {
        /// <summary>
        /// 成功
        /// </summary>
        UploadSuccess,
        /// <summary>
        /// 失败,网络断开
        /// </summary>
        FailByDisconnectedNet,
        /// <summary>
        /// 失败,过大
        /// </summary>
        FailByTooLarge,
        /// <summary>
        /// 失败,超时
        /// </summary>
        FailByTimeout,
        /// <summary>
        /// 失败-其他
        /// </summary>
        FailByOther
    }
}
