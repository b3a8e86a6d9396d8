/*
 * Turns Messenger messages into UI. Text under SendCommonMessageShow is shown in a message box
 * queued on this window's Dispatcher, so a sender on another thread can use it. A tool type opens
 * a settings dialog for that type, and the about and upgrade tokens open the about dialog or the
 * upgrade address. Both dialogs are modal and owned by this window.
 */
using System;
using System.Diagnostics;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using SyteMex.View;

namespace SyteMex
{
    /// <summary>
    /// 主窗口：承载工具页面，接收主视图模型发出的提示、设置、关于、升级消息
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            //先订阅，主视图模型在InitializeComponent中创建
            Messenger.Default.Register<string>(this, GlobalMessageCmd.SendCommonMessageShow, msg => Dispatcher.BeginInvoke(new Action(() => MessageBox.Show(this, msg, Title))));
            Messenger.Default.Register<ToolType>(this, GlobalMessageCmd.OpenSetWindowCmd, type => new SendDataSetWin(type) { Owner = this }.ShowDialog());
            Messenger.Default.Register<string>(this, GlobalMessageCmd.OpenAboutWinCmd, msg => new AboutWin { Owner = this }.ShowDialog());
            // The text of about and upgrade messages is ignored; only the token selects the
            // action.
            Messenger.Default.Register<string>(this, GlobalMessageCmd.UpgradeSoftwareCmd, msg => OpenUpgradeUrl());
            InitializeComponent();
        }

        /// <summary>
        /// 打开软件升级地址
        /// </summary>
        private void OpenUpgradeUrl()
        {
            try
            {
                string url = FileHelp.GetAppSetting("upgradeUrl");
                if (string.IsNullOrEmpty(url))
                {
                    Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_UpgradeUrlNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                    return;
                }
                // Any exception while opening the address is shown through the same message token
                // and logged with its full text.
                Process.Start(url);
            }
            catch (Exception e)
            {
                Messenger.Default.Send<string>(e.Message, GlobalMessageCmd.SendCommonMessageShow);
                GlobalParas.Log.Error("打开软件升级网址失败：" + e);
            }
        }
    }
}
