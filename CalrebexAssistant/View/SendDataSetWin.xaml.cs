/*
 * A settings dialog for one tool type. It registers itself for NotifySetWinCloseCmd and, once
 * closed, removes every registration it holds, so later close messages no longer reach it.
 */
using System;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.Enum;

namespace SyteMex.View
{
    /// <summary>
    /// 发送设置窗口：保存或取消后由NotifySetWinCloseCmd关闭
    /// </summary>
    public partial class SendDataSetWin : Window
    {
        public SendDataSetWin(ToolType toolType)
        {
            ToolType = toolType;
            InitializeComponent();
            Messenger.Default.Register<string>(this, GlobalMessageCmd.NotifySetWinCloseCmd, msg => Close());
            Closed += (s, e) => Messenger.Default.Unregister(this);
        }

        /// <summary>
        /// 当前工具类型（保存时传给SaveCommand）
        /// </summary>
        public ToolType ToolType { get; }
    }
}
