/*
 * Holds the editable settings of a door lock module for data binding: plain text and number
 * fields, two dates, and pairs made of an option collection plus the option currently selected
 * from it. Every setter first stores the value and then calls RaisePropertyChanged for its own
 * property, so bound views refresh on each assignment, even one that repeats the current value. No
 * setter validates, converts or cross-checks input, and no property reads another. Keeping a
 * selection inside its list, an end after its start, or hours and minutes within range is left to
 * the code that fills the model.
 */
using System;
using System.Collections.ObjectModel;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Model;

namespace Calrebex.Debugging.BLE.Model
{
    /// <summary>
    /// Declares no constructor, so every collection, selection and string starts null until
    /// assigned, while MemberID, PasswordNumber, HardwareID, StartTime and EndTime begin from their
    /// field initializers.
    /// </summary>
    public class DoorLockModuleModel : SingleModuleModel
    {
        /// <summary>
        /// Free text that is stored as given and never parsed here.
        /// </summary>
        private string _hardwareVer;
        /// <summary>
        /// 硬件版本信息
        /// </summary>
        public string HardwareVer
        {
            get { return _hardwareVer; }
            // The value is assigned before notifying, so a handler that reads HardwareVer during
            // the notification already sees the new text.
            set { _hardwareVer = value; RaisePropertyChanged(() => HardwareVer); }
        }
        /// <summary>
        /// Assigning a new collection raises a notification for PowerModeList, while adding or
        /// removing items inside it is reported only through the collection's own change events.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<PowerConsumptionMode>> _powerModeList;
        /// <summary>
        /// 低功耗运行模式
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<PowerConsumptionMode>> PowerModeList
        {
            get { return _powerModeList; }
            set { _powerModeList = value; RaisePropertyChanged(() => PowerModeList); }
        }
        /// <summary>
        /// The selected power mode is not checked against PowerModeList, so it can be null or hold
        /// an item that the current list does not contain.
        /// </summary>
        private ComboBoxInfoModel<PowerConsumptionMode> _powerMode;
        /// <summary>
        /// 系统耗电模式
        /// </summary>
        public ComboBoxInfoModel<PowerConsumptionMode> PowerMode
        {
            get { return _powerMode; }
            set { _powerMode = value; RaisePropertyChanged(() => PowerMode); }
        }
        /// <summary>
        /// Kept exactly as supplied; no encryption or comparison happens in this class.
        /// </summary>
        private string _dynamicPassword;
        /// <summary>
        /// 动态密码（加密已得到加密后完整文本内容，用于判断加密正确）
        /// </summary>
        public string DynamicPassword
        {
            get { return _dynamicPassword; }
            set { _dynamicPassword = value; RaisePropertyChanged(() => DynamicPassword); }
        }
        /// <summary>
        /// Kept as a string rather than a DateTime, so its format is never checked or parsed.
        /// </summary>
        private string _dynamicPasswordTime;
        /// <summary>
        /// 动态密码生成时间
        /// </summary>
        public string DynamicPasswordTime
        {
            get { return _dynamicPasswordTime; }
            set { _dynamicPasswordTime = value; RaisePropertyChanged(() => DynamicPasswordTime); }
        }
        /// <summary>
        /// Starts at 8, and the setter accepts any int, including zero or a negative number.
        /// </summary>
        private int _passwordNumber = 8;
        /// <summary>
        /// 密码码表
        /// </summary>
        public int PasswordNumber
        {
            get { return _passwordNumber; }
            set { _passwordNumber = value; RaisePropertyChanged(() => PasswordNumber); }
        }
        /// <summary>
        /// Stored as supplied, with no link to DynamicPassword or to the time fields.
        /// </summary>
        private string _offlinePassword;
        /// <summary>
        /// 离线密码（当前有效时间段内调用真实密码和动态密码加密后内容）
        /// </summary>
        public string OfflinePassword
        {
            get { return _offlinePassword; }
            set { _offlinePassword = value; RaisePropertyChanged(() => OfflinePassword); }
        }
        /// <summary>
        /// The layout described in the doc comment is not enforced; any string is accepted.
        /// </summary>
        private string _offlinePasswordTime;
        /// <summary>
        /// 离线密码生成时间(23-07-05|18:51-23-07|07|07;排除2023-07-05)
        /// </summary>
        public string OfflinePasswordTime
        {
            get { return _offlinePasswordTime; }
            set { _offlinePasswordTime = value; RaisePropertyChanged(() => OfflinePasswordTime); }
        }
        /// <summary>
        /// One field serves both meanings, and nothing here records which of the two it currently
        /// holds.
        /// </summary>
        private string _clearCodeOrPassword;
        /// <summary>
        /// 清除密钥或者清除密码
        /// </summary>
        public string ClearCodeOrPassword
        {
            get { return _clearCodeOrPassword; }
            set { _clearCodeOrPassword = value; RaisePropertyChanged(() => ClearCodeOrPassword); }
        }
        /// <summary>
        /// Options for the unlock method; replacing the list does not reset or revalidate
        /// UnlockMethodType.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<UnlockMethodType>> _unlockMethodTypeList;
        /// <summary>
        /// 开锁方式
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<UnlockMethodType>> UnlockMethodTypeList
        {
            get { return _unlockMethodTypeList; }
            set { _unlockMethodTypeList = value; RaisePropertyChanged(() => UnlockMethodTypeList); }
        }
        /// <summary>
        /// Current unlock method selection, which stays null until it is set explicitly.
        /// </summary>
        private ComboBoxInfoModel<UnlockMethodType> _unlockMethodType;
        /// <summary>
        /// 开锁方式
        /// </summary>
        public ComboBoxInfoModel<UnlockMethodType> UnlockMethodType
        {
            get { return _unlockMethodType; }
            set { _unlockMethodType = value; RaisePropertyChanged(() => UnlockMethodType); }
        }
        /// <summary>
        /// Options for the administrator flag, paired with AdministratorFlagType below.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<AdministratorFlagType>> _administratorFlagTypeList;
        /// <summary>
        /// 管理员标识
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<AdministratorFlagType>> AdministratorFlagTypeList
        {
            get { return _administratorFlagTypeList; }
            set { _administratorFlagTypeList = value; RaisePropertyChanged(() => AdministratorFlagTypeList); }
        }
        /// <summary>
        /// Selected flag; it is not required to be one of AdministratorFlagTypeList's items.
        /// </summary>
        private ComboBoxInfoModel<AdministratorFlagType> _administratorFlagType;
        /// <summary>
        /// 管理员标识
        /// </summary>
        public ComboBoxInfoModel<AdministratorFlagType> AdministratorFlagType
        {
            get { return _administratorFlagType; }
            set { _administratorFlagType = value; RaisePropertyChanged(() => AdministratorFlagType); }
        }
        /// <summary>
        /// The explicit 0 matches the int default, so a new model reports member 0 until it is set.
        /// </summary>
        private int _memberID=0;
        /// <summary>
        /// 用户编号
        /// </summary>
        public int MemberID
        {
            get { return _memberID; }
            set { _memberID = value; RaisePropertyChanged(() => MemberID); }
        }
        /// <summary>
        /// Starts at 255 rather than 0; the setter accepts any int without a range check.
        /// </summary>
        private int _hardwareID = 255;
        /// <summary>
        /// 硬件编号
        /// </summary>
        public int HardwareID
        {
            get { return _hardwareID; }
            set { _hardwareID = value; RaisePropertyChanged(() => HardwareID); }
        }
        /// <summary>
        /// DateTime.Now is read when each instance is constructed, in local time and including the
        /// time of day, so a model built at 09:30:15 starts with that time rather than midnight.
        /// </summary>
        private DateTime _startTime = DateTime.Now;
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime StartTime
        {
            get { return _startTime; }
            set { _startTime = value; RaisePropertyChanged(() => StartTime); }
        }
        /// <summary>
        /// This initializer runs after _startTime's, so EndTime starts equal to StartTime or a few
        /// ticks later, and later assignments are never checked against StartTime.
        /// </summary>
        private DateTime _endTime = DateTime.Now;
        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime EndTime
        {
            get { return _endTime; }
            set { _endTime = value; RaisePropertyChanged(() => EndTime); }
        }
        /// <summary>
        /// Options for the aging cycle, paired with AgingCycleMode below.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<AgingCycleMode>> _agingCycleModeList;
        /// <summary>
        /// 循环方式
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<AgingCycleMode>> AgingCycleModeList
        {
            get { return _agingCycleModeList; }
            set { _agingCycleModeList = value; RaisePropertyChanged(() => AgingCycleModeList); }
        }
        /// <summary>
        /// Selected cycle mode; changing it does not alter WeeklyCycleList, MonthlyCycleList or
        /// IsShowDayTime.
        /// </summary>
        private ComboBoxInfoModel<AgingCycleMode> _agingCycleMode;
        /// <summary>
        /// 循环方式
        /// </summary>
        public ComboBoxInfoModel<AgingCycleMode> AgingCycleMode
        {
            get { return _agingCycleMode; }
            set { _agingCycleMode = value; RaisePropertyChanged(() => AgingCycleMode); }
        }
        /// <summary>
        /// One check item per WeekType value; the setter fires only when the whole collection is
        /// replaced, not when an item inside it changes.
        /// </summary>
        private ObservableCollection<CommonCheckModel<WeekType>> _weeklyCycleList;
        /// <summary>
        /// 每周循环
        /// </summary>
        public ObservableCollection<CommonCheckModel<WeekType>> WeeklyCycleList
        {
            get { return _weeklyCycleList; }
            set { _weeklyCycleList = value; RaisePropertyChanged(() => WeeklyCycleList); }
        }
        /// <summary>
        /// Check items keyed by int, with no range imposed on those keys by this class.
        /// </summary>
        private ObservableCollection<CommonCheckModel<int>> _monthlyCycleList;
        /// <summary>
        /// 每月循环
        /// </summary>
        public ObservableCollection<CommonCheckModel<int>> MonthlyCycleList
        {
            get { return _monthlyCycleList; }
            set { _monthlyCycleList = value; RaisePropertyChanged(() => MonthlyCycleList); }
        }
        /// <summary>
        /// Hour options are plain ints and are not derived from StartTime or EndTime.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<int>> _dayStartHourList;
        /// <summary>
        /// 开始小时列表
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<int>> DayStartHourList
        {
            get { return _dayStartHourList; }
            set { _dayStartHourList = value; RaisePropertyChanged(() => DayStartHourList); }
        }
        /// <summary>
        /// Selected start hour, which remains null until it is assigned.
        /// </summary>
        private ComboBoxInfoModel<int> _dayStartHour;
        /// <summary>
        /// 开始小时
        /// </summary>
        public ComboBoxInfoModel<int> DayStartHour
        {
            get { return _dayStartHour; }
            set { _dayStartHour = value; RaisePropertyChanged(() => DayStartHour); }
        }
        /// <summary>
        /// Minute options for the daily start time, independent of the hour lists.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<int>> _dayStartMinuteList;
        /// <summary>
        /// 开始分钟列表
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<int>> DayStartMinuteList
        {
            get { return _dayStartMinuteList; }
            set { _dayStartMinuteList = value; RaisePropertyChanged(() => DayStartMinuteList); }
        }
        /// <summary>
        /// Selected start minute; nothing combines it with DayStartHour into a single time.
        /// </summary>
        private ComboBoxInfoModel<int> _dayStartMinute;
        /// <summary>
        /// 开始分钟
        /// </summary>
        public ComboBoxInfoModel<int> DayStartMinute
        {
            get { return _dayStartMinute; }
            set { _dayStartMinute = value; RaisePropertyChanged(() => DayStartMinute); }
        }

        /// <summary>
        /// End hour options, filled separately from DayStartHourList.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<int>> _dayEndHourList;
        /// <summary>
        /// 结束小时列表
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<int>> DayEndHourList
        {
            get { return _dayEndHourList; }
            set { _dayEndHourList = value; RaisePropertyChanged(() => DayEndHourList); }
        }
        /// <summary>
        /// Nothing compares this selection with DayStartHour, so an end before the start is
        /// accepted.
        /// </summary>
        private ComboBoxInfoModel<int> _dayEndHour;
        /// <summary>
        /// 结束小时
        /// </summary>
        public ComboBoxInfoModel<int> DayEndHour
        {
            get { return _dayEndHour; }
            set { _dayEndHour = value; RaisePropertyChanged(() => DayEndHour); }
        }
        /// <summary>
        /// Minute options for the daily end time.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<int>> _dayEndMinuteList;
        /// <summary>
        /// 结束分钟列表
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<int>> DayEndMinuteList
        {
            get { return _dayEndMinuteList; }
            set { _dayEndMinuteList = value; RaisePropertyChanged(() => DayEndMinuteList); }
        }
        /// <summary>
        /// Selected end minute, read independently of DayEndHour.
        /// </summary>
        private ComboBoxInfoModel<int> _dayEndMinute;
        /// <summary>
        /// 结束分钟
        /// </summary>
        public ComboBoxInfoModel<int> DayEndMinute
        {
            get { return _dayEndMinute; }
            set { _dayEndMinute = value; RaisePropertyChanged(() => DayEndMinute); }
        }
        /// <summary>
        /// Starts false, and no setter in this class changes it when the cycle mode or any time
        /// selection changes.
        /// </summary>
        private bool _isShowDayTime;
        /// <summary>
        /// 显示时间段
        /// </summary>
        public bool IsShowDayTime
        {
            get { return _isShowDayTime; }
            set { _isShowDayTime = value; RaisePropertyChanged(() => IsShowDayTime); }
        }
        /// <summary>
        /// Count options paired with EffectiveTimes below.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<int>> _effectiveTimesList;
        /// <summary>
        /// 生效次数列表
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<int>> EffectiveTimesList
        {
            get { return _effectiveTimesList; }
            set { _effectiveTimesList = value; RaisePropertyChanged(() => EffectiveTimesList); }
        }
        /// <summary>
        /// Selected count; null until assigned.
        /// </summary>
        private ComboBoxInfoModel<int> _effectiveTimes;
        /// <summary>
        /// 生效次数
        /// </summary>
        public ComboBoxInfoModel<int> EffectiveTimes
        {
            get { return _effectiveTimes; }
            set { _effectiveTimes = value; RaisePropertyChanged(() => EffectiveTimes); }
        }
        /// <summary>
        /// Stored as given, with no length or character check.
        /// </summary>
        private string _unlockPassword;
        /// <summary>
        /// 开锁密码
        /// </summary>
        public string UnlockPassword
        {
            get { return _unlockPassword; }
            set { _unlockPassword = value; RaisePropertyChanged(() => UnlockPassword); }
        }
    }
}
