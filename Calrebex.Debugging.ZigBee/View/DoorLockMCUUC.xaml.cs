/*
 * Shows the ZigBee door-lock MCU page, bound to the DoorLockMCU view model from a new
 * ViewModelLocator and joined with true, its Register and three sub-view names.
 */
using System.Windows.Controls;
using Calrebex.Debugging.ZigBee.ViewModel;

namespace Calrebex.Debugging.ZigBee.View
{
    /// <summary>
    /// ZigBee门锁MCU页
    /// </summary>
    public partial class DoorLockMCUUC : UserControl
    {
        public DoorLockMCUUC()
        {
            InitializeComponent();
            var vm = new ViewModelLocator().DoorLockMCU;
            DataContext = vm;
            vm.JoinView(true, vm.Register, ZigBeeDoorLockMCUDataPoint.Name, ZigBeeDoorLockMCUDpException.Name, ZigBeeDoorLockMCUHexSend.Name);
        }
    }
}
