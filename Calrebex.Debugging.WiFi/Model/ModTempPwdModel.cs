/*
 * Describes one row in an editable list of temporary passwords: a checkbox and index for the row,
 * the password number and content, a one-time flag and a validity status chosen from option lists,
 * a start and end time, and a list of schedules. Setting StartDate also moves EndDate to one year
 * later, so the start should be set before any custom end. The schedule command does no editing
 * itself; it sends the whole row through the default MvvmLight messenger under a string token, and
 * whichever receiver registered for that token handles it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Model;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Ioc;

namespace Calrebex.Debugging.WiFi.Model
{
    public class ModTempPwdModel : ObservableObject
    {
        private int _index;

        /// <summary>
        /// Row position as set by whatever fills the list; nothing here keeps it unique or in step
        /// with PasswordNo.
        /// </summary>
        public int Index
        {
            get { return _index; }
            set
            {
                _index = value;
                this.RaisePropertyChanged(() => this.Index);
            }
        }

        private bool _isChecked;

        /// <summary>
        /// Row check state; changing it only notifies the binding and does not alter any other
        /// field.
        /// </summary>
        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                this.RaisePropertyChanged(() => this.IsChecked);
            }
        }

        /// <summary>
        /// Kept as a string, so leading zeros survive and no length or digit check is made here.
        /// </summary>
        private string _passwordNo;
        /// <summary>
        /// 临时8位随机密码序号
        /// </summary>
        public string PasswordNo
        {
            get { return _passwordNo; }
            set
            {
                _passwordNo = value;
                this.RaisePropertyChanged(() => this.PasswordNo);
            }
        }

        ObservableCollection<ComboBoxInfoModel<BoolType>> _isDisposableList;
        /// <summary>
        /// 是否为一次性临时密码
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<BoolType>> IsDisposableList
        {
            get { return _isDisposableList; }
            set
            {
                _isDisposableList = value;
                this.RaisePropertyChanged(() => this.IsDisposableList);
            }
        }

        private ComboBoxInfoModel<BoolType> _isDisposable;
        /// <summary>
        /// 是否为一次性临时密码
        /// </summary>
        public ComboBoxInfoModel<BoolType> IsDisposable
        {
            get { return _isDisposable; }
            set
            {
                _isDisposable = value;
                this.RaisePropertyChanged(() => this.IsDisposable);
            }
        }

        ObservableCollection<ComboBoxInfoModel<ValidType>> _validStatusList;
        /// <summary>
        /// 有效状态
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ValidType>> ValidStatusList
        {
            get { return _validStatusList; }
            set
            {
                _validStatusList = value;
                this.RaisePropertyChanged(() => this.ValidStatusList);
            }
        }

        private ComboBoxInfoModel<ValidType> _validStatus;
        /// <summary>
        /// 有效状态
        /// </summary>
        public ComboBoxInfoModel<ValidType> ValidStatus
        {
            get { return _validStatus; }
            set
            {
                _validStatus = value;
                this.RaisePropertyChanged(() => this.ValidStatus);
            }
        }

        private DateTime _startDate;
        /// <summary>
        /// 开始时间（yyyyMMddHHmmss）
        /// </summary>
        public DateTime StartDate
        {
            get { return _startDate; }
            set
            {
                // EndDate is assigned through its property first, so its change notice goes out
                // before the one for StartDate and any end chosen earlier is overwritten; AddYears
                // keeps the time of day, and a start on the last day of February in a leap year
                // ends on the 28th.
                _startDate = value;
                // 失效日期：默认当前时间+1年
                EndDate = _startDate.AddYears(1);
                this.RaisePropertyChanged(() => this.StartDate);
            }
        }

        private DateTime _endDate;
        /// <summary>
        /// 结束时间（yyyyMMddHHmmss）
        /// </summary>
        public DateTime EndDate
        {
            get { return _endDate; }
            set
            {
                _endDate = value;
                this.RaisePropertyChanged(() => this.EndDate);
            }
        }

        private string _password;
        /// <summary>
        /// 临时密码内容
        /// </summary>
        public string Password
        {
            get { return _password; }
            set
            {
                _password = value;
                this.RaisePropertyChanged(() => this.Password);
            }
        }

        /// <summary>
        /// A plain List: adding or removing schedules raises no notification, only assigning a new
        /// list does, so bound views refresh only on replacement.
        /// </summary>
        private List<ModScheduleModel> _scheduleList;
        /// <summary>
        /// 生效时间模式
        /// </summary>
        public List<ModScheduleModel> ScheduleList
        {
            get { return _scheduleList; }
            set
            {
                _scheduleList = value;
                this.RaisePropertyChanged(() => this.ScheduleList);
            }
        }

        private RelayCommand _scheduleCommand;

        /// <summary>
        /// Returns the command given through the setter, or, if none was given, one that calls
        /// ManageSchedule.
        /// </summary>
        public RelayCommand ScheduleCommand
        {
            get
            {
                if (_scheduleCommand == null)
                {
                    return new RelayCommand(() => this.ManageSchedule());
                }

                return _scheduleCommand;
            }
            set
            {
                _scheduleCommand = value;
            }
        }
        /// <summary>
        /// Sends this instance as the message, so the receiver gets the very row object the list
        /// holds rather than a copy.
        /// </summary>
        private void ManageSchedule()
        {
            // 通知 主页面
            Messenger.Default.Send(this, "ManageMultipleGroupsWithScheduleCommond");
        }
    }
}
