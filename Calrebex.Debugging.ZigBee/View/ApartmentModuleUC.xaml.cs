/*
 * Shows the ZigBee apartment-lock module page. The view model sits in a field that the selection
 * handler also uses; the page binds to it and calls JoinView with false, its Register and one
 * sub-view name. Each member-type change runs PasswordSelectChangedCommand with no parameter.
 */
using System.Windows.Controls;
using Calrebex.Debugging.ZigBee.ViewModel;

namespace Calrebex.Debugging.ZigBee.View
{
    /// <summary>
    /// ZigBee公寓锁模组页
    /// </summary>
    public partial class ApartmentModuleUC : UserControl
    {
        private readonly ApartmentModuleViewModel vm = new ViewModelLocator().ApartmentModule;

        public ApartmentModuleUC()
        {
            InitializeComponent();
            DataContext = vm;
            vm.JoinView(false, vm.Register, ZigBeeApartmentModuleDataPoint.Name);
        }

        /// <summary>
        /// 成员类型改变时重置操作类型列表
        /// </summary>
        private void MemberType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            vm.PasswordSelectChangedCommand.Execute(null);
        }
    }
}
