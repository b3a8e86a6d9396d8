/*
 * Binds the door lock module page to the DoorLockModule view model. Its JoinView call passes false
 * and Register, then the data-point name, null where MCU pages pass their exception and hex-send
 * names, and the DP cache control's name.
 */
using System.Windows.Controls;
using Calrebex.Debugging.WiFi.ViewModel;

namespace Calrebex.Debugging.WiFi.View
{
    /// <summary>
    /// Wi-Fi门锁模组调试页（PC模拟模组）
    /// </summary>
    public partial class DoorLockModuleUC : UserControl
    {
        public DoorLockModuleUC()
        {
            InitializeComponent();
            var vm = new ViewModelLocator().DoorLockModule;
            DataContext = vm;
            vm.JoinView(false, vm.Register, WiFiDoorLockModuleDataPoint.Name, null, null, WiFiDoorLockModuleDpCache.Name);
        }
    }
}
