/*
 * CAT MCU panel code-behind: loads the XAML, binds a new CatMCU view model as DataContext, then
 * calls JoinView with true, its Register method and three control names.
 */
using System.Windows.Controls;
using Calrebex.Debugging.CAT.ViewModel;

namespace Calrebex.Debugging.CAT.View
{
    /// <summary>
    /// CatMCUUC.xaml 的交互逻辑
    /// </summary>
    public partial class CatMCUUC : UserControl
    {
        public CatMCUUC()
        {
            InitializeComponent();
            var vm = new ViewModelLocator().CatMCU;
            DataContext = vm;
            vm.JoinView(true, vm.Register, CatMCUDataPoint.Name, CatMCUDpException.Name, CatMCUHexSend.Name);
        }
    }
}
