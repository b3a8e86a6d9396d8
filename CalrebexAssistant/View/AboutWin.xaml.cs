/*
 * An about window that only loads its XAML.
 */
using System.Windows;

namespace SyteMex.View
{
    /// <summary>
    /// 关于窗口
    /// </summary>
    public partial class AboutWin : Window
    {
        public AboutWin()
        {
            InitializeComponent();
        }
    }
}
