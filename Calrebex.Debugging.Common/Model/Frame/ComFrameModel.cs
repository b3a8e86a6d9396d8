/*
 * Holds one serial frame as a separate byte array per field and turns it back into bytes through
 * CommunicationHelper.ConvertFrameToBytes. The checksum and the received-bytes views both come
 * from that conversion, so they are derived again on each access.
 */
using System.Collections.Generic;
using System.Linq;
using Calrebex.Util;

namespace Calrebex.Debugging.Common.Model.Frame
{
    /// <summary>
    /// 串口帧：帧头(0x55 0xAA)、版本、命令字、两字节数据长度、数据、校验和
    /// </summary>
    public class ComFrameModel
    {
        public byte[] Header { get; set; }

        public byte[] Version { get; set; }

        public byte[] CMD { get; set; }

        public byte[] DataLength { get; set; }

        public byte[] Data { get; set; }

        /// <summary>
        /// 整帧字节（含校验和）
        /// </summary>
        public IEnumerable<byte> ConvertFrameToBytes()
        {
            // Returns the helper's sequence as is; CheckBit and GetReceiveData both call this
            // method.
            return CommunicationHelper.ConvertFrameToBytes(this);
        }

        /// <summary>
        /// 校验和
        /// </summary>
        public byte[] CheckBit => new[] { ConvertFrameToBytes().Last() };

        /// <summary>
        /// 接收到的整帧字节（含帧头与校验和）
        /// </summary>
        public byte[] GetReceiveData()
        {
            // ToArray returns a new array on each call, so callers may change it without touching
            // the frame.
            return ConvertFrameToBytes().ToArray();
        }
    }

    /// <summary>
    /// ZigBee串口帧：在版本之后多两字节帧序号
    /// </summary>
    public class ZigBeeFrameModel : ComFrameModel
    {
        public byte[] SerialNumber { get; set; }
    }
}
