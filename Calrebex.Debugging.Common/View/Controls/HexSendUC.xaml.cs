/*
 * Hosts the Hex send panel. On load it passes its name and tool type to the HexSendViewModel in
 * its DataContext, lets the view model load its data, and then registers it.
 */
using System.Windows;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.ViewModel;

namespace Calrebex.Debugging.Common.View.Controls
{
    /// <summary>
    /// HexSendUC.xaml 的交互逻辑：以控件名称作为发送Hex指令的消息ID
    /// </summary>
    public partial class HexSendUC : UserControlCustom
    {
        /// <summary>
        /// 工具类型（Hex指令按工具类型保存）
        /// </summary>
        public ToolType ToolType { get; set; }

        /// <summary>
        /// 向本控件添加指令的DpExceptionUC的名称
        /// </summary>
        public string DpExceptionName { get; set; }

        public HexSendUC()
        {
            InitializeComponent();
        }

        private void HexSendUC_Loaded(object sender, RoutedEventArgs e)
        {
            LoadControl(InitControl);
        }

        /// <summary>
        /// 初始化控件
        /// </summary>
        private void InitControl()
        {
            var hexSendVM = this.DataContext as HexSendViewModel;
            hexSendVM.ControlName = this.Name;
            // ToolType is copied only once, before InitData, so it must be set in XAML before the
            // control loads.
            hexSendVM.ToolType = ToolType;
            hexSendVM.InitData();
            // With no DpExceptionName, Register gets null. Otherwise the token is that name
            // followed by SendDpExceptionToHexSendEndPart; for example, a DP exception control
            // named "Exc" gives "Exc" plus that suffix.
            hexSendVM.Register(string.IsNullOrEmpty(DpExceptionName) ? null : DpExceptionName + GlobalMessageCmd.SendDpExceptionToHexSendEndPart);
        }
    }
}
