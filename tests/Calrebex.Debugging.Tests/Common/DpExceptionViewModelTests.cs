using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using Xunit;

namespace Calrebex.Debugging.Tests.Common
{
    /// <summary>
    /// DpExceptionUC's view model: DP exception commands built from the imported DP file, sent to the tab and handed to hex send.
    /// </summary>
    public class DpExceptionViewModelTests
    {
        // 55 AA, version 03, async report 07, length 00 05, DP 1 bool on (01 01 00 01 01), checksum 12
        private const string CorrectFrame = "55 AA 03 07 00 05 01 01 00 01 01 12";

        /// <summary>
        /// The view model as DpExceptionUC joins it. Its constructor reads the language dictionary (a WPF type, absent here)
        /// once its field initializers have run: it stops there, and DpModel is set as the constructor sets it.
        /// </summary>
        private static DpExceptionViewModel JoinedViewModel(string controlName, DpUseType useType = DpUseType.Default)
        {
            var vm = (DpExceptionViewModel)RuntimeHelpers.GetUninitializedObject(typeof(DpExceptionViewModel));
            try { typeof(DpExceptionViewModel).GetConstructor(System.Type.EmptyTypes).Invoke(vm, null); }
            catch (TargetInvocationException) { }
            vm.DpModel = new DpExceptionModel
            {
                ExceptionCmdList = new ObservableCollection<DpExceptionInfoModel>(),
                DpCmdList = new ObservableCollection<ComboboxInfoModel_DP>(),
                DPCmdInfoList = new ObservableCollection<DPCmdInfo>(),
                PropertyList = new ObservableCollection<ComboboxInfoModel_DP>(),
                DevIdList = new ObservableCollection<ComboBoxInfoModel<string>>(),
                ExceptionType = new ComboBoxInfoModel<ExceptionType> { Key = ExceptionType.NoException, DisplayName = "No error" },
                ReportType = new ComboBoxInfoModel<ReportModel> { Key = ReportModel.AsyncModel },
                ReportMethod = new ComboBoxInfoModel<ReportMode> { Key = ReportMode.Active },
                DpType = new ComboBoxInfoModel<DpDataType> { Key = DpDataType.NormalDp },
            };
            vm.ControlName = controlName;
            vm.PortVer = 0x03; vm.AsynCmd = 0x07; vm.SyncCmd = 0x22; vm.NoRecordCmd = 0x07; vm.RecordCmd = 0x34; vm.activeCmd = 0x05; vm.passiveCmd = 0x06;
            vm.SetSelectType(useType, vm.DpModel);
            vm.Register();
            Messenger.Default.Send(new DpModel
            {
                Pro_Key = "pid",
                Dp_Data = new List<DpDataItem>
                {
                    new DpDataItem { Id = 2, Name = "only down", Mode = GlobalParas.DpOnlyDown, Type = "obj", Property = new Property { Type = "bool" } },
                    new DpDataItem { Id = 1, Name = "switch", Mode = GlobalParas.DpAll, Type = "obj", Property = new Property { Type = "bool" } },
                }
            }, controlName);
            return vm;
        }

        private static byte[] Create(DpExceptionViewModel vm, ExceptionType type)
        {
            vm.DpModel.ExceptionType = new ComboBoxInfoModel<ExceptionType> { Key = type };
            vm.CreateCommand.Execute(null);
            return Function.HexStringToBytes(vm.DpModel.NewCmd);
        }

        [Fact]
        public void TheImportedDpFileGivesTheFrameThatIsSentToTheTab()
        {
            var vm = JoinedViewModel("CommonTestDpExSend");
            List<string> sent = null;
            Messenger.Default.Register<List<string>>(this, "CommonTestDpExSend" + GlobalMessageCmd.SendDpExceptionEndPart, msg => sent = msg);

            Assert.Equal(new[] { "switch" }, vm.DpModel.DpCmdList.Select(p => p.Text));
            vm.CreateCommand.Execute(null);
            vm.OneSendCommand.Execute(null);

            Assert.Equal(CorrectFrame, vm.DpModel.NewCmd);
            Assert.Equal(new[] { CorrectFrame }, sent);
        }

        [Fact]
        public void AddedCommandsAreHandedToHexSendReadyToSend()
        {
            var vm = JoinedViewModel("CommonTestDpExHex");
            var hexSend = new HexSendViewModel { ControlName = "CommonTestDpExHexSend" };
            hexSend.InitData();
            hexSend.Register("CommonTestDpExHex" + GlobalMessageCmd.SendDpExceptionToHexSendEndPart);   //as HexSendUC with DpExceptionName="CommonTestDpExHex"

            vm.CreateCommand.Execute(null);
            vm.AddCommand.Execute(null);
            vm.HexSendCommand.Execute(null);

            var row = Assert.Single(hexSend.HexSendmodel.CmdInfoList);
            Assert.Equal((1, true, CorrectFrame, "No error"), (row.Index, row.IsChecked, row.HexCmdShow, row.Remark));
            Assert.Equal("", row.CheckSum);   //SendCmd appends it: a null one failed the send
        }

        [Fact]
        public void EachExceptionTypeSpoilsTheFieldItNamesOnly()
        {
            var vm = JoinedViewModel("CommonTestDpExTypes");
            var correct = Create(vm, ExceptionType.NoException);
            Assert.Equal(Function.HexStringToBytes(CorrectFrame), correct);

            var header = Create(vm, ExceptionType.HeaderException);
            Assert.NotEqual(0x55, header[0]);
            Assert.Equal(correct.Skip(2).SkipLast(1), header.Skip(2).SkipLast(1));

            var version = Create(vm, ExceptionType.VersionException);
            Assert.NotEqual(0x03, version[2]);
            var cmd = Create(vm, ExceptionType.CmdException);
            Assert.NotEqual(0x07, cmd[3]);
            var dataId = Create(vm, ExceptionType.DataIdException);
            Assert.NotEqual(0x01, dataId[6]);
            foreach (var (frame, at) in new[] { (version, 2), (cmd, 3), (dataId, 6) })
            {
                Assert.Equal(correct.Length, frame.Length);
                Assert.All(Enumerable.Range(0, correct.Length - 1).Where(i => i != at), i => Assert.Equal(correct[i], frame[i]));
                Assert.Equal((byte)frame.Take(frame.Length - 1).Sum(b => b), frame[^1]);
            }

            var checkSum = Create(vm, ExceptionType.CheckSumException);
            Assert.Equal(correct.SkipLast(1), checkSum.SkipLast(1));
            Assert.NotEqual(correct[^1], checkSum[^1]);

            Assert.Equal(correct.Concat(correct.SkipLast(1)), Create(vm, ExceptionType.LackOfCheckSum));
        }

        [Fact]
        public void TheSceneChoosesCommandWordSequenceNumberAndTime()
        {
            var vm = JoinedViewModel("CommonTestDpExDefault");
            vm.DpModel.ReportType = new ComboBoxInfoModel<ReportModel> { Key = ReportModel.SyncModel };
            Assert.Equal(0x22, Create(vm, ExceptionType.NoException)[3]);

            //ZigBee: active/passive command word and a 2-byte sequence number after the version
            vm = JoinedViewModel("CommonTestDpExZigBee", DpUseType.ZigBeeUart);
            Assert.Equal(Function.HexStringToBytes("55 AA 03 00 00 05 00 05 01 01 00 01 01"), Create(vm, ExceptionType.NoException).SkipLast(1));
            vm.DpModel.ReportMethod = new ComboBoxInfoModel<ReportMode> { Key = ReportMode.Passive };
            Assert.Equal(Function.HexStringToBytes("55 AA 03 00 01 06 00 05"), Create(vm, ExceptionType.NoException).Take(8));

            //NB record DP: record command word, 7 time bytes before the DP
            vm = JoinedViewModel("CommonTestDpExNB", DpUseType.NB);
            vm.DpModel.DpType = new ComboBoxInfoModel<DpDataType> { Key = DpDataType.RecordDp };
            Assert.Equal(Function.HexStringToBytes("55 AA 03 34 00 0C 00 00 00 00 00 00 00 01 01 00 01 01"), Create(vm, ExceptionType.NoException).SkipLast(1));
        }

        [Fact]
        public void ARawDpWithAnOddNumberOfHexDigitsIsRefused()
        {
            var vm = JoinedViewModel("CommonTestDpExOddHex");
            vm.CreateCommand.Execute(null);
            vm.DpModel.DpCmd = new ComboboxInfoModel_DP { DataItem = new DpDataItem { Id = 3, Type = "raw" } };
            vm.DpModel.TxtCmd = "55 AA 0";

            vm.CreateCommand.Execute(null);

            Assert.Equal(CorrectFrame, vm.DpModel.NewCmd);   //not 05 5A A0: the frame stays as it was
        }

        [Fact]
        public void ARowsDeleteButtonRemovesItAndRenumbersTheRest()
        {
            var vm = JoinedViewModel("CommonTestDpExDel");
            vm.CreateCommand.Execute(null);
            vm.AddCommand.Execute(null);
            vm.AddCommand.Execute(null);

            vm.DpModel.ExceptionCmdList[0].DelCommand.Execute("CommonTestDpExDel");   //CommandParameter: the control's Name

            Assert.Equal(1, Assert.Single(vm.DpModel.ExceptionCmdList).Index);
        }
    }
}
