using System.Collections.Generic;
using Calrebex.Debugging.Common.Model;

namespace Calrebex.Debugging.Tests.CAT
{
    /// <summary>
    /// Stands in for the serial server with CommonSever's SendData signatures and keeps the frames the BLL sends.
    /// </summary>
    public class RecordingSever
    {
        public class Frame
        {
            public int Cmd;
            public byte[] Data;
            public byte[] Version;
        }

        public readonly List<Frame> Frames = new List<Frame>();

        public bool SendData(int cmd, byte[] req, byte[] version, DPCmdInfo cmdInfo = null) => SendData<byte[]>(cmd, req, version, cmdInfo);

        public bool SendData<TReq>(int cmd, TReq req, byte[] version, DPCmdInfo cmdInfo = null)
        {
            Frames.Add(new Frame { Cmd = cmd, Data = req is byte b ? new[] { b } : req as byte[], Version = version });
            return true;
        }
    }
}
