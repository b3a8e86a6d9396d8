/*
 * Hosts the DP exception test panel and wires it to the DpExceptionViewModel in its DataContext.
 * When the control loads, InitControl copies its name, protocol version and command bytes into the
 * view model, sets the use type and registers the view model. It then shows only the option panels
 * that apply to that use type and to the time lists the model provides. The two SelectionChanged
 * handlers forward to view-model commands.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.ViewModel;

namespace Calrebex.Debugging.Common.View.Controls
{
    /// <summary>
    /// DpExceptionUC.xaml 的交互逻辑：以控件名称作为DP异常测试的消息ID
    /// </summary>
    public partial class DpExceptionUC : UserControlCustom
    {
        /// <summary>
        /// Stays null until InitControl runs, which is why the selection handlers use ?. on it.
        /// </summary>
        private DpExceptionViewModel dpExceptionVM = null;

        /// <summary>
        /// 使用场景（决定异常命令的命令字、时间和设备ID）
        /// </summary>
        public DpUseType DpUseType { get; set; }

        #region 生成异常命令所用的协议版本和命令字
        /// <summary>
        /// These are set from XAML and read only once, in InitControl, so changing them later does
        /// not reach the view model.
        /// </summary>
        public byte PortVer { get; set; }
        public byte SyncCmd { get; set; }
        public byte AsynCmd { get; set; }
        public byte NoRecordCmd { get; set; }
        public byte RecordCmd { get; set; }
        public byte ActiveCmd { get; set; }
        public byte PassiveCmd { get; set; }
        #endregion

        public DpExceptionUC()
        {
            InitializeComponent();
        }

        private void DpExceptionUC_Loaded(object sender, RoutedEventArgs e)
        {
            LoadControl(InitControl);
        }

        /// <summary>
        /// 初始化控件
        /// </summary>
        private void InitControl()
        {
            // The DataContext must already be a DpExceptionViewModel; otherwise the as cast gives
            // null and the next line throws.
            dpExceptionVM = this.DataContext as DpExceptionViewModel;
            dpExceptionVM.ControlName = this.Name;
            dpExceptionVM.PortVer = PortVer;
            dpExceptionVM.SyncCmd = SyncCmd;
            dpExceptionVM.AsynCmd = AsynCmd;
            dpExceptionVM.NoRecordCmd = NoRecordCmd;
            dpExceptionVM.RecordCmd = RecordCmd;
            dpExceptionVM.activeCmd = ActiveCmd;
            dpExceptionVM.passiveCmd = PassiveCmd;
            // Passes the view model's own DpModel, which the visibility checks below also read.
            dpExceptionVM.SetSelectType(DpUseType, dpExceptionVM.DpModel);
            dpExceptionVM.Register();

            //只显示当前场景生成命令时读取的选项
            var model = dpExceptionVM.DpModel;
            // Example: DpUseType.Gateway hides the report type and report method panels and shows
            // the DP type and device ID panels. ZigBeeUart shows only the report method panel of
            // the first three.
            ReportTypePanel.Visibility = Show(DpUseType == DpUseType.Default);
            ReportMethodPanel.Visibility = Show(DpUseType == DpUseType.ZigBeeUart || DpUseType == DpUseType.ZigBeeDoorLock);
            DpTypePanel.Visibility = Show(DpUseType != DpUseType.Default && DpUseType != DpUseType.ZigBeeUart);
            // Each time-type box is shown only when its matching list in the model is not null.
            TimeTypeBox.Visibility = Show(model.DpTimeList != null);
            WiFiDoorLockTimeTypeBox.Visibility = Show(model.WiFiDoorLockDpTimeList != null);
            BleDoorLockTimeTypeBox.Visibility = Show(model.BleDoorLockDpTimeList != null);
            WiFiLowPowerTimeTypeBox.Visibility = Show(model.WiFiLowPowerDpTimeList != null);
            GatewayTimeTypeBox.Visibility = Show(model.GatewayDpTimeList != null);
            // Reads the visibility just set on its ComboBox children, so this line must stay after
            // the five above. When no child is visible, the whole panel collapses.
            TimeTypePanel.Visibility = Show(TimeTypePanel.Children.OfType<ComboBox>().Any(p => p.Visibility == Visibility.Visible));
            DevIdPanel.Visibility = Show(DpUseType == DpUseType.Gateway);
        }

        /// <summary>
        /// Uses Collapsed rather than Hidden, so a hidden panel takes no layout space.
        /// </summary>
        private static Visibility Show(bool isShow) => isShow ? Visibility.Visible : Visibility.Collapsed;

        /// <summary>
        /// DP命令改变，重新装载取值
        /// </summary>
        private void DpCmdComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            dpExceptionVM?.SelectItemChangedCommand.Execute(null);
        }

        /// <summary>
        /// 设备ID改变，装载该设备的DP
        /// </summary>
        private void DevIdBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            dpExceptionVM?.DevIdChangedCommand.Execute(null);
        }
    }
}
