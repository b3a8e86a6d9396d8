/*
 * Lets the user edit the schedule rows of a temporary password in a grid before saving them back.
 * On load, the model's schedules are copied into an observable collection and bound to the grid.
 * Add appends a row with default time lists, Delete removes the checked rows, and clicking a row
 * toggles its check. Confirm writes the collection back to the model and closes the window; Cancel
 * closes it without writing. The row objects are shared with the model, while the collection
 * holding them is this window's own.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.View.Windows;
using Calrebex.Debugging.WiFi.Model;
using Calrebex.Debugging.WiFi.ViewModel;
using Calrebex.Debugging.Common;
using System.Windows.Controls.Primitives;

namespace Calrebex.Debugging.WiFi.View.DoorLock
{
    /// <summary>
    /// TempPwdScheduleManagementWin.xaml
    /// </summary>
    public partial class TempPwdScheduleManagementWin : Window
    {
        /// <summary>
        /// The password whose ScheduleList is read on load and replaced only on confirm.
        /// </summary>
        private ModTempPwdModel tempPwd;
      
        /// <summary>
        /// The rows bound to the grid. It starts empty and is replaced on load when the model
        /// already has schedules.
        /// </summary>
        private ObservableCollection<ModScheduleModel> scheduleList = new ObservableCollection<ModScheduleModel>();

        public TempPwdScheduleManagementWin(ModTempPwdModel model)
        {
            InitializeComponent();
            tempPwd = model;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // A null or empty ScheduleList keeps the initial empty collection, so Add always has a
            // collection to append to.
            if (tempPwd.ScheduleList != null && tempPwd.ScheduleList.Count > 0)
            {
                scheduleList = new ObservableCollection<ModScheduleModel>(tempPwd.ScheduleList);
            }
            // The binding is set here rather than in the constructor because the collection is
            // only chosen on load.
            ScheduleDg.ItemsSource = scheduleList;
        }

        private void AddBtn_Click(object sender, RoutedEventArgs e)
        {
            // New rows start checked. Index is the count plus one, e.g. with 3 rows the new row
            // gets 4.
            ModScheduleModel model = new ModScheduleModel()
            {
                IsChecked = true,
                Index = scheduleList.Count + 1,
                IsAllDayList = new ObservableCollection<ComboBoxInfoModel<BoolType>>() { new ComboBoxInfoModel<BoolType>() { Key = BoolType.No, DisplayName = SingletonInfo.GetInstance().globalresdic["Dict_No"].ToString() }, new ComboBoxInfoModel<BoolType>() { Key = BoolType.Yes, DisplayName = SingletonInfo.GetInstance().globalresdic["Dict_Yes"].ToString() } },
                StartHourList = GetHourList(),
                StartMinuteList = GetMinuteList(),
                EndHourList = GetHourList(),
                EndMinuteList = GetMinuteList()
            };
            // Defaults are the first entries: No for all-day, and 00:00 for both start and end.
            model.IsAllDay = model.IsAllDayList[0];
            model.StartHour = model.StartHourList[0];
            model.StartMinute = model.StartMinuteList[0];
            model.EndHour = model.EndHourList[0];
            model.EndMinute = model.EndMinuteList[0];
            scheduleList.Add(model);
        }

        /// <summary>
        /// Builds keys 0 to 23; "d2" pads to two digits, so 7 shows as "07".
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<int>> GetHourList()
        {
            ObservableCollection<ComboBoxInfoModel<int>> hoursList = new ObservableCollection<ComboBoxInfoModel<int>>();
            for (int i = 0; i < 24; i++)
            {
                ComboBoxInfoModel<int> model = new ComboBoxInfoModel<int>();
                model.Key = i;
                model.DisplayName = i.ToString("d2");
                hoursList.Add(model);
            }
            return hoursList;
        }

        /// <summary>
        /// Same as the hour list, but with 60 entries for keys 0 to 59.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<int>> GetMinuteList()
        {
            ObservableCollection<ComboBoxInfoModel<int>> minuteList = new ObservableCollection<ComboBoxInfoModel<int>>();
            for (int i = 0; i < 60; i++)
            {
                ComboBoxInfoModel<int> model = new ComboBoxInfoModel<int>();
                model.Key = i;
                model.DisplayName = i.ToString("d2");
                minuteList.Add(model);
            }
            return minuteList;
        }

        private void DelBtn_Click(object sender, RoutedEventArgs e)
        {
            // With no checked row, only a message is shown and nothing is removed.
            if (scheduleList.ToList().FindIndex(p => p.IsChecked) == -1)
            {
                CommonMsgBoxWin win = new CommonMsgBoxWin(SingletonInfo.GetInstance().globalresdic["Msg_SelectedNoItem"].ToString());
                win.ShowDialog();
            }
            else
            {
                // Runs backwards so RemoveAt never shifts an unvisited row; going forwards with
                // rows 1 and 2 checked, row 2 would slide to index 1 and be skipped.
                for (int i = scheduleList.Count - 1; i >= 0; i--)
                {
                    if (scheduleList[i].IsChecked)
                    {
                        scheduleList.RemoveAt(i);
                    }
                }
            }
        }

        private void SureBtn_Click(object sender, RoutedEventArgs e)
        {
            // ToList makes a separate list, so the model is not tied to this window's collection.
            tempPwd.ScheduleList = scheduleList.ToList();
            this.Close();
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            // Added or removed rows are dropped because the model's list is not reassigned.
            this.Close();
        }

        /// <summary>
        /// Toggles the check of whichever row the left-button click landed in.
        /// </summary>
        private void ScheduleDg_MouseUp(object sender, MouseButtonEventArgs e)
        {
            //获取选中单元格，左按钮抬起
            if (e.LeftButton != MouseButtonState.Released)
            {
                return;
            }
            //得到当前位置
            Point point = e.GetPosition(ScheduleDg);
            //获取当前点击的元素
            IInputElement result = ScheduleDg.InputHitTest(point);
            //循环递归，直到找到DataGrid中的DataGridRow为止
            DependencyObject TmpObj = result as DependencyObject;
            // Walks up the visual tree from the hit element; a click outside any row (header or
            // blank space) reaches null and changes nothing.
            while (TmpObj != null)
            {
                if (TmpObj is DataGridRow)
                {
                    //找到DataGridRow
                    DataGridRow dr = TmpObj as DataGridRow;
                    //查找dr的DataContext属性，如果存在，说明choose就代表DataGrid的某行
                    ModScheduleModel choose = dr.DataContext as ModScheduleModel;

                    //切换勾选状态，并让行的选中与勾选保持一致
                    dr.IsSelected = !choose.IsChecked;
                    // Selection is set to the opposite of the old check and the check is copied
                    // from it, so both agree; e.g. a checked row becomes unselected and unchecked.
                    choose.IsChecked = dr.IsSelected;
                    return;
                }
                TmpObj = VisualTreeHelper.GetParent(TmpObj);
            }

        }
    }
}
