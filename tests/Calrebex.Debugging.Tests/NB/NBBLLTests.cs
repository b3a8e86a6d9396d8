using System.Linq;
using System.Reflection;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Debugging.NB.BLL;
using Calrebex.Debugging.NB.Model;
using Xunit;

namespace Calrebex.Debugging.Tests.NB
{
    public class NBMCUBLLTests
    {
        private readonly RecordingServer sever = new RecordingServer();
        private readonly NBMCUBLL bll = new NBMCUBLL { DataModel = new NBMCUModel() };

        public NBMCUBLLTests()
        {
            bll.PortSever = sever;
            bll.PortVer = new byte[] { 0x00 };
        }

        [Theory]
        [InlineData(nameof(NBMCUBLL.ResetModule), 0x03)]
        [InlineData(nameof(NBMCUBLL.GetLocalTime), 0x06)]
        [InlineData(nameof(NBMCUBLL.GetGreenTime), 0x10)]
        [InlineData(nameof(NBMCUBLL.QueryNetStrength), 0x0B)]
        [InlineData(nameof(NBMCUBLL.QueryBindingStatus), 0xBB)]
        [InlineData(nameof(NBMCUBLL.GetIMSI), 0xB5)]
        [InlineData(nameof(NBMCUBLL.GetICCID), 0xB6)]
        [InlineData(nameof(NBMCUBLL.GetCESQ), 0xB7)]
        [InlineData(nameof(NBMCUBLL.GetIMEI), 0xBD)]
        public void QueryCommandsSendTheirCommandWithNoData(string job, int cmd)
        {
            typeof(NBMCUBLL).GetMethod(job).Invoke(bll, null);

            Assert.Equal(new byte[] { 0x55, 0xAA, 0x00, (byte)cmd, 0x00, 0x00, (byte)(0xFF + cmd) }, Assert.Single(sever.Frames).Bytes);
        }

        [Fact]
        public void SleepLockSendsTheSelectedLockAsOneByte()
        {
            bll.DataModel.SleepLock = new ComboBoxInfoModel<SleepLockFuncType> { Key = SleepLockFuncType.LockSleepLock };

            bll.SetSleepLock();

            Assert.Equal(new byte[] { 0x55, 0xAA, 0x00, 0xB2, 0x00, 0x01, 0x01, 0xB3 }, Assert.Single(sever.Frames).Bytes);
        }

        [Fact]
        public void HeartbeatIntervalT3324AndRtcTimeSendFourBytesBigEndianAndRtcTimeIsAtLeastFive()
        {
            bll.DataModel.HeartbeatInterval = 3600;
            bll.DataModel.T3324TimeOut = 0x01020304;
            bll.DataModel.RTCTime = 3;

            bll.SetHeartbeatInterval();
            bll.SetT3324();
            bll.SetRTCTime();
            bll.DataModel.RTCTime = 600;
            bll.SetRTCTime();

            Assert.Equal(new byte[] { 0x55, 0xAA, 0x00, 0xB3, 0x00, 0x04, 0x00, 0x00, 0x0E, 0x10, 0xD4 }, sever.Frames[0].Bytes);
            Assert.Equal(new byte[] { 0x55, 0xAA, 0x00, 0xB9, 0x00, 0x04, 0x01, 0x02, 0x03, 0x04, 0xC6 }, sever.Frames[1].Bytes);
            Assert.Equal(new byte[] { 0x00, 0x00, 0x00, 0x05 }, sever.Frames[2].Bytes.Skip(6).Take(4));
            Assert.Equal(new byte[] { 0x00, 0x00, 0x02, 0x58 }, sever.Frames[3].Bytes.Skip(6).Take(4));
        }

        [Fact]
        public void NormalDpIsReportedWithCommand05AndRecordDpWithCommand08AfterSevenTimeBytes()
        {
            var dp = new DPCmdInfo { DpCmdBytes = new byte[] { 0x01, 0x01, 0x00, 0x01, 0x01 } };

            Assert.True(bll.ReportCmd(dp, DpDataType.NormalDp, 0, ""));
            Assert.True(bll.ReportCmd(new byte[] { 0x65, 0x02, 0x00, 0x01, 0x03 }, DpDataType.RecordDp, 0, ""));

            Assert.Equal(new byte[] { 0x55, 0xAA, 0x00, 0x05, 0x00, 0x05, 0x01, 0x01, 0x00, 0x01, 0x01, 0x0D }, sever.Frames[0].Bytes);
            Assert.Same(dp, sever.Frames[0].CmdInfo);
            Assert.Equal(new byte[] { 0x55, 0xAA, 0x00, 0x08, 0x00, 0x0C, 0, 0, 0, 0, 0, 0, 0, 0x65, 0x02, 0x00, 0x01, 0x03 }, sever.Frames[1].Bytes.Take(18));
        }

        [Fact]
        public void ManualReplyLeavesTheModuleFramesUnanswered()
        {
            bll.testReplyType = TestReplyType.ManualReply;
            var frame = new ComFrameModel { Header = new byte[] { 0x55, 0xAA }, Version = new byte[] { 0x00 }, CMD = new byte[] { 0x02 }, Data = new byte[] { 0x04 } };

            typeof(NBMCUBLL).GetMethod("DataAnalysis", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(bll, new object[] { frame });

            Assert.Empty(sever.Frames);
        }
    }

    public class NBModuleBLLTests
    {
        private readonly RecordingServer sever = new RecordingServer();
        private readonly NBModuleBLL bll = new NBModuleBLL { DataModel = new NBModuleModel() };

        public NBModuleBLLTests()
        {
            bll.PortSever = sever;
            bll.PortVer = new byte[] { 0x00 };
        }

        [Fact]
        public void QueryProInfoAndBatteryCheckSendTheirCommandWithNoData()
        {
            bll.QueryProInfo();
            bll.ElectricQuantityDetection();

            Assert.Equal(new byte[] { 0x55, 0xAA, 0x00, 0x01, 0x00, 0x00, 0x00 }, sever.Frames[0].Bytes);
            Assert.Equal(new byte[] { 0x55, 0xAA, 0x00, 0xBC, 0x00, 0x00, 0xBB }, sever.Frames[1].Bytes);
        }

        [Fact]
        public void DevNetStatusSendsTheSelectedStatus()
        {
            bll.DataModel.DevNetStatus = new ComboBoxInfoModel<NBDevNetStatus> { Key = NBDevNetStatus.BindingAndConnectedCalrebex };

            bll.QueryDevNetStatus();

            Assert.Equal(new byte[] { 0x55, 0xAA, 0x00, 0x02, 0x00, 0x01, 0x04, 0x06 }, Assert.Single(sever.Frames).Bytes);
        }

        [Fact]
        public void DpIsSentDownWithCommand09FromACommandOrFromCombinedBytes()
        {
            var dp = new DPCmdInfo { DpCmdBytes = new byte[] { 0x01, 0x01, 0x00, 0x01, 0x00 } };

            Assert.True(bll.SendDpInfo(dp, ""));
            Assert.True(bll.SendDpInfo(new byte[] { 0x02, 0x02, 0x00, 0x04, 0x00, 0x00, 0x00, 0x10 }, ""));

            Assert.Equal(new byte[] { 0x55, 0xAA, 0x00, 0x09, 0x00, 0x05, 0x01, 0x01, 0x00, 0x01, 0x00, 0x10 }, sever.Frames[0].Bytes);
            Assert.Same(dp, sever.Frames[0].CmdInfo);
            Assert.Equal(new byte[] { 0x55, 0xAA, 0x00, 0x09, 0x00, 0x08, 0x02, 0x02, 0x00, 0x04, 0x00, 0x00, 0x00, 0x10, 0x28 }, sever.Frames[1].Bytes);
        }
    }
}
