/*
 * Shows the generic ZigBee module page, bound to the ZigBeeModule view model and joined with
 * false, its Register and one sub-view name.
 */
using System.Windows.Controls;
using Calrebex.Debugging.ZigBee.ViewModel;

namespace Calrebex.Debugging.ZigBee.View
{
    /// <summary>
    /// ZigBee模组页（模拟模组调试MCU）
    /// </summary>
    public partial class ZigBeeModuleUC : UserControl
    {
        public ZigBeeModuleUC()
        {
            InitializeComponent();
            var vm = new ViewModelLocator().ZigBeeModule;
            DataContext = vm;
            vm.JoinView(false, vm.Register, ZigBeeModuleDataPoint.Name);
        }
    }
}
