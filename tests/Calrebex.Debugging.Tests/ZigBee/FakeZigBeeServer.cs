using System.Collections.Generic;
using System.Text;
using Calrebex.Debugging.Common.Model;
using Newtonsoft.Json;

namespace Calrebex.Debugging.Tests.ZigBee
{
    /// <summary>
    /// Stands in for ZigBeeSever at a BLL's dynamic PortSever: records each frame the BLL sends
    /// (data converted as the server converts it: byte, byte[], string as UTF-8, other as JSON).
    /// </summary>
    public class FakeZigBeeServer
    {
        public class Frame
        {
            public int Cmd;
            public byte[] Data;
            public byte[] SerialNumber;
            public bool IsActiveWakeUp;
        }

        public readonly List<Frame> Frames = new List<Frame>();

        public bool SendData(int cmd, byte[] req, byte[] version, byte[] serialNumber, DPCmdInfo cmdInfo = null, bool isActiveWakeUp = false)
            => SendData<byte[]>(cmd, req, version, serialNumber, cmdInfo, isActiveWakeUp);

        public bool SendData<TReq>(int cmd, TReq req, byte[] version, byte[] serialNumber, DPCmdInfo cmdInfo = null, bool isActiveWakeUp = false)
        {
            byte[] data = req is byte b ? new[] { b } : req is byte[] bytes ? bytes : req is string s ? Encoding.UTF8.GetBytes(s)
                : req == null ? null : Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(req));
            lock (Frames)
                Frames.Add(new Frame { Cmd = cmd, Data = data, SerialNumber = serialNumber, IsActiveWakeUp = isActiveWakeUp });
            return true;
        }

        /// <summary>The frames other than the wake-up preamble frames.</summary>
        public List<Frame> Commands => Frames.FindAll(f => !f.IsActiveWakeUp);
    }
}
