/*
 * Tests the PC acting as a ZigBee module. Each module BLL is attached to a test server through
 * Join, which is imported with Call from ZigBeeMcuTests by the static using. The tests then drive
 * the BLL and check the command bytes and payloads in the server's Frames or Commands lists.
 */
using System;
using System.Linq;
using System.Text;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Enum.ZigBee;
using ModuleNetStatus = Calrebex.Debugging.Common.Enum.ZigBee.ModuleNetStatus;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.ZigBee;
using Calrebex.Debugging.ZigBee.BLL;
using Calrebex.Debugging.ZigBee.Model;
using Xunit;
using static Calrebex.Debugging.Tests.ZigBee.ZigBeeMcuTests;

namespace Calrebex.Debugging.Tests.ZigBee
{
    /// <summary>
    /// The PC as module: what the ZigBee, door-lock and apartment module BLLs send to the MCU.
    /// </summary>
    public class ZigBeeModuleTests
    {
        [Fact]
        public void ZigBeeModuleQueriesNotifiesAndSendsDpsToTheMcu()
        {
            // The network status is preset so SendDevNetStatus has a value to send; the test
            // expects NetworkAccess to go out as the single byte 0x01.
            var bll = new ZigBeeModuleBLL { DataModel = new ZigBeeModuleModel { DevNetStatus = new ComboBoxInfoModel<ZigBeeNetStatus> { Key = ZigBeeNetStatus.NetworkAccess } } };
            var server = Join(bll);
            var dp = new byte[] { 0x01, 0x01, 0x00, 0x01, 0x00 };

            bll.QueryProInfo();
            bll.QueryBtnInfo();
            bll.SendDevNetStatus();
            bll.SendDpInfo(dp, "");

            // The frames are checked in call order, so the four calls must stay in this sequence
            // for the indexes below to match.
            Assert.Equal(new[] { 0x01, 0x09, 0x02, 0x04 }, server.Frames.Select(f => f.Cmd));
            Assert.Equal(new byte[] { 0x01 }, server.Frames[2].Data);
            Assert.Equal(dp, server.Frames[3].Data);
            // Every frame, whatever its command, must carry a two-byte serial number.
            Assert.All(server.Frames, f => Assert.Equal(2, f.SerialNumber.Length));
        }

        [Fact]
        public void DoorLockModuleSendsTemporaryPasswordRequestsOnTheDpsTheMcuHandles()
        {
            // A fixed UTC start keeps the encoded validity period the same on every run.
            var start = new DateTime(2024, 1, 1, 8, 0, 0, DateTimeKind.Utc);
            var model = new DoorLockModuleModel
            {
                TemporaryCalrebexNo = "1", TemporaryServerNo = "2", DoorLockManufacturerNo = "3", TemporaryPassword = "654321",
                TemporaryStartTime = start, TemporaryEndTime = start.AddDays(1),
                IsDisposable = new ComboBoxInfoModel<bool> { Key = true }
            };
            var bll = new DoorLockModuleBLL { DataModel = model };
            var server = Join(bll);

            Call(bll, "CreateTemporaryPassword");
            var create = server.Commands.Single().Data;
            Assert.Equal((byte)CMDZigbeeType.CreateTemporaryPasswordRequest, create[0]);
            // Bytes 2 and 3 hold a big-endian length of everything after the four-byte header. For
            // example, a 30-byte request must carry 0x00, 0x1A.
            Assert.Equal(create.Length - 4, create[2] << 8 | create[3]);
            // The numbers "1", "2" and "3" are each encoded as two big-endian bytes. Bytes 10 to
            // 17 are not checked here.
            Assert.Equal(new byte[] { 0, 1, 0, 2, 0, 3 }, create.Skip(4).Take(6));
            // IsDisposable true appears as 1 at offset 18.
            Assert.Equal(1, create[18]);
            // The password follows as UTF-8 text, one byte per digit.
            Assert.Equal("654321", Encoding.UTF8.GetString(create, 19, 6));

            foreach (var (method, dp) in new[] { ("ModifyTemporaryPassword", CMDZigbeeType.ModifyTemporaryPasswordRequest), ("DelTemporaryPassword", CMDZigbeeType.DelTemporaryPasswordRequest),
                ("FreezeTemporaryPassword", CMDZigbeeType.FreezeTemporaryPasswordRequest), ("UnfreezeTemporaryPassword", CMDZigbeeType.UnFreezeTemporaryPasswordRequest) })
            {
                // Clearing first leaves only this call's command, so Single fails if the method
                // sends none or several.
                server.Frames.Clear();
                Call(bll, method);
                Assert.Equal((byte)dp, server.Commands.Single().Data[0]);
            }

            server.Frames.Clear();
            bll.RemoteNoPasswordUnlock();
            // Anonymous remote opening sends only the request DP id followed by three zero bytes.
            Assert.Equal(new byte[] { (byte)CMDZigbeeType.AnonymousRemoteOpenDoorRequest, 0x00, 0x00, 0x00 }, server.Commands.Single().Data);
            Assert.Equal(0x04, server.Commands.Single().Cmd);
        }

        [Fact]
        public void ApartmentModuleCodesAdminPasswordOperationsAsTheMcuReadsThem()
        {
            var bll = new ApartmentModuleBLL();
            // This wraps the by-name call and casts its result to int, so each mapping reads as a
            // plain code.
            int Code(OperationAuthority type) => (int)Call(bll, "GetPasswordManagementOptKey", type);

            Assert.Equal((int)Command44.Modify, Code(OperationAuthority.Modify));
            Assert.Equal((int)Command44.Freeze, Code(OperationAuthority.Freeze));
            Assert.Equal((int)Command44.Unfreeze, Code(OperationAuthority.Unfreeze));
            Assert.Equal((int)Command44.Reset, Code(OperationAuthority.Reset));
            // Add has no code in the admin-password operation set and maps to -1.
            Assert.Equal(-1, Code(OperationAuthority.Add));
            // IC and ID cards map to 1 and 2 in that order.
            Assert.Equal(new[] { 1, 2 }, new[] { RoomCardType.ICCard, RoomCardType.IDCard }.Select(t => (int)Call(bll, "GetCardTypeKey", t)));
        }

        [Fact]
        public void ApartmentModuleSendsNormalDpsAsCommandsAndRecordDpsWithTime()
        {
            var bll = new ApartmentModuleBLL { DataModel = new ApartmentModuleModel { StateNotice = new ComboBoxInfoModel<ModuleNetStatus> { Key = ModuleNetStatus.GatewayAndServerConnected } } };
            var server = Join(bll);
            var dp = new byte[] { 0x08, 0x01, 0x00, 0x01, 0x01 };

            bll.ReportCmd(dp, DpDataType.NormalDp, 0, "");
            // A record DP goes out under command 0x23. A leading 0x00 marks gateway time, and the
            // DP starts at offset 5; bytes 1 to 4 are not checked.
            bll.ReportCmd(dp, DpDataType.RecordDp, (int)DpTimeType.GetWayTime, "");
            bll.StateNotice();

            var sent = server.Commands;
            Assert.Equal(0x04, sent[0].Cmd);
            Assert.Equal(dp, sent[0].Data);
            Assert.Equal(0x23, sent[1].Cmd);
            Assert.Equal(0x00, sent[1].Data[0]);
            Assert.Equal(dp, sent[1].Data.Skip(5));
            Assert.Equal(0x06, sent[2].Cmd);
            // GatewayAndServerConnected is sent as 0x03 under command 0x06.
            Assert.Equal(new byte[] { 0x03 }, sent[2].Data);
        }
    }
}
