/*
 * Checks the BLE MCU-side BLLs byte by byte. Each test gives a SingleMCUBLL, a DoorLockMCUBLL or
 * the mesh view model's BLL a RecordingServer as its port. It then drives setting, report or reply
 * methods and compares the recorded frames' command bytes and payloads in order. Private methods
 * such as TransactionReport and GetDPReportBytes are reached through Call, so renaming them, or
 * the mesh view model's dataBLL field, breaks these tests rather than the build.
 */
using System.Linq;
using System.Reflection;
using System.Text;
using Calrebex.Debugging.BLE.BLL;
using Calrebex.Debugging.BLE.Model;
using Calrebex.Debugging.BLE.ViewModel;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Enum.BLE;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Model.Frame;
using Xunit;

namespace Calrebex.Debugging.Tests.BLE
{
    /// <summary>
    /// The PC as the MCU of a BLE module: single point, mesh and door lock.
    /// </summary>
    public class BleMcuTests
    {
        private static readonly byte[] Dp = { 0x01, 0x01, 0x00, 0x01, 0x01 };

        /// <summary>
        /// Finds the method by name among public and non-public instance methods. An unknown name
        /// makes GetMethod return null, so the call throws, and an overloaded name makes GetMethod
        /// throw AmbiguousMatchException.
        /// </summary>
        internal static object Call(object target, string method, params object[] args) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);

        internal static void AssertFrame(RecordingServer.Frame frame, int cmd, params byte[] data)
        {
            Assert.Equal(cmd, frame.Cmd);
            // A null Data counts as an empty payload, so AssertFrame(frame, 0x05) passes for a
            // command sent with no data.
            Assert.Equal(data, frame.Data ?? new byte[0]);
        }

        [Fact]
        public void SingleMcuSendsItsCommandsWithTheChosenValues()
        {
            var port = new RecordingServer();
            var bll = new SingleMCUBLL
            {
                PortSever = port,
                PortVer = new byte[] { 0x00 },
                DataModel = new SingleMCUModel
                {
                    ProVer = "1.2.3",
                    RealTime = new ComboBoxInfoModel<RealTimeType> { Key = RealTimeType.UnixTime },
                    EnabledLowPower = new ComboBoxInfoModel<LowPowerEnabledType> { Key = LowPowerEnabledType.OpenLowPower },
                    BroadcastInterval = 20,
                }
            };

            bll.GetRealTime();
            bll.EnabledLowPower();
            bll.ModifyBroadcastInterval();
            bll.SendMcuVer();
            bll.ResetModuleNew();

            // The recorder keeps frames in send order, so each index matches one of the five calls
            // above.
            var frames = port.Frames;
            AssertFrame(frames[0], 0xE1, 0x01);
            AssertFrame(frames[1], 0xE5, 0x01);
            AssertFrame(frames[2], 0xE2, 20);
            // ProVer "1.2.3" gives the bytes 1, 2, 3 ahead of the 1, 0, 0.
            AssertFrame(frames[3], 0xE9, 1, 2, 3, 1, 0, 0);   // 硬件版本为空时用1.0.0
            AssertFrame(frames[4], 0x05);
        }

        [Fact]
        public void McuReportsNormalDpOn07AndRecordDpOnE0WithItsTimeType()
        {
            var port = new RecordingServer();
            var single = new SingleMCUBLL { PortSever = port, PortVer = new byte[] { 0x00 } };
            var doorLock = new DoorLockMCUBLL { PortSever = port, PortVer = new byte[] { 0x00 } };

            single.ReportCmd(Dp, DpDataType.NormalDp, 0, "");
            single.ReportCmd(Dp, DpDataType.RecordDp, (int)BleDoorLockDpTimeType.ModuleSelfTime, "");
            single.ReportCmd(Dp, DpDataType.RecordDp, (int)BleDoorLockDpTimeType.NoTime, "");
            doorLock.ReportCmd(Dp, DpDataType.NormalDp, 1, "");
            doorLock.ReportCmd(Dp, DpDataType.RecordDp, (int)BleDoorLockDpTimeType.McuSelfTime, "");

            var frames = port.Frames;
            AssertFrame(frames[0], 0x07, Dp);
            // A record data point gets one leading time-type byte: 0x01 for module time and 0x02
            // for no time, and in both cases no time bytes follow.
            AssertFrame(frames[1], 0xE0, new byte[] { 0x01 }.Concat(Dp).ToArray());
            AssertFrame(frames[2], 0xE0, new byte[] { 0x02 }.Concat(Dp).ToArray());
            // The door lock's normal report ignores the time type 1 it was given and sends the
            // payload unchanged on 0x07.
            AssertFrame(frames[3], 0x07, Dp);
            Assert.Equal(0xE0, frames[4].Cmd);
            Assert.Equal(0x03, frames[4].Data[0]);                              // MCU自身时间：13位毫秒时间戳
            // Data is 1 + 13 + 5 = 19 bytes: the type byte, then the digits read as UTF-8 text,
            // then the payload from offset 14.
            Assert.Matches("^[0-9]{13}$", Encoding.UTF8.GetString(frames[4].Data, 1, 13));
            Assert.Equal(Dp, frames[4].Data.Skip(14));
        }

        [Fact]
        public void MeshMcuResetReachesTheModuleThroughTheSingleMcuBll()
        {
            var vm = new MeshMCUViewModel();
            var port = new RecordingServer();
            // dataBLL is private, so it is read by reflection and its port is replaced before the
            // command runs. The mesh reset goes out as 0x04 with no payload, unlike the 0x05 of
            // ResetModuleNew.
            var bll = (SingleMCUBLL)typeof(MeshMCUViewModel).GetField("dataBLL", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(vm);
            bll.PortSever = port;
            bll.PortVer = new byte[] { 0x00 };

            vm.ResetCommand.Execute(null);

            Assert.Same(vm.DataModel, bll.DataModel);
            AssertFrame(Assert.Single(port.Frames), 0x04);
        }

        [Fact]
        public void DoorLockMcuSendsItsSettingsAsOneByteFlags()
        {
            var port = new RecordingServer();
            var bll = new DoorLockMCUBLL { PortSever = port, PortVer = new byte[] { 0x00 }, DataModel = new DoorLockMCUModel { WakeUpTime = 30 } };

            bll.BleBroadcastEnable(BoolType.Yes);
            bll.BleBroadcastEnable(BoolType.No);
            bll.AccessoryFuncEnable(BoolType.Yes);
            bll.SystemTiming(SystemTimingEnabledType.OpenSystemTiming);
            bll.SetWakeUpTime();

            var frames = port.Frames;
            AssertFrame(frames[0], 0xA3, 0x01);
            AssertFrame(frames[1], 0xA3, 0x00);
            // The accessory setting is sent as four bytes, the flag 0x01 followed by three zero
            // bytes, while the other settings take one byte each.
            AssertFrame(frames[2], 0xA6, 0x01, 0x00, 0x00, 0x00);
            AssertFrame(frames[3], 0xE4, 0x01);
            AssertFrame(frames[4], 0xB0, 30);
        }

        [Fact]
        public void DoorLockMcuAnswersTheModulesUnlockDps()
        {
            var port = new RecordingServer();
            var bll = new DoorLockMCUBLL { PortSever = port, PortVer = new byte[] { 0x00 }, DataModel = new DoorLockMCUModel(), DpReturnStatus = DoorLockDPStatusType.Fail };

            // 录入密码开锁方式：dp1 raw，类型1（密码），阶段0，管理员标识1，成员2，硬件号3
            Call(bll, "TransactionReport", new ComFrameModel { Data = new byte[] { 0x01, 0x00, 0x00, 0x05, 0x01, 0x00, 0x01, 0x02, 0x03 } });
            // 远程开锁：回复APP选择的校验状态
            Call(bll, "TransactionReport", new ComFrameModel { Data = new byte[] { 0x3D, 0x00, 0x00, 0x03, 0x00, 0x12, 0x34 } });
            // 蓝牙开锁
            Call(bll, "TransactionReport", new ComFrameModel { Data = new byte[] { 0x06, 0x00, 0x00, 0x02, 0x00, 0x07 } });
            // 开锁方式同步：1组，长度正好
            Call(bll, "TransactionReport", new ComFrameModel { Data = new byte[] { 0x23, 0x00, 0x00, 0x04, 0x01, 0x01, 0x02, 0x03 } });

            var frames = port.Frames;
            // The single enrollment request, of length 5, gets three replies of length 7. They
            // differ only in the byte after the type: 0x00, 0xFC and 0xFF. Each reply ends with an
            // added 0x01 0x00.
            AssertFrame(frames[0], 0x07, 0x01, 0x00, 0x00, 0x07, 0x01, 0x00, 0x01, 0x02, 0x03, 0x01, 0x00);
            AssertFrame(frames[1], 0x07, 0x01, 0x00, 0x00, 0x07, 0x01, 0xFC, 0x01, 0x02, 0x03, 0x01, 0x00);
            AssertFrame(frames[2], 0x07, 0x01, 0x00, 0x00, 0x07, 0x01, 0xFF, 0x01, 0x02, 0x03, 0x01, 0x00);
            // Here, with DpReturnStatus at Fail, the leading 0x00 of the remote-unlock and
            // Bluetooth values comes back as 0x01, and the remaining bytes are kept.
            AssertFrame(frames[3], 0x07, 0x3D, 0x00, 0x00, 0x03, 0x01, 0x12, 0x34);
            AssertFrame(frames[4], 0x07, 0x06, 0x00, 0x00, 0x02, 0x01, 0x07);
            // The sync reply is one byte longer, length 5 instead of 4: 0x00 follows the leading
            // 0x01, and the bytes 01 02 03 are kept.
            AssertFrame(frames[5], 0x07, 0x23, 0x00, 0x00, 0x05, 0x01, 0x00, 0x01, 0x02, 0x03);
            Assert.Equal(6, frames.Count);
        }

        [Fact]
        public void DoorLockDpRepliesCarryTheLengthOfTheirDpType()
        {
            var bll = new DoorLockMCUBLL();
            // Each reply is laid out as DP id, type, 0x00, value length, value; for example, type
            // 5 with value 1, 0 gives 9, 5, 0, 2, 1, 0.
            byte[] Reply(int type, params byte[] value) => (byte[])Call(bll, "GetDPReportBytes", 9, type, value);

            Assert.Equal(new byte[] { 9, 1, 0, 1, 1 }, Reply(1, 5));                   // bool：非0即1
            Assert.Equal(new byte[] { 9, 2, 0, 4, 0, 0, 0, 8 }, Reply(2, 0, 0, 0, 8)); // value：4字节
            Assert.Equal(new byte[] { 9, 4, 0, 1, 2 }, Reply(4, 2));                   // enum
            Assert.Equal(new byte[] { 9, 5, 0, 2, 1, 0 }, Reply(5, 1, 0));             // bitmap
            Assert.Null(Reply(6, 1));                                                  // 未知类型不回复
        }
    }
}
