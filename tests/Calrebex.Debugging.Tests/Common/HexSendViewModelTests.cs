using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.ViewModel;
using Xunit;

namespace Calrebex.Debugging.Tests.Common
{
    /// <summary>
    /// HexSendUC's view model: the hex commands kept per tool type. (Send and Save read the language dictionary, a WPF type: not run here.)
    /// </summary>
    public class HexSendViewModelTests
    {
        private static HexSendViewModel JoinedViewModel(string controlName)
        {
            var vm = new HexSendViewModel { ControlName = controlName, ToolType = ToolType.NB };   //as HexSendUC with ToolType="NB"
            vm.InitData();
            vm.Register(null);
            return vm;
        }

        [Fact]
        public void SavedCommandsComeBackAndDeletingRewritesOrRemovesTheFile()
        {
            var dir = Directory.CreateTempSubdirectory().FullName;
            GlobalParas.CalrebexHexSendPath = Path.Combine(dir, "HexData");
            Directory.CreateDirectory(GlobalParas.CalrebexHexSendPath);
            var file = GlobalParas.CalrebexHexSendPath + "\\" + "NB.xml";
            var saved = new HexSendModel { CmdInfoList = new ObservableCollection<HexSendCmdInfo>() };
            foreach (var i in new[] { 1, 2, 3 })
                saved.CmdInfoList.Add(new HexSendCmdInfo { Index = i, IsChecked = true, HexCmdShow = "55 AA 00 0" + i, CheckSum = "", Remark = "r" + i });
            File.WriteAllText(file, Function.XmlSerialize(saved));

            var vm = JoinedViewModel("CommonTestHexFile");
            Assert.Equal(new[] { "55 AA 00 01", "55 AA 00 02", "55 AA 00 03" }, vm.HexSendmodel.CmdInfoList.Select(p => p.HexCmdShow));

            vm.HexSendmodel.CmdInfoList[0].DelCommand.Execute("CommonTestHexFile");   //CommandParameter: the control's Name
            Assert.Equal(new[] { 1, 2 }, vm.HexSendmodel.CmdInfoList.Select(p => p.Index));
            Assert.Equal(new[] { (1, "55 AA 00 02", "r2"), (2, "55 AA 00 03", "r3") },
                JoinedViewModel("CommonTestHexFileAgain").HexSendmodel.CmdInfoList.Select(p => (p.Index, p.HexCmdShow, p.Remark)));

            vm.DelCmdCommand.Execute(null);
            Assert.Empty(vm.HexSendmodel.CmdInfoList);
            Assert.False(File.Exists(file));
            Directory.Delete(dir, true);
        }
    }
}
