/*
 * Binds the general Wi-Fi module page to the WiFiModule view model and gives it the attached
 * data-point control's name. It then calls JoinView with false, Register and only the data-point
 * control name.
 */
using System.Windows.Controls;
using Calrebex.Debugging.WiFi.ViewModel;

namespace Calrebex.Debugging.WiFi.View
{
    /// <summary>
    /// Wi-Fi通用协议模组调试页（PC模拟模组）
    /// </summary>
    public partial class WiFiModuleUC : UserControl
    {
        public WiFiModuleUC()
        {
            InitializeComponent();
            var vm = new ViewModelLocator().WiFiModule;
            DataContext = vm;
            //挂载DP点控件在注册消息前命名
            vm.AttachDpPointName = WiFiModuleAttachDataPoint.Name;
            vm.JoinView(false, vm.Register, WiFiModuleDataPoint.Name);
        }
    }
}
