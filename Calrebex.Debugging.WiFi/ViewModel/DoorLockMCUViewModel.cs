/*
 * Drives a WPF debugging view that plays the MCU side of a Wi-Fi door lock: it builds the
 * localized drop-down lists the view binds to, turns button presses into calls on a DoorLockMCUBLL
 * instance, and relays data-point reports, custom hex frames and exception data that reach it over
 * the MVVM Light Messenger. The constructor gives one DoorLockMCUModel to the base view model and
 * to the business layer, so later UI edits reach both. ChangeLanguage rebuilds every localized
 * list while keeping each current choice. Register must be called before any messages are handled.
 * Data-point reports run on background tasks guarded by the shared isReporting flag.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Enum.WiFi;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.ViewModel;
using GalaSoft.MvvmLight.Command;
using Calrebex.Debugging.WiFi.BLL;
using Calrebex.Debugging.WiFi.Model;
using Calrebex.Debugging.WiFi.View.DoorLock;
using GalaSoft.MvvmLight.Messaging;
using System.Data;
using Calrebex.Styles;
using System.Windows.Controls;

namespace Calrebex.Debugging.WiFi.ViewModel
{
    /// <summary>
    /// View model for the Wi-Fi door-lock MCU simulator page; it inherits the report settings,
    /// message tokens and shared flags used below from AppBaseViewModel.
    /// </summary>
    public class DoorLockMCUViewModel : AppBaseViewModel
    {

        public DoorLockMCUViewModel()
        {
            // These are the starting protocol and upgraded-protocol version strings for this
            // device type; they are written before the model is handed to the business layer, so
            // dataBLL sees them from the start.
            DataModel.ProVer = "1.0.0";
            DataModel.ProUpgradedVer = "2.0.0";
            // The same DataModel instance goes to the base class, the business layer and the
            // bindings. The DataModel setter only raises PropertyChanged, so a model assigned
            // later would not reach baseModel or dataBLL.
            baseModel = this.DataModel;
            baseBLL = dataBLL;
            dataBLL.DataModel = DataModel;
            // Both the working directory and the handler assignments below must be set before any
            // debugging session starts, because the base class calls StartOrStopDebuggingHandler
            // and SendDpInfoHandler.
            dataBLL.InitDir("Wi-Fi", "DoorLock");
            StartOrStopDebuggingHandler = StartOrStopDebugging;
            SendDpInfoHandler = InitDpCache;
            // The order matters here: the report settings from InitDataSet exist before
            // ChangeLanguage fills the enum lists for the current language, and the upgrade
            // package size list comes last because it does not depend on the language.
            InitProtocolVersion();
            InitDataSet();
            ChangeLanguage(GlobalParas.CurrentConf.Language);
            InitSingleDownloadSizeList();
        }
        #region 数据项

        /// <summary>
        ///  数据层对象
        /// </summary>
        DoorLockMCUBLL dataBLL = new DoorLockMCUBLL();

        /// <summary>
        /// Wi-Fi门锁MCU数据模型
        /// </summary>
        public DoorLockMCUModel DataModel
        {
            get
            {
                return dataModel;
            }
            // Replacing the model raises a change notification so the bindings pick up the new
            // instance; the references held by dataBLL and baseModel keep pointing to the old one.
            set
            {
                dataModel = value;
                this.RaisePropertyChanged(() => DataModel);
            }
        }
        /// <summary>
        /// The model is created with the field, so the constructor can write to it at once.
        /// </summary>
        private DoorLockMCUModel dataModel = new DoorLockMCUModel();

        /// <summary>
        /// MCU上报、下发DP点数据模型
        /// </summary>
        public DataPointModel DpModel
        {
            get
            {
                return dpModel;
            }
            set
            {
                dpModel = value;
                this.RaisePropertyChanged(() => DpModel);
            }
        }
        /// <summary>
        /// All four collections are created at start-up so later calls such as DpCmdList.Clear() or
        /// PropertyList.Count work before any DP file is loaded.
        /// </summary>
        private DataPointModel dpModel = new DataPointModel
        {
            DpCmdList = new ObservableCollection<ComboboxInfoModel_DP>(),
            PropertyList = new ObservableCollection<ComboboxInfoModel_DP>(),
            DPCmdInfoList = new ObservableCollection<DPCmdInfo>(),
            DevIdList = new ObservableCollection<ComboBoxInfoModel<string>>()
        };

        /// <summary>
        /// Page size for ShowRangValue: each press of the show-percentage command lists at most
        /// this many range values, so a property with a wide min/max range never fills the combo
        /// box in one go.
        /// </summary>
        public readonly int EveryShowNum = 1000;
        #endregion

        #region 公开属性、方法

        #endregion

        #region 私有属性、方法

        /// <summary>
        /// 开启定时触发拍照通知定时器
        /// </summary>
        private bool isOpenTimed = false;

        #region DPInfo
        /// <summary>
        /// 初始化协议版本信息
        /// </summary>
        private void InitProtocolVersion()
        {
            // The list holds a single entry, key 0 shown as "0", and that entry is selected right
            // away, so ProtocolVersion is never null after construction.
            ComboBoxInfoModel<int> type = new ComboBoxInfoModel<int>();
            type.Key = 0;
            type.DisplayName = "0";
            DataModel.ProtocolVersionList.Add(type);
            DataModel.ProtocolVersion = DataModel.ProtocolVersionList[0];
        }
        /// <summary>
        /// 启动、停止调试
        /// </summary>
        /// <param name="isStart">true启动，false停止</param>
        private void StartOrStopDebugging(bool isStart)
        {
            // Only the start path does anything. Resetting the network status to None before
            // dataBLL.Start() makes every session begin without a stale status from a previous
            // run; stopping is left to the base class.
            if (isStart)
            {
                DataModel.CurrentNetworkStatus = DevNetStatus.None;

                dataBLL.Start();
            }
        }

        /// <summary>
        /// 初始化上报、下发的DP点缓存信息
        /// </summary>
        /// <param name="dpInfo">DP点缓存信息</param>
        private void InitDpCache(DpModel dpInfo)
        {
            // The list is cleared in place when it already exists, so any view bound to it keeps
            // the same collection; it is only created when null.
            if (DataModel.DpInfoList == null)
                DataModel.DpInfoList = new ObservableCollection<CommonCheckModel<int>>();
            else
                DataModel.DpInfoList.Clear();

            // A null model, a null Dp_Data or an empty Dp_Data all leave an empty list; otherwise
            // each DP gets one unchecked check-box entry keyed by its Id. DpCacheCommand later
            // reads which entries are checked.
            if (dpInfo?.Dp_Data?.Count > 0)
            {
                dpInfo.Dp_Data.ForEach(p =>
                {
                    CommonCheckModel<int> checkModel = new CommonCheckModel<int>();
                    checkModel.Key = p.Id;
                    checkModel.DisplayName = p.Name;
                    DataModel.DpInfoList.Add(checkModel);
                });
            }
        }
        #endregion

        #region 图片处理
        /// <summary>
        /// 初始化图片信息
        /// </summary>
        private void InitPhotoInfo()
        {
            // The first call creates five photo rows, indexes 1 to 5, each defaulting to "with
            // time" = Yes. Later calls, such as after a language change, keep the rows and their
            // values and only rebuild the localized Yes/No list.
            if (DataModel.PhotoList == null)
            {
                DataModel.PhotoList = new ObservableCollection<NeedUploadPhotoModel>();
                for (int i = 0; i < 5; i++)
                {
                    NeedUploadPhotoModel photoModel = new NeedUploadPhotoModel
                    {
                        Index = i + 1,
                        WithTimeList = GetEnumShowList<BoolType>()
                    };
                    photoModel.WithTime = photoModel.WithTimeList.FirstOrDefault(p => p.Key == BoolType.Yes);
                    DataModel.PhotoList.Add(photoModel);
                }
            }
            else
            {
                foreach (NeedUploadPhotoModel item in DataModel.PhotoList)
                {
                    // The current choice is saved before the list is rebuilt, because the new list
                    // holds new item objects; the old item would match nothing. If no choice
                    // exists yet, Yes is used, and if the saved key is missing the first entry is
                    // used.
                    BoolType with = item.WithTime?.Key ?? BoolType.Yes;
                    item.WithTimeList = GetEnumShowList<BoolType>();
                    item.WithTime = item.WithTimeList.FirstOrDefault(p => p.Key == with) ?? item.WithTimeList[0];
                }
            }
        }

        #endregion

        /// <summary>
        ///  初始化DP20数据类型 
        /// </summary>
        private void InitDpType()
        {
            // Every Init method for an enum follows this pattern: take the selected key, or a
            // fixed default when nothing is selected, rebuild the list in the current language
            // with GetEnumShowList, then select the item with that key, falling back to the first
            // item. A language switch therefore never loses the user's choice.
            DoorLockDpType type = DataModel.DpType?.Key ?? DoorLockDpType.Lock;
            DataModel.DpTypeList = GetEnumShowList<DoorLockDpType>();
            DataModel.DpType = DataModel.DpTypeList.FirstOrDefault(p => p.Key == type) ?? DataModel.DpTypeList[0];
        }
        /// <summary>
        /// 初始化密码基本服务设置
        /// </summary>
        private void InitPwdBaseService()
        {
            // The service selection keeps its key across rebuilds like the other enums, but the
            // two numeric lists below are recreated and reset on every call, including language
            // changes.
            DoorLockPwdServiceEnum serviceKey = DataModel.PwdBaseService?.Key ?? DoorLockPwdServiceEnum.Close;
            DataModel.PwdBaseServiceList = GetEnumShowList<DoorLockPwdServiceEnum>();
            DataModel.PwdBaseService = DataModel.PwdBaseServiceList.FirstOrDefault(p => p.Key == serviceKey) ?? DataModel.PwdBaseServiceList[0];

            DataModel.PwdBaseValueList = new ObservableCollection<ComboBoxInfoModel<int>>();
            // The base value list runs from key 4 to key 10 (seven entries, shown as their
            // digits), and the first entry, 4, is selected.
            for (int i = 4; i < 11; i++)
            {
                ComboBoxInfoModel<int> temp = new ComboBoxInfoModel<int>()
                {
                    Key = i,
                    DisplayName = i.ToString()
                };
                DataModel.PwdBaseValueList.Add(temp);
            }
            DataModel.PwdBaseValue = DataModel.PwdBaseValueList[0];
            DataModel.PwdStartValueList = new ObservableCollection<ComboBoxInfoModel<int>>();
            // The start value list has only keys 0 and 1, and 0 is selected.
            for (int i = 0; i < 2; i++)
            {
                ComboBoxInfoModel<int> temp = new ComboBoxInfoModel<int>()
                {
                    Key = i,
                    DisplayName = i.ToString()
                };
                DataModel.PwdStartValueList.Add(temp);
            }
            DataModel.PwdStartValue = DataModel.PwdStartValueList[0];
        }
        /// <summary>
        /// 初始化DP1上报的结果
        /// </summary>
        private void InitDp1RetInfo()
        {
            // The three DP1 result fields (stage, current stage and failed reason) each keep their
            // own selection with their own defaults: EntryFinish, EntryStart and EntryTimeOut.
            Dp1StageType stageKey = DataModel.Dp1Stage?.Key ?? Dp1StageType.EntryFinish;
            DataModel.Dp1StageList = GetEnumShowList<Dp1StageType>();
            DataModel.Dp1Stage = DataModel.Dp1StageList.FirstOrDefault(p => p.Key == stageKey) ?? DataModel.Dp1StageList[0];

            CurrentStageType currentKey = DataModel.Dp1CurrentStage?.Key ?? CurrentStageType.EntryStart;
            DataModel.Dp1CurrentStageList = GetEnumShowList<CurrentStageType>();
            DataModel.Dp1CurrentStage = DataModel.Dp1CurrentStageList.FirstOrDefault(p => p.Key == currentKey) ?? DataModel.Dp1CurrentStageList[0];

            FailedReasonType failedKey = DataModel.Dp1FailedReason?.Key ?? FailedReasonType.EntryTimeOut;
            DataModel.Dp1FailedReasonList = GetEnumShowList<FailedReasonType>();
            DataModel.Dp1FailedReason = DataModel.Dp1FailedReasonList.FirstOrDefault(p => p.Key == failedKey) ?? DataModel.Dp1FailedReasonList[0];
        }

        /// <summary>
        ///  初始化DP5反馈的状态信号 
        /// </summary>
        private void InitDp5RetStatus()
        {
            Dp5ReturnStatusType key = DataModel.Dp5ReturnStatus?.Key ?? Dp5ReturnStatusType.Success;
            DataModel.Dp5ReturnStatusList = GetEnumShowList<Dp5ReturnStatusType>();
            DataModel.Dp5ReturnStatus = DataModel.Dp5ReturnStatusList.FirstOrDefault(p => p.Key == key) ?? DataModel.Dp5ReturnStatusList[0];
        }

        /// <summary>
        /// 初始化子命令枚举 
        /// </summary>
        private void InitSubCmd()
        {
            RecvSubCmdType key = DataModel.SubCmd?.Key ?? RecvSubCmdType.SubCmd0;
            DataModel.SubCmdList = GetEnumShowList<RecvSubCmdType>();
            DataModel.SubCmd = DataModel.SubCmdList.FirstOrDefault(p => p.Key == key) ?? DataModel.SubCmdList[0];
        }
        /// <summary>
        /// 初始化DP类别 
        /// </summary>
        private void InitDpCategory()
        {
            DoorLockDpCategoryType key = DataModel.DpCategory?.Key ?? DoorLockDpCategoryType.Lock;
            DataModel.DpCategoryList = GetEnumShowList<DoorLockDpCategoryType>();
            DataModel.DpCategory = DataModel.DpCategoryList.FirstOrDefault(p => p.Key == key) ?? DataModel.DpCategoryList[0];
        }
        /// <summary>
        /// 初始化呼叫路数 、门锁类型 
        /// </summary>
        private void InitAccessInfo()
        {
            PhotoLockType key = DataModel.ProtocolType?.Key ?? PhotoLockType.Lock;
            DataModel.ProtocolTypeList = GetEnumShowList<PhotoLockType>();
            DataModel.ProtocolType = DataModel.ProtocolTypeList.FirstOrDefault(p => p.Key == key) ?? DataModel.ProtocolTypeList[0];
            // This appends keys 0 to 7 with no display name to AccessChannelNumberLst and then
            // selects the list's first entry; the protocol type above keeps its key like the other
            // enums.
            for (int i = 0; i < 8; i++)
            {
                //呼叫路数   
                ComboBoxInfoModel<int> AccessTemp = new ComboBoxInfoModel<int>();
                AccessTemp.Key = i;
                DataModel.AccessChannelNumberLst.Add(AccessTemp);
            }
            DataModel.AccessChannelNumber = DataModel.AccessChannelNumberLst[0];
        }

        /// <summary>
        /// 初始化配网方式 
        /// </summary>
        private void InitDistributionNetworkMode()
        {
            DistributionNetworkMode key = DataModel.DistributionNetworkMode?.Key ?? DistributionNetworkMode.Null;
            DataModel.DistributionNetworkModeList = GetEnumShowList<DistributionNetworkMode>();
            DataModel.DistributionNetworkMode = DataModel.DistributionNetworkModeList.FirstOrDefault(p => p.Key == key) ?? DataModel.DistributionNetworkModeList[0];
        }
        /// <summary>
        /// 初始化单包大小下拉框数据
        /// </summary>
        private void InitSingleDownloadSizeList()
        {
            //设置升级包单包大小集合
            DataModel.SingleDownloadSizeList = new ObservableCollection<ComboBoxInfoModel<int>>();
            // Key 0 is "None" and keys 1 to 39 read "1K" to "39K", so the list has 40 entries. For
            // example, key 16 shows "16K". "None" is selected by default, and this list is built
            // only once, in the constructor.
            ComboBoxInfoModel<int> type = new ComboBoxInfoModel<int>();
            type.Key = 0;
            type.DisplayName = "None";
            DataModel.SingleDownloadSizeList.Add(type);
            for (int x = 1; x < 40; x++)
            {
                ComboBoxInfoModel<int> type1 = new ComboBoxInfoModel<int>();
                type1.Key = x;
                type1.DisplayName = x + "K";
                DataModel.SingleDownloadSizeList.Add(type1);
            }
            DataModel.SingleDownloadSize = DataModel.SingleDownloadSizeList[0];
        }
        /// <summary>
        /// 初始化图片是否支持上传
        /// </summary>
        private void InitPictureUploadFunc()
        {
            FuncSupportType key = DataModel.PictureUploadFunc?.Key ?? FuncSupportType.NotSupport;
            DataModel.PictureUploadFuncList = GetEnumShowList<FuncSupportType>();
            DataModel.PictureUploadFunc = DataModel.PictureUploadFuncList.FirstOrDefault(p => p.Key == key) ?? DataModel.PictureUploadFuncList[0];
        }

        /// <summary>
        /// 初始化图片上传方式
        /// </summary>
        private void InitUploadPictureMethod()
        {
            UploadPictureType key = DataModel.UploadPictureMethod?.Key ?? UploadPictureType.SerialPort;
            DataModel.UploadPictureMethodList = GetEnumShowList<UploadPictureType>();
            DataModel.UploadPictureMethod = DataModel.UploadPictureMethodList.FirstOrDefault(p => p.Key == key) ?? DataModel.UploadPictureMethodList[0];
        }

        /// <summary>
        /// 初始化远程支持操作类型
        /// </summary>
        private void InitOperatorLockFunc()
        {
            FuncSupportType key = DataModel.OperatorLockFunc?.Key ?? FuncSupportType.NotSupport;
            DataModel.OperatorLockFuncList = GetEnumShowList<FuncSupportType>();
            DataModel.OperatorLockFunc = DataModel.OperatorLockFuncList.FirstOrDefault(p => p.Key == key) ?? DataModel.OperatorLockFuncList[0];
        }

        /// <summary>
        /// 初始化支持恢复出厂上报功能 
        /// </summary>
        private void InitResetNotificationFunc()
        {
            FuncSupportType key = DataModel.ResetNotificationFunc?.Key ?? FuncSupportType.NotSupport;
            DataModel.ResetNotificationFuncList = GetEnumShowList<FuncSupportType>();
            DataModel.ResetNotificationFunc = DataModel.ResetNotificationFuncList.FirstOrDefault(p => p.Key == key) ?? DataModel.ResetNotificationFuncList[0];
        }

        /// <summary>
        /// 初始化事件信息类别 
        /// </summary>
        private void InitEventInfo()
        {
            EventInfoType key = DataModel.EventInfo?.Key ?? EventInfoType.AntiPryingAlarm;
            DataModel.EventInfoList = GetEnumShowList<EventInfoType>();
            DataModel.EventInfo = DataModel.EventInfoList.FirstOrDefault(p => p.Key == key) ?? DataModel.EventInfoList[0];
        }

        /// <summary>
        ///  初始化DP7触发拍照类型 
        /// </summary>
        private void InitUploadCaputurePicture()
        {
            // The photo upload sub-model is created on demand because ChangeLanguage can run
            // before anything else has set it; the three lists below then keep their selections
            // the same way the other enum lists do.
            if (DataModel.UploadPhotoWifiLock == null)
                DataModel.UploadPhotoWifiLock = new UploadPhotoWifiLockModel();
            SubCommand subCmd = DataModel.UploadPhotoWifiLock.SubCommand?.Key ?? SubCommand.SubCommandZero;
            DataModel.UploadPhotoWifiLock.SubCommandList = GetEnumShowList<SubCommand>();
            DataModel.UploadPhotoWifiLock.SubCommand = DataModel.UploadPhotoWifiLock.SubCommandList.FirstOrDefault(p => p.Key == subCmd) ?? DataModel.UploadPhotoWifiLock.SubCommandList[0];

            CaptureType key = DataModel.UploadPhotoWifiLock.CaptureType?.Key ?? CaptureType.CapturePicture;
            DataModel.UploadPhotoWifiLock.CaptureTypeList = GetEnumShowList<CaptureType>();
            DataModel.UploadPhotoWifiLock.CaptureType = DataModel.UploadPhotoWifiLock.CaptureTypeList.FirstOrDefault(p => p.Key == key) ?? DataModel.UploadPhotoWifiLock.CaptureTypeList[0];

            WiFiDoorLockDpTimeType timeKey = DataModel.UploadPhotoWifiLock.TimeType?.Key ?? WiFiDoorLockDpTimeType.None;
            DataModel.UploadPhotoWifiLock.TimeTypeList = GetEnumShowList<WiFiDoorLockDpTimeType>();
            DataModel.UploadPhotoWifiLock.TimeType = DataModel.UploadPhotoWifiLock.TimeTypeList.FirstOrDefault(p => p.Key == timeKey) ?? DataModel.UploadPhotoWifiLock.TimeTypeList[0];
            // The label on the timed-notify button depends on isOpenTimed, so after a language
            // change it still offers "close" while the timer is running and "open" while it is
            // stopped.
            DataModel.UploadPhotoWifiLock.IsOpenTimed = SingletonInfo.GetInstance().globalresdic[isOpenTimed ? "Button_CloseTimedTriggerNotify" : "Button_OpenTimedTriggerNotify"].ToString();
        }
        /// <summary>
        ///  初始化DP数据
        /// </summary>
        private void InitDPData()
        {
            // Unlike the other initializers, these two lists always reset to their first entries
            // instead of keeping the previous selection.
            DpModel.DpTypeList = GetEnumShowList<DpDataType>();
            DpModel.DpType = DpModel.DpTypeList[0];
            DpModel.WiFiDoorLockDpTimeList = GetEnumShowList<WiFiDoorLockDpTimeType>();
            DpModel.WiFiDoorLockTimeType = DpModel.WiFiDoorLockDpTimeList[0];
        }
        /// <summary>
        ///  初始化操作者上报
        /// </summary>
        private void InitOperatorReport()
        {
            OperatorType key = DataModel.OperatorType?.Key ?? OperatorType.CMCC;
            DataModel.OperatorTypeList = GetEnumShowList<OperatorType>();
            DataModel.OperatorType = DataModel.OperatorTypeList.FirstOrDefault(p => p.Key == key) ?? DataModel.OperatorTypeList[0];
        }

        #endregion

        /// <summary>
        /// Messenger注册
        /// </summary>
        public void Register()
        {
            //修改语言
            Messenger.Default.Register<LanguageType>(this, GlobalMessageCmd.LanguageChangeCmd, msg => ChangeLanguage(msg));
            //报告DP点普通数据
            Messenger.Default.Register<WiFiDoorLockReportDpInfo<WiFiDoorLockDpTimeType>>(this, DataPointName + GlobalMessageCmd.DpMsgEndPart, msg => ReportNormalInfo(msg));
            //报告DP点记录型数据
            Messenger.Default.Register<WiFiDoorLockReportDpInfo<WiFiDoorLockDpTimeType>>(this, DataPointName + GlobalMessageCmd.DpMsgEndPartEx, msg => ReportRecordInfo(msg));
            //报告自定义的Hex指令
            Messenger.Default.Register<List<byte[]>>(this, HexSendName, msg => SendHexCmd(msg));
            //自定义异常数据
            Messenger.Default.Register<List<string>>(this, DPExceptionName + GlobalMessageCmd.SendDpExceptionEndPart, msg => SendDpExceptionCmd(msg));
            //停止异常数据上报
            Messenger.Default.Register<bool>(this, DPExceptionName + GlobalMessageCmd.StopDpExceptionEndPart, msg => StopSendDpExceptionCmd(msg));
            //检查动态密码
            Messenger.Default.Register<DynamicPasswordModel>(this, DataModel.DynamicPasswordMessageId, msg => CheckDynamicPassword(msg));
            //多组临时密码、多组周期临时密码的查询结果
            Messenger.Default.Register<List<TempPwdModel>>(this, DataModel.SendMultipleTempPwdMessageId, msg => DataModel.TempPwdList = new ObservableCollection<TempPwdModel>(msg));
            // Query results for multiple temporary passwords and for scheduled temporary passwords
            // each replace their whole bound collection with a new one built from the message
            // list. The DoorLockDpStatus registration further down reuses the DP report token;
            // MVVM Light's Messenger routes by message type as well as by token, so it does not
            // clash with ReportNormalInfo.
            Messenger.Default.Register<List<TempPwdModel>>(this, DataModel.SendMultipleScheduleTempPwdMessageId, msg => DataModel.TempPwdScheduleList = new ObservableCollection<TempPwdModel>(msg));
            //多组密码、多组时间模式查看事件
            Messenger.Default.Register<TempPwdModel>(this, "ViewMultipleGroupsWithScheduleCommond", msg => ViewScheduleDetails(msg));
            //DP控制反馈模式
            Messenger.Default.Register<DoorLockDpStatus>(this, DataPointName + GlobalMessageCmd.DpMsgEndPart, msg => dataBLL.Dp50ReturnStatus = msg);
        }
        #region 绑定命令
        /// <summary>
        /// Each command property below returns the stored command if a setter has supplied one;
        /// otherwise every read of the getter builds a new RelayCommand that calls the matching
        /// dataBLL method.
        /// </summary>
        private RelayCommand _resetCommand;
        private RelayCommand _apModelCommand;
        private RelayCommand _ezModelCommand;
        private RelayCommand _localTimeCommand;
        private RelayCommand _greenTimeCommand;
        private RelayCommand _funcTestCommand;
        private RelayCommand _rssiQueryCommand;
        private RelayCommand _reportSnCommand;
        private RelayCommand _reportOffLineDynamicPwdCommand;
        private RelayCommand<TempPwdGroupType> _reqTempPwdCommand;
        private RelayCommand _wifiFirmwareUpgradeCommand;
        private RelayCommand _mcuFirmwareUpgradeCommand;
        private RelayCommand _eventStatusCommand;
        public RelayCommand _TriggerCaptureNotifyCommand;
        private RelayCommand _pictureDownloadCommand;
        private RelayCommand _dpCacheCommand;
        private RelayCommand _timedTriggerSnapCommand;
        private RelayCommand showPercCommand;
        private RelayCommand _getStatusCommand;
        private RelayCommand _operatorReportCommand;
        private RelayCommand _heartbeatReportCommand;
        private RelayCommand _cleanUnlockMethodCommand;
        private RelayCommand _pwdServiceSetCommand;

        public RelayCommand ResetCommand
        {
            get { return _resetCommand ?? (new RelayCommand(() => dataBLL.ResetWiFi())); }
            set { _resetCommand = value; }
        }
        public RelayCommand ApModelCommand
        {
            get { return _apModelCommand ?? new RelayCommand(() => dataBLL.SetAPModel()); }
            set { _apModelCommand = value; }
        }
        public RelayCommand EzModelCommand
        {
            get { return _ezModelCommand ?? new RelayCommand(() => dataBLL.SetEZModel()); }
            set { _ezModelCommand = value; }
        }
        public RelayCommand LocalTimeCommand
        {
            get { return _localTimeCommand ?? new RelayCommand(() => dataBLL.GetLocalTime()); }
            set { _localTimeCommand = value; }
        }
        public RelayCommand GreenTimeCommand
        {
            get { return _greenTimeCommand ?? new RelayCommand(() => dataBLL.GetGreenTime()); }
            set { _greenTimeCommand = value; }
        }
        public RelayCommand FuncTestCommand
        {
            get { return _funcTestCommand ?? new RelayCommand(() => dataBLL.FuncTest()); }
            set { _funcTestCommand = value; }
        }
        public RelayCommand RssiQueryCommand
        {
            get { return _rssiQueryCommand ?? new RelayCommand(() => dataBLL.QueryRssi()); }
            set { _rssiQueryCommand = value; }
        }
        public RelayCommand ReportSnCommand
        {
            get { return _reportSnCommand ?? new RelayCommand(() => dataBLL.ReportSn()); }
            set { _reportSnCommand = value; }
        }
        /// <summary>
        /// 上报离线动态密码命令
        /// </summary>
        public RelayCommand ReportOffLineDynamicPwdCommand
        {
            get { return _reportOffLineDynamicPwdCommand ?? new RelayCommand(() => dataBLL.ReportOffLineDynamicPwd()); }
            set { _reportOffLineDynamicPwdCommand = value; }
        }
        /// <summary>
        /// 请求临时密码命令
        /// </summary>
        public RelayCommand<TempPwdGroupType> ReqTempPwdCommand
        {
            // The method group is handed over directly, so the view's CommandParameter, as a
            // TempPwdGroupType, goes straight into dataBLL.ReqTempPwd.
            get { return _reqTempPwdCommand ?? new RelayCommand<TempPwdGroupType>(dataBLL.ReqTempPwd); }
            set { _reqTempPwdCommand = value; }
        }

        /// <summary>
        ///  Wi-Fi模块固件升级
        /// </summary>
        public RelayCommand WiFiFirmwareUpgradeCommand
        {
            get { return _wifiFirmwareUpgradeCommand ?? (new RelayCommand(() => dataBLL.UpgradeWiFiFirmware())); }
            set { _wifiFirmwareUpgradeCommand = value; }
        }
        /// <summary>
        ///  MCU固件升级
        /// </summary>
        public RelayCommand McuFirmwareUpgradeCommand
        {
            get { return _mcuFirmwareUpgradeCommand ?? (new RelayCommand(() => dataBLL.UpgradeMcuFirmware())); }
            set { _mcuFirmwareUpgradeCommand = value; }
        }
        /// <summary>
        /// 接收者事件上报状态查询
        /// </summary>
        public RelayCommand EventStatusCommand
        {
            get { return _eventStatusCommand ?? (new RelayCommand(() => dataBLL.NotifyEventStatus())); }
            set { _eventStatusCommand = value; }
        }
        /// <summary>
        /// 接收者触发拍照通知上报
        /// </summary>
        public RelayCommand TriggerCaptureNotifyCommand
        {
            // The one-shot notify goes through TriggerCaptureNotifyCmd, which passes false to
            // CaptureNotifyEvent. Timer ticks pass true instead.
            get { return _TriggerCaptureNotifyCommand ?? (new RelayCommand(() => TriggerCaptureNotifyCmd())); }
            set { _TriggerCaptureNotifyCommand = value; }
        }

        /// <summary>
        /// 图片下载通知命令
        /// </summary>
        public RelayCommand PictureDownloadCommand
        {
            get

            { return _pictureDownloadCommand ?? (new RelayCommand(() => dataBLL.NotifyPictureDownload())); }
            set { _pictureDownloadCommand = value; }
        }

        /// <summary>
        /// 读取Dp点缓存命令
        /// </summary>
        public RelayCommand DpCacheCommand
        {
            get
            {
                // With "All" selected, the whole cache is requested without checking the list.
                // Otherwise at least one DP from InitDpCache has to be checked; if the list is
                // empty or nothing is ticked, a localized warning is shown and no command is sent.
                return _dpCacheCommand ?? (new RelayCommand(() =>
                {
                    //读取所有Dp点缓存则直接发送命令
                    if (DataModel.DpPickType == SelectType.All)
                    {
                        dataBLL.GetAllDpCache();
                    }
                    else if (DataModel.DpInfoList == null || DataModel.DpInfoList.Count == 0 || DataModel.DpInfoList.FirstOrDefault(p => p.IsChecked) == null)
                    {
                        Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_DpIsNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                    }
                    else
                    {
                        //获取已选择的DP点缓存的Id
                        dataBLL.GetDpCache(DataModel.DpInfoList.Where(p => p.IsChecked).ToList());
                    }
                }));
            }
            set { _dpCacheCommand = value; }
        }

        /// <summary>
        /// 定时触发手抓通知上报
        /// </summary>
        public RelayCommand TimedTriggerSnapCommand
        {
            get

            { return _timedTriggerSnapCommand ?? (new RelayCommand(() => TimedTriggerSnapNotify())); }
            set { _timedTriggerSnapCommand = value; }
        }

        /// <summary>
        /// 显示进度条百分号
        /// </summary>
        public RelayCommand ShowPercCommand
        {
            get

            { return showPercCommand ?? new RelayCommand(ShowRangValue); }
            set { showPercCommand = value; }
        }

        /// <summary>
        /// 读取图片状态反馈
        /// </summary>
        public RelayCommand GetStatusCommand
        {
            get

            { return _getStatusCommand ?? new RelayCommand(() => dataBLL.GetPicUploadStatus()); }
            set { _getStatusCommand = value; }
        }

        /// <summary>
        /// 操作者上报信息命令
        /// </summary>
        public RelayCommand OperatorReportCommand
        {
            get { return _operatorReportCommand ?? new RelayCommand(() => dataBLL.OperatorReport()); }
            set { _operatorReportCommand = value; }
        }

        /// <summary>
        /// 心跳包命令
        /// </summary>
        public RelayCommand HeartbeatReportCommand
        {
            get { return _heartbeatReportCommand ?? new RelayCommand(() => dataBLL.HeartbeatReport()); }
            set { _heartbeatReportCommand = value; }
        }

        /// <summary>
        /// 清除默认关锁作为默认开锁类型的配置命令
        /// </summary>
        public RelayCommand CleanUnlockMethodCommand
        {
            get
            {
                return _cleanUnlockMethodCommand ?? (new RelayCommand(() =>
                {
                    // Only the locally held unlock-method list is emptied; nothing is sent to the
                    // module.
                    DataModel.UnlockMethodList.Clear();
                }));
            }
            set { _cleanUnlockMethodCommand = value; }
        }

        /// <summary>
        /// 密码基本服务设置命令
        /// </summary>
        public RelayCommand PwdServiceSetCommand
        {
            get { return _pwdServiceSetCommand ?? (new RelayCommand(() => dataBLL.PwdBaseService())); }
            set { _pwdServiceSetCommand = value; }
        }
        #endregion

        #region 报告DP数据
        /// <summary>
        /// 报告DP点普通数据（门锁专属）
        /// </summary>
        /// <param name="dpInfo">DP点集合</param>
        private void ReportNormalInfo(WiFiDoorLockReportDpInfo<WiFiDoorLockDpTimeType> dpInfo)
        {
            // Reports are dropped silently while the port is closed, so a message arriving before
            // a session starts does nothing.
            if (!dataBLL.PortSever.ConnectEntity.IsOpen)
            {
                return;
            }
            // A normal report uses the defaults for time type (0) and data type (NormalDp); only
            // the record variant below passes the time type and data type it received.
            DoorLockReportDpInfo(dpInfo.DPCmdInfoList.ToList(), dpInfo.Time, dpInfo.ReportType);

        }

        /// <summary>
        /// 报告DP点记录型数据（门锁专属）
        /// </summary>
        /// <param name="model">DP点信息</param>
        private void ReportRecordInfo(WiFiDoorLockReportDpInfo<WiFiDoorLockDpTimeType> model)
        {
            if (!dataBLL.PortSever.ConnectEntity.IsOpen)
            {
                return;
            }
            // The time-type enum is cast to its integer value because DoorLockReportDpInfo and
            // dataBLL.ReportCmd take it as an int.
            DoorLockReportDpInfo(model.DPCmdInfoList.ToList(), model.Time, model.ReportType, (int)model.TimeType, model.DataType);
        }

        /// <summary>
        /// Wi-Fi模组上报DP点数据(DP点是否拆分上送)
        /// </summary>
        /// <param name="dpInfo">DP点信息</param>
        /// <param name="time">时间</param>
        /// <param name="rType">上报类型</param>
        /// <param name="tType">时间类型</param>
        /// <param name="dType">DP点类型</param>
        /// <param name="devId">子设备Id</param>
        private void DoorLockReportDpInfo(List<DPCmdInfo> dpInfo, DateTime time, DoorLockReportType rType = DoorLockReportType.GeneralReport, int tType = 0, DpDataType dType = DpDataType.NormalDp, string devId = "")
        {
            // Only one report can run at a time. A second request while isReporting is true shows
            // the "reporting" message and returns, and every path that starts work clears the flag
            // in a finally block.
            if (isReporting)
            {
                Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_Reporting"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }
            // The flag is set on the calling thread before the task starts, so a request that
            // arrives right after this one is already refused.
            isReporting = true;
            //发送的间隔时间
            int interval = GetInterval();
            //循环的间隔时间
            int timing = GetTiming();
            //判断是分段上送还是合在一起上送
            if (sendDataSetModel.Dataformat == DataFormat.Subsection)
            {
                // In subsection mode each DP gets its own packet. For example, with three DPs, an
                // interval of 100 ms and a timing of 1000 ms in repeat mode, the loop sends three
                // packets 100 ms apart, waiting after the last one as well, then pauses 1000 ms
                // and starts over until isStopSend becomes true.
                Task.Run(() =>
                {
                    try
                    {
                        //循环发送
                        while (!isStopSend)
                        {
                            //将属性数据类型的DP点命令每个单独发送一次数据包
                            dpInfo.ForEach(p =>
                            {
                                dataBLL.ReportCmd(p, time, dType, tType, devId, rType);
                                Thread.Sleep(interval);
                            });
                            //判断是否为单次发送
                            if (sendDataSetModel.DataSendmode == DataSendMode.Single)
                            {
                                // In single-send mode the loop stops after one pass, so the timing
                                // pause is never used.
                                break;
                            }
                            //等待一个时间再发送相同的数据
                            Thread.Sleep(timing);
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalParas.Log.Error(GlobalParas.DebugMCUName + "-发送DP的分段数据失败：" + ex);
                        Messenger.Default.Send(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
                    }
                    finally
                    {
                        isReporting = false;
                    }
                });
            }
            else if (sendDataSetModel?.Dataformat == DataFormat.Combination)
            {
                Task.Run(() =>
                {
                    try
                    {
                        // In combination mode all DP byte arrays are joined in list order into one
                        // payload once, before the loop, so each repeat sends the same single
                        // packet.
                        List<byte> data = new List<byte>();
                        dpInfo.ForEach(p => data.AddRange(p.DpCmdBytes));
                        //循环发送
                        while (!isStopSend)
                        {
                            dataBLL.ReportCmd(data.ToArray(), time, dType, tType, devId, rType);
                            //判断是否为单次发送
                            if (sendDataSetModel.DataSendmode == DataSendMode.Single)
                            {
                                break;
                            }
                            //等待一个时间再发送相同的数据
                            Thread.Sleep(timing);
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalParas.Log.Error(GlobalParas.DebugMCUName + "-发送DP的组合数据失败：" + ex);
                        Messenger.Default.Send(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
                    }
                    finally
                    {
                        isReporting = false;
                    }
                });
            }
            else
            {
                // Any other data format is only logged. The flag is cleared here because no task
                // was started whose finally could do it.
                GlobalParas.Log.Error(GlobalParas.DebugMCUName + "-上报DP点条件错误：" + sendDataSetModel.Dataformat.ToString());
                isReporting = false;
                return;
            }
        }

        private void ReportRecordInfoWifi(ReportDpInfo<WiFiDoorLockDpTimeType> model)
        {
            if (!dataBLL.PortSever.ConnectEntity.IsOpen)
            {
                return;
            }
            base.ReportDpInfo(model.DPCmdInfoList.ToList(), dataBLL.ReportCmdWifi, (int)model.TimeType, model.DataType);
        }
        #endregion

        #region 发送自义定命令
        /// <summary>
        /// 发送自定义的Hex指令，多条
        /// </summary>
        /// <param name="msg">Hex指令</param>
        private void SendHexCmd(List<byte[]> msg)
        {
            // The send goes ahead if either the port reports open or its connection is in the TCP
            // Established state; only when both checks fail is the message ignored.
            if (dataBLL.PortSever?.IsOpen != true && dataBLL.PortSever?.ConnectEntity?.State != System.Net.NetworkInformation.TcpState.Established)
            {
                return;
            }
            // The base class splits and sends the frames; dataBLL.SendData is passed in as the
            // transport for this device.
            SendHexCmdInfo(msg, dataBLL.SendData);
        }

        /// <summary>
        /// 发送异常DP点数据
        /// </summary>
        /// <param name="list">异常数据类型</param>
        private void SendDpExceptionCmd(List<string> list)
        {
            if (dataBLL.PortSever?.IsOpen != true && dataBLL.PortSever?.ConnectEntity?.State != System.Net.NetworkInformation.TcpState.Established)
            {
                return;
            }
            SendDpExceptionCmd(list, dataBLL.SendData);
        }

        /// <summary>
        /// 检查动态密码
        /// </summary>
        /// <param name="pwdList">动态密码集合</param>
        private void CheckDynamicPassword(DynamicPasswordModel pwdList)
        {
            dataBLL.CheckDynamicPassword(pwdList);
        }

        /// <summary>
        /// 查看多组不同时间段的详细信息
        /// </summary>
        /// <param name="pwd">临时密码信息</param>
        private void ViewScheduleDetails(TempPwdModel pwd)
        {
            // ShowDialog blocks until the user closes the schedule window, so the message handler
            // does not return until then.
            TempPwdScheduleShowWin window = new TempPwdScheduleShowWin(pwd);
            window.ShowDialog();
        }
        #endregion
        /// <summary>
        /// 定时通知触发拍照
        /// </summary>
        private void TimedTriggerSnapNotify()
        {
            // One command toggles the timer. Starting sets the flag, changes the button label to
            // "close", creates the timer only on first use so the Tick handler is never attached
            // twice, and fires one tick at once so the first notification does not wait a full
            // interval.
            if (!isOpenTimed)
            {
                isOpenTimed = true;
                DataModel.UploadPhotoWifiLock.IsOpenTimed = SingletonInfo.GetInstance().globalresdic["Button_CloseTimedTriggerNotify"].ToString();
                if (dispatcher == null)
                {
                    dispatcher = new System.Windows.Threading.DispatcherTimer();
                    dispatcher.Tick += TriggerTimerTick;
                }
                // InternalTime is read as whole seconds each time the timer starts. For example, 5
                // sends a notification now and then every 5 seconds; a new value takes effect only
                // on the next start.
                dispatcher.Interval = new TimeSpan(0, 0, DataModel.UploadPhotoWifiLock.InternalTime);
                dispatcher.Start();
                TriggerTimerTick(null, null);
            }
            else
            {
                // Stopping only halts the timer; the instance and its handler are kept for the
                // next start.
                isOpenTimed = false;
                DataModel.UploadPhotoWifiLock.IsOpenTimed = SingletonInfo.GetInstance().globalresdic["Button_OpenTimedTriggerNotify"].ToString();
                dispatcher?.Stop();

            }
        }

        /// <summary>
        /// 定时触发拍照通知上报的定时器
        /// </summary>
        System.Windows.Threading.DispatcherTimer dispatcher;
        /// <summary>
        /// 定时器方法
        /// </summary>
        private void TriggerTimerTick(object sender, EventArgs e)
        {
            // DispatcherTimer ticks run on the UI thread; true marks the notification as
            // timer-driven.
            dataBLL.CaptureNotifyEvent(true);
        }

        /// <summary>
        /// 触发拍照通知命令
        /// </summary>
        private void TriggerCaptureNotifyCmd()
        {
            dataBLL.CaptureNotifyEvent(false);
        }

        /// <summary>
        /// 解析生成属性数据类型范围参数（门锁专属）
        /// </summary>
        private void ShowRangValue()
        {
            // This pages through a numeric DP's range. The last listed entry's text, minus the
            // unit suffix, gives the last value shown, and its key plus one gives the next key, so
            // keys keep counting across pages.
            string valueTemp = ((ComboboxInfoModel)DpModel.PropertyList[DpModel.PropertyList.Count - 1]).Text;
            int value = int.Parse(valueTemp.Substring(0, valueTemp.Length - DpModel.DpCmd.DataItem.Property.Unit.Length));
            int key = ((ComboboxInfoModel)DpModel.PropertyList[DpModel.PropertyList.Count - 1]).Key + 1;
            DpModel.PropertyList.Clear();
            // Once the last value shown equals Max, the list wraps around and starts again at Min
            // with keys from 0, filling a full page of Min + x*Step values.
            if (value == DpModel.DpCmd.DataItem.Property.Max)
            {
                value = 0;
                key = 0;
                for (int x = 0; x < EveryShowNum; x++)
                {
                    value = DpModel.DpCmd.DataItem.Property.Min + (x * DpModel.DpCmd.DataItem.Property.Step);
                    ComboboxInfoModel_DP proPerty = new ComboboxInfoModel_DP()
                    {
                        Key = key++,
                        Text = value + DpModel.DpCmd.DataItem.Property.Unit,
                        FunctionCmd = BitConverter.GetBytes(value)
                    };
                    // BitConverter uses the machine's byte order, so reversing on a little-endian
                    // PC gives big-endian bytes; for example 300 becomes 00 00 01 2C.
                    Array.Reverse(proPerty.FunctionCmd);
                    DpModel.PropertyList.Add(proPerty);
                }
                // The percentage is the last value's position in the range, truncated to an int.
                // For example, Min 0, Max 5000, Step 1 with the wrap page ending at 999 shows 19%.
                DpModel.ShowPercentage = SingletonInfo.GetInstance().globalresdic["Button_ShowPercentage"].ToString() + ((int)(((double)(value - DpModel.DpCmd.DataItem.Property.Min) / (double)(DpModel.DpCmd.DataItem.Property.Max - DpModel.DpCmd.DataItem.Property.Min)) * 100)).ToString() + "%";
                if (DpModel.PropertyList.Count > 0)
                {
                    DpModel.Property = DpModel.PropertyList[0];
                }
            }
            else
            {
                // Example of the forward branch: Min 0, Max 1500, Step 1, unit "s", with the last
                // item "999s". The page adds 1000s to 1500s, 501 entries; 1501 passes Max, so
                // value is clamped to 1500, the loop breaks, and the text shows 100%.
                for (int x = 0; x < EveryShowNum; x++)
                {
                    value += DpModel.DpCmd.DataItem.Property.Step;
                    if (value > DpModel.DpCmd.DataItem.Property.Max)
                    {
                        value = DpModel.DpCmd.DataItem.Property.Max;
                        break;
                    }
                    ComboboxInfoModel_DP proPerty = new ComboboxInfoModel_DP()
                    {
                        Key = key++,
                        Text = value + DpModel.DpCmd.DataItem.Property.Unit,
                        FunctionCmd = BitConverter.GetBytes(value)
                    };
                    Array.Reverse(proPerty.FunctionCmd);
                    DpModel.PropertyList.Add(proPerty);
                }
                // The first item of the new page is selected so the combo box is not left empty
                // after PropertyList.Clear().
                if (DpModel.PropertyList.Count > 0)
                {
                    DpModel.Property = DpModel.PropertyList[0];
                }
                DpModel.ShowPercentage = SingletonInfo.GetInstance().globalresdic["Button_ShowPercentage"].ToString() + ((int)(((double)(value - DpModel.DpCmd.DataItem.Property.Min) / (double)(DpModel.DpCmd.DataItem.Property.Max - DpModel.DpCmd.DataItem.Property.Min)) * 100)).ToString() + "%";
            }

        }
        #region AppBaseViewModel


        /// <summary>
        /// 改变语言类型
        /// </summary>
        /// <param name="type">语言类型</param>
        private void ChangeLanguage(LanguageType type)
        {
            // Interval width is 20 for English and 80 for every other language.
            if (type == LanguageType.English)
                DataModel.IntervalWidth = 20;
            else
                DataModel.IntervalWidth = 80;
            // Assigning the property to itself is there so its setter runs again and the status
            // text is rebuilt in the new language.
            DataModel.CurrentNetworkStatus = DataModel.CurrentNetworkStatus; //刷新状态文本
            // Each call below rebuilds one group of localized lists while keeping the current
            // choices. The order has no dependencies except that the photo sub-model must exist
            // before InitUploadCaputurePicture fills its lists, which that method ensures itself.
            InitPhotoInfo();
            InitDistributionNetworkMode();
            InitPictureUploadFunc();
            InitUploadPictureMethod();
            InitOperatorLockFunc();
            InitResetNotificationFunc();
            InitEventInfo();
            InCaptureType();
            InitUploadCaputurePicture();
            InitDPData();
            ChangeTempPwdShow();
            ChangeShowPercentage(DpModel);
            InitOperatorReport();
            InitAccessInfo();
            InitDpCategory();
            InitDp5RetStatus();
            InitDp1RetInfo();
            InitPwdBaseService();
            InitDpType();
        }

        /// <summary>
        /// 初始化图片类型
        /// </summary>
        private void InCaptureType()
        {
            // This is the page-level capture type, separate from the one in UploadPhotoWifiLock,
            // and it defaults to CapturePicture.
            CaptureType key = DataModel.CaptureType?.Key ?? CaptureType.CapturePicture;
            DataModel.CaptureTypeList = GetEnumShowList<CaptureType>();
            DataModel.CaptureType = DataModel.CaptureTypeList.FirstOrDefault(p => p.Key == key) ?? DataModel.CaptureTypeList[0];
        }

        /// <summary>
        /// 更改显示的百分比
        /// </summary>
        /// <param name="model">将要操作的DP点数据</param>
        protected void ChangeShowPercentage(DataPointModel model)
        {
            // The percentage text is only relabelled when it exists; an empty or null value means
            // no range page has been shown yet.
            if (string.IsNullOrEmpty(model.ShowPercentage))
            {
                return;
            }
            //兼容中文的 英文的和符号
            int index = model.ShowPercentage.LastIndexOf("：");
            // The text is split at its last full-width colon, or at an ASCII colon if there is
            // none, so the text can be cut whichever label language wrote it. The part after the
            // colon, such as "39%", is kept and the new localized label is put in front; text with
            // no colon is left as it is.
            if (index < 0)
            {
                index = model.ShowPercentage.LastIndexOf(":");
            }
            if (index < 0)
            {
                return;
            }
            model.ShowPercentage = SingletonInfo.GetInstance().globalresdic["Button_ShowPercentage"].ToString() + model.ShowPercentage.Substring(index + 1);
        }

        /// <summary>
        /// 装载上报的DP点数据
        /// </summary>
        /// <param name="model">Dp数据</param>
        private void InitDpInfo(DpModel model)
        {
            DpModel.DpCmdList.Clear();
            DpModel.DPCmdInfoList.Clear();
            DpModel.TxtCmd = "";
            DpModel dpCopy = model != null ? Function.Clone(model) : null;
            if (dpCopy == null)
            {
                GlobalParas.Log.Warn("装载上报控件数据时，数据为空");
                return;
            }
            int num = 0;
            //只取上报模式为All和OnlyReport
            dpCopy.Dp_Data?.Where(p => p.Mode == GlobalParas.DpAll || p.Mode == GlobalParas.DpOnlyReport)?.ToList().ForEach(p =>
            {
                ComboboxInfoModel_DP tempType = new ComboboxInfoModel_DP()
                {
                    Key = num,
                    Text = p.Name,
                    DataItem = p,
                };
                DpModel.DpCmdList.Add(tempType);
                num++;
            });
            if (DpModel.DpCmdList.Count > 0)
            {
                DpModel.DpCmd = DpModel.DpCmdList[0];
            }
        }

        /// <summary>
        /// 改变临时密码模式的显示的中英文
        /// </summary>
        private void ChangeTempPwdShow()
        {
            // Both password lists get the same mapping: EffectiveTimes 0 shows "No" and any other
            // value "Yes", while CurrentStatus 0 shows "Valid" and any other value "Invalid".
            // Empty or null lists are skipped.
            if (DataModel.TempPwdList != null && DataModel.TempPwdList.Count > 0)
                foreach (var item in DataModel.TempPwdList)
                {
                    item.EffectiveTimesShow = item.EffectiveTimes == 0
                        ? SingletonInfo.GetInstance().globalresdic["Dict_No"].ToString()
                        : SingletonInfo.GetInstance().globalresdic["Dict_Yes"].ToString();
                    item.CurrentStatusShow = item.CurrentStatus == 0
                        ? SingletonInfo.GetInstance().globalresdic["Dict_Valid"].ToString()
                        : SingletonInfo.GetInstance().globalresdic["Dict_Invalid"].ToString();
                }
            if (DataModel.TempPwdScheduleList != null && DataModel.TempPwdScheduleList.Count > 0)
                foreach (var item in DataModel.TempPwdScheduleList)
                {
                    item.EffectiveTimesShow = item.EffectiveTimes == 0
                        ? SingletonInfo.GetInstance().globalresdic["Dict_No"].ToString()
                        : SingletonInfo.GetInstance().globalresdic["Dict_Yes"].ToString();
                    item.CurrentStatusShow = item.CurrentStatus == 0
                        ? SingletonInfo.GetInstance().globalresdic["Dict_Valid"].ToString()
                        : SingletonInfo.GetInstance().globalresdic["Dict_Invalid"].ToString();
                }
        }

        #endregion
    }
}
