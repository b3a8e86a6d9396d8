/*
 * Creates an NBMCUViewModel as this page's DataContext, then joins it to the view with its
 * Register method and three element names.
 */
using System.Windows.Controls;
using Calrebex.Debugging.NB.ViewModel;

namespace Calrebex.Debugging.NB.View
{
    /// <summary>
    /// NB MCU调试页（PC模拟MCU）
    /// </summary>
    public partial class NBMCUUC : UserControl
    {
        public NBMCUUC()
        {
            InitializeComponent();
            var vm = new NBMCUViewModel();
            DataContext = vm;
            vm.JoinView(true, vm.Register, NBMCUDataPoint.Name, NBMCUDpException.Name, NBMCUHexSend.Name);
        }
    }
}
