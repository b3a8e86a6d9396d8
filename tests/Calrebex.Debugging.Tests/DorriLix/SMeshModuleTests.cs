using System.Linq;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.DorriLix.BLL;
using Calrebex.Debugging.DorriLix.Model;
using Xunit;

namespace Calrebex.Debugging.Tests.DorriLix
{
    /// <summary>
    /// The PC plays the module: the frames the SMesh module BLL sends to the MCU.
    /// (Its answers to the MCU's frames read the WPF language dictionary first and do not run here.)
    /// </summary>
    public class SMeshModuleTests
    {
        private static readonly byte[] Ver = { 0x00 };

        private static (SMeshModuleBLL bll, RecordingServer sever) Module()
        {
            var sever = new RecordingServer();
            var bll = new SMeshModuleBLL { DataModel = new SMeshModuleModel(), PortSever = sever, PortVer = Ver };
            return (bll, sever);
        }

        [Fact]
        public void QueriesGoOutWithoutData()
        {
            var (bll, sever) = Module();

            bll.QueryProInfo();
            bll.GetWorkMode();
            bll.QueryStatus();
            bll.RestoreModule();

            Assert.Equal(new[] { 0x01, 0x02, 0x08, 0xA1 }, sever.Frames.Select(f => f.Cmd));
            Assert.All(sever.Frames, f => Assert.Null(f.Data));
        }

        [Fact]
        public void ReportModuleNetworkSendsTheChosenStatus()
        {
            var (bll, sever) = Module();
            bll.DataModel.DevNetStatus = new ComboBoxInfoModel<ModuleNetStatus> { Key = ModuleNetStatus.NetworkException };

            bll.ReportModuleNetwork();

            var frame = Assert.Single(sever.Frames);
            Assert.Equal(0x03, frame.Cmd);
            Assert.Equal(new byte[] { 0x02 }, frame.Data);
        }

        [Fact]
        public void SendDpInfoSendsADpAsCommandDownAndCombinedDpsAsTheyAre()
        {
            var (bll, sever) = Module();
            var dp = new DPCmdInfo { DpCmdBytes = new byte[] { 0x01, 0x01, 0x00, 0x01, 0x01 } };
            var combined = new byte[] { 0x01, 0x01, 0x00, 0x01, 0x01, 0x03, 0x04, 0x00, 0x01, 0x02 };

            Assert.True(bll.SendDpInfo(dp, ""));
            Assert.True(bll.SendDpInfo(combined, ""));

            Assert.Equal(new[] { 0x06, 0x06 }, sever.Frames.Select(f => f.Cmd));
            Assert.Equal(dp.DpCmdBytes, sever.Frames[0].Data);
            Assert.Same(dp, sever.Frames[0].CmdInfo);
            Assert.Equal(combined, sever.Frames[1].Data);
        }
    }
}
