/*
 * Hosts the dynamic password panel. On load it gives the DynamicPasswordViewModel in its
 * DataContext the control's name as the message command and an empty admin list.
 */
using System.Collections.ObjectModel;
using System.Windows;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.ViewModel;

namespace Calrebex.Debugging.Common.View.Controls
{
    /// <summary>
    /// DynamicPasswordUC.xaml 的交互逻辑：以控件名称作为发送动态密码的消息ID
    /// </summary>
    public partial class DynamicPasswordUC : UserControlCustom
    {
        public DynamicPasswordUC()
        {
            InitializeComponent();
        }

        private void DynamicPasswordUC_Loaded(object sender, RoutedEventArgs e)
        {
            LoadControl(InitControl);
        }

        /// <summary>
        /// 初始化控件
        /// </summary>
        private void InitControl()
        {
            // The DataContext must already be a DynamicPasswordViewModel, or the next line throws.
            var dynamicPwdVM = this.DataContext as DynamicPasswordViewModel;
            dynamicPwdVM.DataModel.MessageCmd = this.Name;
            // A new empty collection replaces any admin list set before load.
            dynamicPwdVM.DataModel.AdminList = new ObservableCollection<AdminPwdModel>();
        }
    }
}
