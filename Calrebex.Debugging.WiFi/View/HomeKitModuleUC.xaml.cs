/*
 * Binds the HomeKit module page to the HomeKitModule view model and sets its Name to the module
 * command control's name. It then calls JoinView with false, Register and only the data-point
 * control name.
 */
using System.Windows.Controls;
using Calrebex.Debugging.WiFi.ViewModel;

namespace Calrebex.Debugging.WiFi.View
{
    /// <summary>
    /// HomeKit模组调试页（PC模拟模组）
    /// </summary>
    public partial class HomeKitModuleUC : UserControl
    {
        public HomeKitModuleUC()
        {
            InitializeComponent();
            var vm = new ViewModelLocator().HomeKitModule;
            DataContext = vm;
            //HomeKit命令控件以其名称下发HomeKit数据
            vm.Name = WiFiHomeKitModuleCmd.Name;
            vm.JoinView(false, vm.Register, WiFiHomeKitModuleDataPoint.Name);
        }
    }
}
