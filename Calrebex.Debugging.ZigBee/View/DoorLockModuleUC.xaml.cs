/*
 * Shows the ZigBee door-lock module page, bound to the DoorLockModule view model and joined with
 * false, its Register and one sub-view name.
 */
using System.Windows.Controls;
using Calrebex.Debugging.ZigBee.ViewModel;

namespace Calrebex.Debugging.ZigBee.View
{
    /// <summary>
    /// ZigBee门锁模组页
    /// </summary>
    public partial class DoorLockModuleUC : UserControl
    {
        public DoorLockModuleUC()
        {
            InitializeComponent();
            var vm = new ViewModelLocator().DoorLockModule;
            DataContext = vm;
            vm.JoinView(false, vm.Register, ZigBeeDoorLockModuleDataPoint.Name);
        }
    }
}
