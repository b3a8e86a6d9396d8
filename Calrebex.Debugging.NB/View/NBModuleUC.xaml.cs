/*
 * Creates an NBModuleViewModel as this page's DataContext, then joins it to the view, passing
 * false, its Register method and one element name.
 */
using System.Windows.Controls;
using Calrebex.Debugging.NB.ViewModel;

namespace Calrebex.Debugging.NB.View
{
    /// <summary>
    /// NB模组调试页（PC模拟模组）
    /// </summary>
    public partial class NBModuleUC : UserControl
    {
        public NBModuleUC()
        {
            InitializeComponent();
            var vm = new NBModuleViewModel();
            DataContext = vm;
            vm.JoinView(false, vm.Register, NBModuleDataPoint.Name);
        }
    }
}
