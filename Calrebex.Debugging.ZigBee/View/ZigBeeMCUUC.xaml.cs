/*
 * Shows the generic ZigBee MCU page, bound to the ZigBeeMCU view model and joined with true, its
 * Register and three sub-view names.
 */
using System.Windows.Controls;
using Calrebex.Debugging.ZigBee.ViewModel;

namespace Calrebex.Debugging.ZigBee.View
{
    /// <summary>
    /// ZigBee MCU页（模拟MCU调试模组）
    /// </summary>
    public partial class ZigBeeMCUUC : UserControl
    {
        public ZigBeeMCUUC()
        {
            InitializeComponent();
            var vm = new ViewModelLocator().ZigBeeMCU;
            DataContext = vm;
            vm.JoinView(true, vm.Register, ZigBeeMCUDataPoint.Name, ZigBeeMCUDpException.Name, ZigBeeMCUHexSend.Name);
        }
    }
}
