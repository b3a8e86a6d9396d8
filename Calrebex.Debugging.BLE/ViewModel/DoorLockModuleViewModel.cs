/*
 * Drives the door-lock module debugging page. It links one shared DoorLockModuleModel to the base
 * view model and to DoorLockModuleBLL, so that the bound UI, the base logic and the BLL all read
 * and write the same instance. ChangeLanguage rebuilds every localized drop-down list and keeps
 * the current selections by key, so it serves both for the first build and for language switches.
 * Register subscribes to messenger traffic; DownDpInfo forwards data-point lists only while the
 * port connection is open. The relay commands either call BLL operations directly or update model
 * fields locally.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using GalaSoft.MvvmLight.Messaging;
using Calrebex.Debugging.BLE.BLL;
using Calrebex.Debugging.BLE.Model;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.ViewModel;
using GalaSoft.MvvmLight.Command;

namespace Calrebex.Debugging.BLE.ViewModel
{
    /// <summary>
    /// Fills in the base view model's baseModel, baseBLL and StartOrStopDebuggingHandler hooks, so
    /// the base class can drive debugging through this module's model and BLL.
    /// </summary>
    public class DoorLockModuleViewModel : AppBaseViewModel
    {
        /// <summary>
        /// Holds the module's protocol logic; the constructor points its DataModel at this view
        /// model's model instance.
        /// </summary>
        private DoorLockModuleBLL dataBLL = new DoorLockModuleBLL();

        /// <summary>
        /// The setter raises change notification only. The links to baseModel and dataBLL.DataModel
        /// keep the instance assigned in the constructor, so replacing this property later does not
        /// update them.
        /// </summary>
        public DoorLockModuleModel DataModel
        {
            get { return dataModel; }
            set
            {
                dataModel = value;
                RaisePropertyChanged(() => DataModel);
            }
        }
        private DoorLockModuleModel dataModel = new DoorLockModuleModel();

        #region 构造函数
        /// <summary>
        /// The order matters: the model and BLL must be linked before ChangeLanguage fills the
        /// lists. Each Init method reads DataModel, so the lists exist before InitDataSet runs.
        /// </summary>
        public DoorLockModuleViewModel()
        {
            this.DataModel.ProVer = "1.0.0";
            this.DataModel.HardwareVer = "1.0.0";
            // Assigns the same object rather than a copy, so edits made through baseModel are seen
            // by DataModel and the BLL.
            this.baseModel = this.DataModel;
            this.baseBLL = dataBLL;
            this.dataBLL.DataModel = this.DataModel;
            this.StartOrStopDebuggingHandler = new StartOrStopDebuggingDelegate(StartOrStopDebugging);
            // Adds one entry each time it runs. It is called only here, so the protocol list holds
            // exactly one item.
            this.InitProtocolVersion();
            // Builds every drop-down list for the configured language at startup, using the same
            // path as a later language switch.
            this.ChangeLanguage(Common.GlobalParas.CurrentConf.Language);
            this.InitDataSet();
        }

        /// <summary>
        /// 初始化协议版本
        /// </summary>
        private void InitProtocolVersion()
        {
            // The only protocol version offered is key 0, shown as "0". It is selected at once so
            // the combo box never starts empty.
            ComboBoxInfoModel<int> info = new ComboBoxInfoModel<int>();
            info.Key = 0;
            info.DisplayName = "0";
            DataModel.ProtocolVersionList.Add(info);
            DataModel.ProtocolVersion = DataModel.ProtocolVersionList[0];
        }

        private void StartOrStopDebugging(bool isStart)
        {
            // Maps the base class's start/stop request straight onto the BLL. The view model keeps
            // no running state of its own.
            if (isStart)
                this.dataBLL.Start();
            else
                this.dataBLL.Stop();
        }


        /// <summary>
        /// page消息注册
        /// </summary>
        public void Register()
        {
            // The message token is DataPointName plus a shared suffix, so only senders using this
            // page's data-point name reach DownDpInfo.
            Messenger.Default.Register<ObservableCollection<DPCmdInfo>>(this, DataPointName + Common.GlobalMessageCmd.DpMsgEndPart, (msg) => this.DownDpInfo(msg));
            // Re-runs the list rebuild whenever a global language change is broadcast.
            Messenger.Default.Register<LanguageType>(this, Common.GlobalMessageCmd.LanguageChangeCmd, (msg) => this.ChangeLanguage(msg));
        }
        #endregion

        #region 初始化数据
        /// <summary>
        /// 初始化功耗模式
        /// </summary>
        private void InitPowerMode()
        {
            // Saves the current selection's key before the list is rebuilt. On the first call
            // PowerMode is null, so LowPower is the default.
            PowerConsumptionMode type = this.DataModel.PowerMode?.Key ?? PowerConsumptionMode.LowPower;
            this.DataModel.PowerModeList = this.GetEnumShowList<PowerConsumptionMode>();
            // The rebuilt list holds new items, so the selection is matched by key. If no key
            // matches, the first entry is used; an empty list would make the index throw.
            this.DataModel.PowerMode = this.DataModel.PowerModeList.FirstOrDefault(p => p.Key == type) ?? this.DataModel.PowerModeList[0];
        }

        /// <summary>
        /// 初始化工作状态
        /// </summary>
        private void InitWorkStatus()
        {
            // Follows the same keep-by-key pattern as InitPowerMode, with Unbound as the default
            // for the first build.
            ModuleWorkStatus type = this.DataModel.WorkStatus?.Key ?? ModuleWorkStatus.Unbound;
            this.DataModel.WorkStatusList = this.GetEnumShowList<ModuleWorkStatus>();
            this.DataModel.WorkStatus = this.DataModel.WorkStatusList.FirstOrDefault(p => p.Key == type) ?? this.DataModel.WorkStatusList[0];
        }

        /// <summary>
        /// 初始化RSSI强度查询结果
        /// </summary>
        private void InitRssiResult()
        {
            // Follows the same pattern, with Fail as the first-build default for the RSSI query
            // result.
            ResultType type = this.DataModel.RssiResult?.Key ?? ResultType.Fail;
            this.DataModel.RssiResultList = this.GetEnumShowList<ResultType>();
            this.DataModel.RssiResult = this.DataModel.RssiResultList.FirstOrDefault(p => p.Key == type) ?? this.DataModel.RssiResultList[0];
        }

        /// <summary>
        /// 初始化解锁方式类型
        /// </summary>
        private void InitUnlockMethodType()
        {
            // Follows the same pattern, with Password as the default unlock method type.
            UnlockMethodType type = this.DataModel.UnlockMethodType?.Key ?? UnlockMethodType.Password;
            this.DataModel.UnlockMethodTypeList = this.GetEnumShowList<UnlockMethodType>();
            this.DataModel.UnlockMethodType = this.DataModel.UnlockMethodTypeList.FirstOrDefault(p => p.Key == type) ?? this.DataModel.UnlockMethodTypeList[0];
        }

        /// <summary>
        /// 初始化管理员标志类型
        /// </summary>
        private void InitAdministratorFlagType()
        {
            // Follows the same pattern, with OrdinaryMember as the default administrator flag.
            AdministratorFlagType type = this.DataModel.AdministratorFlagType?.Key ?? AdministratorFlagType.OrdinaryMember;
            this.DataModel.AdministratorFlagTypeList = this.GetEnumShowList<AdministratorFlagType>();
            this.DataModel.AdministratorFlagType = this.DataModel.AdministratorFlagTypeList.FirstOrDefault(p => p.Key == type) ?? this.DataModel.AdministratorFlagTypeList[0];
        }

        /// <summary>
        /// 初始化老化周期模式
        /// </summary>
        private void InitAgingCycleMode()
        {
            // Follows the same pattern, with NoLoop as the default aging cycle mode.
            AgingCycleMode type = this.DataModel.AgingCycleMode?.Key ?? AgingCycleMode.NoLoop;
            this.DataModel.AgingCycleModeList = this.GetEnumShowList<AgingCycleMode>();
            this.DataModel.AgingCycleMode = this.DataModel.AgingCycleModeList.FirstOrDefault(p => p.Key == type) ?? this.DataModel.AgingCycleModeList[0];
        }

        /// <summary>
        /// 初始化每周周期列表
        /// </summary>
        private void InitWeeklyCycleList()
        {
            // An existing weekly list is relabeled in place, not rebuilt, so the user's checked
            // days survive a language change.
            if (this.DataModel.WeeklyCycleList != null)
            {
                // The resource key is built as "Dict_" plus the enum member name. For a member
                // named Monday, the key is "Dict_Monday".
                this.DataModel.WeeklyCycleList.ToList().ForEach(p => p.DisplayName = SingletonInfo.GetInstance().globalresdic[$"Dict_{p.Key.ToString()}"].ToString());
            }
            else
            {
                this.DataModel.WeeklyCycleList = new ObservableCollection<CommonCheckModel<WeekType>>();
                // The first build creates one check item per WeekType member, in the enum's
                // declared order.
                var datas = System.Enum.GetValues(typeof(WeekType));
                foreach (var item in datas)
                {
                    CommonCheckModel<WeekType> model = new CommonCheckModel<WeekType>();
                    model.Key = (WeekType)item;
                    model.DisplayName = SingletonInfo.GetInstance().globalresdic[$"Dict_{item?.ToString()}"].ToString();
                    this.DataModel.WeeklyCycleList.Add(model);
                }
            }
        }

        /// <summary>
        /// 初始化每月周期列表
        /// </summary>
        private void InitMonthlyCycleList()
        {
            // The month-day list is built only once and never relabeled, because its labels are
            // plain numbers that do not depend on language.
            if (this.DataModel.MonthlyCycleList == null)
            {
                this.DataModel.MonthlyCycleList = new ObservableCollection<CommonCheckModel<int>>();
                // Keys are zero-based and labels are one-based. Key 0 shows "1" and key 30 shows
                // "31", so 31 days are listed.
                for (int index = 0; index < 31; index++)
                {
                    CommonCheckModel<int> model = new CommonCheckModel<int>();
                    model.Key = index;
                    model.DisplayName = (index + 1).ToString();
                    this.DataModel.MonthlyCycleList.Add(model);
                }
            }
        }

        /// <summary>
        /// 初始化日内有效时间
        /// </summary>
        private void InitDayEffectiveTime()
        {
            // Each of the four hour and minute lists is built only when it is missing. Its
            // selection is reset to the first entry only at that moment, so later language changes
            // leave the chosen times alone.
            if (this.DataModel.DayStartHourList == null)
            {
                this.DataModel.DayStartHourList = new ObservableCollection<ComboBoxInfoModel<int>>();
                for (int index = 0; index < 24; index++)
                {
                    ComboBoxInfoModel<int> model = new ComboBoxInfoModel<int>();
                    model.Key = index;
                    // The "d2" format pads to two digits, so key 5 shows "05" and key 23 shows
                    // "23".
                    model.DisplayName = model.Key.ToString("d2");
                    this.DataModel.DayStartHourList.Add(model);
                }
                // The start hour defaults to 00.
                this.DataModel.DayStartHour = this.DataModel.DayStartHourList[0];
            }

            if (this.DataModel.DayStartMinuteList == null)
            {
                this.DataModel.DayStartMinuteList = new ObservableCollection<ComboBoxInfoModel<int>>();
                // Minutes run from 0 to 59, giving 60 entries shown "00" through "59".
                for (int index = 0; index < 60; index++)
                {
                    ComboBoxInfoModel<int> model = new ComboBoxInfoModel<int>();
                    model.Key = index;
                    model.DisplayName = model.Key.ToString("d2");
                    this.DataModel.DayStartMinuteList.Add(model);
                }
                // The start minute defaults to 00.
                this.DataModel.DayStartMinute = this.DataModel.DayStartMinuteList[0];
            }

            if (this.DataModel.DayEndHourList == null)
            {
                this.DataModel.DayEndHourList = new ObservableCollection<ComboBoxInfoModel<int>>();
                // The end-hour list has the same 24 entries as the start-hour list, but it is a
                // separate collection with its own selection.
                for (int index = 0; index < 24; index++)
                {
                    ComboBoxInfoModel<int> model = new ComboBoxInfoModel<int>();
                    model.Key = index;
                    model.DisplayName = model.Key.ToString("d2");
                    this.DataModel.DayEndHourList.Add(model);
                }
                // The end hour also defaults to 00.
                this.DataModel.DayEndHour = this.DataModel.DayEndHourList[0];
            }

            if (this.DataModel.DayEndMinuteList == null)
            {
                this.DataModel.DayEndMinuteList = new ObservableCollection<ComboBoxInfoModel<int>>();
                for (int index = 0; index < 60; index++)
                {
                    ComboBoxInfoModel<int> model = new ComboBoxInfoModel<int>();
                    model.Key = index;
                    model.DisplayName = model.Key.ToString("d2");
                    this.DataModel.DayEndMinuteList.Add(model);
                }
                // The end minute also defaults to 00, so a fresh model has a 00:00 to 00:00
                // window.
                this.DataModel.DayEndMinute = this.DataModel.DayEndMinuteList[0];
            }
        }

        /// <summary>
        /// 初始化有效次数
        /// </summary>
        private void InitEffectiveTimes()
        {
            // The value -1 matches no key, so on the first build the selection falls back to entry
            // 0.
            int preTimesKey = -1;
            if (this.DataModel.EffectiveTimesList != null)
            {
                // Saves the selected key before Clear, because the old item objects are discarded
                // and new ones are created below.
                preTimesKey = this.DataModel.EffectiveTimes.Key;
                this.DataModel.EffectiveTimesList.Clear();
            }
            else
            {
                this.DataModel.EffectiveTimesList = new ObservableCollection<ComboBoxInfoModel<int>>();
            }
            // This list is rebuilt on every call because two of its labels are localized. It has
            // 256 entries, keys 0 to 255.
            for (int index = 0; index < 256; index++)
            {
                ComboBoxInfoModel<int> model = new ComboBoxInfoModel<int>();
                model.Key = index;
                // Key 0 and key 255 carry localized text; every other key shows its number. For
                // example, key 0 shows the permanent-validity text, key 17 shows "17", and key 255
                // shows the expired text.
                if (model.Key == 0)
                    model.DisplayName = SingletonInfo.GetInstance().globalresdic["Dict_PermanentValidity"].ToString();
                else if (model.Key == 255)
                    model.DisplayName = SingletonInfo.GetInstance().globalresdic["Dict_TimeExpired"].ToString();
                else
                    model.DisplayName = model.Key.ToString();
                this.DataModel.EffectiveTimesList.Add(model);
            }

            // Restores the earlier count by key. If the key was 17 before a language switch, the
            // new item with key 17 is selected.
            this.DataModel.EffectiveTimes = this.DataModel.EffectiveTimesList.FirstOrDefault(p => p.Key == preTimesKey) ?? this.DataModel.EffectiveTimesList[0];
        }
        #endregion

        #region 执行逻辑(语言变化，下载数据)
        /// <summary>
        /// 需要重新加载下拉框数据集
        /// </summary>
        /// <param name="type"></param>
        private void ChangeLanguage(LanguageType type)
        {
            // Sets a layout spacing value for the view: 20 for Chinese and 80 for any other
            // language.
            if (type == LanguageType.Chinese)
                this.DataModel.IntervalWidth = 20;
            else
                this.DataModel.IntervalWidth = 80;

            // Every list is rebuilt here. The weekly, monthly and hour/minute lists keep their own
            // state; the enum lists and the effective-count list are recreated and reselected by
            // key.
            this.InitPowerMode();
            this.InitWorkStatus();
            this.InitRssiResult();
            this.InitUnlockMethodType();
            this.InitAdministratorFlagType();
            this.InitAgingCycleMode();
            this.InitWeeklyCycleList();
            this.InitMonthlyCycleList();
            this.InitDayEffectiveTime();
            this.InitEffectiveTimes();
        }

        /// <summary>
        /// 连接已打开时下发DpInfo信息
        /// </summary>
        /// <param name="dpInfo"></param>
        private void DownDpInfo(ObservableCollection<DPCmdInfo> dpInfo)
        {
            // The cast to dynamic means IsOpen is resolved at run time on whatever object
            // PortSever holds. If a closed connection is found, the list is dropped without
            // sending.
            if (!((dynamic)this.dataBLL.PortSever).ConnectEntity.IsOpen)
                return;
            // Passes a copy of the incoming list to the base DownDpInfo, with the BLL's SendDpInfo
            // as the send action and an empty string as the last argument.
            base.DownDpInfo(dpInfo.ToList(), this.dataBLL.SendDpInfo, "");
        }
        #endregion

        #region 命令
        /// <summary>
        /// Like every command field below, this stays null unless it is assigned from outside.
        /// </summary>
        private RelayCommand _powerModeChangedCommand;

        public RelayCommand PowerModeChangedCommand
        {
            get
            {
                // While the field is null, each read of the property returns a new RelayCommand
                // bound to the BLL method. The result is not stored back into the field.
                return _powerModeChangedCommand == null
                    ? new RelayCommand(this.dataBLL.ChangePowerMode) : _powerModeChangedCommand;
            }
            set
            {
                _powerModeChangedCommand = value;
            }
        }
        private RelayCommand _queryProInfoCommand;

        public RelayCommand QueryProInfoCommand
        {
            get
            {
                // Calls the BLL's product-information query each time the command runs.
                return _queryProInfoCommand == null ? new RelayCommand(this.dataBLL.QueryProInfo)
                    : _queryProInfoCommand;
            }
            set { _queryProInfoCommand = value; }
        }

        private RelayCommand _workModeCommand;
        public RelayCommand WorkModeCommand
        {
            // Calls the BLL's work-mode query each time the command runs.
            get { return _workModeCommand == null ? new RelayCommand(this.dataBLL.QueryWorkMode) : _workModeCommand; }
            set { _workModeCommand = value; }
        }

        private RelayCommand _workStatusCommand;
        public RelayCommand WorkStatusCommand
        {
            // Calls the BLL's work-status query each time the command runs.
            get { return _workStatusCommand == null ? new RelayCommand(this.dataBLL.QueryWorkStatus) : _workStatusCommand; }
            set { _workStatusCommand = value; }
        }

        private RelayCommand _statusCommand;
        public RelayCommand StatusCommand
        {
            // Calls the BLL's general status query each time the command runs.
            get { return _statusCommand == null ? new RelayCommand(this.dataBLL.QueryStatus) : _statusCommand; }
            set { _statusCommand = value; }
        }

        private RelayCommand _mcuVersionCommand;
        public RelayCommand McuVersionCommand
        {
            // Calls the BLL's MCU version query each time the command runs.
            get { return _mcuVersionCommand == null ? new RelayCommand(this.dataBLL.QueryMcuVersion) : _mcuVersionCommand; }
            set { _mcuVersionCommand = value; }
        }

        private RelayCommand _importOtaFileCommand;
        /// <summary>
        /// 导入Ota升级文件命令
        /// </summary>
        public RelayCommand ImportOtaFileCommand
        {
            get
            {
                return _importOtaFileCommand == null ? new RelayCommand(new Action(() =>
                  {
                      // If the user cancels or returns an empty path, the method exits before any
                      // change, so the previously chosen file stays selected.
                      var path = FileHelp.BrowseFilePath();
                      if (string.IsNullOrEmpty(path))
                          return;
                      // Clears the old path before checking the new file, so a rejected file
                      // leaves no stale path for the upgrade to use.
                      this.DataModel.OtaFilePath = string.Empty;
                      FileInfo fileInfo = new FileInfo(path);
                      //文件大小不能为空
                      if (fileInfo.Length == 0)
                      {
                          // A zero-length file is rejected with a localized message sent through
                          // the messenger; OtaFilePath then stays empty.
                          Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_FileDataIsNull"].ToString(), Common.GlobalMessageCmd.SendCommonMessageShow);
                      }
                      else
                          this.DataModel.OtaFilePath = path;
                  })) : _importOtaFileCommand;
            }
            set
            {
                _importOtaFileCommand = value;
            }
        }

        private RelayCommand _startOtaUpgradeCommand;
        /// <summary>
        /// 开始升级
        /// </summary>
        public RelayCommand StartOtaUpgradeCommand
        {
            // Starts the BLL's upgrade. That upgrade presumably reads the OtaFilePath set by the
            // import command through the shared model.
            get { return _startOtaUpgradeCommand == null ? new RelayCommand(this.dataBLL.StartOtaUpgrade) : _startOtaUpgradeCommand; }
            set { _startOtaUpgradeCommand = value; }
        }


        private RelayCommand _createDynamicPasswordCommand;
        public RelayCommand CreateDynamicPasswordCommand
        {
            get
            {
                return _createDynamicPasswordCommand == null ? new RelayCommand(new Action(() =>
                    {
                        // Passes 8 as the argument to the random generator, then records when the
                        // value was made using the pattern year/month/day with 24-hour time.
                        this.DataModel.DynamicPassword = Function.GetSpecifiedRandomNumber(8);
                        this.DataModel.DynamicPasswordTime = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
                    })) : _createDynamicPasswordCommand;
            }
            set
            {
                _createDynamicPasswordCommand = value;
            }
        }

        private RelayCommand _createOfflinePasswordCommand;
        public RelayCommand CreateOfflinePasswordCommand
        {
            get
            {
                return _createOfflinePasswordCommand == null ? new RelayCommand(new Action(() =>
                    {
                        // A count of zero or less is replaced with 8 and written back into the
                        // model, so the bound field shows the length actually used.
                        if (DataModel.PasswordNumber <= 0)
                            DataModel.PasswordNumber = 8;
                        // The length comes from PasswordNumber after that correction. The time is
                        // recorded in the same pattern as the dynamic password.
                        this.DataModel.OfflinePassword = Function.GetSpecifiedRandomNumber(this.DataModel.PasswordNumber);
                        this.DataModel.OfflinePasswordTime = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
                    })) : _createOfflinePasswordCommand;
            }
            set
            {
                _createOfflinePasswordCommand = value;
            }
        }

        private RelayCommand _restoreFactorySettingsCommand;
        public RelayCommand RestoreFactorySettingsCommand
        {
            // Calls the BLL's factory-reset operation each time the command runs.
            get { return _restoreFactorySettingsCommand == null ? new RelayCommand(this.dataBLL.RestoreFactorySettings) : _restoreFactorySettingsCommand; }
            set { _restoreFactorySettingsCommand = value; }
        }

        private RelayCommand _agingCycleChangedCommand;
        public RelayCommand AgingCycleChangedCommand
        {
            get
            {
                return _agingCycleChangedCommand == null ? new RelayCommand(new Action(() =>
                    {
                        // Does nothing while no mode is selected. Otherwise the day-time fields
                        // are shown for any mode whose underlying numeric value is not 0.
                        if (this.DataModel.AgingCycleMode != null)
                            this.DataModel.IsShowDayTime = (uint)this.DataModel.AgingCycleMode.Key != 0;
                    })) : _agingCycleChangedCommand;
            }
            set
            {
                _agingCycleChangedCommand = value;
            }
        }

        private RelayCommand _addUnlockCommand;
        public RelayCommand AddUnlockCommand
        {
            // Adds an unlock method using the BLL's add operation.
            get { return _addUnlockCommand == null ? new RelayCommand(this.dataBLL.AddUnlockMethod) : _addUnlockCommand; }
            set { _addUnlockCommand = value; }
        }

        private RelayCommand _delUnlockCommand;
        public RelayCommand DelUnlockCommand
        {
            // Deletes an unlock method using the BLL's delete operation.
            get { return _delUnlockCommand == null ? new RelayCommand(this.dataBLL.DelUnlockMethod) : _delUnlockCommand; }
            set { _delUnlockCommand = value; }
        }

        private RelayCommand _modifyUnlockCommand;
        public RelayCommand ModifyUnlockCommand
        {
            // Modifies an unlock method using the BLL's modify operation.
            get { return _modifyUnlockCommand == null ? new RelayCommand(this.dataBLL.ModifyUnlockMethod) : _modifyUnlockCommand; }
            set { _modifyUnlockCommand = value; }
        }

        private RelayCommand _cancelUnlockCommand;
        public RelayCommand CancelUnlockCommand
        {
            // Cancels the unlock-method operation using the BLL's cancel operation.
            get { return _cancelUnlockCommand == null ? new RelayCommand(this.dataBLL.CancelUnlockMethod) : _cancelUnlockCommand; }
            set { _cancelUnlockCommand = value; }
        }

        private RelayCommand _deleteMemberCommand;
        public RelayCommand DeleteMemberCommand
        {
            // Deletes the specified member using the BLL's delete-member operation.
            get { return _deleteMemberCommand == null ? new RelayCommand(this.dataBLL.DeleteSpecifiedMember) : _deleteMemberCommand; }
            set { _deleteMemberCommand = value; }
        }

        private RelayCommand _modifyMemberTimelinessCommand;
        public RelayCommand ModifyMemberTimelinessCommand
        {
            // Updates a member's time validity through the BLL.
            get { return _modifyMemberTimelinessCommand == null ? new RelayCommand(this.dataBLL.ModifyMemberTimeliness) : _modifyMemberTimelinessCommand; }
            set { _modifyMemberTimelinessCommand = value; }
        }
        #endregion
    }
}
