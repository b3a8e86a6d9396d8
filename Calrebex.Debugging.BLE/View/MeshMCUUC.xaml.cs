/*
 * Mesh MCU panel code-behind: loads the XAML, binds the MeshMCU view model as DataContext, then
 * calls JoinView with true, the model's Register method and three control names.
 */
using System.Windows.Controls;
using Calrebex.Debugging.BLE.ViewModel;

namespace Calrebex.Debugging.BLE.View
{
    /// <summary>
    /// MeshMCUUC.xaml 的交互逻辑
    /// </summary>
    public partial class MeshMCUUC : UserControl
    {
        public MeshMCUUC()
        {
            InitializeComponent();
            var vm = new ViewModelLocator().MeshMCU;
            DataContext = vm;
            vm.JoinView(true, vm.Register, BleMeshMCUDataPoint.Name, BleMeshMCUDpException.Name, BleMeshMCUHexSend.Name);
        }
    }
}
