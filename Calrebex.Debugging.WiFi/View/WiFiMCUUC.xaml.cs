/*
 * Binds the general Wi-Fi MCU page to the WiFiMCU view model and gives it the attached data-point
 * control's name. It then calls JoinView with true, Register, and the data-point, DP-exception and
 * hex-send control names.
 */
using System.Windows.Controls;
using Calrebex.Debugging.WiFi.ViewModel;

namespace Calrebex.Debugging.WiFi.View
{
    /// <summary>
    /// Wi-Fi通用协议MCU调试页（PC模拟MCU）
    /// </summary>
    public partial class WiFiMCUUC : UserControl
    {
        public WiFiMCUUC()
        {
            InitializeComponent();
            var vm = new ViewModelLocator().WiFiMCU;
            DataContext = vm;
            //挂载DP点控件在注册消息前命名
            vm.AttachDpPointName = WiFiMCUAttachDataPoint.Name;
            vm.JoinView(true, vm.Register, WiFiMCUDataPoint.Name, WiFiMCUDpException.Name, WiFiMCUHexSend.Name);
        }
    }
}
