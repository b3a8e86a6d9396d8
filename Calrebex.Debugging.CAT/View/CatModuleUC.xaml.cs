/*
 * CAT module panel code-behind: loads the XAML, binds a new CatModule view model as DataContext,
 * then calls JoinView with false, its Register method and one control name.
 */
using System.Windows.Controls;
using Calrebex.Debugging.CAT.ViewModel;

namespace Calrebex.Debugging.CAT.View
{
    /// <summary>
    /// CatModuleUC.xaml 的交互逻辑
    /// </summary>
    public partial class CatModuleUC : UserControl
    {
        public CatModuleUC()
        {
            InitializeComponent();
            var vm = new ViewModelLocator().CatModule;
            DataContext = vm;
            vm.JoinView(false, vm.Register, CatModuleDataPoint.Name);
        }
    }
}
