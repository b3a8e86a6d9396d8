/*
 * Shows the message given to its constructor in the MsgTxt element, which is set once, right after
 * InitializeComponent creates that element.
 */
using System.Windows;

namespace Calrebex.Debugging.WiFi.View.DoorLock
{
    /// <summary>
    /// 提示窗口
    /// </summary>
    public partial class CommonMsgBoxWin : Window
    {
        public CommonMsgBoxWin(string message)
        {
            InitializeComponent();
            MsgTxt.Text = message;
        }
    }
}
