using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Calrebex.Debugging.Common.Model;
using Xunit;

namespace Calrebex.Debugging.Tests.BLE
{
    /// <summary>
    /// Stands in for the serial server behind BaseBLL.PortSever: it has the server's SendData forms and
    /// keeps what a BLL hands it (command and the data as passed, so a wrong data type shows).
    /// </summary>
    public class RecordingServer
    {
        private readonly List<(int Cmd, object Data)> sent = new List<(int, object)>();

        public bool SendData(int cmd, byte[] req, byte[] version, DPCmdInfo cmdInfo = null) => Add(cmd, req);

        public bool SendData<TReq>(int cmd, TReq req, byte[] version, DPCmdInfo cmdInfo = null) => Add(cmd, req);

        private bool Add(int cmd, object data)
        {
            lock (sent) sent.Add((cmd, data));
            return true;
        }

        /// <summary>The frames sent so far, data as the bytes on the wire (a byte is one byte).</summary>
        public List<(int Cmd, byte[] Data)> Frames(int atLeast = 0)
        {
            SpinWait.SpinUntil(() => { lock (sent) return sent.Count >= atLeast; }, 2000);
            lock (sent)
                return sent.Select(p => (p.Cmd, p.Data is byte b ? new[] { b } : (byte[])p.Data)).ToList();
        }

        public static object Call(object target, string method, params object[] args) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .Invoke(target, args);

        public static void AssertFrame((int Cmd, byte[] Data) frame, int cmd, params byte[] data)
        {
            Assert.Equal(cmd, frame.Cmd);
            Assert.Equal(data, frame.Data ?? new byte[0]);
        }
    }
}
