using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Model.Frame;
using Newtonsoft.Json;

namespace Calrebex.Debugging.Tests
{
    /// <summary>
    /// What the two recording servers share: each frame a BLL sends, the data encoded as the servers encode it,
    /// and the raw bytes sent as they are.
    /// </summary>
    public abstract class RecordingServerBase
    {
        /// <summary>
        /// Open from the start, so a sender that checks the connection finds it open.
        /// </summary>
        public class Port { public bool IsOpen { get; set; } = true; }

        public class Frame
        {
            public int Cmd;
            public byte[] Data;
            public byte[] Version;
            public byte[] SerialNumber;
            public DPCmdInfo CmdInfo;
            public bool IsActiveWakeUp;

            /// <summary>The frame as it goes on the wire: 55 AA, version, command, length, data, checksum.</summary>
            public byte[] Bytes => new ComFrameModel { Header = new byte[] { 0x55, 0xAA }, Version = Version, CMD = new[] { (byte)Cmd }, Data = Data }.ConvertFrameToBytes().ToArray();
        }

        public Port ConnectEntity { get; } = new Port();

        public List<Frame> Frames { get; } = new List<Frame>();

        public List<byte[]> Raw { get; } = new List<byte[]>();

        public bool SendData(byte[] bytes)
        {
            lock (Raw) Raw.Add(bytes);
            return true;
        }

        protected bool Add<TReq>(int cmd, TReq req, byte[] version, byte[] serialNumber, DPCmdInfo cmdInfo, bool isActiveWakeUp)
        {
            // Encodes the request as the real servers do: a byte as one byte, a byte[] as it is,
            // null as no data, a string as its UTF-8 text, anything else as UTF-8 JSON. For
            // example, the string "12" gives 0x31 0x32 and the int 5 gives JSON "5", so 0x35. A
            // null byte[] takes the byte[] branch and still ends as null.
            byte[] data = typeof(TReq) == typeof(byte) ? new[] { Convert.ToByte(req) } : typeof(TReq) == typeof(byte[]) ? req as byte[] : req == null ? null
                : Encoding.UTF8.GetBytes(typeof(TReq) == typeof(string) ? req.ToString() : JsonConvert.SerializeObject(req));
            // Frames are added under the lock because Wait may read them from another thread.
            lock (Frames)
                Frames.Add(new Frame { Cmd = cmd, Data = data, Version = version, SerialNumber = serialNumber, CmdInfo = cmdInfo, IsActiveWakeUp = isActiveWakeUp });
            return true;
        }

        /// <summary>The frames sent so far, once at least <paramref name="count"/> are there (or after 2 s): for frames sent from a background task.</summary>
        public List<Frame> Wait(int count)
        {
            // SpinUntil gives up after 2000 ms and returns false. Wait still returns what arrived,
            // so a shortfall shows up in the caller's own count assertion.
            SpinWait.SpinUntil(() => { lock (Frames) return Frames.Count >= count; }, 2000);
            // Returns a copy taken under the lock, so the caller can iterate it while a background
            // task keeps adding.
            lock (Frames) return Frames.ToList();
        }
    }

    /// <summary>
    /// Stands where CommonSever stands (BaseBLL.PortSever is dynamic), with its SendData forms.
    /// </summary>
    public class RecordingServer : RecordingServerBase
    {
        /// <summary>
        /// The byte[] form forwards with TReq = byte[], so the bytes are recorded as they are
        /// rather than as JSON.
        /// </summary>
        public bool SendData(int cmd, byte[] req, byte[] version, DPCmdInfo cmdInfo = null) => SendData<byte[]>(cmd, req, version, cmdInfo);

        /// <summary>
        /// The common server's form has no serial number and no wake-up flag.
        /// </summary>
        public bool SendData<TReq>(int cmd, TReq req, byte[] version, DPCmdInfo cmdInfo = null) => Add(cmd, req, version, null, cmdInfo, false);
    }

    /// <summary>
    /// Stands where ZigBeeSever stands: its SendData forms carry the serial number and the active wake-up flag
    /// (a class of its own: a call in the common server's form fails on it as on the real one).
    /// </summary>
    public class ZigBeeRecordingServer : RecordingServerBase
    {
        public bool SendData(int cmd, byte[] req, byte[] version, byte[] serialNumber, DPCmdInfo cmdInfo = null, bool isActiveWakeUp = false)
            => SendData<byte[]>(cmd, req, version, serialNumber, cmdInfo, isActiveWakeUp);

        public bool SendData<TReq>(int cmd, TReq req, byte[] version, byte[] serialNumber, DPCmdInfo cmdInfo = null, bool isActiveWakeUp = false)
            => Add(cmd, req, version, serialNumber, cmdInfo, isActiveWakeUp);

        /// <summary>The frames other than the wake-up preamble frames.</summary>
        public List<Frame> Commands => Frames.FindAll(f => !f.IsActiveWakeUp);
    }
}
