/*
 * Binds the door lock MCU page to the DoorLockMCU view model. It then calls JoinView with true,
 * the view model's Register method, and the names of the page's data-point, DP-exception and
 * hex-send controls.
 */
using System.Windows.Controls;
using Calrebex.Debugging.WiFi.ViewModel;

namespace Calrebex.Debugging.WiFi.View
{
    /// <summary>
    /// Wi-Fi门锁MCU调试页（PC模拟MCU）
    /// </summary>
    public partial class DoorLockMCUUC : UserControl
    {
        public DoorLockMCUUC()
        {
            InitializeComponent();
            var vm = new ViewModelLocator().DoorLockMCU;
            DataContext = vm;
            vm.JoinView(true, vm.Register, WiFiDoorLockMCUDataPoint.Name, WiFiDoorLockMCUDpException.Name, WiFiDoorLockMCUHexSend.Name);
        }
    }
}
