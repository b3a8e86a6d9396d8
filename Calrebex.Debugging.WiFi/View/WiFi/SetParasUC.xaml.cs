/*
 * Code-behind for a control whose DataContext is a WiFiMCUViewModel, forwarding UI events to it.
 * On load it passes the view model's InitSetControl to LoadControl. Opening the serial port
 * drop-down calls ChangeSerialPort. Clicking the header toggles the detail section.
 */
#region

using System;
using System.Windows;
using System.Windows.Input;
using Calrebex.Debugging.Common.View.Controls;
using Calrebex.Debugging.WiFi.ViewModel;

#endregion

namespace Calrebex.Debugging.WiFi.View.WiFi
{
    /// <summary>
    ///     SetParasUC.xaml 的交互逻辑
    /// </summary>
    public partial class SetParasUC : UserControlCustom
    {
        /// <summary>
        /// 是否展开
        /// </summary>
        private bool isOpen = false;

        public SetParasUC()
        {
            InitializeComponent();
        }

        private void SerialPortComboBox_DropDownOpened(object sender, EventArgs e)
        {
            // The hard cast throws InvalidCastException if DataContext is some other type.
            var userDeviceDownloadModel = (WiFiMCUViewModel)DataContext;
            userDeviceDownloadModel.ChangeSerialPort();
        }

        private void UserControlCustom_Loaded(object sender, RoutedEventArgs e)
        {
            LoadControl(((WiFiMCUViewModel)DataContext).InitSetControl);
        }

        
        /// <summary>
        /// 点击折叠
        /// </summary>
        private void Grid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            WiFiMCUViewModel viewModel = DataContext as WiFiMCUViewModel;
            // isOpen starts false, so the first click shows ShowImage and sets IsShowSetDetail to
            // true. The flag is kept only here and never read back from the model, so a change to
            // IsShowSetDetail made elsewhere leaves them out of step.
            if (this.isOpen)
            {
                FlodImage.Visibility = Visibility.Visible;
                ShowImage.Visibility = Visibility.Hidden;
                viewModel.DataModel.IsShowSetDetail = false;
                isOpen = false;
            }
            else
            {
                FlodImage.Visibility = Visibility.Hidden;
                ShowImage.Visibility = Visibility.Visible;
                viewModel.DataModel.IsShowSetDetail = true;
                isOpen = true;
            }
        }
    }
}
