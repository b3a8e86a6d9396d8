/*
 * Shows the ZigBee apartment-lock MCU page. The view model sits in a field that the selection
 * handler also uses; the page binds to it and calls JoinView with true, the view model's Register
 * and three sub-view names. Each member-type change runs LocalSelectChangedCommand with no
 * parameter.
 */
using System.Windows.Controls;
using Calrebex.Debugging.ZigBee.ViewModel;

namespace Calrebex.Debugging.ZigBee.View
{
    /// <summary>
    /// ZigBee公寓锁MCU页
    /// </summary>
    public partial class ApartmentMCUUC : UserControl
    {
        private readonly ApartmentMCUViewModel vm = new ViewModelLocator().ApartmentMCU;

        public ApartmentMCUUC()
        {
            InitializeComponent();
            DataContext = vm;
            vm.JoinView(true, vm.Register, ZigBeeApartmentMCUDataPoint.Name, ZigBeeApartmentMCUDpException.Name, ZigBeeApartmentMCUHexSend.Name);
        }

        /// <summary>
        /// 成员类型改变时重置操作类型列表
        /// </summary>
        private void MemberType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            vm.LocalSelectChangedCommand.Execute(null);
        }
    }
}
