/*
 * Shows a confirmation message; when OK is clicked it clears the assigned DP command list and
 * closes with a true result.
 */
using System.Collections.ObjectModel;
using System.Windows;
using Calrebex.Debugging.Common.Model;

namespace Calrebex.Debugging.Common.View.Windows
{
    /// <summary>
    /// 清空DP命令列表的确认窗口
    /// </summary>
    public partial class DPCleanConfirmWin : Window
    {
        public DPCleanConfirmWin(string message)
        {
            InitializeComponent();
            MsgTxt.Text = message;
        }

        /// <summary>
        /// 确认后清空的命令列表
        /// </summary>
        public ObservableCollection<DPCmdInfo> DPCmdInfoList { get; set; }

        private void OkBtn_Click(object sender, RoutedEventArgs e)
        {
            // If no list was assigned, the window still closes with true, but nothing is cleared.
            DPCmdInfoList?.Clear();
            // Setting DialogResult closes the window, which works only when the window was opened
            // with ShowDialog.
            DialogResult = true;
        }
    }
}
