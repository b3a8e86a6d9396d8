/*
 * Creates the SMesh MCU tab, takes its view model from a ViewModelLocator, and joins the view
 * model to this view.
 */
using System.Windows.Controls;
using Calrebex.Debugging.DorriLix.ViewModel;

namespace Calrebex.Debugging.DorriLix.View
{
    /// <summary>
    /// SMeshMCUUC.xaml 的交互逻辑
    /// </summary>
    public partial class SMeshMCUUC : UserControl
    {
        public SMeshMCUUC()
        {
            InitializeComponent();
            var vm = new ViewModelLocator().SMeshMCU;
            DataContext = vm;
            // Passes the names of the data point, DP exception and Hex send child controls; the
            // last two also use these names as their message IDs. vm.Register is handed over here
            // instead of being called.
            vm.JoinView(true, vm.Register, SMeshMCUDataPoint.Name, SMeshMCUDpException.Name, SMeshMCUHexSend.Name);
        }
    }
}
