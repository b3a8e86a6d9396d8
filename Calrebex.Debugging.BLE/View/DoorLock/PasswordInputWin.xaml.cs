/*
 * Shows a caller-supplied message with a visible countdown and closes itself after six one-second
 * ticks, unless the confirm button closes it first with a true dialog result.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace Calrebex.Debugging.BLE.View.DoorLock
{
    /// <summary>
    /// 密码输入窗口
    /// </summary>
    public partial class PasswordInputWin : Window
    {
        private int count = 6;

        /// <summary>
        /// 构造函数
        /// </summary>
        public PasswordInputWin(string msg)
        {
            InitializeComponent();
            UnlockMethodTxt.Text = msg;
            count = 6;
            DispatcherTimer timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromSeconds(1);
            timer.Tick += TimerTick;
            timer.Start();
        }

        private void TimerTick(object sender,EventArgs e)
        {
            // Pre-decrement means the first tick shows 5 and the sixth shows 0, then closes.
            TimesTxt.Text = (--count).ToString();
            if(count <= 0)
            {
                DispatcherTimer timer = (DispatcherTimer)sender;
                timer.Stop();
                // A timeout close leaves DialogResult unset, unlike confirming.
                Close();
            }
        }

        private void ConfirmBtn_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }
    }
}
