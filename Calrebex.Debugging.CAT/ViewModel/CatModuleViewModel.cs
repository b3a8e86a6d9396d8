/*
 * Drives the CAT module debugging screen. The constructor ties one CatModuleModel and one
 * CatModuleBLL to the shared base view model, seeds the protocol version list, and then builds
 * every drop-down list through ChangeLanguage. The button commands are RelayCommands that forward
 * to BLL methods, except the upgrade-file import, which reads a file into the BLL and records its
 * path in the model. Register subscribes to language changes, which rebuild the lists again, and
 * to data point messages keyed by DataPointName, which go to the base class together with the
 * BLL's SendDpInfo. Most Init methods follow one pattern: remember the selected key, rebuild the
 * list, and reselect by that key or fall back to the first entry.
 */
using System.Collections.ObjectModel;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Calrebex.Debugging.CAT.BLL;
using Calrebex.Debugging.CAT.Model;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Enum.CAT;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.ViewModel;

namespace Calrebex.Debugging.CAT.ViewModel
{
    /// <summary>
    /// Holds one model and one BLL for its whole life. Both are created by the field initializers
    /// below, so they exist before the constructor body runs, and the constructor only links them
    /// together.
    /// </summary>
    public class CatModuleViewModel : AppBaseViewModel
    {
        /// <summary>
        /// Business layer that is also handed to the base class as baseBLL; the commands and the
        /// start/stop handler all call into this one instance.
        /// </summary>
        private CatModuleBLL dataBLL = new CatModuleBLL();

        /// <summary>
        /// The instance the constructor gives to both base.baseModel and dataBLL.DataModel.
        /// </summary>
        private CatModuleModel dataModel = new CatModuleModel();
        /// <summary>
        /// The setter only replaces the backing field and notifies bindings. base.baseModel and
        /// dataBLL.DataModel keep pointing at the instance linked in the constructor.
        /// </summary>
        public CatModuleModel DataModel {
            get
            {
                return this.dataModel;
            }
            set
            {
                this.dataModel = value;
                // The expression form names the property for the change notification, so bound
                // views re-read DataModel.
                base.RaisePropertyChanged(() => this.DataModel);
            }
        }
  

 
        public CatModuleViewModel()
        {
            this.DataModel.ProVer = "1.0.0";//产品版本
            // The model and BLL are linked to the base and to each other before any of the calls
            // below. Whatever those calls read from base.baseModel, base.baseBLL or
            // dataBLL.DataModel is therefore already this module's instance.
            base.baseModel = this.DataModel;
            base.baseBLL = this.dataBLL;
            this.dataBLL.DataModel = this.DataModel;//产品数据层设置通用产品数据对象
            this.dataBLL.InitDir("CAT", "Cat1.0");//初始化产品目录

            // The base class's start/stop handler is pointed at StartOrStopDebugging, so a start
            // or stop request from the base reaches the BLL's Start or Stop.
            this.StartOrStopDebuggingHandler = StartOrStopDebugging;

            this.InitProtocolVersion();

            base.InitDataSet();

            // The same routine that handles later language-change messages builds every selection
            // list the first time, using the configured language. Any selection still null at this
            // point falls back to its method's default key.
            this.ChangeLanguage((GlobalParas.CurrentConf.Language));
        }

        /// <summary>
        /// Takes true for start and false for stop. It keeps no state of its own, so a Stop without
        /// an earlier Start still goes straight to the BLL.
        /// </summary>
        private void StartOrStopDebugging(bool isStart)
        {
            if (isStart)
            {
                this.dataBLL.Start();
            }
            else
            {
                this.dataBLL.Stop();
            }
        }


        /// <summary>
        /// 初始化传输协议版本列表
        /// </summary>
        private void InitProtocolVersion()
        {
            // The protocol version list gets a single entry, key 0 shown as "0". Because the
            // method appends without clearing, each call adds another entry; the constructor is
            // its only caller here.
            ComboBoxInfoModel<int> obj = new ComboBoxInfoModel<int>();
            obj.Key = 0;
            obj.DisplayName = "0";
            this.DataModel.ProtocolVersionList.Add(obj);
            // Selecting the entry at once means the protocol version selection is never null after
            // construction.
            this.DataModel.ProtocolVersion = this.DataModel.ProtocolVersionList[0];
        }

        GalaSoft.MvvmLight.Command.RelayCommand _comingReminderCommand;
        /// <summary>
        /// Every command property below has the same shape. While nothing has been stored through
        /// the setter, each read of the getter builds a new RelayCommand bound to a BLL method and
        /// does not keep it. Once a command has been assigned through the setter, that stored
        /// instance is returned instead.
        /// </summary>
        public RelayCommand ComingReminderCommand
        {
            get
            {
                if (_comingReminderCommand == null)
                {
                    return new GalaSoft.MvvmLight.Command.RelayCommand(this.dataBLL.ComingReminder);
                }
                else
                {
                    return _comingReminderCommand;
                }
            }
            set
            {
                _comingReminderCommand = value;
            }
        }

        GalaSoft.MvvmLight.Command.RelayCommand _startOtaUpgradeCommand;
        public RelayCommand StartUpgradeCommand
        {
            get
            {
                if (_startOtaUpgradeCommand == null)
                {
                    return new GalaSoft.MvvmLight.Command.RelayCommand(this.dataBLL.StartUpgrade);
                }
                else
                {
                    return _startOtaUpgradeCommand;
                }
            }
            set
            {
                _startOtaUpgradeCommand = value;
            }
        }

        GalaSoft.MvvmLight.Command.RelayCommand _importUpgradeFileCommand;
        /// <summary>
        /// Unlike the other commands, the action here is a lambda defined in place rather than a
        /// single BLL method.
        /// </summary>
        public RelayCommand ImportUpgradeFileCommand
        {
            get
            {
                if (_importUpgradeFileCommand == null)
                {
                    // Runs the whole import inside the command: pick a file, read it, and store
                    // both the path and the bytes only when the read returns content.
                    return new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                    {
                        string filePath = FileHelp.BrowseFilePath();
                        // Cancelling the dialog yields a null or empty path. The command then
                        // returns before anything is cleared, so a previously imported file stays
                        // loaded.
                        if (string.IsNullOrEmpty(filePath))
                        {
                            return;
                        }
                        // Once a path has been chosen, the old path and bytes are cleared first. A
                        // failed read below therefore leaves no file loaded, rather than the
                        // earlier one.
                        this.DataModel.OtaFilePath = "";
                        this.dataBLL.UpgradeFileBytes = null;
                        byte[] fileBytes = FileHelp.GetBinContent(filePath);
                        // Null or zero-length content counts as an unusable file. The model and
                        // BLL keep the cleared state from above.
                        if (fileBytes == null || fileBytes.Length == 0)
                        {
                            // The message text comes from the global resource dictionary under
                            // Msg_OtaFileIsNull and is sent on the common-message channel for
                            // display.
                            Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_OtaFileIsNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                            return;
                        }

                        // Path and bytes are set together, so after an import OtaFilePath is
                        // non-empty only when UpgradeFileBytes holds the content read from that
                        // same path.
                        this.DataModel.OtaFilePath = filePath;
                        this.dataBLL.UpgradeFileBytes = fileBytes;


                    });
                }
                else
                {
                    return _importUpgradeFileCommand;
                }
            }
            set
            {
                _importUpgradeFileCommand = value;
            }
        }

        GalaSoft.MvvmLight.Command.RelayCommand _statusCommand;
        public RelayCommand StatusCommand
        {
            get
            {
                if (_statusCommand == null)
                {
                    return new GalaSoft.MvvmLight.Command.RelayCommand(this.dataBLL.QueryStatus);
                }
                else
                {
                    return _statusCommand;
                }
            }
            set
            {
                _statusCommand = value;
            }
        }

        GalaSoft.MvvmLight.Command.RelayCommand _queryProInfoCommand;
        public RelayCommand QueryProInfoCommand
        {
            get
            {
                if (_queryProInfoCommand == null)
                {
                    return new GalaSoft.MvvmLight.Command.RelayCommand(this.dataBLL.QueryProInfo);
                }
                else
                {
                    return _queryProInfoCommand;
                }
            }
            set
            {
                _queryProInfoCommand = value;
            }
        }

        GalaSoft.MvvmLight.Command.RelayCommand _workModeCommand;
        public RelayCommand WorkModeCommand
        {
            get
            {
                if (_workModeCommand == null)
                {
                    return new GalaSoft.MvvmLight.Command.RelayCommand(this.dataBLL.QueryWorkMode);
                }
                else
                {
                    return _workModeCommand;
                }
            }
            set
            {
                _workModeCommand = value;
            }
        }


        GalaSoft.MvvmLight.Command.RelayCommand _devNetStatusCommand;
        public RelayCommand DevNetStatusCommand
        {
            get
            {
                if (_devNetStatusCommand == null)
                {
                    return new GalaSoft.MvvmLight.Command.RelayCommand(this.dataBLL.SendDevNetStatus);
                }
                else
                {
                    return _devNetStatusCommand;
                }
            }
            set
            {
                _devNetStatusCommand = value;
            }
        }

        GalaSoft.MvvmLight.Command.RelayCommand _sMSNotifyCommand;
        public RelayCommand SMSNotifyCommand
        {
            get
            {
                if (_sMSNotifyCommand == null)
                {
                    return new GalaSoft.MvvmLight.Command.RelayCommand(this.dataBLL.SMSNotify);
                }
                else
                {
                    return _sMSNotifyCommand;
                }
            }
            set
            {
                _sMSNotifyCommand = value;
            }
        }

        /// <summary>
        /// 注册消息
        /// </summary>
        public void Register()
        {
            //更换消息
            Messenger.Default.Register<LanguageType>(this, GlobalMessageCmd.LanguageChangeCmd, (msg) => ChangeLanguage(msg));

            //更换选项卡时填充数据
            Messenger.Default.Register<ObservableCollection<DPCmdInfo>>(this, DataPointName + GlobalMessageCmd.DpMsgEndPart, (msg) => DownDpInfo(msg));
        }

        /// <summary>
        /// Runs at construction with the configured language and again on each language-change
        /// message. Besides setting the interval width, it rebuilds every selection list set below
        /// from scratch, while each Init method keeps the current choice by key.
        /// </summary>
        private void ChangeLanguage(LanguageType type)
        {
            // Chinese gets an interval width of 40; every other LanguageType gets 80.
            if (type == LanguageType.Chinese)
            {
                this.DataModel.IntervalWidth = 40;
            }
            else
            {
                this.DataModel.IntervalWidth = 80;
            }

            // Each Init call is independent, so their order does not change the result. The
            // protocol version list is not among them and is not rebuilt on a language change.
            InitNetStatus();
            InitGetNetStatus();
            InitSetResults();
            InitSigStrengthResult();
            InitCatWorkMode();
            InitOpenWeatherResult();
            InitSendWeatherResult();
            InitExpandServices();
            InitModuleFuncData();
            InitPhoneFunction();
            InitSMSFunction();
            InitChargeState();
            InitAudioPlay();
            InitSetVolume();
            InitSDKAudioPlay();
        }

        /// <summary>
        /// Turns the collection received from the messenger into a List and hands it to the base
        /// DownDpInfo, together with the BLL's SendDpInfo.
        /// </summary>
        private void DownDpInfo(ObservableCollection<DPCmdInfo> dpList)
        {
            base.DownDpInfo(dpList.ToList<DPCmdInfo>(), this.dataBLL.SendDpInfo, "");
        }

        /// <summary>
        /// Two selections follow the keep-by-key pattern. First read the current key, or a default
        /// when nothing is selected yet, then rebuild the list and pick the item with that key. For
        /// example, if VolumeType holds an item keyed LocalVolume, the new list's LocalVolume item
        /// becomes the selection. The old item object is dropped even though its key is the same.
        /// </summary>
        private void InitSetVolume()
        {
            VolumeType volumeTypekey = this.DataModel.VolumeType == null ? VolumeType.LocalVolume : this.DataModel.VolumeType.Key;
            this.DataModel.VolumeTypeList = base.GetEnumShowList<VolumeType>();
            // If no item in the new list has the key, the first item is used. An empty list would
            // make the [0] index throw ArgumentOutOfRangeException.
            this.DataModel.VolumeType = this.DataModel.VolumeTypeList.FirstOrDefault<ComboBoxInfoModel<VolumeType>>((ComboBoxInfoModel<VolumeType> p) => p.Key == volumeTypekey) ?? this.DataModel.VolumeTypeList[0];

            // The volume set result uses NewResultType, not ResultType, and its default key is
            // Success rather than Fail.
            NewResultType volumeSetResultkey = this.DataModel.VolumeSetResult == null ? NewResultType.Success : this.DataModel.VolumeSetResult.Key;
            this.DataModel.VolumeSetResultList = base.GetEnumShowList<NewResultType>();
            this.DataModel.VolumeSetResult = this.DataModel.VolumeSetResultList.FirstOrDefault<ComboBoxInfoModel<NewResultType>>((ComboBoxInfoModel<NewResultType> p) => p.Key == volumeSetResultkey) ?? this.DataModel.VolumeSetResultList[0];
        }

        /// <summary>
        /// 初始化语音播报状态
        /// </summary>
        private void InitAudioPlay()
        {
            // On the first build PlayStatus is null, so the Free item is chosen. On later language
            // changes the current play state is kept.
            AudioPlayStateType playStatuskey = this.DataModel.PlayStatus == null ? AudioPlayStateType.Free : this.DataModel.PlayStatus.Key;
            this.DataModel.PlayStatusList = base.GetEnumShowList<AudioPlayStateType>();
            this.DataModel.PlayStatus = this.DataModel.PlayStatusList.FirstOrDefault<ComboBoxInfoModel<AudioPlayStateType>>((ComboBoxInfoModel<AudioPlayStateType> p) => p.Key == playStatuskey) ?? this.DataModel.PlayStatusList[0];

            // PlayResult follows the same rule as VolumeSetResult: NewResultType with Success as
            // the default key.
            NewResultType playResultkey = this.DataModel.PlayResult == null ? NewResultType.Success : this.DataModel.PlayResult.Key;
            this.DataModel.PlayResultList = base.GetEnumShowList<NewResultType>();
            this.DataModel.PlayResult = this.DataModel.PlayResultList.FirstOrDefault<ComboBoxInfoModel<NewResultType>>((ComboBoxInfoModel<NewResultType> p) => p.Key == playResultkey) ?? this.DataModel.PlayResultList[0];
        }


        private void InitModuleFuncData()
        {
            // The three module function selections each have their own enum and default key: SIM
            // detection uses DetectFailed, authorization uses Authed and calibration uses
            // Calibtated.
            ModuleFunctionSIM simKey = this.DataModel.SIMDetect == null ? ModuleFunctionSIM.DetectFailed : this.DataModel.SIMDetect.Key;
            this.DataModel.SIMDetectList = base.GetEnumShowList<ModuleFunctionSIM>();
            this.DataModel.SIMDetect = this.DataModel.SIMDetectList.FirstOrDefault<ComboBoxInfoModel<ModuleFunctionSIM>>((ComboBoxInfoModel<ModuleFunctionSIM> p) => p.Key == simKey) ?? this.DataModel.SIMDetectList[0];

            ModuleFunctionAuth authKey = this.DataModel.Auth == null ? ModuleFunctionAuth.Authed : this.DataModel.Auth.Key;
            this.DataModel.AuthList = base.GetEnumShowList<ModuleFunctionAuth>();
            this.DataModel.Auth = this.DataModel.AuthList.FirstOrDefault<ComboBoxInfoModel<ModuleFunctionAuth>>((ComboBoxInfoModel<ModuleFunctionAuth> p) => p.Key == authKey) ?? this.DataModel.AuthList[0];

            ModuleFunctionCalibrate calibrateKey = this.DataModel.Calibrate == null ? ModuleFunctionCalibrate.Calibtated : this.DataModel.Calibrate.Key;
            this.DataModel.CalibrateList = base.GetEnumShowList<ModuleFunctionCalibrate>();
            this.DataModel.Calibrate = this.DataModel.CalibrateList.FirstOrDefault<ComboBoxInfoModel<ModuleFunctionCalibrate>>((ComboBoxInfoModel<ModuleFunctionCalibrate> p) => p.Key == calibrateKey) ?? this.DataModel.CalibrateList[0];
        }

        /// <summary>
        /// Eleven selections are rebuilt here. Ten use ResultType with Fail as the default key;
        /// GetMainsState alone uses GNSSMainsState with CloseMains. Each selection keeps its own
        /// key, so for example a Success choice in GpsInfoStatus survives a language change even
        /// when GpsFuncStatus is still at Fail.
        /// </summary>
        private void InitExpandServices()
        {
            ResultType gpsFuncStatuskey = this.DataModel.GpsFuncStatus == null ? ResultType.Fail : this.DataModel.GpsFuncStatus.Key;
            this.DataModel.GpsFuncStatusList = base.GetEnumShowList<ResultType>();
            this.DataModel.GpsFuncStatus = this.DataModel.GpsFuncStatusList.FirstOrDefault<ComboBoxInfoModel<ResultType>>((ComboBoxInfoModel<ResultType> p) => p.Key == gpsFuncStatuskey) ?? this.DataModel.GpsFuncStatusList[0];

            ResultType gpsFuncTypekey = this.DataModel.GpsFuncType == null ? ResultType.Fail : this.DataModel.GpsFuncType.Key;
            this.DataModel.GpsFuncTypeList = base.GetEnumShowList<ResultType>();
            this.DataModel.GpsFuncType = this.DataModel.GpsFuncTypeList.FirstOrDefault<ComboBoxInfoModel<ResultType>>((ComboBoxInfoModel<ResultType> p) => p.Key == gpsFuncTypekey) ?? this.DataModel.GpsFuncTypeList[0];

            ResultType gpsInfoStatuskey = this.DataModel.GpsInfoStatus == null ? ResultType.Fail : this.DataModel.GpsInfoStatus.Key;
            this.DataModel.GpsInfoStatusList = base.GetEnumShowList<ResultType>();
            this.DataModel.GpsInfoStatus = this.DataModel.GpsInfoStatusList.FirstOrDefault<ComboBoxInfoModel<ResultType>>((ComboBoxInfoModel<ResultType> p) => p.Key == gpsInfoStatuskey) ?? this.DataModel.GpsInfoStatusList[0];

            ResultType signalstrenstatuskey = this.DataModel.SignalStrenStatus == null ? ResultType.Fail : this.DataModel.SignalStrenStatus.Key;
            this.DataModel.SignalStrenStatusList = base.GetEnumShowList<ResultType>();
            this.DataModel.SignalStrenStatus = this.DataModel.SignalStrenStatusList.FirstOrDefault<ComboBoxInfoModel<ResultType>>((ComboBoxInfoModel<ResultType> p) => p.Key == signalstrenstatuskey) ?? this.DataModel.SignalStrenStatusList[0];

            ResultType gpsspeedstatuskey = this.DataModel.GpsSpeedStatus == null ? ResultType.Fail : this.DataModel.GpsSpeedStatus.Key;
            this.DataModel.GpsSpeedStatusList = base.GetEnumShowList<ResultType>();
            this.DataModel.GpsSpeedStatus = this.DataModel.GpsSpeedStatusList.FirstOrDefault<ComboBoxInfoModel<ResultType>>((ComboBoxInfoModel<ResultType> p) => p.Key == gpsspeedstatuskey) ?? this.DataModel.GpsSpeedStatusList[0];

            ResultType wifiFuncStatuskey = this.DataModel.WifiFuncStatus == null ? ResultType.Fail : this.DataModel.WifiFuncStatus.Key;
            this.DataModel.WiFiFuncStatusList = base.GetEnumShowList<ResultType>();
            this.DataModel.WifiFuncStatus = this.DataModel.WiFiFuncStatusList.FirstOrDefault<ComboBoxInfoModel<ResultType>>((ComboBoxInfoModel<ResultType> p) => p.Key == wifiFuncStatuskey) ?? this.DataModel.WiFiFuncStatusList[0];

            ResultType gpsResetStatuskey = this.DataModel.GPSResetStatus == null ? ResultType.Fail : this.DataModel.GPSResetStatus.Key;
            this.DataModel.GPSResetStatusList = base.GetEnumShowList<ResultType>();
            this.DataModel.GPSResetStatus = this.DataModel.GPSResetStatusList.FirstOrDefault<ComboBoxInfoModel<ResultType>>((ComboBoxInfoModel<ResultType> p) => p.Key == gpsResetStatuskey) ?? this.DataModel.GPSResetStatusList[0];

            ResultType lbsPositionStatuskey = this.DataModel.LBSPositionStatus == null ? ResultType.Fail : this.DataModel.LBSPositionStatus.Key;
            this.DataModel.LBSPositionStatusList = base.GetEnumShowList<ResultType>();
            this.DataModel.LBSPositionStatus = this.DataModel.LBSPositionStatusList.FirstOrDefault<ComboBoxInfoModel<ResultType>>((ComboBoxInfoModel<ResultType> p) => p.Key == lbsPositionStatuskey) ?? this.DataModel.LBSPositionStatusList[0];

            ResultType gnssMainPowerStatekey = this.DataModel.GnssMainPowerState == null ? ResultType.Fail : this.DataModel.GnssMainPowerState.Key;
            this.DataModel.GnssMainPowerStateList = base.GetEnumShowList<ResultType>();
            this.DataModel.GnssMainPowerState = this.DataModel.GnssMainPowerStateList.FirstOrDefault<ComboBoxInfoModel<ResultType>>((ComboBoxInfoModel<ResultType> p) => p.Key == gnssMainPowerStatekey) ?? this.DataModel.GnssMainPowerStateList[0];

            GNSSMainsState getMainsStatekey = this.DataModel.GetMainsState == null ? GNSSMainsState.CloseMains : this.DataModel.GetMainsState.Key;
            this.DataModel.GetMainsStateList = base.GetEnumShowList<GNSSMainsState>();
            this.DataModel.GetMainsState = this.DataModel.GetMainsStateList.FirstOrDefault<ComboBoxInfoModel<GNSSMainsState>>((ComboBoxInfoModel<GNSSMainsState> p) => p.Key == getMainsStatekey) ?? this.DataModel.GetMainsStateList[0];

            ResultType gnssSwitchStatuskey = this.DataModel.GnssSwitch == null ? ResultType.Fail : this.DataModel.GnssSwitch.Key;
            this.DataModel.GnssSwitchList = base.GetEnumShowList<ResultType>();
            this.DataModel.GnssSwitch = this.DataModel.GnssSwitchList.FirstOrDefault<ComboBoxInfoModel<ResultType>>((ComboBoxInfoModel<ResultType> p) => p.Key == gnssSwitchStatuskey) ?? this.DataModel.GnssSwitchList[0];
        }



        /// <summary>
        /// Opening weather has two selections, a result and an error type. The error selection
        /// defaults to IllegalDataFormat when none is selected.
        /// </summary>
        private void InitOpenWeatherResult()
        {
            ResultType openWeatherRetkey = this.DataModel.OpenWeatherResult == null ? ResultType.Fail : this.DataModel.OpenWeatherResult.Key;
            this.DataModel.OpenWeatherResultList = base.GetEnumShowList<ResultType>();
            this.DataModel.OpenWeatherResult = this.DataModel.OpenWeatherResultList.FirstOrDefault<ComboBoxInfoModel<ResultType>>((ComboBoxInfoModel<ResultType> p) => p.Key == openWeatherRetkey) ?? this.DataModel.OpenWeatherResultList[0];

            OpenWeatherErrType openWeatherErrTypekey = this.DataModel.OpenWeatherErr == null ? OpenWeatherErrType.IllegalDataFormat : this.DataModel.OpenWeatherErr.Key;
            this.DataModel.OpenWeatherErrList = base.GetEnumShowList<OpenWeatherErrType>();
            this.DataModel.OpenWeatherErr = this.DataModel.OpenWeatherErrList.FirstOrDefault<ComboBoxInfoModel<OpenWeatherErrType>>((ComboBoxInfoModel<OpenWeatherErrType> p) => p.Key == openWeatherErrTypekey) ?? this.DataModel.OpenWeatherErrList[0];
        }

        private void InitSendWeatherResult()
        {
            // The send result follows the usual pattern with Fail as the default key.
            ResultType sendWeatherRetkey = this.DataModel.SendWeatherResult == null ? ResultType.Fail : this.DataModel.SendWeatherResult.Key;
            this.DataModel.SendWeatherResultList = base.GetEnumShowList<ResultType>();
            this.DataModel.SendWeatherResult = this.DataModel.SendWeatherResultList.FirstOrDefault<ComboBoxInfoModel<ResultType>>((ComboBoxInfoModel<ResultType> p) => p.Key == sendWeatherRetkey) ?? this.DataModel.SendWeatherResultList[0];

            // Unlike the other selections, no default key is chosen here. The old item object is
            // kept and compared inside the lambda. When it is null, the predicate is false for
            // every item, so the first SendWeatherErrType entry of the new list becomes the
            // selection.
            ComboBoxInfoModel<SendWeatherErrType> sendWeatherErrOld = this.DataModel.SendWeatherErr;
            this.DataModel.SendWeatherErrList = base.GetEnumShowList<SendWeatherErrType>();
            this.DataModel.SendWeatherErr = this.DataModel.SendWeatherErrList.FirstOrDefault<ComboBoxInfoModel<SendWeatherErrType>>((ComboBoxInfoModel<SendWeatherErrType> p) => sendWeatherErrOld != null && p.Key == sendWeatherErrOld.Key) ?? this.DataModel.SendWeatherErrList[0];
        }

        private void InitCatWorkMode()
        {
            // FullFunctionMode is the key used when no work mode has been selected yet.
            WorkModeType catWorkModekey = this.DataModel.CatWorkModel == null ? WorkModeType.FullFunctionMode : this.DataModel.CatWorkModel.Key;
            this.DataModel.CatWorkModelList = base.GetEnumShowList<WorkModeType>();
            this.DataModel.CatWorkModel = this.DataModel.CatWorkModelList.FirstOrDefault<ComboBoxInfoModel<WorkModeType>>((ComboBoxInfoModel<WorkModeType> p) => p.Key == catWorkModekey) ?? this.DataModel.CatWorkModelList[0];
        }

        /// <summary>
        /// NetStatus and GetNetStatus are separate selections over the same enum. Each keeps its
        /// own key across rebuilds, and both fall back to None.
        /// </summary>
        private void InitNetStatus()
        {
            NetStatusType netStatus = this.DataModel.NetStatus == null ? NetStatusType.None : this.DataModel.NetStatus.Key;
            this.DataModel.NetStatusList = base.GetEnumShowList<NetStatusType>();
            this.DataModel.NetStatus = this.DataModel.NetStatusList.FirstOrDefault<ComboBoxInfoModel<NetStatusType>>((ComboBoxInfoModel<NetStatusType> p) => p.Key == netStatus) ?? this.DataModel.NetStatusList[0];
        }

        private void InitGetNetStatus()
        {
            NetStatusType getNetStatus = this.DataModel.GetNetStatus == null ? NetStatusType.None : this.DataModel.GetNetStatus.Key;
            this.DataModel.GetNetStatusList = base.GetEnumShowList<NetStatusType>();
            this.DataModel.GetNetStatus = this.DataModel.GetNetStatusList.FirstOrDefault<ComboBoxInfoModel<NetStatusType>>((ComboBoxInfoModel<NetStatusType> p) => p.Key == getNetStatus) ?? this.DataModel.GetNetStatusList[0];
        }

        /// <summary>
        /// SetResult and SignalStrengthResult below each use ResultType with Fail as the default
        /// key.
        /// </summary>
        private void InitSetResults()
        {
            ResultType setResult = this.DataModel.SetResult == null ? ResultType.Fail : this.DataModel.SetResult.Key;
            this.DataModel.SetResultList = base.GetEnumShowList<ResultType>();
            this.DataModel.SetResult = this.DataModel.SetResultList.FirstOrDefault<ComboBoxInfoModel<ResultType>>((ComboBoxInfoModel<ResultType> p) => p.Key == setResult) ?? this.DataModel.SetResultList[0];
        }

        private void InitSigStrengthResult()
        {
            ResultType signalStrengthResult = this.DataModel.SignalStrengthResult == null ? ResultType.Fail : this.DataModel.SignalStrengthResult.Key;
            this.DataModel.SignalStrengthResultList = base.GetEnumShowList<ResultType>();
            this.DataModel.SignalStrengthResult = this.DataModel.SignalStrengthResultList.FirstOrDefault<ComboBoxInfoModel<ResultType>>((ComboBoxInfoModel<ResultType> p) => p.Key == signalStrengthResult) ?? this.DataModel.SignalStrengthResultList[0];
        }

        /// <summary>
        /// The phone selections mix enums. ExhaleResult uses ResultType with a default of Fail,
        /// PhoneAnswerRes and HangUpResult use NewResultType with a default of Success, and
        /// StateQueryResult uses PhoneStateQueryType with a default of Idle.
        /// </summary>
        private void InitPhoneFunction()
        {
            ResultType exhaleResultkey = this.DataModel.ExhaleResult == null ? ResultType.Fail : this.DataModel.ExhaleResult.Key;
            this.DataModel.ExhaleResultList = base.GetEnumShowList<ResultType>();
            this.DataModel.ExhaleResult = this.DataModel.ExhaleResultList.FirstOrDefault<ComboBoxInfoModel<ResultType>>((ComboBoxInfoModel<ResultType> p) => p.Key == exhaleResultkey) ?? this.DataModel.ExhaleResultList[0];

            NewResultType phoneAnswerResOut = this.DataModel.PhoneAnswerRes == null ? NewResultType.Success : this.DataModel.PhoneAnswerRes.Key;
            this.DataModel.PhoneAnswerResList = base.GetEnumShowList<NewResultType>();
            this.DataModel.PhoneAnswerRes = this.DataModel.PhoneAnswerResList.FirstOrDefault<ComboBoxInfoModel<NewResultType>>((ComboBoxInfoModel<NewResultType> p) => p.Key == phoneAnswerResOut) ?? this.DataModel.PhoneAnswerResList[0];

            NewResultType hangUpResultkey = this.DataModel.HangUpResult == null ? NewResultType.Success : this.DataModel.HangUpResult.Key;
            this.DataModel.HangUpResultList = base.GetEnumShowList<NewResultType>();
            this.DataModel.HangUpResult = this.DataModel.HangUpResultList.FirstOrDefault<ComboBoxInfoModel<NewResultType>>((ComboBoxInfoModel<NewResultType> p) => p.Key == hangUpResultkey) ?? this.DataModel.HangUpResultList[0];

            PhoneStateQueryType stateQueryResultkey = this.DataModel.StateQueryResult == null ? PhoneStateQueryType.Idle : this.DataModel.StateQueryResult.Key;
            this.DataModel.StateQueryResultList = base.GetEnumShowList<PhoneStateQueryType>();
            this.DataModel.StateQueryResult = this.DataModel.StateQueryResultList.FirstOrDefault<ComboBoxInfoModel<PhoneStateQueryType>>((ComboBoxInfoModel<PhoneStateQueryType> p) => p.Key == stateQueryResultkey) ?? this.DataModel.StateQueryResultList[0];
        }

        private void InitSMSFunction()
        {
            // Only one SMS selection is rebuilt, with Fail as its default key.
            ResultType sendSMSResultkey = this.DataModel.SendSMSResult == null ? ResultType.Fail : this.DataModel.SendSMSResult.Key;
            this.DataModel.SendSMSResultList = base.GetEnumShowList<ResultType>();
            this.DataModel.SendSMSResult = this.DataModel.SendSMSResultList.FirstOrDefault<ComboBoxInfoModel<ResultType>>((ComboBoxInfoModel<ResultType> p) => p.Key == sendSMSResultkey) ?? this.DataModel.SendSMSResultList[0];
        }

        private void InitChargeState()
        {
            // StartCharging is the key used when no charge status is selected yet.
            ChargeStatusType chargeStatuskey = this.DataModel.ChargeStatus == null ? ChargeStatusType.StartCharging : this.DataModel.ChargeStatus.Key;
            this.DataModel.ChargeStatusList = base.GetEnumShowList<ChargeStatusType>();
            this.DataModel.ChargeStatus = this.DataModel.ChargeStatusList.FirstOrDefault<ComboBoxInfoModel<ChargeStatusType>>((ComboBoxInfoModel<ChargeStatusType> p) => p.Key == chargeStatuskey) ?? this.DataModel.ChargeStatusList[0];
        }

        /// <summary>
        /// 初始化SDK语音上报相关状态
        /// </summary>
        private void InitSDKAudioPlay()
        {
            // Port defaults to LocalTrumpt and, below, ControlWord defaults to Play when nothing
            // is selected.
            SDKAudioPortType portKey = this.DataModel.Port == null ? SDKAudioPortType.LocalTrumpt : this.DataModel.Port.Key;
            this.DataModel.PortList = base.GetEnumShowList<SDKAudioPortType>();
            this.DataModel.Port = this.DataModel.PortList.FirstOrDefault<ComboBoxInfoModel<SDKAudioPortType>>((ComboBoxInfoModel<SDKAudioPortType> p) => p.Key == portKey) ?? this.DataModel.PortList[0];

            SDKAudioControlType controlWordKey = this.DataModel.ControlWord == null ? SDKAudioControlType.Play : this.DataModel.ControlWord.Key;
            this.DataModel.ControlWordList = base.GetEnumShowList<SDKAudioControlType>();
            this.DataModel.ControlWord = this.DataModel.ControlWordList.FirstOrDefault<ComboBoxInfoModel<SDKAudioControlType>>((ComboBoxInfoModel<SDKAudioControlType> p) => p.Key == controlWordKey) ?? this.DataModel.ControlWordList[0];

            // The file format list is built from the model's SDKAudioFileFormatType pairs rather
            // than from an enum. Each pair's key becomes the item key and its value the display
            // text, and a new collection replaces the old one on every call.
            this.DataModel.FileFormatList = new ObservableCollection<ComboBoxInfoModel<int>>();
            foreach (var item in this.DataModel.SDKAudioFileFormatType)
            {
                ComboBoxInfoModel<int> comboBoxInfoModel = new ComboBoxInfoModel<int>
                {
                    Key = item.Key,
                    DisplayName = item.Value,
                };
                this.DataModel.FileFormatList.Add(comboBoxInfoModel);
            }

            // The lambda reads FileFormat while FirstOrDefault runs, before the assignment, so it
            // sees the previous selection. With no previous selection it looks for key 1. If no
            // pair has that key, the first entry is used. For example, a previous selection keyed
            // 3 becomes the new list's key-3 item when that key is still present.
            this.DataModel.FileFormat = this.DataModel.FileFormatList.FirstOrDefault<ComboBoxInfoModel<int>>((ComboBoxInfoModel<int> p) => p.Key == (this.DataModel.FileFormat != null ? this.DataModel.FileFormat.Key : 1)) ?? this.DataModel.FileFormatList[0];

            // AudioStatus uses NewResultType with Success as its default key, matching the other
            // NewResultType selections.
            NewResultType sdkAudioStatus = this.DataModel.AudioStatus == null ? NewResultType.Success : this.DataModel.AudioStatus.Key;
            this.DataModel.AudioStatusList = base.GetEnumShowList<NewResultType>();
            this.DataModel.AudioStatus = this.DataModel.AudioStatusList.FirstOrDefault<ComboBoxInfoModel<NewResultType>>((ComboBoxInfoModel<NewResultType> p) => p.Key == sdkAudioStatus) ?? this.DataModel.AudioStatusList[0];
        }
    }
}
