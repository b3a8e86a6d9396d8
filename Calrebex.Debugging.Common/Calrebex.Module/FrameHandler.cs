/*
 * Turns serial chunks into frames. Chunks are appended to a buffer, which is scanned for 0x55
 * 0xAA. The big-endian length field fixes where the frame ends, and the last byte must equal the
 * additive checksum. Good frames are built as ComFrameModel, or as ZigBeeFrameModel with a
 * two-byte serial number, and handed to every registered handler. Skipped non-zero bytes and bad
 * frames are logged as Invalid through the server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Model;
using Calrebex.Util;

namespace Calrebex.Module
{
    /// <summary>
    /// 帧的收发：把读到的字节在0x55 0xAA处按长度字段切成帧，校验和正确的帧交给注册的处理方法
    /// </summary>
    public class FrameHandler
    {
        private readonly CommunicationServer server;
        private readonly List<byte> buffer = new List<byte>();
        /// <summary>
        /// Keyed by the caller's delegate, so registering an equal delegate again replaces its
        /// entry instead of adding a duplicate.
        /// </summary>
        private readonly List<KeyValuePair<Delegate, Action<ComFrameModel>>> handlers = new List<KeyValuePair<Delegate, Action<ComFrameModel>>>();

        /// <summary>
        /// 帧是否带两字节帧序号（ZigBee）
        /// </summary>
        private bool hasSerialNumber;

        internal FrameHandler(CommunicationServer server)
        {
            this.server = server;
        }

        /// <summary>
        /// 注册帧处理方法；pattern为ZigBeeFrameModel时按带帧序号的帧解析
        /// </summary>
        public void RegisterFrameReceivedHandler<T>(T pattern, TyEventHandler<T> handler) where T : ComFrameModel
        {
            // One flag serves all handlers, so the most recent registration decides the frame
            // layout for every one of them.
            hasSerialNumber = pattern is ZigBeeFrameModel;
            handlers.RemoveAll(p => p.Key.Equals(handler));
            handlers.Add(new KeyValuePair<Delegate, Action<ComFrameModel>>(handler, frame => handler(server, (T)frame)));
        }

        /// <summary>
        /// 写出一帧times次，不等待应答
        /// </summary>
        public bool SendNoWait<T>(T frame, int times) where T : ComFrameModel
        {
            return server.DataHandler.SendNoWait(CommunicationHelper.ConvertFrameToBytes(frame).ToArray(), times);
        }

        internal void Receive(byte[] chunk)
        {
            buffer.AddRange(chunk);
            int seqLen = hasSerialNumber ? 2 : 0;
            // The header is 6 bytes, or 8 with the serial number.
            int headLen = 6 + seqLen;   //帧头2 版本1 [帧序号2] 命令字1 长度2
            while (true)
            {
                int start = FindHeader();
                // With no header found, every byte is dropped except a trailing 0x55, which may be
                // half of a header split across chunks; e.g. 01 02 55 drops two bytes and keeps
                // 55.
                int skip = start < 0 ? buffer.Count - (buffer.LastOrDefault() == 0x55 ? 1 : 0) : start;
                if (skip > 0)
                {
                    var garbage = buffer.Take(skip).ToArray();
                    buffer.RemoveRange(0, skip);
                    if (garbage.Any(b => b != 0)) ReportInvalid(garbage);
                }
                if (start < 0 || buffer.Count < headLen) return;

                // Header plus big-endian data length plus one checksum byte; e.g. without a serial
                // number, length bytes 00 03 give 6 + 3 + 1 = 10.
                int frameLen = headLen + (buffer[headLen - 2] << 8 | buffer[headLen - 1]) + 1;
                if (buffer.Count < frameLen) return;
                var bytes = buffer.Take(frameLen).ToArray();
                if (CommunicationHelper.Sumcheck(bytes, frameLen - 1) != bytes[frameLen - 1])
                {
                    //校验和错误：只丢弃到坏字节中的下一个0x55 0xAA，从那里重新找帧
                    int next = FindHeader(1);
                    // The search starts at 1 to pass the current header; a header at or past this
                    // frame's end does not count, and then the whole frame length is dropped.
                    bytes = buffer.Take(next > 0 && next < frameLen ? next : frameLen).ToArray();
                    buffer.RemoveRange(0, bytes.Length);
                    ReportInvalid(bytes);
                    continue;
                }
                buffer.RemoveRange(0, frameLen);

                ComFrameModel frame = hasSerialNumber ? new ZigBeeFrameModel { SerialNumber = bytes.Skip(3).Take(2).ToArray() } : new ComFrameModel();
                frame.Header = bytes.Take(2).ToArray();
                frame.Version = new[] { bytes[2] };
                frame.CMD = new[] { bytes[3 + seqLen] };
                frame.DataLength = bytes.Skip(headLen - 2).Take(2).ToArray();
                frame.Data = bytes.Skip(headLen).Take(frameLen - headLen - 1).ToArray();
                // Iterates a copy, so a handler that registers another handler does not break the
                // loop.
                foreach (var handler in handlers.ToList())
                {
                    handler.Value(frame);
                }
            }
        }

        private int FindHeader(int from = 0)
        {
            for (int i = from; i + 1 < buffer.Count; i++)
            {
                if (buffer[i] == 0x55 && buffer[i + 1] == 0xAA) return i;
            }
            return -1;
        }

        private void ReportInvalid(byte[] bytes)
        {
            GlobalParas.Log.Warn("串口收到非法数据：" + bytes.ByteToHexStr());
            server.RaiseLog(OperateType.Invalid, bytes);
        }
    }
}
