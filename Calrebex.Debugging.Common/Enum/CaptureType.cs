namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// Values are pinned to 1 and 2, so 0 names no capture type.
    /// </summary>
    public enum CaptureType
    {
        /// <summary>
        /// 摄像头抓拍的照片
        /// </summary>
        CapturePicture = 1,
        /// <summary>
        /// 摄像头拍摄的图像（异常情况下）
        /// </summary>
        RealTimeVideo = 2
    }
}
