/*
 * Holds a temporary password as a display row: raw byte fields for effective times and status sit
 * beside string fields with their display text, plus start, end and password strings and a
 * schedule list. Only the Show strings and ScheduleList raise change notifications; the
 * auto-properties do not, so changing them after binding leaves the view stale. The raw and Show
 * values are not linked, so code that sets one must set the other. The schedule command sends the
 * row through the default messenger under a token of its own.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Command;

namespace Calrebex.Debugging.WiFi.Model
{
    public class TempPwdModel : ObservableObject
    {
        /// <summary>
        /// 临时密码序号
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// 临时密码序号
        /// </summary>
        public string PasswordNo { get; set; }

        /// <summary>
        /// 有效次数设置
        /// </summary>
        public byte EffectiveTimes { get; set; }

        private string _effectiveTimesShow;
        /// <summary>
        /// 有效次数设置
        /// </summary>
        public string EffectiveTimesShow
        {
            get { return _effectiveTimesShow; }
            set
            {
                _effectiveTimesShow = value;
                this.RaisePropertyChanged(() => this.EffectiveTimesShow);
            }
        }

        /// <summary>
        /// 临时密码当前状态
        /// </summary>
        public byte CurrentStatus { get; set; }

        private string _currentStatusShow;
        /// <summary>
        /// 临时密码当前状态
        /// </summary>
        public string CurrentStatusShow
        {
            get { return _currentStatusShow; }
            set
            {
                _currentStatusShow = value;
                this.RaisePropertyChanged(() => this.CurrentStatusShow);
            }
        }

        /// <summary>
        /// 临时密码开始生效日期
        /// </summary>
        public string StartDate { get; set; }

        /// <summary>
        /// 临时密码内容
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// 临时密码失效日期
        /// </summary>
        public string EndDate { get; set; }

        /// <summary>
        /// Replacing the list notifies; editing its items in place does not, since it is a plain
        /// List of plain ScheduleModel objects.
        /// </summary>
        private List<ScheduleModel> _scheduleList;
        /// <summary>
        /// 生效时间模式
        /// </summary>
        public List<ScheduleModel> ScheduleList
        {
            get { return _scheduleList; }
            set
            {
                _scheduleList = value;
                this.RaisePropertyChanged(() => this.ScheduleList);
            }
        }

        private RelayCommand _scheduleCommand;

        public RelayCommand ScheduleCommand
        {
            get
            {
                if (_scheduleCommand == null)
                {
                    return new RelayCommand(() => this.ViewSchedule());
                }

                return _scheduleCommand;
            }
            set
            {
                _scheduleCommand = value;
            }
        }

        /// <summary>
        /// Uses a different token from the editable row's message, so only receivers registered for
        /// this view token get the row.
        /// </summary>
        private void ViewSchedule()
        {
            // 通知 主页面
            Messenger.Default.Send(this, "ViewMultipleGroupsWithScheduleCommond");
        }
    }

    /// <summary>
    /// Plain entry with no change notification, so bound text changes only when a new entry or list
    /// is supplied; every field except Index is display text.
    /// </summary>
    public class ScheduleModel
    {
        /// <summary>
        /// 字典值
        /// </summary>
        public int Index { get; set; }
       
        /// <summary>
        /// 门锁使用用户可选择的计划生效类型
        /// </summary>
        public string EffectiveTypeShow { get; set; }

        /// <summary>
        /// 门锁使用用户的生效时间
        /// </summary>
        public string EffectiveTimeShow { get; set; }

        /// <summary>
        /// 门锁使用用户的生效时段/周期。
        /// </summary>
        public string WeekCycleShow { get; set; }
    }
}
