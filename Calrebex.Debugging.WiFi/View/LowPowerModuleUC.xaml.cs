/*
 * Binds the low-power module page to the LowPowerModule view model. Its JoinView call passes false
 * and Register, then the data-point name, null where MCU pages pass their exception and hex-send
 * names, and the DP cache control's name.
 */
using System.Windows.Controls;
using Calrebex.Debugging.WiFi.ViewModel;

namespace Calrebex.Debugging.WiFi.View
{
    /// <summary>
    /// Wi-Fi低功耗模组调试页（PC模拟模组）
    /// </summary>
    public partial class LowPowerModuleUC : UserControl
    {
        public LowPowerModuleUC()
        {
            InitializeComponent();
            var vm = new ViewModelLocator().LowPowerModule;
            DataContext = vm;
            vm.JoinView(false, vm.Register, WiFiLowPowerModuleDataPoint.Name, null, null, WiFiLowPowerModuleDpCache.Name);
        }
    }
}
