using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Debugging.Common.Sever;
using Calrebex.Model;
using Xunit;

namespace Calrebex.Debugging.Tests.Common
{
    /// <summary>
    /// The real serial layer on one end of a pseudo-terminal pair made by socat; the test is the device on the other end.
    /// </summary>
    public sealed class SerialLayerTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "calrebex-pty-" + Guid.NewGuid().ToString("N"));
        private readonly Process socat;
        private readonly SerialPort device;
        private readonly BlockingCollection<ComFrameModel> frames = new BlockingCollection<ComFrameModel>();
        private readonly BlockingCollection<ComLogInfo> invalid = new BlockingCollection<ComLogInfo>();

        public SerialLayerTests()
        {
            Directory.CreateDirectory(dir);
            socat = Process.Start("socat", $"pty,raw,echo=0,link={dir}/app pty,raw,echo=0,link={dir}/device");
            for (int i = 0; i < 50 && !(File.Exists($"{dir}/app") && File.Exists($"{dir}/device")); i++) Thread.Sleep(100);
            device = new SerialPort($"{dir}/device", 115200) { ReadTimeout = 3000 };
            device.Open();
        }

        private T Open<T>(ComFrameModel pattern) where T : BaseSever, new()
        {
            var server = Function.Connect<T>($"{dir}/app", 115200);
            Assert.True(server.Start());
            server.FrameHandler.RegisterFrameReceivedHandler(pattern, (s, f) => frames.Add(f));
            server.ServerLogEvent += (s, log) => { if (log.OpType == OperateType.Invalid) invalid.Add(log); };
            return server;
        }

        private void DeviceWrites(params byte[] bytes) => device.Write(bytes, 0, bytes.Length);

        private ComFrameModel NextFrame()
        {
            Assert.True(frames.TryTake(out var frame, 3000), "no frame reached the handler");
            return frame;
        }

        [Fact]
        public void BytesWrittenBySendNoWaitArriveExactly()
        {
            var server = Open<CommonSever>(new ComFrameModel());
            var sent = new ComFrameModel { Header = new byte[] { 0x55, 0xAA }, Version = new byte[] { 0x03 }, CMD = new byte[] { 0x01 }, Data = new byte[0] }.ConvertFrameToBytes().ToArray();

            Assert.True(server.DataHandler.SendNoWait(sent, 1));

            var received = new byte[sent.Length];
            for (int n = 0; n < received.Length;) n += device.Read(received, n, received.Length - n);
            Assert.Equal(new byte[] { 0x55, 0xAA, 0x03, 0x01, 0x00, 0x00, 0x03 }, received);
            server.Stop();
            Assert.False(server.ConnectEntity.IsOpen);
        }

        [Fact]
        public void PiecesWithGarbageAndTwoFramesBackToBackGiveTwoFrames()
        {
            Open<CommonSever>(new ComFrameModel());

            DeviceWrites(0x12, 0x34, 0x55, 0xAA, 0x00);
            Thread.Sleep(200);
            DeviceWrites(0x07, 0x00, 0x02, 0x01);
            Thread.Sleep(200);
            DeviceWrites(0x02, 0x0B, 0x55, 0xAA, 0x00, 0x00, 0x00, 0x00, 0xFF);

            var first = NextFrame();
            Assert.Equal(0x07, first.CMD[0]);
            Assert.Equal(new byte[] { 0x01, 0x02 }, first.Data);
            var second = NextFrame();
            Assert.Equal(0x00, second.CMD[0]);
            Assert.Empty(second.Data);
            Assert.True(invalid.TryTake(out var garbage, 1000));
            Assert.Equal(new byte[] { 0x12, 0x34 }, garbage.Data);
        }

        [Fact]
        public void FrameWithBadChecksumIsReportedNotPassedOnAndSpoilsNoFrameBehindIt()
        {
            Open<CommonSever>(new ComFrameModel());

            DeviceWrites(0x55, 0xAA, 0x03, 0x07, 0x00, 0x01, 0x05, 0x00);
            DeviceWrites(0x55, 0xAA, 0x03, 0x08, 0x00, 0x00, 0x0A);

            Assert.Equal(0x08, NextFrame().CMD[0]);
            Assert.True(invalid.TryTake(out var bad, 1000));
            Assert.Equal(8, bad.Data.Length);

            //the length field claims 9 bytes, 5 come: the heartbeat behind them still arrives
            DeviceWrites(0x55, 0xAA, 0x03, 0x07, 0x00, 0x09, 0x01, 0x02, 0x03, 0x04, 0x05);
            DeviceWrites(0x55, 0xAA, 0x03, 0x00, 0x00, 0x00, 0x02);

            Assert.Equal(0x00, NextFrame().CMD[0]);
            Assert.True(invalid.TryTake(out bad, 1000));
            Assert.Equal(11, bad.Data.Length);
            Assert.Empty(frames);
        }

        [Fact]
        public void ZigBeeFrameKeepsItsSequenceNumber()
        {
            Open<ZigBeeSever>(new ZigBeeFrameModel());

            DeviceWrites(0x55, 0xAA, 0x02, 0x12, 0x34, 0x06, 0x00, 0x01, 0x01, 0x4F);

            var frame = Assert.IsType<ZigBeeFrameModel>(NextFrame());
            Assert.Equal(new byte[] { 0x12, 0x34 }, frame.SerialNumber);
            Assert.Equal(0x06, frame.CMD[0]);
            Assert.Equal(new byte[] { 0x01 }, frame.Data);
        }

        public void Dispose()
        {
            device.Close();
            socat.Kill();
            socat.WaitForExit();
            Directory.Delete(dir, true);
        }
    }
}
