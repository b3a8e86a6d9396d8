/*
 * A dialog that shows a message and closes itself after a 15-second countdown run by a one-second
 * DispatcherTimer, unless the user confirms first. On confirm, the three combo box selections are
 * copied into public fields and DialogResult is set to true, so a caller using ShowDialog reads
 * those fields only after a true result.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Calrebex.Debugging.Common.Enum.ZigBee;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.WiFi.ViewModel;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Enum.WiFi;
using System.Windows.Threading;

namespace Calrebex.Debugging.WiFi.View.DoorLock
{
    /// <summary>
    /// CustomUnlockMethodWin.xaml 的交互逻辑
    /// </summary>
    public partial class CustomUnlockMethodWin : Window
    {
        private int count = 15;
        public ComboBoxInfoModel<CurrentStageType> Dp1CurrentStage;
        public ComboBoxInfoModel<Dp1StageType> Dp1Stage;
        public ComboBoxInfoModel<FailedReasonType> Dp1FailedReason;
        private DoorLockMCUViewModel model;
        public CustomUnlockMethodWin(string strMsg)
        {
            InitializeComponent();
            model = new DoorLockMCUViewModel();
            DataContext = model;
            this.UnlockMethodTxt.Text = strMsg;
            count = 15;
            // The timer is only a local variable, so TimerTick gets it back through sender to stop
            // it.
            var timer = new DispatcherTimer();
            //定时器的间隔时间
            timer.Interval = TimeSpan.FromSeconds(1);
            //绑定定时器的事件
            timer.Tick += TimerTick;
            timer.Start();
        }
        private void TimerTick(object sender, EventArgs e)
        {
            // The count drops before it is shown, so the first tick displays 14 and the fifteenth
            // tick reaches 0 and closes the window.
            this.TimesTxt.Text = (--count).ToString();
            if (count <= 0)
            {
                var timer = (DispatcherTimer)sender;
                timer.Stop();
                this.Close();
            }
        }

        private void ConfirmBtn_Click(object sender, RoutedEventArgs e)
        {
            // Each field is null when its combo box has no selection, because of the as cast.
            this.Dp1Stage = this.cmbDp1Stage.SelectedItem as ComboBoxInfoModel<Dp1StageType>;
            this.Dp1CurrentStage = this.cmbDp1CurStage.SelectedItem as ComboBoxInfoModel<CurrentStageType>;
            this.Dp1FailedReason = this.cmbDp1Fail.SelectedItem as ComboBoxInfoModel<FailedReasonType>;
            // Setting DialogResult works only when the window was opened with ShowDialog.
            this.DialogResult = true;
            this.Close();
        }
    }
}
