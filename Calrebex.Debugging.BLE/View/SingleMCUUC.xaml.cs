/*
 * Single MCU panel code-behind: loads the XAML, binds the SingleMCU view model as DataContext,
 * then calls JoinView with true, the model's Register method and three control names.
 */
using System.Windows.Controls;
using Calrebex.Debugging.BLE.ViewModel;

namespace Calrebex.Debugging.BLE.View
{
    /// <summary>
    /// SingleMCUUC.xaml 的交互逻辑
    /// </summary>
    public partial class SingleMCUUC : UserControl
    {
        public SingleMCUUC()
        {
            InitializeComponent();
            var vm = new ViewModelLocator().SingleMCU;
            DataContext = vm;
            vm.JoinView(true, vm.Register, BleSingleMCUDataPoint.Name, BleSingleMCUDpException.Name, BleSingleMCUHexSend.Name);
        }
    }
}
