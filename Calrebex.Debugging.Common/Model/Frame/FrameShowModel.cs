/*
 * Wraps a frame of type T with the text, direction state, time and message type shown for one
 * entry in the message area. The two subclasses fix T to the plain frame model and the ZigBee
 * frame model.
 */
using System;
using Calrebex.Debugging.Common.Enum;

namespace Calrebex.Debugging.Common.Model.Frame
{
    /// <summary>
    /// 展示在消息区的一条帧消息
    /// </summary>
    public class FrameShowModel<T>
    {
        /// <summary>
        /// 帧
        /// </summary>
        public T Data { get; set; }

        /// <summary>
        /// 未成帧的原始字节
        /// </summary>
        public byte[] BareData { get; set; }

        public string Description { get; set; }

        public string Details { get; set; }

        /// <summary>
        /// Defaults to Receive, so outgoing messages must set State explicitly.
        /// </summary>
        public DataState State { get; set; } = DataState.Receive;

        /// <summary>
        /// Set in local time when the object is constructed, not when it is shown.
        /// </summary>
        public DateTime Timestamp { get; set; } = DateTime.Now;

        public MsgType MsgType { get; set; } = MsgType.Default;

        /// <summary>
        /// 是否为文件传输（展示时放慢）
        /// </summary>
        public bool IsFileTransfer { get; set; }
    }

    public class ComFrameMsgModel : FrameShowModel<ComFrameModel>
    {
    }

    public class ZigBeeFrameMsgModel : FrameShowModel<ZigBeeFrameModel>
    {
    }
}
