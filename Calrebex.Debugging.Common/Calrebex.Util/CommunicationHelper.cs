/*
 * Builds frame bytes in wire order, and supplies the additive checksum and big-endian length that
 * FrameHandler uses to parse them back.
 */
using System.Collections.Generic;
using System.Linq;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Module;

namespace Calrebex.Util
{
    /// <summary>
    /// 帧与字节的转换
    /// </summary>
    public static class CommunicationHelper
    {
        /// <summary>
        /// 帧转字节：帧头、版本、帧序号(ZigBee)、命令字、数据总会写出；
        /// fields含Length时写出两字节长度，含Crc时在末尾加校验和
        /// </summary>
        public static byte[] ConvertFrameToBytes<T>(T frame, FrameFieldType fields = FrameFieldType.All) where T : ComFrameModel
        {
            // Null parts fall back to defaults: header 55 AA, a zero version, serial number and
            // command, and empty data.
            var data = frame.Data ?? new byte[0];
            var bytes = new List<byte>();
            bytes.AddRange(frame.Header ?? new byte[] { 0x55, 0xAA });
            bytes.AddRange(frame.Version ?? new byte[1]);
            if (frame is ZigBeeFrameModel zigBee) bytes.AddRange(zigBee.SerialNumber ?? new byte[2]);
            bytes.AddRange(frame.CMD ?? new byte[1]);
            // A stored DataLength is written in place of the computed one, even if it disagrees
            // with Data.
            if ((fields & FrameFieldType.Length) != 0) bytes.AddRange(frame.DataLength ?? CalculateLength(data.Length));
            bytes.AddRange(data);
            if ((fields & FrameFieldType.Crc) != 0)
            {
                var sum = bytes.ToArray();
                // Without Length in fields, the bytes are built once more with the length, so the
                // checksum always covers the length bytes.
                if ((fields & FrameFieldType.Length) == 0) sum = ConvertFrameToBytes(frame, FrameFieldType.Length);
                bytes.Add(Sumcheck(sum, sum.Length));
            }
            return bytes.ToArray();
        }

        /// <summary>
        /// 校验和：前length个字节之和对256取余
        /// </summary>
        public static byte Sumcheck(byte[] bytes, int length)
        {
            int sum = 0;
            for (int i = 0; i < length; i++) sum += bytes[i];
            // The cast keeps the low byte, i.e. the sum mod 256: 55 + AA = FF, and FF + 01 = 00.
            return (byte)sum;
        }

        /// <summary>
        /// 长度转width个字节（大端）
        /// </summary>
        public static byte[] CalculateLength(this int length, int width = 2)
        {
            // Big-endian: 300 with width 2 gives 01 2C.
            return Enumerable.Range(0, width).Select(i => (byte)(length >> (8 * (width - 1 - i)))).ToArray();
        }
    }
}
