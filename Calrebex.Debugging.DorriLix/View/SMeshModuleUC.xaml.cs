/*
 * Creates the SMesh module tab and joins its view model with false and only the data point
 * control's name.
 */
using System.Windows.Controls;
using Calrebex.Debugging.DorriLix.ViewModel;

namespace Calrebex.Debugging.DorriLix.View
{
    /// <summary>
    /// SMeshModuleUC.xaml 的交互逻辑
    /// </summary>
    public partial class SMeshModuleUC : UserControl
    {
        public SMeshModuleUC()
        {
            InitializeComponent();
            var vm = new ViewModelLocator().SMeshModule;
            DataContext = vm;
            // No DP exception or Hex send names are passed for the module side.
            vm.JoinView(false, vm.Register, SMeshModuleDataPoint.Name);
        }
    }
}
