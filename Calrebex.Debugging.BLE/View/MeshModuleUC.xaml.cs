/*
 * Mesh module panel code-behind: loads the XAML, binds the MeshModule view model as DataContext,
 * then calls JoinView with false, its Register method and one control name.
 */
using System.Windows.Controls;
using Calrebex.Debugging.BLE.ViewModel;

namespace Calrebex.Debugging.BLE.View
{
    /// <summary>
    /// MeshModuleUC.xaml 的交互逻辑
    /// </summary>
    public partial class MeshModuleUC : UserControl
    {
        public MeshModuleUC()
        {
            InitializeComponent();
            var vm = new ViewModelLocator().MeshModule;
            DataContext = vm;
            vm.JoinView(false, vm.Register, BleMeshModuleDataPoint.Name);
        }
    }
}
