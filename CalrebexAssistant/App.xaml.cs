/*
 * Starts the program: after the base startup work, a new MainWindow is created and shown.
 */
using System.Windows;

namespace SyteMex
{
    /// <summary>
    /// 程序入口：打开主窗口
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            new MainWindow().Show();
        }
    }
}
