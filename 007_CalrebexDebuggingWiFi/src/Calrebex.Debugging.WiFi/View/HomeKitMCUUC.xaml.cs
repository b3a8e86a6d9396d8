using System.Windows.Controls;
using Calrebex.Debugging.WiFi.ViewModel;

namespace Calrebex.Debugging.WiFi.View
{
    /// <summary>
    /// HomeKit MCU调试页（PC模拟MCU）
    /// </summary>
    public partial class HomeKitMCUUC : UserControl
    {
        public HomeKitMCUUC()
        {
            InitializeComponent();
            var vm = new ViewModelLocator().HomeKitMCU;
            DataContext = vm;
            //HomeKit命令控件以其名称上报HomeKit数据
            vm.Name = WiFiHomeKitMCUCmd.Name;
            vm.JoinView(true, vm.Register, WiFiHomeKitMCUDataPoint.Name, WiFiHomeKitMCUDpException.Name, WiFiHomeKitMCUHexSend.Name);
        }
    }
}
