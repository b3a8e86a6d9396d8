using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using Calrebex.Debugging.Common.Model;

namespace Calrebex.Debugging.Tests.DorriLix
{
    /// <summary>
    /// Stands in for CommonSever (whose SendData reads the WPF language dictionary): records the
    /// frames a BLL sends, with the data encoded as CommonSever encodes it.
    /// </summary>
    public class RecordingSever
    {
        public class Port { public bool IsOpen { get; set; } = true; }

        public class Sent
        {
            public int Cmd;
            public byte[] Data;
            public byte[] Version;
            public DPCmdInfo CmdInfo;
        }

        public Port ConnectEntity { get; } = new Port();

        public List<Sent> Frames { get; } = new List<Sent>();

        public List<byte[]> Raw { get; } = new List<byte[]>();

        public bool SendData(byte[] bytes)
        {
            lock (Raw) Raw.Add(bytes);
            return true;
        }

        public bool SendData(int cmd, byte[] req, byte[] version, DPCmdInfo cmdInfo = null) => SendData<byte[]>(cmd, req, version, cmdInfo);

        public bool SendData<TReq>(int cmd, TReq req, byte[] version, DPCmdInfo cmdInfo = null)
        {
            byte[] data;
            if (req is byte b) data = new[] { b };
            else if (req is byte[] bytes) data = bytes;
            else if (req is string s) data = Encoding.UTF8.GetBytes(s);
            else data = req == null ? null : Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(req));
            lock (Frames) Frames.Add(new Sent { Cmd = cmd, Data = data, Version = version, CmdInfo = cmdInfo });
            return true;
        }
    }
}
