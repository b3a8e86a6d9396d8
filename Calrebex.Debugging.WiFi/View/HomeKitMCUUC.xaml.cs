/*
 * Sets up the HomeKit MCU page. It binds the page to the HomeKitMCU view model, gives the view
 * model the command control's name as Name, and joins it to the page's data-point, exception and
 * hex-send controls. On the first Loaded event it broadcasts the selected HomeKit product key
 * under the "HomeKitProduct" token.
 */
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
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
            //页面显示时HomeKit文件已由模组页装载，再通知一次所选产品，HomeKit命令控件据此列出服务
            RoutedEventHandler loaded = null;
            Loaded += loaded = (s, e) =>
            {
                Loaded -= loaded;
                // A null key is sent when no product type is selected.
                Messenger.Default.Send(vm.DataModel.HomeKitProType?.Key, "HomeKitProduct");
            };
        }
    }
}
