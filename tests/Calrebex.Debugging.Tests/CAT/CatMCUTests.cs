using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Calrebex.Debugging.CAT.BLL;
using Calrebex.Debugging.CAT.Model;
using Calrebex.Debugging.Common.Enum.CAT;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Sever;
using Calrebex.Module;
using Xunit;

namespace Calrebex.Debugging.Tests.CAT
{
    /// <summary>
    /// The PC plays the MCU: the frames CatMCUBLL sends to the CAT.1 module.
    /// (The answers to the module's frames read the WPF language dictionary first and do not run here.)
    /// </summary>
    public class CatMCUTests
    {
        private static readonly byte[] Ver = { 0x03 };

        private static (CatMCUBLL bll, RecordingServer sever) Mcu()
        {
            var sever = new RecordingServer();
            var bll = new CatMCUBLL { DataModel = new CatMCUModel(), PortSever = sever, PortVer = Ver };
            return (bll, sever);
        }

        private static byte[] Hex(string hex) => hex.Length == 0 ? null : Function.HexStringToBytes(hex);

        [Theory]
        [InlineData(nameof(CatMCUBLL.CheckModuleFunc), 0x0E, "")]
        [InlineData(nameof(CatMCUBLL.GetMac), 0x2D, "")]
        [InlineData(nameof(CatMCUBLL.QueryMemory), 0x0F, "")]
        [InlineData(nameof(CatMCUBLL.NetStatus), 0x2B, "")]
        [InlineData(nameof(CatMCUBLL.QueryRssi), 0x24, "")]
        [InlineData(nameof(CatMCUBLL.StopHeart), 0x25, "")]
        [InlineData(nameof(CatMCUBLL.GetLocalTime), 0x1C, "")]
        [InlineData(nameof(CatMCUBLL.GetSystemTime), 0x0C, "")]
        [InlineData(nameof(CatMCUBLL.ResetModule), 0x04, "")]
        [InlineData(nameof(CatMCUBLL.GetWorkMode), 0x71, "01")]
        [InlineData(nameof(CatMCUBLL.GetIMSI), 0x71, "02")]
        [InlineData(nameof(CatMCUBLL.GetIMCI), 0x71, "03")]
        [InlineData(nameof(CatMCUBLL.GetIMEI), 0x71, "04")]
        [InlineData(nameof(CatMCUBLL.GpsPositionInfo), 0x71, "10")]
        [InlineData(nameof(CatMCUBLL.GpsSignalStrength), 0x71, "11")]
        [InlineData(nameof(CatMCUBLL.GpsSpeed), 0x71, "12")]
        [InlineData(nameof(CatMCUBLL.WiFiPositionInfo), 0x71, "20")]
        [InlineData(nameof(CatMCUBLL.GetLBSPosition), 0x71, "21")]
        [InlineData(nameof(CatMCUBLL.GetGnssMainState), 0x71, "22")]
        [InlineData(nameof(CatMCUBLL.GNSSMainsStatus), 0x71, "22")]
        [InlineData(nameof(CatMCUBLL.PhoneAnswer), 0x71, "2302")]
        [InlineData(nameof(CatMCUBLL.PhoneHangUp), 0x71, "2303")]
        [InlineData(nameof(CatMCUBLL.PhoneStateQuery), 0x71, "2304")]
        [InlineData(nameof(CatMCUBLL.ElectricityQuery), 0x71, "25")]
        [InlineData(nameof(CatMCUBLL.ChargeStateQuery), 0x71, "26")]
        [InlineData(nameof(CatMCUBLL.AudioPlayQuery), 0x71, "28")]
        [InlineData(nameof(CatMCUBLL.QueryPosition), 0x71, "30")]
        public void QueryCommandSendsItsCommandAndSubCommand(string method, int cmd, string data)
        {
            var (bll, sever) = Mcu();

            typeof(CatMCUBLL).GetMethod(method, Type.EmptyTypes).Invoke(bll, null);

            var frame = Assert.Single(sever.Frames);
            Assert.Equal(cmd, frame.Cmd);
            Assert.Equal(Hex(data), frame.Data);
            Assert.Equal(Ver, frame.Version);
        }

        [Fact]
        public void SettingCommandsSendTheModelsChoices()
        {
            var (bll, sever) = Mcu();
            var m = bll.DataModel;
            m.CatWorkModel = new ComboBoxInfoModel<WorkModeType> { Key = WorkModeType.FlightMode };
            m.ResetGPIO = 7;
            m.LevelType = new ComboBoxInfoModel<LevelType> { Key = LevelType.HighLevel };
            m.GnssSwitch = new ComboBoxInfoModel<GNSSSwitchType> { Key = GNSSSwitchType.Opened };
            m.MainPowerState = new ComboBoxInfoModel<GNSSMainPowerState> { Key = GNSSMainPowerState.OpenMains };
            m.GpsControlCmd = new ComboBoxInfoModel<ControlCommandType> { Key = ControlCommandType.StartUp };
            m.PositionType = new ComboBoxInfoModel<PositionType> { Key = PositionType.Galileo };
            m.VolumeType = new ComboBoxInfoModel<VolumeType> { Key = VolumeType.ConverseVolume };
            m.Volume = 60;
            m.Port = new ComboBoxInfoModel<SDKAudioPortType> { Key = SDKAudioPortType.UplinkPlay };
            m.ControlWord = new ComboBoxInfoModel<SDKAudioControlType> { Key = SDKAudioControlType.Play };
            m.FileFormat = new ComboBoxInfoModel<int> { Key = 3 };
            m.VolumeFilePath = "a.mp3";

            bll.SetCatWorkMode();
            bll.GpsResetStatus();
            bll.GNSSSwitch();
            bll.GnssMainPower();
            bll.GpsPositionFunc();
            bll.SetVolume();
            bll.SetSDKVolume();

            Assert.Equal(new[] { 0x05, 0x72, 0x72, 0x72, 0x72, 0x72, 0x71 }, sever.Frames.Select(f => f.Cmd));
            Assert.Equal(new byte[] { 0x04 }, sever.Frames[0].Data);
            Assert.Equal(new byte[] { 0x83, 7, 1 }, sever.Frames[1].Data);
            Assert.Equal(new byte[] { 0x86, 1 }, sever.Frames[2].Data);
            Assert.Equal(new byte[] { 0x85, 1 }, sever.Frames[3].Data);
            Assert.Equal(new byte[] { 0x81, 1, 5 }, sever.Frames[4].Data);
            Assert.Equal(new byte[] { 0x87, 2, 60 }, sever.Frames[5].Data);
            Assert.Equal(new byte[] { 0x27, 1, 1, 3 }.Concat(Encoding.UTF8.GetBytes("a.mp3")), sever.Frames[6].Data);
        }

        [Theory]
        [InlineData(FunctionItem.WifiPostionControll, 0x82)]
        [InlineData(FunctionItem.WifiPositionCycle, 0x88)]
        [InlineData(FunctionItem.WifiPositionLoop, 0x89)]
        public void WiFiPositionFuncSendsTheSubCommandOfTheFunctionItem(FunctionItem item, byte sub)
        {
            var (bll, sever) = Mcu();
            bll.DataModel.FunctionItems = new ComboBoxInfoModel<FunctionItem> { Key = item };
            bll.DataModel.WiFiControlCmd = new ComboBoxInfoModel<ControlCommandType> { Key = ControlCommandType.StartUp };

            bll.WiFiPositionFunc();

            var frame = Assert.Single(sever.Frames);
            Assert.Equal(0x72, frame.Cmd);
            Assert.Equal(new byte[] { sub, 1 }, frame.Data);
        }

        [Fact]
        public void CallOutAndSendMessageCarryTheNumberAndTheSmsAsGb2312Json()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            var (bll, sever) = Mcu();
            bll.DataModel.CallOutNumber = "10086";
            bll.DataModel.SendPhoneNumber = "13800000000";
            bll.DataModel.SendMessage = "你好";

            bll.CallOut();
            bll.SendMessage();

            Assert.Equal(new byte[] { 0x23, 1 }.Concat(Encoding.ASCII.GetBytes("10086")), sever.Frames[0].Data);
            var sms = sever.Frames[1].Data;
            Assert.Equal(new byte[] { 0x24, 1 }, sms.Take(2));
            Assert.Equal("{\"n\":\"13800000000\",\"c\":\"你好\"}", Encoding.GetEncoding("gb2312").GetString(sms.Skip(2).ToArray()));
        }

        [Fact]
        public void ReportCmdSendsTheDpBytesWithTheReportCommand()
        {
            var (bll, sever) = Mcu();
            var dp = new DPCmdInfo { DpCmdBytes = new byte[] { 0x01, 0x01, 0x00, 0x01, 0x01 } };

            bll.ReportCmd(dp, 0x22);
            bll.ReportCmd(new byte[] { 0x02, 0x02, 0x00, 0x04, 0, 0, 0, 9 }, 0x07);

            Assert.Equal(new[] { 0x22, 0x07 }, sever.Frames.Select(f => f.Cmd));
            Assert.Equal(dp.DpCmdBytes, sever.Frames[0].Data);
        }

        /// <summary>The answer to the module's state query (0x08) fills each DP through SetObjDpInfo: a bitmap of fewer than eight labels still takes its one byte.</summary>
        [Fact]
        public void StateAnswerGivesABitmapOfFewerThanEightLabelsOneByte()
        {
            var (bll, _) = Mcu();
            var dpList = new System.Collections.Generic.List<byte>();
            var bitmap = new DpDataItem { Property = new Property { Type = "bitmap", Label = new System.Collections.Generic.List<string> { "fault1", "fault2", "fault3" } } };

            typeof(CatMCUBLL).GetMethod("SetObjDpInfo", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(bll, new object[] { bitmap, dpList });

            Assert.Equal(new byte[] { 0x05, 0x00, 0x01, 0x01 }, dpList);
        }

        [Fact]
        public void StartRegistersTheReceiveHandlerWithTheOpenServer()
        {
            var dir = Path.Combine(Path.GetTempPath(), "calrebex-cat-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            using (var socat = Process.Start("socat", $"pty,raw,echo=0,link={dir}/app pty,raw,echo=0,link={dir}/device"))
            {
                for (int i = 0; i < 50 && !File.Exists($"{dir}/app"); i++) Thread.Sleep(100);
                var server = Function.Connect<CommonSever>($"{dir}/app", 115200);
                Assert.True(server.Start());
                var bll = new CatMCUBLL { DataModel = new CatMCUModel(), PortSever = server, PortVer = Ver };

                bll.Start();

                var handlers = (System.Collections.IList)typeof(FrameHandler).GetField("handlers", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(server.FrameHandler);
                var handler = (Delegate)((dynamic)Assert.Single(handlers.Cast<object>())).Key;
                Assert.Same(bll, handler.Target);
                Assert.Equal("DataReceived", handler.Method.Name);
                server.Stop();
                socat.Kill();
            }
            Directory.Delete(dir, true);
        }
    }
}
