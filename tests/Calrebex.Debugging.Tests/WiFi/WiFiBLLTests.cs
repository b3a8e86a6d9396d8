/*
 * Drives the WiFi, low-power, door-lock and HomeKit BLLs against a recording port server and
 * checks the frames they emit: the command word, the payload bytes and the protocol version. Each
 * test class builds its BLL, sets the recorder as PortSever and sets PortVer, so every send lands
 * in the recorder's Frames list in call order and can be asserted by index. Private members such
 * as the file transfer state and TransFileInfo are reached by reflection, which lets a test send
 * one package at a time without a live module. Two tests read files from the source tree, which
 * they find by walking up from the test output folder.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Enum.WiFi;
using Calrebex.Debugging.Common.Enum.Gateway;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.WiFi.BLL;
using Calrebex.Debugging.WiFi.Model;
using Newtonsoft.Json;
using Xunit;

namespace Calrebex.Debugging.Tests.WiFi
{
    /// <summary>The WiFi door-lock and HomeKit tabs, each against the other side's BLL.</summary>
    public class DoorLockHomeKitTabTests
    {
        /// <summary>The shipped Config/Service.json, read as both HomeKit view models read it: products by category number, services and their features of the types a command row knows.</summary>
        [Fact]
        public void ShippedHomeKitServiceFileListsProductsServicesAndFeatures()
        {
            // Walks up from the output folder until a directory containing CalrebexAssistant
            // appears, so the test can only pass when run inside the source tree.
            var dir = new System.IO.DirectoryInfo(AppContext.BaseDirectory);
            while (!System.IO.Directory.Exists(System.IO.Path.Combine(dir.FullName, "CalrebexAssistant"))) dir = dir.Parent;
            var model = Calrebex.Debugging.Common.Help.Function.JsonDiserialData<HomeKitServiceModel>(System.IO.Path.Combine(dir.FullName, "CalrebexAssistant", "Config", "Service.json"));

            // At least two products must be listed, so a truncated or emptied file fails here.
            Assert.True(model.HK_Data.Count >= 2);
            // Convert.ToInt32 accepts ProNumber in whatever form it is stored; a non-numeric value
            // throws, and zero or a negative value fails the check.
            Assert.All(model.HK_Data, p => Assert.True(Convert.ToInt32(p.ProNumber) > 0));
            Assert.All(model.HK_Data.SelectMany(p => p.Services), p => Assert.False(string.IsNullOrEmpty(p.Mark)));
            var features = model.HK_Data.SelectMany(p => p.Services).SelectMany(p => p.Features).ToList();
            // Feature types are limited to the seven a command row handles, so an unknown or
            // misspelled type fails here.
            Assert.All(features, p => Assert.Contains(p.FeatureType, new[] { "bool", "int", "uint", "float", "ulong", "string", "raw" }));
            // At least one feature must be flagged optional, so the file exercises the optional
            // case as well as the required one.
            Assert.Contains(features, p => p.FeatureFlag == "optional");
        }
    }

    /// <summary>
    /// xUnit creates a new instance for each test, so the recorder and the BLL start empty every
    /// time and Assert.Single on Frames counts only that test's sends.
    /// </summary>
    public class WiFiMCUBLLTests
    {
        private readonly RecordingServer sever = new RecordingServer();
        private readonly WiFiMCUBLL bll = new WiFiMCUBLL();

        /// <summary>
        /// Runs before every test body: without PortSever the BLL has nowhere to send, and PortVer
        /// 0x03 is the version every frame is expected to carry.
        /// </summary>
        public WiFiMCUBLLTests()
        {
            bll.PortSever = sever;
            bll.PortVer = new byte[] { 0x03 };
        }

        /// <summary>
        /// Each row holds an action on the BLL, the command word it must produce and the expected
        /// payload. The 0x34 rows, and likewise the 0x05 rows, share a command word and differ only
        /// in their first data byte.
        /// </summary>
        public static IEnumerable<object[]> MCUCommands => new List<object[]>
        {
            new object[] { (Action<WiFiMCUBLL>)(b => b.ResetModule()), 0x04, new byte[0] },
            new object[] { (Action<WiFiMCUBLL>)(b => b.SetEZModel()), 0x05, new byte[] { 0x00 } },
            new object[] { (Action<WiFiMCUBLL>)(b => b.SetAPModel()), 0x05, new byte[] { 0x01 } },
            new object[] { (Action<WiFiMCUBLL>)(b => b.GetSystemTime()), 0x0C, new byte[0] },
            new object[] { (Action<WiFiMCUBLL>)(b => b.QueryMemory()), 0x0F, new byte[0] },
            new object[] { (Action<WiFiMCUBLL>)(b => b.GetLocalTime()), 0x1C, new byte[0] },
            new object[] { (Action<WiFiMCUBLL>)(b => b.QueryRssi()), 0x24, new byte[0] },
            new object[] { (Action<WiFiMCUBLL>)(b => b.StartFlowServer()), 0x26, new byte[0] },
            new object[] { (Action<WiFiMCUBLL>)(b => b.InfraredTest()), 0x2F, new byte[0] },
            new object[] { (Action<WiFiMCUBLL>)(b => b.OpenResetStatusNotification()), 0x34, new byte[] { 0x04 } },
            new object[] { (Action<WiFiMCUBLL>)(b => b.GetMapSessionID()), 0x34, new byte[] { 0x06 } },
            new object[] { (Action<WiFiMCUBLL>)(b => b.OpenBleRemCtrlCmd()), 0x35, new byte[] { 0x02 } },
            new object[] { (Action<WiFiMCUBLL>)(b => b.ReportAttachDpCmd(new byte[] { 0x01, 0x02 })), 0x36, new byte[] { 0x01, 0x02 } },
            new object[] { (Action<WiFiMCUBLL>)(b => b.WakeModule()), 0x65, new byte[] { 0x02 } },
        };

        /// <summary>The MCU's own commands go out with the command words the module's BLL switches on.</summary>
        [Theory]
        [MemberData(nameof(MCUCommands))]
        public void MCUCommandsGoOutWithTheirProtocolCommandWord(Action<WiFiMCUBLL> job, int cmd, byte[] data)
        {
            job(bll);

            // Assert.Single also proves the call sent exactly one frame, with no wake-up before it
            // and no follow-up after it.
            var frame = Assert.Single(sever.Frames);
            Assert.Equal((byte)cmd, frame.Cmd);
            // Commands without a payload may leave Data null, so null is compared as an empty
            // array.
            Assert.Equal(data, frame.Data ?? new byte[0]);
            // The version byte comes from the PortVer set in the constructor.
            Assert.Equal(new byte[] { 0x03 }, Assert.Single(sever.Frames).Version);
        }

        /// <summary>
        /// File transfer sub-command 0x04: the type byte is the one the module's BLL reads (0 interrupt all,
        /// 1 interrupt the current file, 2 get the status); only the interrupts carry a reason.
        /// </summary>
        [Theory]
        [InlineData(FileInterruptUpdateType.Interrupt, 0x00, 0x03)]
        [InlineData(FileInterruptUpdateType.InterruptCurrFile, 0x01, 0x03)]
        [InlineData(FileInterruptUpdateType.GetCurrentStatus, 0x02, 0x00)]
        public void FileTransferInterruptCarriesTheTypeTheModuleReadsAndAReasonOnlyForInterrupts(FileInterruptUpdateType type, int typeByte, int reasonByte)
        {
            // Both selections are set in every row. The rows expect Overheat on the wire as 0x03
            // for the two interrupt types but 0x00 for GetCurrentStatus, so the reason must be
            // dropped when it does not apply rather than copied.
            bll.DataModel.TranUpdateType = new ComboBoxInfoModel<FileInterruptUpdateType> { Key = type };
            bll.DataModel.TranUpdateReason = new ComboBoxInfoModel<RefuseDownloadReason> { Key = RefuseDownloadReason.Overheat };

            bll.FileInterUpdateCmd();

            var frame = Assert.Single(sever.Frames);
            Assert.Equal(0x37, frame.Cmd);
            // The payload is always three bytes: sub-command, type byte, reason byte.
            Assert.Equal(new byte[] { 0x04, (byte)typeByte, (byte)reasonByte }, frame.Data);
        }

        /// <summary>File upload (0x37, sub-command 0x07): file id, 4-byte offset and the package, the last one shorter.</summary>
        [Fact]
        public void FileUploadPackagesCarryFileIdOffsetAndTheirSliceOfTheFile()
        {
            var path = System.IO.Path.GetTempFileName();
            // The ten bytes are 1 to 10, so each slice can be recognised by its values.
            System.IO.File.WriteAllBytes(path, Enumerable.Range(1, 10).Select(p => (byte)p).ToArray());
            var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            // fileList and packSize are private, so setting them directly skips FileUploadCmd and
            // fixes the package size at four bytes.
            typeof(WiFiMCUBLL).GetField("fileList", flags).SetValue(bll, new List<WiFiFileTransferModel> { new WiFiFileTransferModel { FileID = 7, FilePath = path } });
            typeof(WiFiMCUBLL).GetField("packSize", flags).SetValue(bll, 4);
            var trans = typeof(WiFiMCUBLL).GetMethod("TransFileInfo", flags);
            try
            {
                // The offset is currentPackageNo times packSize. With packSize 4, package 1 starts
                // at offset 4 (bytes 5 to 8) and package 2 at offset 8, which leaves only bytes 9
                // and 10.
                typeof(WiFiMCUBLL).GetField("currentPackageNo", flags).SetValue(bll, 1);
                trans.Invoke(bll, null);
                typeof(WiFiMCUBLL).GetField("currentPackageNo", flags).SetValue(bll, 2);
                trans.Invoke(bll, null);
            }
            finally
            {
                // Deleting in finally keeps the temp file from surviving an exception thrown by
                // the invoke.
                System.IO.File.Delete(path);
            }

            Assert.All(sever.Frames, p => Assert.Equal(0x37, p.Cmd));
            // The layout is sub-command 0x07, file id 7, the offset as four big-endian bytes (4),
            // then the slice.
            Assert.Equal(new byte[] { 0x07, 0x07, 0x00, 0x00, 0x00, 0x04, 5, 6, 7, 8 }, sever.Frames[0].Data);
            // The last package holds just the two remaining bytes, not a padded four.
            Assert.Equal(new byte[] { 0x07, 0x07, 0x00, 0x00, 0x00, 0x08, 9, 10 }, sever.Frames[1].Data);
        }

        /// <summary>
        /// Both calls go out under 0x34. The country code travels behind sub-command 0x09 as JSON
        /// text whose value is the single byte 0x02 placed between the braces, not its text form.
        /// The log setting travels behind 0x08, with OpenDebugLog expected as 0x02.
        /// </summary>
        [Fact]
        public void ModuleDataAndLogSettingsGoAsExpandingServiceSubCommands()
        {
            bll.DataModel.SetCountryCode = new ComboBoxInfoModel<WiFiCountryCodeType> { Key = WiFiCountryCodeType.JP };
            bll.DataModel.LogManage = LogManageType.OpenDebugLog;

            bll.SetModuleData();
            bll.AdjustLog();

            Assert.All(sever.Frames, p => Assert.Equal(0x34, p.Cmd));
            Assert.Equal(new byte[] { 0x09 }.Concat(Encoding.UTF8.GetBytes("{\"cc\":")).Concat(new byte[] { 0x02 }).Concat(Encoding.UTF8.GetBytes("}")), sever.Frames[0].Data);
            Assert.Equal(new byte[] { 0x08, 0x02 }, sever.Frames[1].Data);
        }

        /// <summary>
        /// File upload reads the package size from the size text the list shows for the chosen code (either language):
        /// the packages are as long as the module expects for that code.
        /// </summary>
        [Fact]
        public void FileUploadSendsPackagesOfTheSizeTheModuleMapsTheChosenCodeTo()
        {
            // Walks up to the folder holding Calrebex.sln, because the language resource files
            // live there.
            var dir = new System.IO.DirectoryInfo(AppContext.BaseDirectory);
            while (!System.IO.File.Exists(System.IO.Path.Combine(dir.FullName, "Calrebex.sln"))) dir = dir.Parent;
            var path = System.IO.Path.GetTempFileName();
            // At 10241 bytes the file is longer than the largest package (10240), so the first
            // data package is full-length for every size choice.
            System.IO.File.WriteAllBytes(path, new byte[10241]);
            // The file reaches the BLL through the public FileList, marked checked, unlike the
            // earlier test, which sets the private list directly.
            bll.DataModel.FileList = new ObservableCollection<WiFiFileTransferModel> { new WiFiFileTransferModel { IsChecked = true, FileID = 1, FilePath = path } };
            var trans = typeof(WiFiMCUBLL).GetMethod("TransFileInfo", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            // Expected package lengths, paired by position with FileTransferSize values 0 to 7.
            var sizes = new[] { 256, 512, 1024, 2048, 3072, 4096, 5120, 10240 };
            try
            {
                foreach (var language in new[] { "zh-cn", "en-us" })
                {
                    // Loads each language resource file as XML and keys its elements by their
                    // x:Key attribute, giving the texts Dict_Size0 to Dict_Size7 that the size
                    // list shows.
                    var texts = System.Xml.Linq.XDocument.Load(System.IO.Path.Combine(dir.FullName, "Calrebex.Styles", "Language", language + ".xaml")).Root.Elements()
                        .ToDictionary(e => (string)e.Attribute((System.Xml.Linq.XNamespace)"http://schemas.microsoft.com/winfx/2006/xaml" + "Key"), e => e.Value);
                    for (int i = 0; i < sizes.Length; i++)
                    {
                        // Clearing the recorder for each size makes index 0 and index 1 refer to
                        // this iteration's frames only.
                        sever.Frames.Clear();
                        // Key and DisplayName are both set, and the package length must come out
                        // the same whichever language's text is shown.
                        bll.DataModel.UploadPackSize = new ComboBoxInfoModel<FileTransferSize> { Key = (FileTransferSize)i, DisplayName = texts["Dict_Size" + i] };

                        // FileUploadCmd sends the 0x06 announcement; the reflective TransFileInfo
                        // call then sends one 0x07 data package.
                        bll.FileUploadCmd();
                        trans.Invoke(bll, null);

                        Assert.Equal(new[] { 0x06, 0x07 }, sever.Frames.Select(p => (int)p.Data[0]));
                        // The six header bytes are sub-command, file id and the four-byte offset,
                        // followed by the package. For example, index 2 gives 6 + 1024 = 1030
                        // bytes.
                        Assert.Equal(6 + sizes[i], sever.Frames[1].Data.Length);
                    }
                }
            }
            finally
            {
                System.IO.File.Delete(path);
            }
        }

        /// <summary>The new-function notice (0x37, sub-command 0x00) carries the JSON names the module reads.</summary>
        [Fact]
        public void NewFunctionNoticeGoesAsTheFunctionSetModelTheModuleReads()
        {
            // The three combo selections together are expected to produce Abv 5, and
            // NoStorageCache is expected to produce OTAMethod 1.
            bll.DataModel.McuOTAMethod = new ComboBoxInfoModel<WiFiNewFuncSeType> { Key = WiFiNewFuncSeType.NoStorageCache };
            bll.DataModel.BleRemoteCtrl = new ComboBoxInfoModel<McuRfControl> { Key = McuRfControl.ControlOpen };
            bll.DataModel.RfControl = new ComboBoxInfoModel<McuRfControl> { Key = McuRfControl.ControlClose };
            bll.DataModel.NewFuncSet = new ComboBoxInfoModel<FuncSetType> { Key = FuncSetType.BleStatusOpen };
            // These are text fields, expected on the wire as the numbers outIRInfo 3 and Buff 2.
            bll.DataModel.OutIRValue = "3";
            bll.DataModel.BufValue = "2";

            bll.NewFuncNotifyCmd();

            var frame = Assert.Single(sever.Frames);
            Assert.Equal(new[] { 0x37, 0x00 }, new[] { frame.Cmd, frame.Data[0] });
            // The bytes after sub-command 0x00 are UTF-8 JSON. Deserializing them through
            // WiFiNewFuncSetModel makes the check depend on the property names, not on field order
            // or spacing.
            var set = JsonConvert.DeserializeObject<WiFiNewFuncSetModel>(Encoding.UTF8.GetString(frame.Data.Skip(1).ToArray()));
            Assert.Equal<(int, int?, int?, int)>((1, 5, 3, 2), (set.OTAMethod, set.Abv, set.outIRInfo, set.Buff));
        }

        /// <summary>The WiFi and HomeKit MCUs answer the module's state query with SetObjDpInfo's bytes for each DP: a bitmap of fewer than eight labels still takes its one byte.</summary>
        [Theory]
        [InlineData(typeof(WiFiMCUBLL))]
        [InlineData(typeof(HomeKitMCUBLL))]
        public void StateAnswerGivesABitmapOfFewerThanEightLabelsOneByte(Type mcu)
        {
            // SetObjDpInfo appends its output to this list.
            var dpList = new List<byte>();
            // Three labels need only three bits, fewer than a full byte.
            var bitmap = new DpDataItem { Property = new Property { Type = "bitmap", Label = new List<string> { "fault1", "fault2", "fault3" } } };

            // GetUninitializedObject skips the constructor, so any instance field the method reads
            // is still at its default value.
            mcu.GetMethod("SetObjDpInfo", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(mcu), new object[] { bitmap, dpList });

            // Four bytes in all, so the three-label bitmap still takes one value byte rather than
            // none.
            Assert.Equal(new byte[] { 0x05, 0x00, 0x01, 0x01 }, dpList);
        }
    }

    public class WiFiModuleBLLTests
    {
        private readonly RecordingServer sever = new RecordingServer();
        private readonly WiFiModuleBLL bll = new WiFiModuleBLL { DataModel = new WiFiModuleModel() };

        public WiFiModuleBLLTests()
        {
            bll.PortSever = sever;
            bll.PortVer = new byte[] { 0x03 };
        }

        [Fact]
        public void ModuleQueriesTheMCUAndStartsTheUpgradeWithTheFileLength()
        {
            // ConnectedCloud is expected on the wire as 0x04.
            bll.DataModel.DevNetStatus = new ComboBoxInfoModel<DevNetStatus> { Key = DevNetStatus.ConnectedCloud };
            // 0x0102 is 258 bytes, so the upgrade start carries the length as 00 00 01 02.
            bll.UpgradeFileBytes = new byte[0x0102];

            bll.QueryWorkMode();
            bll.SendDevNetStatus();
            bll.QueryStatus();
            bll.StartUpgrade();

            // Four calls give four frames in call order: work-mode query, net status, status
            // query, then upgrade start.
            Assert.Equal(new[] { 0x02, 0x03, 0x08, 0x0A }, sever.Frames.Select(p => p.Cmd));
            Assert.Equal(new byte[] { 0x04 }, sever.Frames[1].Data);
            Assert.Equal(new byte[] { 0x00, 0x00, 0x01, 0x02 }, sever.Frames[3].Data);
        }

        [Fact]
        public void StartUpgradeWithoutAFileSendsNothing()
        {
            // UpgradeFileBytes is left unset, and with no file StartUpgrade must send no frame at
            // all.
            bll.StartUpgrade();

            Assert.Empty(sever.Frames);
        }
    }

    public class DoorLockMCUBLLTests
    {
        private readonly RecordingServer sever = new RecordingServer();
        private readonly DoorLockMCUBLL bll = new DoorLockMCUBLL();

        public DoorLockMCUBLLTests()
        {
            bll.PortSever = sever;
            bll.PortVer = new byte[] { 0x00 };
        }

        [Theory]
        [InlineData(TempPwdGroupType.Single, 0x11)]
        [InlineData(TempPwdGroupType.Multi, 0x13)]
        [InlineData(TempPwdGroupType.Schedule, 0x14)]
        public void TemporaryPasswordRequestsUseTheCommandOfTheirGroup(TempPwdGroupType type, int cmd)
        {
            // All three stores get an entry, so the test can see that only the requested group's
            // store is emptied.
            bll.DataModel.TempPwd = "123456";
            bll.DataModel.TempPwdList = new ObservableCollection<TempPwdModel> { new TempPwdModel() };
            bll.DataModel.TempPwdScheduleList = new ObservableCollection<TempPwdModel> { new TempPwdModel() };

            bll.ReqTempPwd(type);

            var frame = Assert.Single(sever.Frames);
            Assert.Equal((byte)cmd, frame.Cmd);
            // The request has no payload; a null Data counts as empty.
            Assert.Empty(frame.Data ?? new byte[0]);
            // Each check holds exactly for its own group: the requested store is cleared and the
            // other two keep their entry.
            Assert.Equal(type == TempPwdGroupType.Single, bll.DataModel.TempPwd == "");
            Assert.Equal(type == TempPwdGroupType.Multi, bll.DataModel.TempPwdList.Count == 0);
            Assert.Equal(type == TempPwdGroupType.Schedule, bll.DataModel.TempPwdScheduleList.Count == 0);
        }

        /// <summary>
        /// Shared setup for a doorbell event, sub-command one, real-time video capture and a fixed
        /// photo time; only the time type changes between tests.
        /// </summary>
        private void SetCapture(WiFiDoorLockDpTimeType timeType)
        {
            bll.DataModel.EventInfo = new ComboBoxInfoModel<EventInfoType> { Key = EventInfoType.DoorbellReport };
            bll.DataModel.UploadPhotoWifiLock = new UploadPhotoWifiLockModel
            {
                SubCommand = new ComboBoxInfoModel<SubCommand> { Key = SubCommand.SubCommandOne },
                CaptureType = new ComboBoxInfoModel<CaptureType> { Key = CaptureType.RealTimeVideo },
                TimeType = new ComboBoxInfoModel<WiFiDoorLockDpTimeType> { Key = timeType },
                PhotoTime = new DateTime(2024, 5, 6, 7, 8, 9)
            };
        }

        [Fact]
        public void CaptureNotifyCarriesSubCommandEventCaptureTypeAndTheLocalPhotoTime()
        {
            SetCapture(WiFiDoorLockDpTimeType.LocalTime);

            bll.CaptureNotifyEvent(false);

            var frame = Assert.Single(sever.Frames);
            Assert.Equal(0x64, frame.Cmd);
            // The final seven bytes are the time field: a leading 0x01, then the year within its
            // century, month, day, hour, minute and second.
            Assert.Equal(new byte[] { 0x01, 0x00, (byte)EventInfoType.DoorbellReport, 0x02, 0x00, 0x00, 0x01, 24, 5, 6, 7, 8, 9 }, frame.Data);
        }

        [Fact]
        public void CaptureNotifyWithoutTimeSendsSevenZeroBytesForTheTime()
        {
            SetCapture(WiFiDoorLockDpTimeType.None);

            bll.CaptureNotifyEvent(false);

            // With no time type, all seven bytes from index 6 are zero, the leading byte included.
            Assert.Equal(new byte[7], Assert.Single(sever.Frames).Data.Skip(6));
        }

        [Fact]
        public void PictureDownloadNotifySendsTheSinglePackageSize()
        {
            // The selected key goes out unchanged as a single byte.
            bll.DataModel.SingleDownloadSize = new ComboBoxInfoModel<int> { Key = 4 };

            bll.NotifyPictureDownload();

            var frame = Assert.Single(sever.Frames);
            Assert.Equal(0x65, frame.Cmd);
            Assert.Equal(new byte[] { 0x04 }, frame.Data);
        }

        /// <summary>DP report: plain DPs go as 0x05 as they are, record DPs as 0x08 behind a time header.</summary>
        [Fact]
        public void DpReportSendsNormalDpsAsTheyAreAndRecordDpsWithTheLocalTime()
        {
            var dp = new byte[] { 0x08, 0x04, 0x00, 0x01, 0x02 };
            var time = new DateTime(2023, 12, 31, 23, 59, 58);

            // A normal DP ignores the time arguments and goes out under 0x05 exactly as given.
            bll.ReportCmd(dp, time, DpDataType.NormalDp, (int)WiFiDoorLockDpTimeType.LocalTime, "");
            bll.ReportCmd(dp, time, DpDataType.RecordDp, (int)WiFiDoorLockDpTimeType.LocalTime, "");

            Assert.Equal(new[] { 0x05, 0x08 }, sever.Frames.Select(p => p.Cmd));
            Assert.Equal(dp, sever.Frames[0].Data);
            // For the record DP only the tail is pinned: the DP bytes come last and something
            // precedes them, while the header's layout is left unchecked.
            Assert.Equal(dp, sever.Frames[1].Data.Skip(sever.Frames[1].Data.Length - dp.Length));
            Assert.True(sever.Frames[1].Data.Length > dp.Length);
        }

        [Fact]
        public void DynamicPasswordCheckSendsTimePasswordAndCheckedAdministrators()
        {
            bll.DataModel.PwdBaseService = new ComboBoxInfoModel<DoorLockPwdServiceEnum> { Key = DoorLockPwdServiceEnum.Open };

            bll.CheckDynamicPassword(new DynamicPasswordModel
            {
                InputDynamicPassword = "1234",
                AdminList = new ObservableCollection<AdminPwdModel> { new AdminPwdModel { Password = "88" } }
            });

            var frame = Assert.Single(sever.Frames);
            Assert.Equal(0x12, frame.Cmd);
            // Only the last nine bytes are compared: password length 4, the four password bytes,
            // admin count 1, admin password length 2 and its two bytes; anything before them is
            // left unchecked.
            Assert.Equal(new byte[] { 0x04 }.Concat(Encoding.UTF8.GetBytes("1234")).Concat(new byte[] { 0x01, 0x02 }).Concat(Encoding.UTF8.GetBytes("88")),
                frame.Data.Skip(frame.Data.Length - 9));
        }
    }

    public class LowPowerMCUBLLTests
    {
        [Fact]
        public void DpReportSendsNormalDpsAs05AndRecordDpsAs08()
        {
            var sever = new RecordingServer();
            var bll = new LowPowerMCUBLL { DataModel = new LowPowerMCUModel(), PortSever = sever, PortVer = new byte[] { 0x00 } };
            var dp = new byte[] { 0x01, 0x01, 0x00, 0x01, 0x01 };

            // The normal report goes out under 0x05. Both record reports go out under 0x08, and
            // their first byte follows the time type: 0x00 without local time, 0x01 with it.
            bll.ReportCmd(dp, DpDataType.NormalDp, (int)WiFiLowPowerDpTimeType.NoWithLocalTime, "");
            bll.ReportCmd(dp, DpDataType.RecordDp, (int)WiFiLowPowerDpTimeType.NoWithLocalTime, "");
            bll.ReportCmd(dp, DpDataType.RecordDp, (int)WiFiLowPowerDpTimeType.WithLocalTime, "");

            Assert.Equal(new[] { 0x05, 0x08, 0x08 }, sever.Frames.Select(p => p.Cmd));
            Assert.Equal(dp, sever.Frames[0].Data);
            Assert.Equal(new byte[] { 0x00, 0x01 }, sever.Frames.Skip(1).Select(p => p.Data[0]));
            // Every record payload ends with the DP bytes, whatever header precedes them.
            Assert.All(sever.Frames.Skip(1), p => Assert.Equal(dp, p.Data.Skip(p.Data.Length - dp.Length)));
        }
    }

    public class HomeKitBLLTests
    {
        /// <summary>
        /// Each test gets a fresh recorder, because xUnit creates a new instance per test.
        /// </summary>
        private readonly RecordingServer sever = new RecordingServer();

        [Fact]
        public void MCUServiceAndFeatureConfigurationGoAs36WithTheirSubCommand()
        {
            // InitDataModel is created here because the feature commands read their settings from
            // it.
            var bll = new HomeKitMCUBLL { DataModel = new HomeKitMCUModel { InitDataModel = new HomeKitCmdModel() }, PortSever = sever, PortVer = new byte[] { 0x00 } };
            bll.DataModel.InitDataModel.ServiceSerial = 1;
            bll.DataModel.InitDataModel.FeatureMark = "25";
            bll.DataModel.InitDataModel.FeatureValueType = 2;
            // The comma-separated text is expected to come out as the integer array [0, 1] in the
            // feature value JSON.
            bll.DataModel.InitDataModel.CharacteristicValue = "0,1";

            // The frames are recorded in this call order, and the indexes below follow it.
            bll.ServiceConfigCmd(new byte[] { 0xA1 });
            bll.ReportHKCmd(new byte[] { 0xA2 });
            bll.FeaturesConfigCmd(new byte[] { 0xA3 });
            bll.FeatureValueConfig();
            bll.StopServiceConfig();

            Assert.All(sever.Frames, p => Assert.Equal(0x36, p.Cmd));
            // Stop is the fifth frame and carries sub-command 0x01 alone.
            Assert.Equal(new byte[] { 0x01 }, sever.Frames[4].Data);
            // The passed-in bytes follow sub-commands 0x02, 0x04 and 0x05 unchanged.
            Assert.Equal(new byte[] { 0x02, 0xA1 }, sever.Frames[0].Data);
            Assert.Equal(new byte[] { 0x04, 0xA2 }, sever.Frames[1].Data);
            Assert.Equal(new byte[] { 0x05, 0xA3 }, sever.Frames[2].Data);
            Assert.Equal(0x06, sever.Frames[3].Data[0]);
            // The feature value payload is UTF-8 JSON after sub-command 0x06, read back through
            // FeatureValueModel.
            var values = JsonConvert.DeserializeObject<FeatureValueModel>(Encoding.UTF8.GetString(sever.Frames[3].Data.Skip(1).ToArray()));
            Assert.Equal(new[] { 0, 1 }, values.FeatureValue);
            Assert.Equal("25", values.FeatureMark);
        }

        [Fact]
        public void ModuleSendsHomeKitCommandsAndNetStatusOnTheirChannel()
        {
            var bll = new HomeKitModuleBLL { DataModel = new HomeKitModuleModel(), PortSever = sever, PortVer = new byte[] { 0x00 } };
            bll.DataModel.NetworkType = new ComboBoxInfoModel<Calrebex.Debugging.Common.Enum.HomeKit.NetworkType> { Key = Calrebex.Debugging.Common.Enum.HomeKit.NetworkType.HomeKit };
            bll.DataModel.HomeKitNetStatus = new ComboBoxInfoModel<Calrebex.Debugging.Common.Enum.HomeKit.HomeKitNetStatus> { Key = Calrebex.Debugging.Common.Enum.HomeKit.HomeKitNetStatus.Connect };

            bll.ServiceConfigQuery();
            bll.SendHomeKitCmd(new byte[] { 0x01, 0xB0 });
            bll.SendDevNetStatus();

            // The two HomeKit frames go under 0x36, and the net status goes on its own command
            // word, 0x03.
            Assert.Equal(new[] { 0x36, 0x36, 0x03 }, sever.Frames.Select(p => p.Cmd));
            Assert.Equal(new byte[] { 0x01 }, sever.Frames[0].Data);
            // SendHomeKitCmd puts sub-command 0x03 in front of the given bytes.
            Assert.Equal(new byte[] { 0x03, 0x01, 0xB0 }, sever.Frames[1].Data);
            // The chosen network type and status are expected on the wire as the two bytes 0x01
            // 0x02.
            Assert.Equal(new byte[] { 0x01, 0x02 }, sever.Frames[2].Data);
        }
    }
}
