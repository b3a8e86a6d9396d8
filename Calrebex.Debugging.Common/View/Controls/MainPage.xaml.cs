/*
 * Hosts two side-by-side panels, one for the MCU and one for the module, and wires their mouse and
 * wheel input. The caller puts the panel content into MCUGrid and ModuleGrid with AddTabItem. The
 * caller hands the frame type to both message views with SetMainShowMsgDataType. Clicking either
 * block swaps which of the two message views is visible. Wheel input over either scroll viewer is
 * re-raised on the matching grid unless a ComboBox holds mouse capture.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Calrebex.Debugging.Common.Help;

 

namespace Calrebex.Debugging.Common.View.Controls
{
    /// <summary>
    /// MainPage.xaml 的交互逻辑
    /// </summary>
    public partial class MainPage : Page
    {
        public MainPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 添加截面
        /// </summary>
        /// <param name="mcuControl"></param>
        /// <param name="moduleControl"></param>
        public void AddTabItem(UserControl mcuControl, UserControl moduleControl)
        {
            // Children are only appended, never replaced, so calling this more than once stacks
            // several controls in each grid.
            MCUGrid.Children.Add(mcuControl);
            ModuleGrid.Children.Add(moduleControl);
        }

        /// <summary>
        /// 设置发送数据类型
        /// </summary>
        /// <param name="type"></param>
        public void SetMainShowMsgDataType(Calrebex.Debugging.Common.Enum.DebugHelperType type)
        {
            // Must run before the two MainShowMsgUC views load, because their Loaded handler reads
            // FuncType and registers for no messages when it is still None.
            MCUShowMsgUC.FuncType = type;
            ModuleMCUShowMsgUC.FuncType = type;
        }

        /// <summary>
        /// 点击MCU块
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MCUItem_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Only switches when the MCU view is not already shown. Hidden rather than Collapsed
            // keeps the other view's layout space reserved.
            if (MCUShowMsgUC.Visibility != Visibility.Visible)
            {
                MCUShowMsgUC.Visibility = Visibility.Visible;
                ModuleMCUShowMsgUC.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// 点击模块块
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CloudItem_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Mirror of the MCU click: shows the module view and hides the MCU view, and does
            // nothing if the module view is already visible.
            if (ModuleMCUShowMsgUC.Visibility != Visibility.Visible)
            {
                MCUShowMsgUC.Visibility = Visibility.Hidden;
                ModuleMCUShowMsgUC.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// 选中MCURadioBtn
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MCURadioBtn_Checked(object sender, RoutedEventArgs e)
        {
            SetControlShow(true);
        }

        /// <summary>
        /// 选中moduleRadioBtn
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ModuleRadioBtn_Checked(object sender, RoutedEventArgs e)
        {
            SetControlShow(false);
        }

        /// <summary>
        /// 展示当前窗口
        /// </summary>
        /// <param name="isMcu"></param>
        private void SetControlShow(bool isMcu)
        {
        }
        /// <summary>
        /// 左侧发送滚轮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MCUScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // A ComboBox holding capture usually has its drop-down open, so the wheel is left to
            // scroll that list and is not forwarded.
            if (e.MouseDevice.Captured != null)
            {
                if (e.MouseDevice.Captured is ComboBox)
                    return;
            }
            // Copies device, timestamp and delta into a new bubbling MouseWheelEvent with the
            // scroll viewer as Source. Raising it on MCUGrid lets the grid and its ancestors
            // receive an ordinary wheel event.
            var eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
            {
                RoutedEvent = MouseWheelEvent,
                Source = sender,
            };
            MCUGrid.RaiseEvent(eventArg);
        }
        /// <summary>
        /// 右侧发送滚轮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ModuleScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Same ComboBox exemption as the left-hand handler.
            if (e.MouseDevice.Captured != null)
            {
                if (e.MouseDevice.Captured is ComboBox)
                    return;
            }
            // Same forwarding as the left side, but the copied event is raised on ModuleGrid.
            var eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
            {
                RoutedEvent = MouseWheelEvent,
                Source = sender,
            };
            ModuleGrid.RaiseEvent(eventArg);
        }
    }
}
