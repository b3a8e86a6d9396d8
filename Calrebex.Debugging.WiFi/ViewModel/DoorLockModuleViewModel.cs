/*
 * Backs the Wi-Fi door lock debugging screen. It binds one DoorLockModuleModel to the screen and
 * to DoorLockModuleBLL, and turns UI commands and messenger messages into BLL calls. The
 * constructor shares the model with the BLL and the base class, fills the protocol version list,
 * and then builds every drop-down list through ChangeLanguage. ChangeLanguage runs again whenever
 * a language-change message arrives; each Init method rebuilds its enum list and keeps the key
 * that was selected before. Messages are only received after Register subscribes them, and the
 * constructor does not call it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;

using Calrebex.Debugging.Common.ViewModel;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.WiFi.BLL;
using Calrebex.Debugging.WiFi.Model;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Enum.WiFi;
using System.IO;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.WiFi.View.DoorLock;

namespace Calrebex.Debugging.WiFi.ViewModel
{
    /// <summary>
    /// Screen logic for the door lock module. Its state lives in DataModel, and protocol work and
    /// port access are left to dataBLL.
    /// </summary>
    public class DoorLockModuleViewModel : AppBaseViewModel
    {
        /// <summary>
        /// 参数配置
        /// </summary>
        private DoorLockModuleBLL dataBLL = new DoorLockModuleBLL();

        /// <summary>
        /// 参数配置数据
        /// </summary>
        public DoorLockModuleModel DataModel
        {
            // Returns the instance that the constructor handed to dataBLL and the base class.
            // Assigning a new model here raises PropertyChanged but does not update
            // dataBLL.DataModel or baseModel.
            get
            {
                return dataModel;
            }
            set
            {
                // Set the field before raising the event, so bindings that re-read DataModel get
                // the new instance.
                dataModel = value;
                this.RaisePropertyChanged(() => DataModel);
            }
        }
        /// <summary>
        /// Created with the field initializer, so DataModel is already non-null when the
        /// constructor body runs.
        /// </summary>
        private DoorLockModuleModel dataModel = new DoorLockModuleModel();

        /// <summary>
        /// The order matters. The model must be shared before InitDir, the handler and the lists
        /// are set up, because each later step reads or fills DataModel through one of these
        /// references.
        /// </summary>
        public DoorLockModuleViewModel() : base()
        {
            // Fixed protocol version text shown on the screen.
            DataModel.ProVer = "1.0.0";

            // The base class gets the same model and BLL instances, so any shared logic in the
            // base acts on this screen's state.
            baseModel = DataModel;
            baseBLL = dataBLL;
            // The BLL holds this same model instance. Selections made in the UI are visible to the
            // BLL, and values the BLL writes show up in the bindings.
            dataBLL.DataModel = DataModel;

            // 初始化文件根目录
            dataBLL.InitDir("Wi-Fi", "DoorLock");

            //开始模块数据通讯
            StartOrStopDebuggingHandler = StartOrStopDebugging;
            // Runs once only. ChangeLanguage never rebuilds this list, so calling it again would
            // add a second "0" entry.
            InitProtocolVersion();

            // Called before ChangeLanguage.
            InitDataSet();
            // Uses the current configured language to build every localized drop-down list for the
            // first time. The same method handles later language-change messages.
            ChangeLanguage(GlobalParas.CurrentConf.Language);
        }

        /// <summary>
        /// Fills the protocol version list with one entry, key 0 shown as "0", and selects it.
        /// </summary>
        private void InitProtocolVersion()
        {
            //协议版本
            ComboBoxInfoModel<int> v0 = new ComboBoxInfoModel<int>();
            v0.Key = 0;
            v0.DisplayName = "0";

            // Add appends to the list without clearing it, so this entry relies on the list being
            // empty when the view model is built.
            DataModel.ProtocolVersionList.Add(v0);
            // Index 0 is the entry added just above, so the selection is never null after
            // construction.
            DataModel.ProtocolVersion = DataModel.ProtocolVersionList[0];
        }

        /// <summary>
        /// 开始/停止调试
        /// </summary>
        /// <param name="isStart"></param>
        private void StartOrStopDebugging(Boolean isStart)
        {
            // The base class calls this through StartOrStopDebuggingHandler. True starts the BLL's
            // communication and false stops it.
            if (isStart)
            {
                dataBLL.Start();
            }
            else
            {
                dataBLL.Stop();
            }
        }

        #region 消息接收处理
        /// <summary>
        /// 消息接收处理
        /// </summary>
        public void Register()
        {
            // 下发协议
            Messenger.Default.Register<ObservableCollection<DPCmdInfo>>(this, DataPointName + GlobalMessageCmd.DpMsgEndPart, (ObservableCollection<DPCmdInfo> msg) => DownDpInfo(msg));

            // 语言改变
            Messenger.Default.Register<LanguageType>(this, GlobalMessageCmd.LanguageChangeCmd, (LanguageType msg) => ChangeLanguage(msg));

            // 发送DP缓存
            Messenger.Default.Register<List<Byte[]>>(this, DataModel.DpCacheControlName + GlobalMessageCmd.SendDpCacheEndPart, (List<Byte[]> msg) => SendDpCache(msg));
            // These two subscriptions use fixed string tokens. The others in this method build
            // their token from a name prefix plus a GlobalMessageCmd suffix. A sender must use
            // exactly the same string to reach this handler.
            Messenger.Default.Register<ModTempPwdModel>(this, "ManageMultipleGroupsWithScheduleCommond", (ModTempPwdModel msg) => ManageSchedule(msg));
            // Nothing here changes the screen. The bool is written straight to the BLL's
            // IsPwdBaseService flag.
            Messenger.Default.Register<bool>(this, "密码进制服务", (bool msg) => { dataBLL.IsPwdBaseService = msg; });
        }
        #endregion


        #region 语言切换
        /// <summary>
        /// Every Init method below follows one pattern. Read the key of the current selection,
        /// rebuild the list in the current language, then pick the item with the same key. If
        /// nothing was selected yet, the method's stated default key is used. If no item matches,
        /// the first item is taken.
        /// </summary>
        private void InitPwdBaseService()
        {
            // On the first run PwdBaseService is null, so id is NewResultType.Success.
            NewResultType id = DataModel.PwdBaseService?.Key ?? NewResultType.Success;
            DataModel.PwdBaseServiceList = base.GetEnumShowList<NewResultType>();
            // Example: if Success was selected before a language switch, the rebuilt list's
            // Success entry is selected again with its new display text. The ?? fallback only
            // indexes [0], which throws if the base helper returns an empty list.
            DataModel.PwdBaseService = DataModel.PwdBaseServiceList.FirstOrDefault(p => p.Key == id) ?? DataModel.PwdBaseServiceList[0];
        }

        private void InitResetStatus()
        {
            // LocalReset is the starting choice when nothing has been selected yet.
            ResetStatusType id = DataModel.ResetStatusType?.Key ?? ResetStatusType.LocalReset;
            DataModel.ResetStatusTypeList = base.GetEnumShowList<ResetStatusType>();
            DataModel.ResetStatusType = DataModel.ResetStatusTypeList.FirstOrDefault(p => p.Key == id) ?? DataModel.ResetStatusTypeList[0];
        }
        /// <summary>
        /// Rebuilds two unrelated lists, the debug sub-command list and the log level list, each
        /// with the same restore-by-key pattern.
        /// </summary>
        private void InitDebugProtocol()
        {
            // debug子命令
            DebugSubCmdType subCmd = DataModel.DebugCmd?.Key ?? 0;
            DataModel.DebugCmdList = base.GetEnumShowList<DebugSubCmdType>();
            DataModel.DebugCmd = DataModel.DebugCmdList.FirstOrDefault(p => p.Key == subCmd) ?? DataModel.DebugCmdList[0];

            // 日志搜集
            AdjustLogLevel level = DataModel.LogLevel?.Key ?? 0;
            DataModel.LogLevelList = base.GetEnumShowList<AdjustLogLevel>();
            DataModel.LogLevel = DataModel.LogLevelList.FirstOrDefault(p => p.Key == level) ?? DataModel.LogLevelList[0];
        }


        /// <summary>
        /// 初始化待机网络状态
        /// </summary>
        private void InitDevNetStatus()
        {
            // Defaults to None before any selection exists.
            DevNetStatus id = DataModel.DevNetStatus?.Key ?? DevNetStatus.None;

            // This uses a different base helper from the other lists and passes the name of
            // DevNetStatus.None as a string array. When no item's key equals id, the line below
            // falls back to the first entry.
            DataModel.DevNetStatusList = base.GetUnspecifiedEnumShowList<DevNetStatus>(new String[] { DevNetStatus.None.ToString() });
            // For example, if None is not among the returned items, the first-run default None
            // matches nothing and entry [0] is selected.
            DataModel.DevNetStatus = DataModel.DevNetStatusList.FirstOrDefault(p => p.Key == id) ?? DataModel.DevNetStatusList[0];
        }

        /// <summary>
        /// 功能测试
        /// </summary>
        private void InitFuncTestData()
        {
            // Function test results default to Fail.
            ResultType id = DataModel.FuncResult?.Key ?? ResultType.Fail;

            DataModel.FuncResultList = base.GetEnumShowList<ResultType>();
            DataModel.FuncResult = DataModel.FuncResultList.FirstOrDefault(p => p.Key == id) ?? DataModel.FuncResultList[0];

            // The error-reason list belongs to the function test, so it is rebuilt at the same
            // time.
            InitFuncTestErrorData();
        }

        /// <summary>
        /// 功能测试-错误原因
        /// </summary>
        private void InitFuncTestErrorData()
        {
            // The default reason is NoSsid.
            FuncTestErrType id = DataModel.FuncError?.Key ?? FuncTestErrType.NoSsid;

            DataModel.FuncErrorList = base.GetEnumShowList<FuncTestErrType>();
            DataModel.FuncError = DataModel.FuncErrorList.FirstOrDefault(p => p.Key == id) ?? DataModel.FuncErrorList[0];
        }

        /// <summary>
        /// 模块升级请求
        /// </summary>
        private void InitModuleUpgradeReq()
        {
            // Module and MCU upgrade requests share the MCUUpgradeResultType enum. Each keeps its
            // own list instance and its own selection.
            MCUUpgradeResultType id = DataModel.ModuleUpgradeReq?.Key ?? MCUUpgradeResultType.NoPowerOffWhenStartCheck;

            DataModel.ModuleUpgradeReqList = base.GetEnumShowList<MCUUpgradeResultType>();
            DataModel.ModuleUpgradeReq = DataModel.ModuleUpgradeReqList.FirstOrDefault(p => p.Key == id) ?? DataModel.ModuleUpgradeReqList[0];
        }

        /// <summary>
        /// MCU升级请求
        /// </summary>
        private void InitMcuUpgradeReq()
        {
            // This list is built separately from ModuleUpgradeReqList, so changing one selection
            // does not change the other.
            MCUUpgradeResultType id = DataModel.McuUpgradeReq?.Key ?? MCUUpgradeResultType.NoPowerOffWhenStartCheck;

            DataModel.McuUpgradeReqList = base.GetEnumShowList<MCUUpgradeResultType>();
            DataModel.McuUpgradeReq = DataModel.McuUpgradeReqList.FirstOrDefault(p => p.Key == id) ?? DataModel.McuUpgradeReqList[0];
        }

        /// <summary>
        /// 查询RSSI
        /// </summary>
        private void InitRssiQueryData()
        {
            // RSSI query results default to Fail, and the matching error list is refreshed
            // together with them.
            ResultType id = DataModel.RssiQueryResult?.Key ?? ResultType.Fail;

            DataModel.RssiQueryResultList = base.GetEnumShowList<ResultType>();
            DataModel.RssiQueryResult = DataModel.RssiQueryResultList.FirstOrDefault(p => p.Key == id) ?? DataModel.RssiQueryResultList[0];

            InitRssiQueryErrorData();
        }

        /// <summary>
        /// 查询RSSI
        /// </summary>
        private void InitRssiQueryErrorData()
        {
            // The default failure reason is DevNoConnectedRoute.
            QueryRssiFailType id = DataModel.RssiQueryError?.Key ?? QueryRssiFailType.DevNoConnectedRoute;

            DataModel.RssiQueryErrorList = base.GetEnumShowList<QueryRssiFailType>();
            DataModel.RssiQueryError = DataModel.RssiQueryErrorList.FirstOrDefault(p => p.Key == id) ?? DataModel.RssiQueryErrorList[0];
        }

        /// <summary>
        /// 动态密码验证结果
        /// </summary>
        private void InitDynamicPwdCheck()
        {
            // The default is PasswordVerificationFailed.
            DynamicPasswordCheckResult id = DataModel.DynamicPwdCheck?.Key ?? DynamicPasswordCheckResult.PasswordVerificationFailed;

            DataModel.DynamicPwdCheckList = base.GetEnumShowList<DynamicPasswordCheckResult>();
            DataModel.DynamicPwdCheck = DataModel.DynamicPwdCheckList.FirstOrDefault(p => p.Key == id) ?? DataModel.DynamicPwdCheckList[0];
        }

        /// <summary>
        /// 事件状态通知结果
        /// </summary>
        private void InitEventStatusNotifyResult()
        {
            // Fail is the default result until the user picks another.
            ResultType id = DataModel.EventStatusNotifyResult?.Key ?? ResultType.Fail;

            DataModel.EventStatusNotifyResultList = base.GetEnumShowList<ResultType>();
            DataModel.EventStatusNotifyResult = DataModel.EventStatusNotifyResultList.FirstOrDefault(p => p.Key == id) ?? DataModel.EventStatusNotifyResultList[0];
        }

        /// <summary>
        /// 图片上传请求结果
        /// </summary>
        private void InitPictureUploadResult()
        {
            // Fail is the default result until the user picks another.
            ResultType id = DataModel.PictureUploadResult?.Key ?? ResultType.Fail;

            DataModel.PictureUploadResultList = base.GetEnumShowList<ResultType>();
            DataModel.PictureUploadResult = DataModel.PictureUploadResultList.FirstOrDefault(p => p.Key == id) ?? DataModel.PictureUploadResultList[0];
        }

        /// <summary>
        /// 离线动态密码结果
        /// </summary>
        private void InitOffLineDynamicPwdResultList()
        {
            // Fail is the default result until the user picks another.
            ResultType id = DataModel.OffLineDynamicPwdResult?.Key ?? ResultType.Fail;

            DataModel.OffLineDynamicPwdResultList = base.GetEnumShowList<ResultType>();
            DataModel.OffLineDynamicPwdResult = DataModel.OffLineDynamicPwdResultList.FirstOrDefault(p => p.Key == id) ?? DataModel.OffLineDynamicPwdResultList[0];
        }

        /// <summary>
        /// 离线动态密码
        /// </summary>
        private void InitOffLineDynamicPwdType()
        {
            // LimitedPassword is the default password type.
            DynamicPasswordType id = DataModel.OffLineDynamicPwdType?.Key ?? DynamicPasswordType.LimitedPassword;

            DataModel.OffLineDynamicPwdTypeList = base.GetEnumShowList<DynamicPasswordType>();
            DataModel.OffLineDynamicPwdType = DataModel.OffLineDynamicPwdTypeList.FirstOrDefault(p => p.Key == id) ?? DataModel.OffLineDynamicPwdTypeList[0];
        }

        /// <summary>
        /// 图片上传进度
        /// </summary>
        private void InitPicUploadStatus()
        {
            // Refreshes two lists here: the upload progress status (default NoPhoto) and the event
            // type (default AntiPryingAlarm).
            PicUploadStatusType id = DataModel.UploadStatusType?.Key ?? PicUploadStatusType.NoPhoto;

            DataModel.UploadStatusTypeList = base.GetEnumShowList<PicUploadStatusType>();
            DataModel.UploadStatusType = DataModel.UploadStatusTypeList.FirstOrDefault(p => p.Key == id) ?? DataModel.UploadStatusTypeList[0];

            // A separate variable, id1, holds the event type key, so it is not confused with the
            // status key above.
            EventInfoType id1 = DataModel.EventInfo?.Key ?? EventInfoType.AntiPryingAlarm;

            DataModel.EventInfoList = base.GetEnumShowList<EventInfoType>();
            DataModel.EventInfo = DataModel.EventInfoList.FirstOrDefault(p => p.Key == id1) ?? DataModel.EventInfoList[0];
        }

        /// <summary>
        /// 上报安防告警
        /// </summary>
        private void InitOperatorReport()
        {
            // The default is FailReport.
            OperatorReportResult id = DataModel.OperatorReportResuls?.Key ?? OperatorReportResult.FailReport;

            DataModel.OperatorReportResulsList = base.GetEnumShowList<OperatorReportResult>();
            DataModel.OperatorReportResuls = DataModel.OperatorReportResulsList.FirstOrDefault(p => p.Key == id) ?? DataModel.OperatorReportResulsList[0];
        }

        /// <summary>
        /// 安防告警心跳检测
        /// </summary>
        private void InitHeartbeatReport()
        {
            // The default is FailReport.
            HearbeatReportResult id = DataModel.HeartbeatReportResuls?.Key ?? HearbeatReportResult.FailReport;

            DataModel.HeartbeatReportResulsList = base.GetEnumShowList<HearbeatReportResult>();
            DataModel.HeartbeatReportResuls = DataModel.HeartbeatReportResulsList.FirstOrDefault(p => p.Key == id) ?? DataModel.HeartbeatReportResulsList[0];
        }

        /// <summary>
        /// 固件类型
        /// </summary>
        private void InitFirmwareType()
        {
            // WiFiFirmware is the default firmware type.
            AccessFirmwareType id = DataModel.FirmwareType?.Key ?? AccessFirmwareType.WiFiFirmware;

            DataModel.FirmwareTypeList = base.GetEnumShowList<AccessFirmwareType>();
            DataModel.FirmwareType = DataModel.FirmwareTypeList.FirstOrDefault(p => p.Key == id) ?? DataModel.FirmwareTypeList[0];
        }

        private void InitUpgradeStatus()
        {
            // StartTestFirmUpgrade is the default status.
            AccessUpgradeStatus id = DataModel.UpgradeStatus?.Key ?? AccessUpgradeStatus.StartTestFirmUpgrade;

            DataModel.UpgradeStatusList = base.GetEnumShowList<AccessUpgradeStatus>();
            DataModel.UpgradeStatus = DataModel.UpgradeStatusList.FirstOrDefault(p => p.Key == id) ?? DataModel.UpgradeStatusList[0];
        }
        /// <summary>
        /// 当前界面的所有控件源数据都需要在这里初始化；
        /// 因为有些控件数据是在发送、接收指令后生成的，
        /// 所以当界面初始化后，语言发生改变时，这些控件的原始数据将会丢失，导致语言切换失败
        /// </summary>
        /// <param name="type"></param>
        private void ChangeLanguage(LanguageType type)
        {
            // Chinese gets an interval width of 20 and every other language gets 80.
            DataModel.IntervalWidth = (type == LanguageType.Chinese) ? 20D : 80D;

            // 待机网络状态
            InitDevNetStatus();

            // 功能测试
            InitFuncTestData();

            //模块升级请求
            InitModuleUpgradeReq();

            //MCU升级请求
            InitMcuUpgradeReq();

            //查询RSSI
            InitRssiQueryData();

            // 动态密码验证结果
            InitDynamicPwdCheck();

            // 事件状态通知结果
            InitEventStatusNotifyResult();

            // 图片上传请求结果
            InitPictureUploadResult();

            // 离线动态密码结果
            InitOffLineDynamicPwdResultList();

            // 离线动态密码
            InitOffLineDynamicPwdType();

            // 临时密码
            ChangeTempPwdShow();

            //图片上传进度
            InitPicUploadStatus();

            // 安防告警
            InitOperatorReport();

            // 心跳检测
            InitHeartbeatReport();

            // debug子命令
            InitDebugProtocol();

            //固件类型
            InitFirmwareType();

            //设备升级状态
            InitUpgradeStatus();

            //恢复出厂设置通知
            InitResetStatus();

            // Each Init call only touches its own DataModel properties, so the order of the calls
            // above is not required by the code.
            InitPwdBaseService();
        }

        /// <summary>
        /// Manages two ten-row tables, TempPwdList and TempPwdScheduleList. On the first call it
        /// creates the rows. On later calls it only relocalizes the drop-downs in each existing row
        /// and keeps the rows and their other values.
        /// </summary>
        private void ChangeTempPwdShow()
        {
            if (DataModel.TempPwdList == null)
            {
                // Runs only while the table does not exist yet. After that, language switches take
                // the else branch and rows are never recreated.
                DataModel.TempPwdList = new ObservableCollection<ModTempPwdModel>();
                // Creates rows 1 to 10. Each starts at the current UTC time with IsDisposable set
                // to Yes and ValidStatus set to Invalid.
                for (Int32 i = 0; i < 10; i++)
                {
                    ModTempPwdModel model = new ModTempPwdModel() { Index = i + 1, StartDate = DateTime.UtcNow };
                    model.IsDisposableList = GetEnumShowList<BoolType>();
                    // Unlike the refresh branch, this has no [0] fallback. The selection is null
                    // if the rebuilt list has no Yes entry.
                    model.IsDisposable = model.IsDisposableList.FirstOrDefault(p => p.Key == BoolType.Yes);
                    model.ValidStatusList = GetEnumShowList<ValidType>();
                    model.ValidStatus = model.ValidStatusList.FirstOrDefault(p => p.Key == ValidType.Invalid);
                    DataModel.TempPwdList.Add(model);
                }
            }
            else
            {
                foreach (ModTempPwdModel item in DataModel.TempPwdList)
                {
                    // Keeps the row's current choice. If the row has none, it uses Yes.
                    BoolType id = item.IsDisposable?.Key ?? BoolType.Yes;
                    item.IsDisposableList = GetEnumShowList<BoolType>();
                    // Each row gets its own freshly built list, so rows do not share list
                    // instances.
                    item.IsDisposable = item.IsDisposableList.FirstOrDefault(p => p.Key == id) ?? item.IsDisposableList[0];

                    // Keeps the row's current validity. If the row has none, it uses Invalid.
                    ValidType ststus = item.ValidStatus?.Key ?? ValidType.Invalid;
                    item.ValidStatusList = GetEnumShowList<ValidType>();
                    item.ValidStatus = item.ValidStatusList.FirstOrDefault(p => p.Key == ststus) ?? item.ValidStatusList[0];
                }
            }

            // This is the same build-or-refresh logic, applied to the schedule table. Both tables
            // are seeded with identical defaults.
            if (DataModel.TempPwdScheduleList == null)
            {
                DataModel.TempPwdScheduleList = new ObservableCollection<ModTempPwdModel>();
                for (Int32 i = 0; i < 10; i++)
                {
                    ModTempPwdModel model = new ModTempPwdModel() { Index = i + 1, StartDate = DateTime.UtcNow };
                    model.IsDisposableList = GetEnumShowList<BoolType>();
                    model.IsDisposable = model.IsDisposableList.FirstOrDefault(p => p.Key == BoolType.Yes);
                    model.ValidStatusList = GetEnumShowList<ValidType>();
                    model.ValidStatus = model.ValidStatusList.FirstOrDefault(p => p.Key == ValidType.Invalid);
                    DataModel.TempPwdScheduleList.Add(model);
                }
            }
            else
            {
                foreach (ModTempPwdModel item in DataModel.TempPwdScheduleList)
                {
                    // Restores Yes/No and validity per row, just as for TempPwdList.
                    BoolType id = item.IsDisposable?.Key ?? BoolType.Yes;
                    item.IsDisposableList = GetEnumShowList<BoolType>();
                    item.IsDisposable = item.IsDisposableList.FirstOrDefault(p => p.Key == id) ?? item.IsDisposableList[0];

                    ValidType ststus = item.ValidStatus?.Key ?? ValidType.Invalid;
                    item.ValidStatusList = GetEnumShowList<ValidType>();
                    item.ValidStatus = item.ValidStatusList.FirstOrDefault(p => p.Key == ststus) ?? item.ValidStatusList[0];
                }
            }
        }

        #endregion

        #region 界面交互
        /// <summary>
        /// 下发DP指令
        /// </summary>
        /// <param name="dpList"></param>
        private void DownDpInfo(ObservableCollection<DPCmdInfo> dpList)
        {
            // While the port is closed, incoming DP commands are ignored without any message to
            // the user.
            if (!dataBLL.PortSever.ConnectEntity.IsOpen)
            {
                return;
            }
            // Passes a List copy of the collection and the BLL's SendDpInfo as the send callback.
            // The base method decides how the commands are sent.
            base.DownDpInfo(dpList.ToList(), dataBLL.SendDpInfo, "");
        }

        /// <summary>
        /// 发送DP缓存
        /// </summary>
        /// <param name="dpInfo"></param>
        private void SendDpCache(List<Byte[]> dpInfo)
        {
            // Skips the send while the port is closed.
            if (!dataBLL.PortSever.ConnectEntity.IsOpen)
                return;
            // The byte arrays go to the BLL as received.
            dataBLL.SendDpCache(dpInfo);
        }

        /// <summary>
        /// 管理时间组下的密码
        /// </summary>
        /// <param name="model"></param>
        private void ManageSchedule(ModTempPwdModel model)
        {
            // Opens the schedule management window for the row that was sent with the message.
            TempPwdScheduleManagementWin win = new TempPwdScheduleManagementWin(model);
            // ShowDialog blocks the message handler until the window closes.
            win.ShowDialog();
        }

        #endregion

        #region 命令
        /// <summary>
        /// 发送
        /// </summary>
        public RelayCommand SendCommand
        {
            // When no command has been assigned through the setter, each read builds a new
            // RelayCommand that calls dataBLL.SendCmd. The same getter pattern is used by every
            // command below.
            get
            {
                return _sendCommand ?? new RelayCommand(() => dataBLL.SendCmd());
            }
            set
            {
                // A command assigned here is returned by the getter from then on, instead of a new
                // one.
                _sendCommand = value;
            }
        }
        private RelayCommand _sendCommand;

        //恢复出厂设置通知
        public RelayCommand ResetStatusNotifyCommand
        {
            get
            {
                // Asks the BLL to send the restore-factory-settings notification.
                return _resetStatusNotifyCommand ?? new RelayCommand(() => dataBLL.ResetStatusNotify());
            }
            set
            {
                _resetStatusNotifyCommand = value;
            }
        }
        private RelayCommand _resetStatusNotifyCommand;

        //设备升级状态通知
        public RelayCommand UpgradeNotifyCommand
        {
            get
            {
                // Asks the BLL to send the device upgrade status notification.
                return _upgradeNotifyCommand ?? new RelayCommand(() => dataBLL.UpgradeNotify());
            }
            set
            {
                _upgradeNotifyCommand = value;
            }
        }
        private RelayCommand _upgradeNotifyCommand;

        /// <summary>
        /// Runs the BLL's product-info query.
        /// </summary>
        public RelayCommand QueryProInfoCommand
        {
            get
            {
                return _queryProInfoCommand ?? new RelayCommand(() => dataBLL.QueryProInfo());
            }
            set
            {
                _queryProInfoCommand = value;
            }
        }
        private RelayCommand _queryProInfoCommand;

        /// <summary>
        /// Sends the standby network status currently selected in DataModel.
        /// </summary>
        public RelayCommand SendDevNetStatusCommand
        {
            get
            {
                return _sendDevNetStatusCommand ?? new RelayCommand(() => dataBLL.SendDevNetStatus());
            }
            set
            {
                _sendDevNetStatusCommand = value;
            }
        }
        private RelayCommand _sendDevNetStatusCommand;

        /// <summary>
        /// 导入文件
        /// </summary>
        public RelayCommand ImportOtaFileCommand
        {
            // Loads an OTA file into dataBLL.OtaFileBytes and shows its path only when the file
            // has content.
            get
            {
                return _importOtaFileCommand
                    ?? new RelayCommand(() =>
                    {
                        String fileName = FileHelp.BrowseFilePath();
                        // The user cancelled or gave no path, so the previous path and bytes stay
                        // as they were.
                        if (String.IsNullOrEmpty(fileName))
                            return;
                        // Clears the path before reading. A failed import then shows no path, even
                        // though OtaFileBytes has already been overwritten below.
                        DataModel.OtaFilePath = "";
                        dataBLL.OtaFileBytes = FileHelp.GetBinContent(fileName);
                        if (dataBLL.OtaFileBytes == null || dataBLL.OtaFileBytes.Length == 0)
                        {
                            // The null-or-empty check covers both a failed read and a zero-byte
                            // file. The localized text is taken by key from the global resource
                            // dictionary and sent for display through the messenger.
                            Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_OtaFileIsNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                            return;
                        }
                        // The path is set only after the bytes have been checked.
                        DataModel.OtaFilePath = fileName;
                    });
            }
            set
            {
                _importOtaFileCommand = value;
            }
        }
        private RelayCommand _importOtaFileCommand;

        /// <summary>
        /// 开始升级
        /// </summary>
        public RelayCommand StartOtaUpgradeCommand
        {
            // Starts the upgrade with whatever bytes the BLL holds, which come from the last
            // import.
            get
            {
                return _startOtaUpgradeCommand
                    ?? new RelayCommand(() =>
                    {
                        dataBLL.StartOtaUpgrade();
                    });
            }
            set
            {
                _startOtaUpgradeCommand = value;
            }
        }
        private RelayCommand _startOtaUpgradeCommand;

        /// <summary>
        /// Lets the user choose a picture file and records its path only if the file is not empty.
        /// The file's content is not read here.
        /// </summary>
        public RelayCommand DownloadPictureCommand
        {
            get
            {
                return _downloadPictureCommand
            ?? new RelayCommand(() =>
            {
                String fileName = FileHelp.BrowseFilePath();
                if (String.IsNullOrEmpty(fileName))
                    return;
                // Clears the old path first, so an empty file leaves no path selected.
                DataModel.DownloadPicturePath = "";
                // FileInfo.Length throws FileNotFoundException if the chosen path does not exist
                // when it is read.
                FileInfo realFileInfo = new FileInfo(fileName);
                if (realFileInfo.Length == 0)
                {
                    // The warning text comes from the global resource dictionary, like the OTA
                    // file warning.
                    Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_FileDataIsNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                    return;
                }
                // Only the path is stored.
                DataModel.DownloadPicturePath = fileName;
            });
            }
            set
            {
                _downloadPictureCommand = value;
            }
        }
        private RelayCommand _downloadPictureCommand;

        #endregion
    }
}
