/*
 * Serial port service. Start opens the port, keeps the caller's SynchronizationContext and starts
 * a background thread that reads up to 4096 bytes at a time. Each chunk is copied and posted to
 * that context, raised through ServerLogEvent as Receive, then fed to FrameHandler.Receive.
 * Outgoing frames go from FrameHandler through DataHandler to Write, which raises a Send log after
 * each successful write. A read error other than a timeout ends the thread and announces the port
 * name on SerialPortChangeCmd.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using GalaSoft.MvvmLight.Messaging;
using Calrebex.Debugging.Common;
using Calrebex.Model;

namespace Calrebex.Module
{
    public delegate void TyEventHandler<T>(object sender, T e);

    /// <summary>
    /// 帧的字段，用于CommunicationHelper.ConvertFrameToBytes
    /// </summary>
    [Flags]
    public enum FrameFieldType
    {
        /// <summary>
        /// Each field is one bit, so fields combine with OR; All is 127, the sum 1+2+4+8+16+32+64
        /// of all seven.
        /// </summary>
        Header = 1,
        Version = 2,
        SN = 4,
        Cmd = 8,
        Length = 16,
        Data = 32,
        Crc = 64,
        All = 127
    }

    /// <summary>
    /// 串口：是否已打开也按网络连接的读法（Connected、State）给出
    /// </summary>
    public class SerialConnectEntity : SerialPort
    {
        public bool Connected => IsOpen;

        /// <summary>
        /// An open port reads as Established, anything else as Closed.
        /// </summary>
        public TcpState State => IsOpen ? TcpState.Established : TcpState.Closed;
    }

    /// <summary>
    /// 串口通信服务：打开串口，写出字节与帧，把读到的字节切成帧交给注册的处理方法
    /// </summary>
    public class CommunicationServer
    {
        private Thread readThread;
        /// <summary>
        /// Cleared by Stop on the caller's thread and read by ReadLoop on the background thread,
        /// hence volatile.
        /// </summary>
        private volatile bool running;
        /// <summary>
        /// Null when Start was called on a thread without a SynchronizationContext; Deliver then
        /// runs actions directly on the read thread.
        /// </summary>
        private SynchronizationContext context;

        public CommunicationServer()
        {
            DataHandler = new DataHandler(this);
            FrameHandler = new FrameHandler(this);
        }

        /// <summary>
        /// 串口
        /// </summary>
        public SerialConnectEntity ConnectEntity { get; } = new SerialConnectEntity();

        /// <summary>
        /// 串口是否已打开
        /// </summary>
        public bool IsOpen => ConnectEntity.IsOpen;

        public DataHandler DataHandler { get; }

        public FrameHandler FrameHandler { get; }

        /// <summary>
        /// 写出、读到的字节
        /// </summary>
        public event TyEventHandler<ComLogInfo> ServerLogEvent;

        /// <summary>
        /// 打开串口并开始读取；读到的数据交给调用Start的线程（界面线程）处理
        /// </summary>
        public bool Start()
        {
            try
            {
                // The 100 ms timeout makes Read return regularly, so the loop notices when running
                // turns false.
                ConnectEntity.ReadTimeout = 100;
                ConnectEntity.Open();
            }
            catch (Exception ex)
            {
                GlobalParas.Log.Error($"打开串口{ConnectEntity.PortName}失败：{ex}");
                return false;
            }
            context = SynchronizationContext.Current;
            running = true;
            // A background thread does not keep the process alive on exit.
            readThread = new Thread(ReadLoop) { IsBackground = true };
            readThread.Start();
            return true;
        }

        /// <summary>
        /// 停止读取并关闭串口
        /// </summary>
        public void Stop()
        {
            // running is cleared before Close, so a read error that Close may cause is treated as
            // a normal stop by the check in ReadLoop's catch, not as a lost port.
            running = false;
            if (ConnectEntity.IsOpen) ConnectEntity.Close();
        }

        internal bool Write(byte[] bytes)
        {
            if (!ConnectEntity.IsOpen) return false;
            try
            {
                ConnectEntity.Write(bytes, 0, bytes.Length);
            }
            catch (Exception ex)
            {
                GlobalParas.Log.Error($"写串口{ConnectEntity.PortName}失败：{ex}");
                return false;
            }
            RaiseLog(OperateType.Send, bytes);
            return true;
        }

        internal void RaiseLog(OperateType type, byte[] data)
        {
            ServerLogEvent?.Invoke(this, new ComLogInfo { OpType = type, Data = data });
        }

        private void ReadLoop()
        {
            var buffer = new byte[4096];
            while (running)
            {
                int count;
                try
                {
                    count = ConnectEntity.Read(buffer, 0, buffer.Length);
                }
                catch (TimeoutException)
                {
                    continue;
                }
                catch (Exception ex)
                {
                    if (!running) return;
                    //串口已不可用（如被拔出）：通知界面
                    running = false;
                    GlobalParas.Log.Error($"读串口{ConnectEntity.PortName}失败：{ex}");
                    var lost = new List<string> { ConnectEntity.PortName };
                    Deliver(() => Messenger.Default.Send(lost, GlobalMessageCmd.SerialPortChangeCmd));
                    return;
                }
                // A copy is needed because the posted action may run after the next Read has
                // overwritten the shared buffer.
                var chunk = buffer.Take(count).ToArray();
                Deliver(() =>
                {
                    // The raw chunk is logged before framing, so Invalid entries from FrameHandler
                    // follow the Receive entry they came from.
                    RaiseLog(OperateType.Receive, chunk);
                    FrameHandler.Receive(chunk);
                });
            }
        }

        private void Deliver(Action action)
        {
            if (context == null)
                action();
            else
                context.Post(_ => action(), null);
        }
    }

    /// <summary>
    /// 写出字节
    /// </summary>
    public class DataHandler
    {
        private readonly CommunicationServer server;

        internal DataHandler(CommunicationServer server)
        {
            this.server = server;
        }

        /// <summary>
        /// 写出字节times次，不等待应答
        /// </summary>
        public bool SendNoWait(byte[] bytes, int times)
        {
            // Stops at the first failed write; a times value of zero or less writes nothing and
            // returns true.
            for (int i = 0; i < times; i++)
            {
                if (!server.Write(bytes)) return false;
            }
            return true;
        }
    }
}
