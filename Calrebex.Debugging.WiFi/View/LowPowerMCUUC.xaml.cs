/*
 * Binds the low-power MCU page to the LowPowerMCU view model. It then calls JoinView with true,
 * the view model's Register method, and the names of the page's data-point, DP-exception and
 * hex-send controls.
 */
using System.Windows.Controls;
using Calrebex.Debugging.WiFi.ViewModel;

namespace Calrebex.Debugging.WiFi.View
{
    /// <summary>
    /// Wi-Fi低功耗MCU调试页（PC模拟MCU）
    /// </summary>
    public partial class LowPowerMCUUC : UserControl
    {
        public LowPowerMCUUC()
        {
            InitializeComponent();
            var vm = new ViewModelLocator().LowPowerMCU;
            DataContext = vm;
            vm.JoinView(true, vm.Register, WiFiLowPowerMCUDataPoint.Name, WiFiLowPowerMCUDpException.Name, WiFiLowPowerMCUHexSend.Name);
        }
    }
}
