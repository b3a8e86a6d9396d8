/*
 * Door-lock module panel code-behind: loads the XAML, binds the DoorLockModule view model as
 * DataContext, then calls JoinView with false, the model's Register method and a single control
 * name.
 */
using System.Windows.Controls;
using Calrebex.Debugging.BLE.ViewModel;

namespace Calrebex.Debugging.BLE.View
{
    /// <summary>
    /// DoorLockModuleUC.xaml 的交互逻辑
    /// </summary>
    public partial class DoorLockModuleUC : UserControl
    {
        public DoorLockModuleUC()
        {
            InitializeComponent();
            var vm = new ViewModelLocator().DoorLockModule;
            DataContext = vm;
            vm.JoinView(false, vm.Register, BleDoorLockModuleDataPoint.Name);
        }
    }
}
