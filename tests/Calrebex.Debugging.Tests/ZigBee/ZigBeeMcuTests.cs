/*
 * Runs the ZigBee, door-lock and apartment MCU BLLs against a ZigBee recording server and checks
 * the frames they send toward the module. Join gives any BaseBLL a fresh recorder and version
 * 0x03, and Call invokes a member by its name and argument types, so private handlers such as
 * TmpPasswordUnlock can be driven directly. Module requests go in through TransactionReport with a
 * fixed two-byte sequence number, and the tests follow which reply echoes that number and which
 * follow-up reports come after it. Most door-lock tests read the recorder's Commands list; the
 * others read Frames.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Debugging.ZigBee;
using Calrebex.Debugging.ZigBee.BLL;
using Calrebex.Debugging.ZigBee.Model;
using Xunit;

namespace Calrebex.Debugging.Tests.ZigBee
{
    /// <summary>
    /// The PC as MCU: what the ZigBee, door-lock and apartment MCU BLLs send to the module.
    /// </summary>
    public class ZigBeeMcuTests
    {
        /// <summary>
        /// The sequence number passed in with module requests; the immediate reply to a request
        /// must carry it back.
        /// </summary>
        private static readonly byte[] Seq = { 0x12, 0x34 };

        /// <summary>
        /// Returns the recorder so the test can read what the BLL sent; creating one per call keeps
        /// tests apart.
        /// </summary>
        internal static ZigBeeRecordingServer Join(BaseBLL bll)
        {
            var server = new ZigBeeRecordingServer();
            bll.PortSever = server;
            bll.PortVer = new byte[] { 0x03 };
            return server;
        }

        /// <summary>
        /// The method is looked up by the runtime types of args, so each argument must have its
        /// parameter's exact type (an int literal matches only int), and a null argument would
        /// throw in GetType.
        /// </summary>
        internal static object Call(object target, string method, params object[] args) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, args.Select(a => a.GetType()).ToArray(), null).Invoke(target, args);

        /// <summary>
        /// A null data argument checks for a frame without payload, and every frame must carry a
        /// two-byte serial number, whatever its value.
        /// </summary>
        private static void AssertFrame(ZigBeeRecordingServer.Frame frame, int cmd, byte[] data)
        {
            Assert.Equal(cmd, frame.Cmd);
            Assert.Equal(data, frame.Data);
            Assert.Equal(2, frame.SerialNumber.Length);
        }

        [Fact]
        public void ZigBeeMcuSendsModuleControlFrames()
        {
            // ChannelValue 15 is expected as the function-test byte. KeyID is 300, beyond a byte's
            // range, and the scene wake-up frame is expected to carry 255.
            var bll = new ZigBeeMCUBLL { DataModel = new ZigBeeMCUModel { ChannelValue = 15, KeyID = 300 } };
            var server = Join(bll);

            // ConfigModule and ResetModule share 0x03 and differ only in their data byte, 0x01
            // against 0x00.
            bll.ConfigModule();
            bll.ResetModule();
            bll.TimeSync();
            bll.FunctionTest();
            bll.SceneWakeup();

            AssertFrame(server.Frames[0], 0x03, new byte[] { 0x01 });
            AssertFrame(server.Frames[1], 0x03, new byte[] { 0x00 });
            AssertFrame(server.Frames[2], 0x24, null);
            AssertFrame(server.Frames[3], 0x08, new byte[] { 15 });
            AssertFrame(server.Frames[4], 0x0A, new byte[] { 255 });
        }

        [Fact]
        public void ZigBeeMcuReportsPassiveDpsOn05AndActiveOn06()
        {
            var bll = new ZigBeeMCUBLL { DataModel = new ZigBeeMCUModel() };
            var server = Join(bll);
            var dp = new byte[] { 0x01, 0x01, 0x00, 0x01, 0x01 };

            // The report mode is read on each call, so switching it between calls changes the
            // command word: Passive gives 0x05, Active gives 0x06.
            bll.DataModel.ReportType = new ComboBoxInfoModel<ReportMode> { Key = ReportMode.Passive };
            bll.ReportCmd(dp, DpDataType.NormalDp, 0, "");
            bll.DataModel.ReportType = new ComboBoxInfoModel<ReportMode> { Key = ReportMode.Active };
            bll.ReportCmd(dp, DpDataType.NormalDp, 0, "");

            AssertFrame(server.Frames[0], (int)CMDType.PassiveReport, dp);
            AssertFrame(server.Frames[1], (int)CMDType.ActiveReport, dp);
            Assert.Equal(0x05, server.Frames[0].Cmd);
        }

        [Fact]
        public void DoorLockMcuWakesTheModuleBeforeACommand()
        {
            var bll = new DoorLockMCUBLL { DataModel = new DoorLockMCUModel() };
            var server = Join(bll);

            // The reset produces two frames: first a wake-up marked IsActiveWakeUp, with command
            // 0x00 and no data, then the reset itself as 0x03 with 0x00.
            bll.ResetModule();

            Assert.Equal(2, server.Frames.Count);
            Assert.True(server.Frames[0].IsActiveWakeUp);
            AssertFrame(server.Frames[0], 0x00, null);
            AssertFrame(server.Frames[1], 0x03, new byte[] { 0x00 });
        }

        [Fact]
        public void DoorLockMcuAcknowledgesAPasswordUnlockRequestWithItsSequenceNumber()
        {
            var bll = new DoorLockMCUBLL { DataModel = new DoorLockMCUModel() };
            var server = Join(bll);
            // The acknowledgement echoes this DP, except that the byte after the two-byte length
            // goes from 0x01 to 0x00, and it reuses Seq.
            var request = new byte[] { 0x31, 0x03, 0x00, 0x03, 0x01, 0xAB, 0xCD };

            bll.TransactionReport(new ZigBeeFrameModel { Data = request }, Seq);

            var sent = server.Commands;
            Assert.Equal(3, sent.Count);
            AssertFrame(sent[0], 0x05, new byte[] { 0x31, 0x03, 0x00, 0x03, 0x00, 0xAB, 0xCD });
            Assert.Equal(Seq, sent[0].SerialNumber);
            // The two follow-ups go under T_23byte, and their DPs start at index 5, behind a
            // five-byte header that these checks skip.
            Assert.Equal(new byte[] { 0x16, 0x01, 0x00, 0x01, 0x01 }, sent[1].Data.Skip(5));
            Assert.Equal(new byte[] { 0x29, 0x02, 0x00, 0x04, 0x00, 0x00, 0x00, 0x00 }, sent[2].Data.Skip(5));
            Assert.All(sent.Skip(1), f => Assert.Equal((int)TagType.T_23byte, f.Cmd));
        }

        [Fact]
        public void DoorLockMcuOpensForAListedRemotePasswordOnly()
        {
            var bll = new DoorLockMCUBLL { DataModel = new DoorLockMCUModel() };
            // One listed password with ID 7; the ID comes back in the last byte of the record
            // follow-up.
            bll.DataModel.RemotePasswordList.Add(new RemotePasswordModel { Password = "123456", PasswordID = 7 });
            var server = Join(bll);
            // Builds a remote-open DP with a two-byte length of 6, followed by the password as
            // UTF-8 text.
            byte[] Request(string pwd) => new byte[] { (byte)CMDZigbeeType.RemoteOpenDoorRequest, 0x00, 0x00, 0x06 }.Concat(Encoding.UTF8.GetBytes(pwd)).ToArray();

            bll.TransactionReport(new ZigBeeFrameModel { Data = Request("654321") }, Seq);
            // A password that is not in the list produces no frame at all.
            Assert.Empty(server.Commands);

            bll.TransactionReport(new ZigBeeFrameModel { Data = Request("123456") }, Seq);
            var sent = server.Commands;
            // A listed password gives three frames: two 0x05 reports, the first echoing Seq, then
            // a 0x23 record ending in PasswordID 7.
            Assert.Equal(3, sent.Count);
            AssertFrame(sent[0], 0x05, new byte[] { 0x16, 0x01, 0x00, 0x01, 0x01 });
            Assert.Equal(Seq, sent[0].SerialNumber);
            AssertFrame(sent[1], 0x05, new byte[] { 0x26, 0x01, 0x00, 0x01, 0x01 });
            Assert.Equal(0x23, sent[2].Cmd);
            Assert.Equal(new byte[] { 0x29, 0x02, 0x00, 0x04, 0x00, 0x00, 0x00, 0x07 }, sent[2].Data.Skip(5));
        }

        [Fact]
        public void DoorLockMcuUnlocksWithoutPasswordClearsTemporaryPasswordsAndForwardsOtherDps()
        {
            var bll = new DoorLockMCUBLL { DataModel = new DoorLockMCUModel() };
            var server = Join(bll);

            // An anonymous open request with zero length still unlocks, and its record ends in
            // 0x01 instead of a password ID.
            bll.TransactionReport(new ZigBeeFrameModel { Data = new byte[] { (byte)CMDZigbeeType.AnonymousRemoteOpenDoorRequest, 0x00, 0x00, 0x00 } }, Seq);
            var sent = server.Commands;
            Assert.Equal(new[] { 0x05, 0x05, 0x23 }, sent.Select(f => f.Cmd));
            Assert.Equal(Seq, sent[0].SerialNumber);
            Assert.Equal(new byte[] { 0x29, 0x02, 0x00, 0x04, 0x00, 0x00, 0x00, 0x01 }, sent[2].Data.Skip(5));

            server.Frames.Clear();
            // A clear request carrying three two-byte IDs: 1, 2 and 3.
            var clear = new byte[] { (byte)CMDZigbeeType.ClearTemporaryPasswordRequest, 0x00, 0x00, 0x06, 0, 1, 0, 2, 0, 3 };
            bll.TransactionReport(new ZigBeeFrameModel { Data = clear }, Seq);
            sent = server.Commands;
            // The reply repeats the IDs with the length raised from 6 to 7 and a trailing 0x01
            // appended; the same DP is then sent again as a record behind the five-byte header.
            AssertFrame(sent[0], 0x05, new byte[] { 0x1D, 0x00, 0x00, 0x07, 0, 1, 0, 2, 0, 3, 0x01 });
            Assert.Equal(new byte[] { 0x1D, 0x00, 0x00, 0x07, 0, 1, 0, 2, 0, 3, 0x01 }, sent[1].Data.Skip(5));

            server.Frames.Clear();
            var other = new byte[] { 0x65, 0x01, 0x00, 0x01, 0x01 };
            // A DP id with no dedicated handling is forwarded unchanged as a concentrator report.
            bll.TransactionReport(new ZigBeeFrameModel { Data = other }, Seq);
            AssertFrame(server.Commands.Single(), (int)CMDZigbeeType.ConcentratorReport, other);
        }

        [Fact]
        public void DoorLockMcuUnlocksWithATemporaryPasswordId()
        {
            var bll = new DoorLockMCUBLL { DataModel = new DoorLockMCUModel() };
            var server = Join(bll);

            // The int literal 5 matches an int parameter through Call's type-based lookup.
            Call(bll, "TmpPasswordUnlock", 5);

            var sent = server.Commands;
            Assert.Equal(0x23, sent[0].Cmd);
            // The record carries ID 5 in the last byte of a four-byte value; an 0x05 unlock report
            // follows it.
            Assert.Equal(new byte[] { 0x03, 0x02, 0x00, 0x04, 0x00, 0x00, 0x00, 0x05 }, sent[0].Data.Skip(5));
            AssertFrame(sent[1], 0x05, new byte[] { 0x26, 0x01, 0x00, 0x01, 0x01 });
        }

        [Fact]
        public void DoorLockMcuReportsNormalDpsRawAndRecordDpsWithTime()
        {
            var bll = new DoorLockMCUBLL { DataModel = new DoorLockMCUModel() };
            var server = Join(bll);
            var dp = new byte[] { 0x08, 0x02, 0x00, 0x04, 0x00, 0x00, 0x00, 0x50 };

            // The normal DP goes out raw under 0x05. Record DPs go under 0x23, with first byte
            // 0x00 for gateway time and 0x01 for MCU time, and the DP from index 5 onward.
            bll.ReportCmd(dp, DpDataType.NormalDp, 0, "");
            bll.ReportCmd(dp, DpDataType.RecordDp, (int)DpTimeType.GetWayTime, "");
            bll.ReportCmd(dp, DpDataType.RecordDp, (int)DpTimeType.MCUReportTime, "");

            var sent = server.Commands;
            AssertFrame(sent[0], 0x05, dp);
            Assert.Equal(0x23, sent[1].Cmd);
            Assert.Equal(0x00, sent[1].Data[0]);
            Assert.Equal(0x01, sent[2].Data[0]);
            Assert.Equal(dp, sent[2].Data.Skip(5));
        }

        [Fact]
        public void DoorLockMcuStampsMcuTimeRecordsWithLocalTimeAndDynamicPasswordsWithUtc()
        {
            var bll = new DoorLockMCUBLL { DataModel = new DoorLockMCUModel() };
            var server = Join(bll);
            // The clocks are read before the calls, so each sent time must fall between that
            // reading, minus one second of slack, and the moment of the check.
            DateTime local = DateTime.Now, utc = DateTime.UtcNow;

            bll.ReportCmd(new byte[] { 0x08, 0x01, 0x00, 0x01, 0x01 }, DpDataType.RecordDp, (int)DpTimeType.MCUReportTime, "");
            bll.OpenByDynamicPassword(new DynamicPasswordModel { InputDynamicPassword = "12345678", AdminList = new System.Collections.ObjectModel.ObservableCollection<AdminPwdModel>() });

            var sent = server.Commands;
            // The MCU-time record carries local time right after its first byte, while the
            // dynamic-password frame starts with a UTC time.
            Assert.InRange(Function.ByteToDateTime(sent[0].Data.Skip(1).Take(4).ToArray()), local.AddSeconds(-1), DateTime.Now);
            Assert.InRange(Function.ByteToDateTime(sent[1].Data.Take(4).ToArray()), utc.AddSeconds(-1), DateTime.UtcNow);
        }

        [Fact]
        public void DoorLockMcuSendsTheDynamicPasswordWithTheAdminPasswords()
        {
            var bll = new DoorLockMCUBLL { DataModel = new DoorLockMCUModel() };
            var server = Join(bll);
            var model = new DynamicPasswordModel { InputDynamicPassword = "12345678", AdminList = new System.Collections.ObjectModel.ObservableCollection<AdminPwdModel> { new AdminPwdModel { Password = "111" } } };

            // The same model is sent twice: once with one admin and once after AdminList is
            // emptied.
            bll.OpenByDynamicPassword(model);
            model.AdminList.Clear();
            bll.OpenByDynamicPassword(model);

            var sent = server.Commands;
            Assert.Equal(0x07, sent[0].Cmd);
            // After four leading bytes come the password text, admin count 1, length 3 and the
            // admin password.
            Assert.Equal(Encoding.UTF8.GetBytes("12345678").Concat(new byte[] { 1, 3 }).Concat(Encoding.UTF8.GetBytes("111")), sent[0].Data.Skip(4));
            // With no admins, the password is followed by just two zero bytes.
            Assert.Equal(Encoding.UTF8.GetBytes("12345678").Concat(new byte[] { 0, 0 }), sent[1].Data.Skip(4));
        }

        [Fact]
        public void DoorLockMcuRequestsOtaContentAndReportsTheResult()
        {
            var bll = new DoorLockMCUBLL { DataModel = new DoorLockMCUModel { OTAPid = "abcdefgh", OTAUpgradedVersion = "1.0.1" } };
            var server = Join(bll);
            // The private offset 20 and chunk size 10 are set directly, so the request's numbers
            // are known in advance.
            typeof(DoorLockMCUBLL).GetField("otaCurrentOffset", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(bll, 20);
            typeof(DoorLockMCUBLL).GetField("otaCurrentEverySize", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(bll, 10);
            var pid = Encoding.UTF8.GetBytes("abcdefgh");

            Call(bll, "ReqOtaFirmwareContent");
            Call(bll, "ReportOtaResult", 0);

            // The content request carries the PID text, a 0x41 byte, the offset as four big-endian
            // bytes (0, 0, 0, 20) and the size 10.
            AssertFrame(server.Frames[0], 0x0C, pid.Concat(new byte[] { 0x41, 0, 0, 0, 20, 10 }).ToArray());
            // This frame goes out with serial number 0, 0 instead of an echoed sequence number.
            Assert.Equal(new byte[] { 0, 0 }, server.Frames[0].SerialNumber);
            // The result report puts result 0 first, followed by the PID and the 0x41 byte.
            AssertFrame(server.Frames[1], 0x0D, new byte[] { 0 }.Concat(pid).Concat(new byte[] { 0x41 }).ToArray());
        }

        [Fact]
        public void ApartmentMcuReportsLockStatesOnQuery()
        {
            var bll = new ApartmentMCUBLL { DataModel = new ApartmentMCUModel() };
            var server = Join(bll);
            // Builds a lock-state query whose single data byte names the state type; type 0 asks
            // for every state.
            ZigBeeFrameModel Query(byte type) => new ZigBeeFrameModel { Data = new byte[] { (byte)TSLCmd.LockStateQuery, 0x04, 0x00, 0x01, type } };

            Call(bll, "TransactionReport", Query(0));
            // Type 0 yields four reports whose DP ids, once sorted, are 0x1A to 0x1D; the order in
            // which they are sent is not checked.
            Assert.Equal(new byte[] { 0x1A, 0x1B, 0x1C, 0x1D }, server.Frames.Select(f => f.Data[5]).OrderBy(b => b));
            Assert.All(server.Frames, f => Assert.Equal((int)ZigBeeCMD.StateReport, f.Cmd));
            // each DP's declared length is what it carries, and what its type (value: 4 bytes, bool/enum: 1) holds
            Assert.All(server.Frames.Select(f => f.Data.Skip(5).ToArray()), dp => { Assert.Equal(dp.Length - 4, dp[2] << 8 | dp[3]); Assert.Equal(dp[1] == 0x02 ? 4 : 1, dp.Length - 4); });

            server.Frames.Clear();
            // Asking for Volume returns only DP 0x1B, with the single value byte 0x00.
            Call(bll, "TransactionReport", Query((byte)DoorLockStatusType.Volume));
            Assert.Equal(new byte[] { 0x1B, 0x04, 0x00, 0x01, 0x00 }, server.Frames.Single().Data.Skip(5));
        }

        [Fact]
        public void ApartmentMcuForwardsOtherDpsThatCarryAType()
        {
            var bll = new ApartmentMCUBLL { DataModel = new ApartmentMCUModel() };
            var server = Join(bll);

            // A DP whose type byte is zero is dropped and produces no frame.
            Call(bll, "TransactionReport", new ZigBeeFrameModel { Data = new byte[] { 0x65, 0x00, 0x00, 0x00 } });
            Assert.Empty(server.Frames);

            var dp = new byte[] { 0x65, 0x01, 0x00, 0x01, 0x01 };
            Call(bll, "TransactionReport", new ZigBeeFrameModel { Data = dp });
            // With a non-zero type, the DP is forwarded unchanged as an automatic report.
            AssertFrame(server.Frames.Single(), (int)ZigBeeCMD.AutoReport, dp);
        }

        [Fact]
        public void ApartmentMcuReportsALocalPasswordChangeWithItsValidityForEveryOfferedAuthority()
        {
            var start = new DateTime(2024, 1, 1, 8, 0, 0);   //as the date pickers give it
            var model = new ApartmentMCUModel
            {
                MemberType = new ComboBoxInfoModel<MemberType> { Key = MemberType.Visitor },
                LocalPasswordNo = "3",
                LocalPassword = "1234",
                LocalPasswordStartTime = start,
                LocalPasswordEndTime = start.AddYears(1)
            };
            var bll = new ApartmentMCUBLL { DataModel = model };
            var server = Join(bll);
            // what the view's authority list (InitOperationAuthorityList) offers over all member types
            var offered = new[] { OperationAuthority.Once, OperationAuthority.Times, OperationAuthority.Duress, OperationAuthority.Forbidden,
                OperationAuthority.CancelProhibited, OperationAuthority.AlwaysOpeningStart, OperationAuthority.AlwaysOpeningStop };

            // Each authority is sent as its own change, so the frames pair with the offered list
            // in order.
            foreach (var authority in offered)
            {
                model.OperationAuthority = new ComboBoxInfoModel<OperationAuthority> { Key = authority };
                bll.ChangeLocalPassword();
            }

            // Zip pairs each sent frame with the authority that produced it.
            Assert.All(server.Commands.Zip(offered), sent =>
            {
                var (frame, authority) = sent;
                Assert.Equal(0x05, frame.Cmd);
                Assert.Equal(new byte[] { 0, 0 }, frame.SerialNumber);
                // Length 0x11 is 17: authority 1, member type 1, password number 2, start 4, end
                // 4, password length 1 and password 4.
                Assert.Equal(new byte[] { (byte)TSLCmd.TempPsswordResultReport, 0x00, 0x00, 0x11, (byte)authority, (byte)MemberType.Visitor, 0x00, 0x03 }, frame.Data.Take(8));
                // The start and end times are four bytes each and must convert back to exactly the
                // picker values, so any time-zone shift would show up here.
                Assert.Equal("2024/01/01 08:00:00", Function.ByteToDateTimeStr(frame.Data.Skip(8).Take(4).ToArray()));
                Assert.Equal("2025/01/01 08:00:00", Function.ByteToDateTimeStr(frame.Data.Skip(12).Take(4).ToArray()));
                // The password's length byte, followed by its text.
                Assert.Equal(new byte[] { 4, (byte)'1', (byte)'2', (byte)'3', (byte)'4' }, frame.Data.Skip(16));
            });
        }

        [Fact]
        public void ApartmentMcuReportsTemporaryPasswordAndRoomCardResultsAsProtocolCodes()
        {
            var bll = new ApartmentMCUBLL();
            // Local helpers that call the private mapping methods with a model holding just the
            // chosen result.
            int PwdCode(TemporaryPasswordResult r) => (int)Call(bll, "GetTemporaryPasswordResultKey", new TemporaryPasswordModel { TemporaryPasswordResult = new ComboBoxInfoModel<TemporaryPasswordResult> { Key = r } });
            int CardCode(RoomCardResult r) => (int)Call(bll, "GetRoomCardResultKey", new RoomCardModel { RoomCardResult = new ComboBoxInfoModel<RoomCardResult> { Key = r } });

            // InvalidTime shares code 2 with the full case, and Fail maps to -1; room cards follow
            // the same table.
            Assert.Equal(new[] { 0, 1, 2, 2, 3, -1 }, new[] { TemporaryPasswordResult.Success, TemporaryPasswordResult.DuplicatePassword, TemporaryPasswordResult.PasswordFull, TemporaryPasswordResult.InvalidTime, TemporaryPasswordResult.PasswordNoExist, TemporaryPasswordResult.Fail }.Select(PwdCode));
            Assert.Equal(new[] { 0, 1, 2, 2, 3, -1 }, new[] { RoomCardResult.Success, RoomCardResult.Duplicate, RoomCardResult.Full, RoomCardResult.InvalidTime, RoomCardResult.NoExist, RoomCardResult.Fail }.Select(CardCode));
        }
    }
}
