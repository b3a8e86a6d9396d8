/*
 * Door-lock MCU panel code-behind: loads the XAML, binds the DoorLockMCU view model as
 * DataContext, then calls JoinView with true, the model's Register method and three control names.
 */
using System.Windows.Controls;
using Calrebex.Debugging.BLE.ViewModel;

namespace Calrebex.Debugging.BLE.View
{
    /// <summary>
    /// DoorLockMCUUC.xaml 的交互逻辑
    /// </summary>
    public partial class DoorLockMCUUC : UserControl
    {
        public DoorLockMCUUC()
        {
            InitializeComponent();
            var vm = new ViewModelLocator().DoorLockMCU;
            DataContext = vm;
            vm.JoinView(true, vm.Register, BleDoorLockMCUDataPoint.Name, BleDoorLockMCUDpException.Name, BleDoorLockMCUHexSend.Name);
        }
    }
}
