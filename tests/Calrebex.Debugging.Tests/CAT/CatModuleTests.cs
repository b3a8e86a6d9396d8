using System.Linq;
using System.Text;
using Calrebex.Debugging.CAT.BLL;
using Calrebex.Debugging.CAT.Model;
using Calrebex.Debugging.Common.Enum.CAT;
using Calrebex.Debugging.Common.Model;
using Xunit;

namespace Calrebex.Debugging.Tests.CAT
{
    /// <summary>
    /// The PC plays the CAT.1 module: the frames CatModuleBLL sends to the MCU.
    /// (Its answers to the MCU's frames read the WPF language dictionary first and do not run here.)
    /// </summary>
    public class CatModuleTests
    {
        private static readonly byte[] Ver = { 0x00 };

        private static (CatModuleBLL bll, RecordingServer sever) Module()
        {
            var sever = new RecordingServer();
            var bll = new CatModuleBLL { DataModel = new CatModuleModel(), PortSever = sever, PortVer = Ver };
            return (bll, sever);
        }

        [Fact]
        public void QueriesGoOutEmptyAndTheNetStatusWithTheChosenStatus()
        {
            var (bll, sever) = Module();
            bll.DataModel.NetStatus = new ComboBoxInfoModel<NetStatusType> { Key = NetStatusType.ConnectCloud };

            bll.QueryProInfo();
            bll.QueryWorkMode();
            bll.QueryStatus();
            bll.SendDevNetStatus();

            Assert.Equal(new[] { 0x01, 0x02, 0x08, 0x03 }, sever.Frames.Select(f => f.Cmd));
            Assert.All(sever.Frames.Take(3), f => Assert.Null(f.Data));
            Assert.Equal(new byte[] { 4 }, sever.Frames[3].Data);
        }

        [Fact]
        public void IncomingCallAndSmsNotifyGoUpAsSubCommands()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            var (bll, sever) = Module();
            bll.DataModel.IncomingPhoneNum = "10086";
            bll.DataModel.PhoneNumber = "13800000000";
            bll.DataModel.Message = "你好";

            bll.ComingReminder();
            bll.SMSNotify();

            Assert.All(sever.Frames, f => Assert.Equal(0x71, f.Cmd));
            Assert.Equal(new byte[] { 0x23, 0 }.Concat(Encoding.ASCII.GetBytes("10086")), sever.Frames[0].Data);
            var sms = sever.Frames[1].Data;
            Assert.Equal(new byte[] { 0x24, 0 }, sms.Take(2));
            Assert.Equal($"{{\"n\":\"13800000000\",\"t\":\"{bll.DataModel.SMSTime}\",\"c\":\"你好\"}}",
                Encoding.GetEncoding("gb2312").GetString(sms.Skip(2).ToArray()));
        }

        [Fact]
        public void StartUpgradeAnnouncesTheFileLengthOnlyWhenAFileIsImported()
        {
            var (bll, sever) = Module();
            bll.StartUpgrade();
            Assert.Empty(sever.Frames);

            bll.UpgradeFileBytes = new byte[0x0102];
            bll.DataModel.OtaTransEveryLen = 512;
            bll.StartUpgrade();

            var frame = Assert.Single(sever.Frames);
            Assert.Equal(0x0A, frame.Cmd);
            Assert.Equal(new byte[] { 0, 0, 0x01, 0x02 }, frame.Data);
            Assert.Equal(0, bll.DataModel.OtaTransEveryLen);
        }

        [Fact]
        public void SendDpInfoSendsTheDpBytesAsCommandDown()
        {
            var (bll, sever) = Module();
            var dp = new DPCmdInfo { DpCmdBytes = new byte[] { 0x01, 0x01, 0x00, 0x01, 0x01 } };

            Assert.True(bll.SendDpInfo(dp, ""));
            Assert.True(bll.SendDpInfo(new byte[] { 0x02, 0x04, 0x00, 0x01, 0x00 }, ""));

            Assert.Equal(new[] { 0x06, 0x06 }, sever.Frames.Select(f => f.Cmd));
            Assert.Equal(dp.DpCmdBytes, sever.Frames[0].Data);
        }
    }
}
