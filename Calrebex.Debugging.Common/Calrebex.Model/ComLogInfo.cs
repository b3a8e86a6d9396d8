namespace Calrebex.Model
{
    /// <summary>
    /// 串口通信记录：写出或读到的字节
    /// </summary>
    public class ComLogInfo
    {
        public OperateType OpType { get; set; }

        /// <summary>
        /// Send holds the bytes as written, Receive one raw read chunk (not a frame), Invalid the
        /// discarded bytes.
        /// </summary>
        public byte[] Data { get; set; }
    }

    public enum OperateType
    {
        /// <summary>
        /// 写出
        /// </summary>
        Send,

        /// <summary>
        /// 读到
        /// </summary>
        Receive,

        /// <summary>
        /// 读到但不成帧的字节（乱码、校验和错误的帧）
        /// </summary>
        Invalid
    }
}
