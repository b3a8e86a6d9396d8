/*
 * Single module panel code-behind: loads the XAML, binds the SingleModule view model as
 * DataContext, then calls JoinView with false, its Register method and one control name.
 */
using System.Windows.Controls;
using Calrebex.Debugging.BLE.ViewModel;

namespace Calrebex.Debugging.BLE.View
{
    /// <summary>
    /// SingleModuleUC.xaml 的交互逻辑
    /// </summary>
    public partial class SingleModuleUC : UserControl
    {
        public SingleModuleUC()
        {
            InitializeComponent();
            var vm = new ViewModelLocator().SingleModule;
            DataContext = vm;
            vm.JoinView(false, vm.Register, BleSingleModuleDataPoint.Name);
        }
    }
}
