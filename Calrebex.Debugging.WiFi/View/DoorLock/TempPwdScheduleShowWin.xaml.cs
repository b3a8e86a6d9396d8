/*
 * Displays a password's schedules in a grid, titled with the password number.
 */
using System.Windows;
using System.Windows.Controls;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.WiFi.ViewModel;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Model;
using Microsoft.Win32;
using Calrebex.Debugging.WiFi.Model;

namespace Calrebex.Debugging.WiFi.View.DoorLock
{
    /// <summary>
    /// TempPwdScheduleShowWin.xaml
    /// </summary>
    public partial class TempPwdScheduleShowWin : Window
    {
        public TempPwdScheduleShowWin(TempPwdModel model)
        {
            InitializeComponent();
            // Bound directly to the model's list, with no copy.
            ScheduleDg.ItemsSource = model.ScheduleList;
            // E.g. PasswordNo 5 appends "(5)" to the localized title.
            this.Title = SingletonInfo.GetInstance().globalresdic["Title_ScheduleInformation"].ToString() + "(" + model.PasswordNo + ")";
        }
    }
}
