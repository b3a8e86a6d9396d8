/*
 * Drives a Wi-Fi MCU debugging screen. It fills the shared WiFiMCUModel with combo-box choices and
 * exposes button commands, most of which forward straight to WiFiMCUBLL. It also turns DP lists
 * that arrive through the MVVM Light messenger into report calls on the BLL. The constructor hands
 * one model instance to the base class and to the BLL, so both read what the UI selects.
 * ChangeLanguage rebuilds most choice lists and keeps the selected keys. Register builds its topic
 * strings from the name fields at call time, so those names must be set before it runs.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Enum.WiFi;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.ViewModel;
using Calrebex.Debugging.WiFi.BLL;
using Calrebex.Debugging.WiFi.Model;

namespace Calrebex.Debugging.WiFi.ViewModel
{
    /// <summary>
    /// Members used here but declared nowhere in this class, such as baseModel, baseBLL,
    /// sendDataSetModel, isStopSend, isReporting, isOpening and GetEnumShowList, are inherited
    /// through AppBaseViewModel. This class supplies the Wi-Fi specific model, choice lists,
    /// commands and message handlers.
    /// </summary>
    public class WiFiMCUViewModel : AppBaseViewModel
    {
        /// <summary>
        /// One BLL instance lives as long as the view model. Every command getter binds to its
        /// methods, and the constructor points the BLL's DataModel at the same object this class
        /// exposes.
        /// </summary>
        private WiFiMCUBLL dataBLL = new WiFiMCUBLL();
        /// <summary>
        /// The model is created with the field so the constructor can fill it before any binding
        /// reads it. Replacing it later through DataModel does not update baseModel or
        /// dataBLL.DataModel, which keep the original instance.
        /// </summary>
        private WiFiMCUModel dataModel = new WiFiMCUModel();
        /// <summary>
        /// 数据模型
        /// </summary>
        public WiFiMCUModel DataModel { get => dataModel; set { dataModel = value; RaisePropertyChanged(() => DataModel); } }
        /// <summary>
        /// 属性挂载的DP点名称
        /// </summary>
        public string AttachDpPointName;
        /// <summary>
        /// Order matters here. The version strings and status are set first. The same model is then
        /// shared with the base class and the BLL before any list is built, so selections made by
        /// the Init calls that follow are visible to the BLL through that shared instance.
        /// </summary>
        public WiFiMCUViewModel()
        {
            // Fixed version strings shown in the UI. CurrentNetworkStatus starts at None, the same
            // value StartOrStopDebugging resets it to before each start.
            DataModel.ProVer = "1.0.0";
            DataModel.CurrentNetworkStatus = DevNetStatus.None;
            DataModel.ProUpgradedVer = "2.0.0";
            baseModel = DataModel;
            baseBLL = dataBLL;
            dataBLL.DataModel = DataModel;
            dataBLL.InitDir("Wi-Fi", "GeneralProtocol");
            // Wires StartOrStopDebugging to the start/stop delegate declared by the base class.
            // Once registered, the handler only decides whether to start or stop the BLL.
            StartOrStopDebuggingHandler = new StartOrStopDebuggingDelegate(StartOrStopDebugging);
            // InitProtocolVersion, InitFileDownloadPackSize, InitWeatherInfo, InitMcuOtaPackSize
            // and InitTransmissionProtocol run only from this constructor. ChangeLanguage never
            // rebuilds them, so their lists and selections persist across language switches.
            InitProtocolVersion();
            InitFileDownloadPackSize();
            InitWeatherInfo();
            InitMcuOtaPackSize();
            InitTransmissionProtocol();
            InitDataSet();
            // Runs last, with the configured language, so the remaining lists, the file table and
            // the map table are built after the model is shared. AddFileCmd and ReportCmd rely on
            // FileList and ReportType existing, and this call builds both.
            ChangeLanguage(GlobalParas.CurrentConf.Language);
        }
        /// <summary>
        /// 导入DP文件
        /// </summary>
        protected void ImportDPFile()
        {
            // Without a model there is nowhere to store the path and PID, so the import is
            // abandoned after logging and nothing is sent.
            if (baseModel == null)
            {
                GlobalParas.Log.Info($"点击导入DP文件时，对应模型未赋值");
                return;
            }
            // A null or empty path ends the import silently. No message is shown and the previous
            // DP file stays in effect.
            var filePath = FileHelp.BrowseRetFilePath();
            if (string.IsNullOrEmpty(filePath))
                return;
            DpModel dataPoint = null;
            // If parsing fails, DPFilePath is cleared and the failure message is shown. dataPoint
            // stays null, so the PID check below also shows its message and returns, which leaves
            // the old PID and the BLL's DpInfo unchanged.
            try
            {
                dataPoint = Function.JsonDiserialData<DpModel>(filePath);
            }
            catch (Exception ex)
            {
                baseModel.DPFilePath = null;
                GlobalParas.Log.Error($"解析导入的DP文件异常，原因：{ex}");
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_ImportDPFailed"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
            }
            // A file without Pro_Key is rejected before anything is published, so receivers never
            // get a DP model that has no PID.
            if (string.IsNullOrEmpty(dataPoint?.Pro_Key))
            {
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_NoPidInDpFile"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }
            // The path and PID are stored only after both the parse and the PID check pass.
            baseModel.DPFilePath = filePath;
            baseModel.PID = dataPoint.Pro_Key;
            // In sub-device mode the model is wrapped with SubId 0000 and sent to the point and
            // exception names suffixed with DpMsgDevEndPart. The cache-control name,
            // AttachDpPointName and SendDpInfoHandler are not notified on this path.
            if (isHaveSubId)
            {
                if (!string.IsNullOrEmpty(DataPointName))
                    Messenger.Default.Send<SubDevTempDpModel>(new SubDevTempDpModel() { SubId = "0000", DataPoint = dataPoint }, $"{DataPointName}{GlobalMessageCmd.DpMsgDevEndPart}");
                if (!string.IsNullOrEmpty(DPExceptionName))
                    Messenger.Default.Send<SubDevTempDpModel>(new SubDevTempDpModel() { SubId = "0000", DataPoint = dataPoint }, $"{DPExceptionName}{GlobalMessageCmd.DpMsgDevEndPart}");
            }
            else
            {
                // Each target name is skipped when empty, so only the configured receivers get the
                // raw DpModel. The same object instance goes to every receiver and to
                // SendDpInfoHandler, if that handler is set.
                if (!string.IsNullOrEmpty(DataPointName))
                    Messenger.Default.Send<DpModel>(dataPoint, DataPointName);
                if (!string.IsNullOrEmpty(DPExceptionName))
                    Messenger.Default.Send<DpModel>(dataPoint, DPExceptionName);
                if (!string.IsNullOrEmpty(baseModel.DpCacheControlName))
                    Messenger.Default.Send<DpModel>(dataPoint, baseModel.DpCacheControlName);
                if (!string.IsNullOrEmpty(AttachDpPointName))
                    Messenger.Default.Send<DpModel>(dataPoint, AttachDpPointName);
                SendDpInfoHandler?.Invoke(dataPoint);
            }
            // Both branches store the parsed model in the BLL's DpInfo whenever baseBLL is
            // present.
            if (baseBLL != null)
                baseBLL.DpInfo = dataPoint;
            // Start is enabled only if isOpening is true at the moment of import. Importing does
            // not change isOpening itself.
            baseModel.IsCanStart = isOpening;
        }
        /// <summary>
        /// 初始化协议类型
        /// </summary>
        private void InitProtocolVersion()
        {
            // Appends to the ProtocolVersionList the model already holds instead of replacing it.
            // It offers a single version with key 3 and selects it at once, and it runs only from
            // the constructor.
            var model = new ComboBoxInfoModel<int>() { Key = 3, DisplayName = "3" };
            DataModel.ProtocolVersionList.Add(model);
            DataModel.ProtocolVersion = DataModel.ProtocolVersionList[0];
        }

        /// <summary>
        /// 开启 or 结束监听
        /// </summary>
        /// <param name="isStart"></param>
        private void StartOrStopDebugging(bool isStart)
        {
            // Starting and stopping are delegated entirely to the BLL. The only thing the view
            // model touches is the status display, reset before Start so a status from an earlier
            // session is not left on screen.
            if (isStart)
            {
                //重置当前配网状态为等待登录
                DataModel.CurrentNetworkStatus = DevNetStatus.None;
                dataBLL.Start();
            }
            else
            {
                dataBLL.Stop();
            }
        }

        /// <summary>
        /// 初始化天气信息
        /// </summary>
        private void InitWeatherInfo()
        {
            // The weather file is read from Config under the application base directory. If it is
            // missing, WeatherList keeps whatever it held and only an info line is logged.
            var filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config\\Weather.json");
            if (!File.Exists(filePath))
            {
                GlobalParas.Log.Info($"文件路径[{filePath}]不存在");
                return;
            }
            try
            {
                var result = Function.JsonDiserialData<WeatherModel>(filePath);
                // The list is replaced only after a successful parse, so a parse exception keeps
                // the previous list. A null result or an empty Data list leaves an empty list, and
                // a null Data throws into the catch after the list has already been replaced.
                DataModel.WeatherList = new ObservableCollection<CommonCheckModel<string>>();
                if (result != null && result.Data.Count > 0)
                {
                    result.Data.ForEach(p =>
                    {
                        var comboxInfo = new CommonCheckModel<string>();
                        // Key packs three fields separated by semicolons, with an empty third
                        // field when ForecastDays is missing. For example, Key temp, Value v and a
                        // null ForecastDays give temp;v; while DisplayName shows only temp.
                        comboxInfo.Key = $"{p.Key};{p.Value};{(string.IsNullOrEmpty(p.ForecastDays) ? "" : p.ForecastDays)}";
                        comboxInfo.DisplayName = p.Key;
                        // Only the entries keyed temp and pm25 start checked. Every other weather
                        // item starts unchecked.
                        comboxInfo.IsChecked = p.Key == "temp" || p.Key == "pm25";
                        DataModel.WeatherList.Add(comboxInfo);
                    });
                }
            }
            catch (Exception ex)
            {
                GlobalParas.Log.Error($"从文件路径[{filePath}]获取天气数据失败：{ex}");
            }
        }

        /// <summary>
        /// 消息注册
        /// </summary>
        public void Register()
        {
            // Each topic string is composed when Register runs, so DataPointName,
            // AttachDpPointName, HexSendName and DPExceptionName must hold their final values
            // first. Changing them later does not move these subscriptions.
            Messenger.Default.Register<LanguageType>(this, GlobalMessageCmd.LanguageChangeCmd, msg => ChangeLanguage(msg));
            // DP lists for the main point name and for the attached point name arrive on separate
            // topics and go to ReportDpInfo and ReportAttachDpInfo respectively.
            Messenger.Default.Register<ObservableCollection<DPCmdInfo>>(this, $"{DataPointName}{GlobalMessageCmd.DpMsgEndPart}", msg => ReportDpInfo(msg));
            Messenger.Default.Register<ObservableCollection<DPCmdInfo>>(this, $"{AttachDpPointName}{GlobalMessageCmd.DpMsgEndPart}", msg => ReportAttachDpInfo(msg));
            Messenger.Default.Register<List<byte[]>>(this, HexSendName, msg => SendHexCmd(msg));
            // Exception data and its stop signal share DPExceptionName but use different suffixes,
            // so each one is routed to its own handler.
            Messenger.Default.Register<List<string>>(this, $"{DPExceptionName}{GlobalMessageCmd.SendDpExceptionEndPart}", msg => SendDpExceptionCmd(msg));
            Messenger.Default.Register<bool>(this, $"{DPExceptionName}{GlobalMessageCmd.StopDpExceptionEndPart}", msg => StopSendDpExceptionCmd(msg));
            // The OTA topic writes the received flag straight into the BLL's isMCUOTA field, with
            // no check on the current connection state.
            Messenger.Default.Register<bool>(this, "OTA", msg => dataBLL.isMCUOTA = msg);
        }
        #region 命令定义
        /// <summary>
        /// These are the backing fields for the bindable commands. None is assigned in this class,
        /// so each stays null unless something sets the matching property.
        /// </summary>
        private RelayCommand cnIotServiceCommand;
        private RelayCommand newFuncNotifyCommand;
        private RelayCommand excuteResFeedBackCommand;
        private RelayCommand fileInterUpdateCommand;
        private RelayCommand fileUploadCommand;
        private RelayCommand addFileCommand;
        private RelayCommand _attachDpServiceCommand;
        private RelayCommand dpFileCommand;
        private RelayCommand _openBleRemCtrlCommand;
        private RelayCommand _setModuleDataCommand;
        private RelayCommand _wakeModuleCommand;
        private RelayCommand _queryMemoryCommand;
        private RelayCommand _resetModelCommand;
        private RelayCommand _apModelCommand;
        private RelayCommand _ezModelCommand;
        private RelayCommand _rssiCommand;
        private RelayCommand _getSystemTimeCommand;
        private RelayCommand _functionTestCommand;
        private RelayCommand _getLocalTimeCommand;
        private RelayCommand _openWeatherFunCommand;
        private RelayCommand _flowStartCommand;
        private RelayCommand _flowStartTransCommand;
        private RelayCommand _flowTransCommand;
        private RelayCommand _flowEndCommand;
        private RelayCommand _browseFlowCommand;
        private RelayCommand _infraredTestCommand;
        private RelayCommand _stopHeartCommand;
        private RelayCommand _confNetCommand;
        private RelayCommand _moduleMacCommand;
        private RelayCommand _multiMapCommand = null;
        private RelayCommand _dpStatusCommand = null;
        private RelayCommand _netStatusCommand = null;
        private RelayCommand _multiMapEndCommand = null;
        private RelayCommand _serverTimeCommand = null;
        private RelayCommand _bleFuncTestCommand = null;
        private RelayCommand _RfStudyReportCommand = null;
        private RelayCommand _FanFuntionTestCommand = null;
        private RelayCommand _DutyCycleSetCommand = null;
        private RelayCommand _statusCodeCommand = null;
        private RelayCommand _micMuteSettingsCommand = null;
        private RelayCommand _speakerVolumeCommand = null;
        private RelayCommand _setSpeakerVolumeCommand = null;
        private RelayCommand _audioTestCommand = null;
        private RelayCommand _wakeUpCommand = null;
        private RelayCommand _mcuFuncCommand = null;
        private RelayCommand _statusReportCommand = null;
        private RelayCommand _activeGetWeatherCommand = null;
        private RelayCommand _openResetStatusNotificationCommand = null;
        private RelayCommand _getModuleDataCommand = null;
        private RelayCommand _debugLogCommand = null;
        private RelayCommand _getSessionIDCommand = null;
        /// <summary>
        /// 云服务命令
        /// </summary>
        public RelayCommand CnIotServiceCommand
        {
            // While the backing field is null, the getter builds a new RelayCommand bound to the
            // BLL method on every read and does not store it. A value assigned through the setter
            // is returned instead. Every command property below follows this pattern.
            get => cnIotServiceCommand ?? new RelayCommand(dataBLL.CnIotServiceCmd);
            set => cnIotServiceCommand = value;
        }
        /// <summary>
        /// 新功能通知
        /// </summary>
        public RelayCommand NewFuncNotifyCommand
        {
            get => newFuncNotifyCommand ?? new RelayCommand(dataBLL.NewFuncNotifyCmd);
            set => newFuncNotifyCommand = value;
        }
        /// <summary>
        /// 升级通知结果回调
        /// </summary>
        public RelayCommand ExcuteResFeedBackCommand
        {
            get => excuteResFeedBackCommand ?? new RelayCommand(dataBLL.ExcuteResFeedBackCmd);
            set => excuteResFeedBackCommand = value;
        }
        /// <summary>
        /// 文件中断后升级
        /// </summary>
        public RelayCommand FileInterUpdateCommand
        {
            get => fileInterUpdateCommand ?? new RelayCommand(dataBLL.FileInterUpdateCmd);
            set => fileInterUpdateCommand = value;
        }
        /// <summary>
        /// 文件主动上报
        /// </summary>
        public RelayCommand FileUploadCommand
        {
            get => fileUploadCommand ?? new RelayCommand(dataBLL.FileUploadCmd);
            set => fileUploadCommand = value;
        }
        public RelayCommand AddFileCommand
        {
            // Unlike most commands, this one runs AddFileCmd in this class, because it only edits
            // the file table and sends nothing.
            get => addFileCommand ?? new RelayCommand(AddFileCmd);
            set => addFileCommand = value;
        }

        public RelayCommand AttachDpServiceCommand
        {
            get => _attachDpServiceCommand ?? new RelayCommand(dataBLL.AttachDpServiceCmd);
            set => _attachDpServiceCommand = value;
        }

        public RelayCommand DPFileCommand
        {
            // Runs ImportDPFile in this class, which parses the file, publishes the DP model and
            // updates PID and start state.
            get => dpFileCommand ?? new RelayCommand(ImportDPFile);
            set => dpFileCommand = value;
        }

        public RelayCommand OpenBleRemCtrlCommand
        {
            get => _openBleRemCtrlCommand ?? new RelayCommand(dataBLL.OpenBleRemCtrlCmd);
            set => _openBleRemCtrlCommand = value;
        }

        public RelayCommand SetModuleDataCommand
        {
            get => _setModuleDataCommand ?? new RelayCommand(dataBLL.SetModuleData);
            set => _setModuleDataCommand = value;
        }
        public RelayCommand WakeModuleCommand
        {
            get => _wakeModuleCommand ?? new RelayCommand(dataBLL.WakeModule);
            set => _wakeModuleCommand = value;
        }
        public RelayCommand QueryMemoryCommand
        {
            get => _queryMemoryCommand ?? new RelayCommand(dataBLL.QueryMemory);
            set => _queryMemoryCommand = value;
        }
        public RelayCommand ResetModelCommand
        {
            get => _resetModelCommand ?? new RelayCommand(dataBLL.ResetModule);
            set => _resetModelCommand = value;
        }
        public RelayCommand ApModelCommand
        {
            get => _apModelCommand ?? new RelayCommand(dataBLL.SetAPModel);
            set => _apModelCommand = value;
        }
        public RelayCommand EzModelCommand
        {
            get => _ezModelCommand ?? new RelayCommand(dataBLL.SetEZModel);
            set => _ezModelCommand = value;
        }
        public RelayCommand RssiCommand
        {
            get => _rssiCommand ?? new RelayCommand(dataBLL.QueryRssi);
            set => _rssiCommand = value;
        }
        public RelayCommand GetSystemTimeCommand
        {
            get => _getSystemTimeCommand ?? new RelayCommand(dataBLL.GetSystemTime);
            set => _getSystemTimeCommand = value;
        }
        public RelayCommand FunctionTestCommand
        {
            get => _functionTestCommand ?? new RelayCommand(dataBLL.FuncTest);
            set => _functionTestCommand = value;
        }
        public RelayCommand GetLocalTimeCommand
        {
            get => _getLocalTimeCommand ?? new RelayCommand(dataBLL.GetLocalTime);
            set => _getLocalTimeCommand = value;
        }
        public RelayCommand OpenWeatherFunCommand
        {
            get => _openWeatherFunCommand ?? new RelayCommand(dataBLL.OpenWeatherFunc);
            set => _openWeatherFunCommand = value;
        }
        public RelayCommand FlowStartCommand
        {
            // The flow commands map to four separate BLL calls: start server, start transfer,
            // transfer and end. The file they use comes from FlowFilePath, which BrowseFlowCommand
            // sets.
            get => _flowStartCommand ?? new RelayCommand(dataBLL.StartFlowServer);
            set => _flowStartCommand = value;
        }
        public RelayCommand FlowStartTransCommand
        {
            get => _flowStartTransCommand ?? new RelayCommand(dataBLL.StartFlowTrans);
            set => _flowStartTransCommand = value;
        }
        public RelayCommand FlowTransCommand
        {
            get => _flowTransCommand ?? new RelayCommand(dataBLL.TransFlow);
            set => _flowTransCommand = value;
        }
        public RelayCommand FlowEndCommand
        {
            get => _flowEndCommand ?? new RelayCommand(dataBLL.EndFlow);
            set => _flowEndCommand = value;
        }
        public RelayCommand BrowseFlowCommand
        {
            // Browsing updates FlowFilePath only when a path comes back, so the previous path is
            // kept otherwise. Nothing is sent to the device.
            get => _browseFlowCommand ?? new RelayCommand(() =>
            {
                var filePath = FileHelp.BrowseFilePath();
                if (!string.IsNullOrEmpty(filePath))
                    DataModel.FlowFilePath = filePath;
            });
            set => _browseFlowCommand = value;
        }

        public RelayCommand InfraredTestCommand
        {
            get => _infraredTestCommand ?? new RelayCommand(dataBLL.InfraredTest);
            set => _infraredTestCommand = value;
        }

        public RelayCommand StopHeartCommand
        {
            get => _stopHeartCommand ?? new RelayCommand(dataBLL.StopHeart);
            set => _stopHeartCommand = value;
        }

        public RelayCommand ConfNetCommand
        {
            get => _confNetCommand ?? new RelayCommand(dataBLL.ConfNet);
            set => _confNetCommand = value;
        }

        public RelayCommand ModuleMacCommand
        {
            get => _moduleMacCommand ?? new RelayCommand(dataBLL.GetModuleMac);
            set => _moduleMacCommand = value;
        }

        public RelayCommand MultiMapCommand
        {
            // Map information is sent and ended by two separate BLL calls, MultiMapCommand and
            // MultiMapEndCommand. The rows they use are built by InitMultipleMaps.
            get => _multiMapCommand ?? new RelayCommand(dataBLL.TransMultiMapInfo);
            set => _multiMapCommand = value;
        }

        public RelayCommand DpStatusCommand
        {
            get => _dpStatusCommand ?? new RelayCommand(dataBLL.ReportDpStatus);
            set => _dpStatusCommand = value;
        }

        public RelayCommand NetStatusCommand
        {
            get => _netStatusCommand ?? new RelayCommand(dataBLL.GetNetStatus);
            set => _netStatusCommand = value;
        }

        public RelayCommand MultiMapEndCommand
        {
            get => _multiMapEndCommand ?? new RelayCommand(dataBLL.EndTransMultiMapInfo);
            set => _multiMapEndCommand = value;
        }

        public RelayCommand ServerTimeCommand
        {
            get => _serverTimeCommand ?? new RelayCommand(dataBLL.OpenTimeServer);
            set => _serverTimeCommand = value;
        }

        public RelayCommand BleFuncTestCommand
        {
            get => _bleFuncTestCommand ?? new RelayCommand(dataBLL.BleFuncTest);
            set => _bleFuncTestCommand = value;
        }

        public RelayCommand RfStudyReportCommand
        {
            get => _RfStudyReportCommand ?? new RelayCommand(dataBLL.RfStudyRepot);
            set => _RfStudyReportCommand = value;
        }

        public RelayCommand FanFuntionTestCommand
        {
            get => _FanFuntionTestCommand ?? new RelayCommand(dataBLL.FanFunction);
            set => _FanFuntionTestCommand = value;
        }

        public RelayCommand DutyCycleSetCommand
        {
            get => _DutyCycleSetCommand ?? new RelayCommand(dataBLL.FanDutyCycleSet);
            set => _DutyCycleSetCommand = value;
        }
        public RelayCommand StatusCodeCommand
        {
            get => _statusCodeCommand ?? new RelayCommand(dataBLL.GetStatusCode);
            set => _statusCodeCommand = value;
        }
        public RelayCommand MicMuteSettingsCommand
        {
            get => _micMuteSettingsCommand ?? new RelayCommand(dataBLL.MuteMic);
            set => _micMuteSettingsCommand = value;
        }
        public RelayCommand SpeakerVolumeCommand
        {
            get => _speakerVolumeCommand ?? new RelayCommand(dataBLL.QuerySpeakerVolume);
            set => _speakerVolumeCommand = value;
        }
        public RelayCommand SetSpeakerVolumeCommand
        {
            get => _setSpeakerVolumeCommand ?? new RelayCommand(dataBLL.SetSpeakerVolume);
            set => _setSpeakerVolumeCommand = value;
        }
        public RelayCommand AudioTestCommand
        {
            get => _audioTestCommand ?? new RelayCommand(dataBLL.AudioTest);
            set => _audioTestCommand = value;
        }
        public RelayCommand WakeUpCommand
        {
            get => _wakeUpCommand ?? new RelayCommand(dataBLL.WakeUpTest);
            set => _wakeUpCommand = value;
        }
        public RelayCommand McuFuncCommand
        {
            get => _mcuFuncCommand ?? new RelayCommand(dataBLL.SetMcuFunc);
            set => _mcuFuncCommand = value;
        }
        public RelayCommand StatusReportCommand
        {
            get => _statusReportCommand ?? new RelayCommand(dataBLL.StatusReport);
            set => _statusReportCommand = value;
        }
        public RelayCommand ActiveGetWeatherCommand
        {
            get => _activeGetWeatherCommand ?? new RelayCommand(dataBLL.ActiveGetWeather);
            set => _activeGetWeatherCommand = value;
        }
        public RelayCommand OpenResetStatusNotificationCommand
        {
            get => _openResetStatusNotificationCommand ?? new RelayCommand(dataBLL.OpenResetStatusNotification);
            set => _openResetStatusNotificationCommand = value;
        }
        public RelayCommand GetModuleDataCommand
        {
            get => _getModuleDataCommand ?? new RelayCommand(dataBLL.GetModuleData);
            set => _getModuleDataCommand = value;
        }

        public RelayCommand DebugLogCommand
        {
            get => _debugLogCommand ?? new RelayCommand(dataBLL.AdjustLog);
            set => _debugLogCommand = value;
        }

        public RelayCommand GetSessionIDCommand
        {
            get => _getSessionIDCommand ?? new RelayCommand(dataBLL.GetMapSessionID);
            set => _getSessionIDCommand = value;
        }
        #endregion
        #region 界面交互方法定义
        /// <summary>
        /// 初始化文件传输数据模型
        /// </summary>
        private void InitNewFileTranserData()
        {
            //下载开始类型
            var startNotifyType = DataModel.DownloadStartType?.Key ?? FileDownloadType.Agree;
            // Each block follows the same rule. It takes the key of the current selection, or the
            // stated default on the first run, rebuilds the list from the enum, and reselects the
            // item with that key, falling back to the first item. ChangeLanguage calls this on
            // every switch, so the user's choices survive the rebuild.
            DataModel.DownloadStartTypeList = GetEnumShowList<FileDownloadType>();
            DataModel.DownloadStartType = DataModel.DownloadStartTypeList.FirstOrDefault(p => p.Key == startNotifyType) ?? DataModel.DownloadStartTypeList[0];
            //下载传输单包大小
            var downloadPackSizeType = DataModel.DownloadPackSize?.Key ?? FileTransferSize.Size0;
            // Download and upload pack sizes use FileTransferSize with Size0 as the default. They
            // are separate from the 256/512/1024 list that InitFileDownloadPackSize builds.
            DataModel.DownloadPackSizeList = GetEnumShowList<FileTransferSize>();
            DataModel.DownloadPackSize = DataModel.DownloadPackSizeList.FirstOrDefault(p => p.Key == downloadPackSizeType) ?? DataModel.DownloadPackSizeList[0];
            //下载失败原因
            var downloadFailReasonType = DataModel.DownloadFailReason?.Key ?? RefuseDownloadReason.DeviceShutdown;
            // RefuseDownloadReason backs four separate lists, each with its own selection, so
            // choosing a reason in one section leaves the others unchanged.
            DataModel.DownloadFailReasonList = GetEnumShowList<RefuseDownloadReason>();
            DataModel.DownloadFailReason = DataModel.DownloadFailReasonList.FirstOrDefault(p => p.Key == downloadFailReasonType) ?? DataModel.DownloadFailReasonList[0];
            //下载结果（升级通知回复）
            var downloadSynResultType = DataModel.DownloadSynResult?.Key ?? FileResultType.Success;
            // The upgrade-notification reply and the transfer reply use two separate
            // FileResultType lists, so each result can be set independently.
            DataModel.DownloadSynResultList = GetEnumShowList<FileResultType>();
            DataModel.DownloadSynResult = DataModel.DownloadSynResultList.FirstOrDefault(p => p.Key == downloadSynResultType) ?? DataModel.DownloadSynResultList[0];
            //下载结果（文件传输回复）
            var downloadTranResultType = DataModel.DownloadTranResult?.Key ?? FileResultType.Success;
            DataModel.DownloadTranResultList = GetEnumShowList<FileResultType>();
            DataModel.DownloadTranResult = DataModel.DownloadTranResultList.FirstOrDefault(p => p.Key == downloadTranResultType) ?? DataModel.DownloadTranResultList[0];
            //文件传输中断后升级-应答选项
            var tranUpdateType = DataModel.TranUpdateType?.Key ?? FileInterruptUpdateType.GetCurrentStatus;
            DataModel.TranUpdateTypeList = GetEnumShowList<FileInterruptUpdateType>();
            DataModel.TranUpdateType = DataModel.TranUpdateTypeList.FirstOrDefault(p => p.Key == tranUpdateType) ?? DataModel.TranUpdateTypeList[0];
            //文件传输中断后升级-原因
            var tranUpdateReasonType = DataModel.TranUpdateReason?.Key ?? RefuseDownloadReason.DeviceShutdown;
            DataModel.TranUpdateReasonList = GetEnumShowList<RefuseDownloadReason>();
            DataModel.TranUpdateReason = DataModel.TranUpdateReasonList.FirstOrDefault(p => p.Key == tranUpdateReasonType) ?? DataModel.TranUpdateReasonList[0];
            //文件主动上报-通知选项
            var uploadNotifyTypeType = DataModel.UploadNotifyType?.Key ?? FileUploadNotifyType.Interrupt;
            DataModel.UploadNotifyTypeList = GetEnumShowList<FileUploadNotifyType>();
            DataModel.UploadNotifyType = DataModel.UploadNotifyTypeList.FirstOrDefault(p => p.Key == uploadNotifyTypeType) ?? DataModel.UploadNotifyTypeList[0];
            //文件主动上报-中断原因
            var uploadInterReasonType = DataModel.UploadInterReason?.Key ?? RefuseDownloadReason.DeviceShutdown;
            DataModel.UploadInterReasonList = GetEnumShowList<RefuseDownloadReason>();
            DataModel.UploadInterReason = DataModel.UploadInterReasonList.FirstOrDefault(p => p.Key == uploadInterReasonType) ?? DataModel.UploadInterReasonList[0];
            //文件主动上报-状态信息
            var uploadInterInfo = DataModel.UploadTranStatus?.Key ?? TransferStatusType.StartUpFile;
            // StartUpFile is the default transfer status for active upload. Like the others, it
            // applies only when nothing has been selected yet.
            DataModel.UploadTranStatusList = GetEnumShowList<TransferStatusType>();
            DataModel.UploadTranStatus = DataModel.UploadTranStatusList.FirstOrDefault(p => p.Key == uploadInterInfo) ?? DataModel.UploadTranStatusList[0];
            //文件主动上报-执行结果
            var excuteResultType = DataModel.ExcuteResultType?.Key ?? FileExcuteType.ExcuteFinish;
            DataModel.ExcuteResultTypeList = GetEnumShowList<FileExcuteType>();
            DataModel.ExcuteResultType = DataModel.ExcuteResultTypeList.FirstOrDefault(p => p.Key == excuteResultType) ?? DataModel.ExcuteResultTypeList[0];
            //文件主动上报-失败原因
            var excuteResFailReasonType = DataModel.ExcuteResFailReason?.Key ?? RefuseDownloadReason.DeviceShutdown;
            DataModel.ExcuteResFailReasonList = GetEnumShowList<RefuseDownloadReason>();
            DataModel.ExcuteResFailReason = DataModel.ExcuteResFailReasonList.FirstOrDefault(p => p.Key == excuteResFailReasonType) ?? DataModel.ExcuteResFailReasonList[0];
            //文件主动上报-上报传输单包大小
            var uploadPacketType = DataModel.UploadPackSize?.Key ?? FileTransferSize.Size0;
            DataModel.UploadPackSizeList = GetEnumShowList<FileTransferSize>();
            DataModel.UploadPackSize = DataModel.UploadPackSizeList.FirstOrDefault(p => p.Key == uploadPacketType) ?? DataModel.UploadPackSizeList[0];
        }

        /// <summary>
        /// 初始化文件信息
        /// </summary>
        private void InitFileInfo()
        {
            // The file table is built only once. Later language changes return here, so edits and
            // added rows are kept, but the FileTypeList entries are not regenerated.
            if (DataModel.FileList != null)
                return;
            DataModel.FileList = new System.Collections.ObjectModel.ObservableCollection<WiFiFileTransferModel>();
            // Creates ten rows numbered 1 to 10. Each row gets its own FileTypeList with the first
            // entry selected.
            for (int i = 0; i < 10; i++)
            {
                var model = new WiFiFileTransferModel() { Index = i + 1, FileTypeList = GetEnumShowList<FileTypes>() };
                model.FileType = model.FileTypeList[0];
                DataModel.FileList.Add(model);
            }
        }
        /// <summary>
        /// 初始化国家码
        /// </summary>
        public void InitSetCountryCode()
        {
            // Public, unlike most Init methods, and also called from ChangeLanguage. CN applies
            // only when no code is selected yet; otherwise the current code is kept.
            var setCountryCodeType = DataModel.SetCountryCode?.Key ?? WiFiCountryCodeType.CN;
            DataModel.SetCountryCodeList = GetEnumShowList<WiFiCountryCodeType>();
            DataModel.SetCountryCode = DataModel.SetCountryCodeList.FirstOrDefault(p => p.Key == setCountryCodeType) ?? DataModel.SetCountryCodeList[0];
        }
        /// <summary>
        /// 初始化播放控制
        /// </summary>
        public void InitPlayControl()
        {
            // Public like InitSetCountryCode. Next is the default play control when nothing is
            // selected yet.
            var playControlType = DataModel.PlayControl?.Key ?? WiFiPlayControlType.Next;
            DataModel.PlayControlList = GetEnumShowList<WiFiPlayControlType>();
            DataModel.PlayControl = DataModel.PlayControlList.FirstOrDefault(p => p.Key == playControlType) ?? DataModel.PlayControlList[0];
        }
        /// <summary>
        /// 初始化网络配网方式
        /// </summary>
        private void InitNetConnectType()
        {
            // NetConnectType.Default is used only on the first build. After that the user's choice
            // is reselected by key.
            var netConfigType = DataModel.NetConnectType?.Key ?? NetConnectType.Default;
            DataModel.NetConnectTypeList = GetEnumShowList<NetConnectType>();
            DataModel.NetConnectType = DataModel.NetConnectTypeList.FirstOrDefault(p => p.Key == netConfigType) ?? DataModel.NetConnectTypeList[0];
        }
        /// <summary>
        /// 初始化上报模式
        /// </summary>
        private void InitReportType()
        {
            // ReportType chosen here drives ReportCmd, which picks its command code from it.
            // SyncModel is the default.
            var reportType = DataModel.ReportType?.Key ?? ReportModel.SyncModel;
            DataModel.ReportTypeList = GetEnumShowList<ReportModel>();
            DataModel.ReportType = DataModel.ReportTypeList.FirstOrDefault(p => p.Key == reportType) ?? DataModel.ReportTypeList[0];
        }
        /// <summary>
        /// 初始化切换时间是否存在
        /// </summary>
        private void InitSwitchingTimeExist()
        {
            var switchTimeType = DataModel.SwitchingTimeExist?.Key ?? ExistType.Customize;
            DataModel.SwitchingTimeExistList = GetEnumShowList<ExistType>();
            DataModel.SwitchingTimeExist = DataModel.SwitchingTimeExistList.FirstOrDefault(p => p.Key == switchTimeType) ?? DataModel.SwitchingTimeExistList[0];
        }
        /// <summary>
        /// 初始化配网方式
        /// </summary>
        private void InitDistributionNetworkMode()
        {
            // SmartconfigAndAP is the default network mode when nothing is selected yet.
            var netConfigType = DataModel.DistributionNetworkMode?.Key ?? DistributionNetworkMode.SmartconfigAndAP;
            DataModel.DistributionNetworkModeList = GetEnumShowList<DistributionNetworkMode>();
            DataModel.DistributionNetworkMode = DataModel.DistributionNetworkModeList.FirstOrDefault(p => p.Key == netConfigType) ?? DataModel.DistributionNetworkModeList[0];
        }
        /// <summary>
        /// 初始化低功耗开启类型
        /// </summary>
        private void InitLowPowerEnableType()
        {
            // LowPowerEnableType.Null is a member of that enum used as the default. It does not
            // mean the selection is missing.
            var enableType = DataModel.LowPowerType?.Key ?? LowPowerEnableType.Null;
            DataModel.LowPowerTypeList = GetEnumShowList<LowPowerEnableType>();
            DataModel.LowPowerType = DataModel.LowPowerTypeList.FirstOrDefault(p => p.Key == enableType) ?? DataModel.LowPowerTypeList[0];
        }
        /// <summary>
        /// 初始化MCU固件类型
        /// </summary>
        private void InitMcuFirmwareType()
        {
            // The firmware list is rebuilt on every language change, and unlike the key-preserving
            // lists its selection is always reset to the first entry. It holds 11 entries: key 0
            // with its fixed label, then keys 10 through 19 shown as their numbers.
            DataModel.McuFirmwareTypeList = new ObservableCollection<ComboBoxInfoModel<int>>()
            {new ComboBoxInfoModel<int>{ Key=0, DisplayName="空"}};
            for (var i = 10; i <= 19; i++)
            {
                var item = new ComboBoxInfoModel<int> { Key = i, DisplayName = i.ToString() };
                DataModel.McuFirmwareTypeList.Add(item);
            }
            DataModel.McuFirmwareType = DataModel.McuFirmwareTypeList[0];
        }
        /// <summary>
        /// 初始化工作模式
        /// </summary>
        private void InitWorkMode()
        {
            var modWorkModel = DataModel.ModWorkModel?.Key ?? ModuleWorkModel.MCUandModule;
            DataModel.ModWorkModelList = GetEnumShowList<ModuleWorkModel>();
            DataModel.ModWorkModel = DataModel.ModWorkModelList.FirstOrDefault(p => p.Key == modWorkModel) ?? DataModel.ModWorkModelList[0];
        }

        /// <summary>
        /// 初始化功能测试类型数据
        /// </summary>
        private void InitFuncTestType()
        {
            // ScanSpecifiedRoutes is the default test type. An existing selection is kept across
            // rebuilds.
            var funcTestType = DataModel.FuncTestType?.Key ?? FuncTestType.ScanSpecifiedRoutes;
            DataModel.FuncTestTypeList = GetEnumShowList<FuncTestType>();
            DataModel.FuncTestType = DataModel.FuncTestTypeList.FirstOrDefault(p => p.Key == funcTestType) ?? DataModel.FuncTestTypeList[0];
        }
        /// <summary>
        /// 初始化射频学习、测试
        /// </summary>
        private void InitRf()
        {
            // Three RF lists are built here, each keeping its own selection. The defaults are
            // StudySucess, Success and Into.
            var rfStudyStatesType = DataModel.RfStudyStatesType?.Key ?? RfStudyStatesType.StudySucess;
            DataModel.RfStudyStatesTypeList = GetEnumShowList<RfStudyStatesType>();
            DataModel.RfStudyStatesType = DataModel.RfStudyStatesTypeList.FirstOrDefault(p => p.Key == rfStudyStatesType) ?? DataModel.RfStudyStatesTypeList[0];

            var rfAckType = DataModel.RfAckStates?.Key ?? RfAckStates.Success;
            DataModel.RfAckStatesList = GetEnumShowList<RfAckStates>();
            DataModel.RfAckStates = DataModel.RfAckStatesList.FirstOrDefault(p => p.Key == rfAckType) ?? DataModel.RfAckStatesList[0];

            var rfControlType = DataModel.RfControllStates?.Key ?? RfControllStates.Into;
            DataModel.RfControllStatesList = GetEnumShowList<RfControllStates>();
            DataModel.RfControllStates = DataModel.RfControllStatesList.FirstOrDefault(p => p.Key == rfControlType) ?? DataModel.RfControllStatesList[0];
        }

        /// <summary>
        /// 初始化文件传输包大小
        /// </summary>
        private void InitFileDownloadPackSize()
        {
            // Keys here are the indexes 0, 1 and 2 while the display names are the sizes, so
            // FileDownloadPackSize.Key is 0 when 256 is shown. InitMcuOtaPackSize, by contrast,
            // keys its items by the sizes themselves.
            var size256 = new ComboBoxInfoModel<int> { Key = 0, DisplayName = "256" };
            var size512 = new ComboBoxInfoModel<int> { Key = 1, DisplayName = "512" };
            var size1024 = new ComboBoxInfoModel<int> { Key = 2, DisplayName = "1024" };
            DataModel.FileDownloadPackSizeList = new ObservableCollection<ComboBoxInfoModel<int>>();
            DataModel.FileDownloadPackSizeList.Add(size256);
            DataModel.FileDownloadPackSizeList.Add(size512);
            DataModel.FileDownloadPackSizeList.Add(size1024);
            DataModel.FileDownloadPackSize = DataModel.FileDownloadPackSizeList[0];
        }
        /// <summary>
        /// 初始化Mcu Ota包大小
        /// </summary>
        private void InitMcuOtaPackSize()
        {
            // Keys equal the displayed sizes, so McuOtaPackSize.Key can be used directly as the
            // number: choosing 512 yields Key 512. The first entry, 256, is selected.
            var size256 = new ComboBoxInfoModel<int> { Key = 256, DisplayName = "256" };
            var size512 = new ComboBoxInfoModel<int> { Key = 512, DisplayName = "512" };
            var size1024 = new ComboBoxInfoModel<int> { Key = 1024, DisplayName = "1024" };
            DataModel.McuOtaPackSizeList = new ObservableCollection<ComboBoxInfoModel<int>>();
            DataModel.McuOtaPackSizeList.Add(size256);
            DataModel.McuOtaPackSizeList.Add(size512);
            DataModel.McuOtaPackSizeList.Add(size1024);
            DataModel.McuOtaPackSize = DataModel.McuOtaPackSizeList[0];
        }

        private void InitTransmissionProtocol()
        {
            // Two choices keyed by ProtocolVersionType and shown as their hex numbers, with
            // ProtocolVer3 selected first. Built only in the constructor, so a language change
            // keeps both the list and the selection.
            var protocol1 = new ComboBoxInfoModel<ProtocolVersionType> { Key = ProtocolVersionType.ProtocolVer3, DisplayName = "0x03" };
            var protocol2 = new ComboBoxInfoModel<ProtocolVersionType> { Key = ProtocolVersionType.ProtocolVer4, DisplayName = "0x04" };
            DataModel.TransmissionProtocolList = new ObservableCollection<ComboBoxInfoModel<ProtocolVersionType>>();
            DataModel.TransmissionProtocolList.Add(protocol1);
            DataModel.TransmissionProtocolList.Add(protocol2);
            DataModel.TransmissionProtocol = DataModel.TransmissionProtocolList[0];
        }

        /// <summary>
        /// 初始化传输结果
        /// </summary>
        private void InitTransmissionResult()
        {
            // ResultType backs both TransmissionResult and ControlResult. Each keeps its own
            // selection and defaults to Success.
            var reportType = DataModel.TransmissionResult?.Key ?? ResultType.Success;
            DataModel.TransmissionResultList = GetEnumShowList<ResultType>();
            DataModel.TransmissionResult = DataModel.TransmissionResultList.FirstOrDefault(p => p.Key == reportType) ?? DataModel.TransmissionResultList[0];
        }
        /// <summary>
        /// 初始化多地图信息传输下发
        /// </summary>
        private void InitMultipleMaps()
        {
            // The map table is created once: ten rows with Index and MapId both set from 1 to 10,
            // each with the first processing mode selected. The early return skips the per-row
            // rebuild on this first call.
            if (DataModel.MultiMapList == null)
            {
                DataModel.MultiMapList = new ObservableCollection<MultiMapModel>();
                for (var i = 0; i < 10; i++)
                {
                    var model = new MultiMapModel { ProcessingModeList = GetEnumShowList<ProcessingMode>() };
                    model.ProcessingMode = model.ProcessingModeList[0];
                    model.Index = i + 1;
                    model.MapId = model.Index;
                    DataModel.MultiMapList.Add(model);
                }
                return;
            }
            // On later calls each existing row's ProcessingModeList is rebuilt and its previous
            // mode reselected by key. Accumulation is the default when a row has no mode, and the
            // first item is used when the key is missing. ToList iterates a copy of the rows.
            DataModel.MultiMapList.ToList().ForEach(p =>
            {
                var reportType = p.ProcessingMode?.Key ?? ProcessingMode.Accumulation;
                p.ProcessingModeList = GetEnumShowList<ProcessingMode>();
                p.ProcessingMode = p.ProcessingModeList.FirstOrDefault(t => t.Key == reportType) ?? p.ProcessingModeList[0];
            });
        }
        /// <summary>
        /// 初始化服务器时间
        /// </summary>
        private void InitServerTime()
        {
            var serverTimeType = DataModel.ServerTime?.Key ?? WiFiDoorLockDpTimeType.LocalTime;
            // Only the GreenTime and LocalTime names are passed to GetEnumShowList, with LocalTime
            // as the default key.
            DataModel.ServerTimeList = GetEnumShowList<WiFiDoorLockDpTimeType>(new string[]{ WiFiDoorLockDpTimeType.GreenTime.ToString(),
                WiFiDoorLockDpTimeType.LocalTime.ToString()});
            DataModel.ServerTime = DataModel.ServerTimeList.FirstOrDefault(t => t.Key == serverTimeType) ?? DataModel.ServerTimeList[0];
        }
        /// <summary>
        /// 初始化执行结果
        /// </summary>
        private void InitControlResult()
        {
            // Same key-preserving rebuild as TransmissionResult, but with its own list and
            // selection.
            var resultType = DataModel.ControlResult?.Key ?? ResultType.Success;
            DataModel.ControlResultList = GetEnumShowList<ResultType>();
            DataModel.ControlResult = DataModel.ControlResultList.FirstOrDefault(t => t.Key == resultType) ?? DataModel.ControlResultList[0];
        }
        /// <summary>
        /// 初始话mic静音设置
        /// </summary>
        private void InitMicMuteSettings()
        {
            var type = DataModel.MicMuteSettings?.Key ?? MicMuteSettingsType.MICMute;
            DataModel.MicMuteSettingsList = GetEnumShowList<MicMuteSettingsType>();
            DataModel.MicMuteSettings = DataModel.MicMuteSettingsList.FirstOrDefault(t => t.Key == type) ?? DataModel.MicMuteSettingsList[0];
        }
        /// <summary>
        /// 音频测试
        /// </summary>
        private void InitAudioTest()
        {
            var type = DataModel.AudioTest?.Key ?? AudioTestType.CloseAudioTest;
            DataModel.AudioTestList = GetEnumShowList<AudioTestType>();
            DataModel.AudioTest = DataModel.AudioTestList.FirstOrDefault(t => t.Key == type) ?? DataModel.AudioTestList[0];
        }
        /// <summary>
        /// 本地播放状态
        /// </summary>
        private void InitPlayStatus()
        {
            var status = DataModel.PlayStatus?.Key ?? PlayStatus.Pause;
            DataModel.PlayStatusList = GetEnumShowList<PlayStatus>();
            DataModel.PlayStatus = DataModel.PlayStatusList.FirstOrDefault(t => t.Key == status) ?? DataModel.PlayStatusList[0];
        }
        /// <summary>
        /// 蓝牙功能状态
        /// </summary>
        private void InitBleFuncStatus()
        {
            // Built from two resource strings instead of an enum. Key true is the opened entry and
            // is chosen when nothing is selected yet, and after a rebuild the previous boolean is
            // reselected.
            var funcStatus = DataModel.BleFuncStatus?.Key ?? true;
            DataModel.BleFuncStatusList = new ObservableCollection<ComboBoxInfoModel<bool>>();
            var opened = new ComboBoxInfoModel<bool> { Key = true, DisplayName = SingletonInfo.GetInstance().globalresdic["Dict_Opened"].ToString() };
            var closed = new ComboBoxInfoModel<bool> { Key = false, DisplayName = SingletonInfo.GetInstance().globalresdic["Dict_Closed"].ToString() };
            DataModel.BleFuncStatusList.Add(opened);
            DataModel.BleFuncStatusList.Add(closed);
            DataModel.BleFuncStatus = DataModel.BleFuncStatusList.FirstOrDefault(t => t.Key == funcStatus) ?? DataModel.BleFuncStatusList[0];
        }
        /// <summary>
        /// 初始化获取模组信息列表
        /// </summary>
        private void InitGetModuleInfo()
        {
            // Replaced outright on each language change, so the check states come from
            // GetCheckedEnumShowList every time. Earlier ticks are not carried over.
            DataModel.ModuleFuncList = GetCheckedEnumShowList<WiFiModuleFunctionsEnum>();
        }
        /// <summary>
        /// 初始化挂载DP点服务命令显示
        /// </summary>
        private void InitAttachDpCmd()
        {
            // Sets the attach-DP button caption to the Button_Open resource on every language
            // change, whatever it showed before.
            DataModel.BtnAttachDpServiceName = SingletonInfo.GetInstance().globalresdic["Button_Open"].ToString();
        }
        /// <summary>
        /// 初始化新功能设置类型和Ota更新方式
        /// </summary>
        private void InitNewFuncSetData()
        {
            // Two independent lists are rebuilt here, each keeping its own key. McuOTAMethod
            // defaults to HaveStorageCache and NewFuncSet to BleStatusClose.
            var mcuOtaMethod = DataModel.McuOTAMethod?.Key ?? WiFiNewFuncSeType.HaveStorageCache;
            DataModel.McuOTAMethodList = GetEnumShowList<WiFiNewFuncSeType>();
            DataModel.McuOTAMethod = DataModel.McuOTAMethodList.FirstOrDefault(t => t.Key == mcuOtaMethod) ?? DataModel.McuOTAMethodList[0];

            var setType = DataModel.NewFuncSet?.Key ?? FuncSetType.BleStatusClose;
            DataModel.NewFuncSetList = GetEnumShowList<FuncSetType>();
            DataModel.NewFuncSet = DataModel.NewFuncSetList.FirstOrDefault(t => t.Key == setType) ?? DataModel.NewFuncSetList[0];
        }
        /// <summary>
        /// 切换语言
        /// </summary>
        /// <param name="type"></param>
        private void ChangeLanguage(LanguageType type)
        {
            // English uses an IntervalWidth of 20; every other language uses 100.
            if (type == LanguageType.English)
                DataModel.IntervalWidth = 20;
            else
                DataModel.IntervalWidth = 100;
            // Assigns the current value back to itself so the property's setter runs again after
            // the switch.
            DataModel.CurrentNetworkStatus = DataModel.CurrentNetworkStatus;
            // Most of these calls reselect the previous key. InitFanFuntionTestType and
            // InitMcuFirmwareType reset to their first entries, and InitGetModuleInfo and
            // InitAttachDpCmd replace their values. InitFileInfo builds its table only on the
            // first call, while InitMultipleMaps creates its table on the first call and refreshes
            // each row's mode list afterwards.
            InitNetConnectType();
            InitReportType();
            InitSwitchingTimeExist();
            InitDistributionNetworkMode();
            InitLowPowerEnableType();
            InitWorkMode();
            InitRfcontrol();
            InitFuncTestType();
            InitFanFuntionTestType();
            InitRf();
            InitTransmissionResult();
            InitMultipleMaps();
            InitServerTime();
            InitControlResult();
            InitMicMuteSettings();
            InitAudioTest();
            InitPlayStatus();
            InitBleFuncStatus();
            InitGetModuleInfo();
            InitPlayControl();
            InitSetCountryCode();
            InitAttachDpCmd();
            InitFileInfo();
            InitNewFileTranserData();
            InitNewFuncSetData();
            InitMcuFirmwareType();
        }
        /// <summary>
        /// 初始化射频控制方式
        /// </summary>
        private void InitRfcontrol() {
            // RfControl and BleRemoteCtrl both use McuRfControl values but keep separate lists and
            // selections. Each defaults to ControlClose.
            var modWorkModel = DataModel.RfControl?.Key ?? McuRfControl.ControlClose;
            DataModel.RfControlList = GetEnumShowList<McuRfControl>();
            DataModel.RfControl = DataModel.RfControlList.FirstOrDefault(p => p.Key == modWorkModel) ?? DataModel.RfControlList[0];

            var bleRemoteCtrl = DataModel.BleRemoteCtrl?.Key ?? McuRfControl.ControlClose;
            DataModel.BleRemoteCtrlList = GetEnumShowList<McuRfControl>();
            DataModel.BleRemoteCtrl = DataModel.BleRemoteCtrlList.FirstOrDefault(p => p.Key == bleRemoteCtrl) ?? DataModel.BleRemoteCtrlList[0];
        }
        /// <summary>
        /// 初始化风扇功能测试类型数据
        /// </summary>
        private void InitFanFuntionTestType()
        {
            // All three lists are recreated and reset to their first entry, key 1, on every call.
            // One item object per number is shared between the lists. FanSpeedList gets 1 to 99
            // because 100 is skipped, while FanDutyCircleList and FanKeepTimeList get 1 to 100.
            DataModel.FanSpeedList = new ObservableCollection<ComboBoxInfoModel<int>>();
            DataModel.FanDutyCircleList = new ObservableCollection<ComboBoxInfoModel<int>>();
            DataModel.FanKeepTimeList = new ObservableCollection<ComboBoxInfoModel<int>>();
            for (var i = 1; i <= 100; i++)
            {
                var item = new ComboBoxInfoModel<int> { Key = i, DisplayName = i.ToString() };
                if (i != 100)
                {
                    DataModel.FanSpeedList.Add(item);
                }
                DataModel.FanDutyCircleList.Add(item);
                DataModel.FanKeepTimeList.Add(item);
            }
            DataModel.FanSpeed = DataModel.FanSpeedList[0];
            DataModel.FanDutyCircle = DataModel.FanDutyCircleList[0];
            DataModel.FanKeepTime = DataModel.FanKeepTimeList[0];
        }
        /// <summary>
        /// 上报Dp
        /// </summary>
        private void ReportDpInfo(ObservableCollection<DPCmdInfo> dpList)
        {
            // Nothing is reported while the port connection is closed. The DP list is dropped, not
            // queued.
            if (!dataBLL.PortSever.ConnectEntity.IsOpen)
            {
                return;
            }
            // The branch is picked from the WiFiDataFormat string and TimeFlag. Combine without
            // looping merges all DP bytes and reports once, subsection reports the DPs one by one,
            // and combine with looping falls through to the third branch. Any other format string
            // sends nothing.
            if ("combine".Equals(sendDataSetModel.WiFiDataFormat) && !sendDataSetModel.TimeFlag) //组合格式不循环发送
            {
                // The merge and send run on a new task, so the messenger callback returns at once.
                Task task = new Task(() =>
                {
                    // Merging starts from an empty array, so an empty dpList still calls ReportCmd
                    // with a zero-length payload.
                    byte[] data = new byte[0];
                    foreach (DPCmdInfo cmd in dpList)
                    {
                        data = Function.MergerArray(data, cmd.DpCmdBytes);
                    }
                    ReportCmd(data);
                });
                task.Start();
            }
            else if ("subsection".Equals(sendDataSetModel.WiFiDataFormat)) //分段下发，每一条上报之间添加间隔
            {
                Task task = new Task(() =>
                {
                    // isStopSend is checked only at the top of each pass, so a stop request lets
                    // the current pass finish. Each pass reports every DP with an IntervalTimes
                    // pause after each one, skipped at zero. It then either waits DelayTimes and
                    // repeats when TimeFlag is set, or stops.
                    while (!isStopSend)
                    {
                        foreach (DPCmdInfo p in dpList)
                        {
                            ReportCmd(p);
                            if (sendDataSetModel.IntervalTimes > 0)
                            {
                                Thread.Sleep(sendDataSetModel.IntervalTimes);
                            }
                        }
                        if (sendDataSetModel.TimeFlag) //循环发送
                        {
                            Thread.Sleep(sendDataSetModel.DelayTimes);
                        }
                        else //单次下发
                        {
                            break;
                        }
                    }
                });
                task.Start();
            }
            else if("combine".Equals(sendDataSetModel.WiFiDataFormat))
            {
                Task task = new Task(() =>
                {
                    // The payload is merged once before the loop, so every repeat sends the same
                    // bytes.
                    byte[] datas = new byte[0];
                    foreach (DPCmdInfo q in dpList)
                    {
                        datas = Function.MergerArray(datas, q.DpCmdBytes);
                    }
                    while (!isStopSend)
                    {
                        // ReportCmdEx picks its command code the same way ReportCmd does, from
                        // ReportType at the moment of each send.
                        ReportCmdEx(datas);
                        if (sendDataSetModel.TimeFlag) //循环发送
                        {
                            Thread.Sleep(sendDataSetModel.DelayTimes);
                        }
                        else//单次下发
                        {
                            break;
                        }
                    }
                });
                task.Start();
            }
        }
        /// <summary>
        /// 上报透传Dp
        /// </summary>
        /// <param name="dpList"></param>
        private void ReportAttachDpInfo(ObservableCollection<DPCmdInfo> dpList)
        {
            // isReporting allows one attached-DP report at a time. A second request while one is
            // running shows Msg_Reporting and is dropped.
            if (isReporting)
            {
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_Reporting"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }
            // Requires the port to be open and its connection connected. Otherwise it returns
            // before isReporting is set, so the flag stays false.
            if (!dataBLL.PortSever.IsOpen ||
                !dataBLL.PortSever.ConnectEntity.Connected)
            {
                return;
            }
            // Set before any task starts, and cleared in each task's finally or directly in the
            // else branch, so every path that sets it also clears it.
            isReporting = true;
            // The sleep lengths are read once here. The loop still reads IntervalTimes and
            // DataSendmode live on each pass.
            var interval = GetInterval();
            var timing = GetTiming();
            if (sendDataSetModel.Dataformat == DataFormat.Subsection)  //分段发送
            {
                Task.Run(() =>
                {
                    try
                    {
                        while (!isStopSend)
                        {
                            foreach (DPCmdInfo cmd in dpList)
                            {
                                List<byte> dpCmd = new List<byte>();
                                // Each DP's bytes go out with the three fixed bytes 0x03 0x00 0x00
                                // in front, as one frame per DP.
                                dpCmd.AddRange(new byte[] { 0x03, 0x00, 0x00 });
                                dpCmd.AddRange(cmd.DpCmdBytes);
                                dataBLL.ReportAttachDpCmd(dpCmd.ToArray());
                                // The pause uses the interval from GetInterval, but only when
                                // IntervalTimes is positive.
                                if (sendDataSetModel.IntervalTimes > 0)
                                {
                                    Thread.Sleep(interval);
                                }
                            }
                            // Single mode stops after one pass. Otherwise the task waits timing
                            // and repeats until isStopSend is set.
                            if (sendDataSetModel.DataSendmode == DataSendMode.Single) //单次下发
                            {
                                break;
                            }
                            Thread.Sleep(timing);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A send failure ends the loop, logs the error and shows the exception
                        // message. isReporting is still cleared in finally.
                        GlobalParas.Log.Error($"{GlobalParas.DebugMCUName}-发送DP的分段数据失败：{ex}");
                        Messenger.Default.Send<string>(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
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
                        byte[] datas = new byte[0];
                        foreach (DPCmdInfo q in dpList)
                        {
                            datas = Function.MergerArray(datas, q.DpCmdBytes);
                        }
                        List<byte> dpCmds = new List<byte>();
                        // Combination mode merges every DP first and puts the three fixed bytes
                        // once in front of the whole payload. Subsection mode instead prefixes
                        // each DP.
                        dpCmds.AddRange(new byte[] { 0x03, 0x00, 0x00 });
                        dpCmds.AddRange(datas);
                        while (!isStopSend)
                        {
                            dataBLL.ReportAttachDpCmd(dpCmds.ToArray());
                            if (sendDataSetModel.DataSendmode == DataSendMode.Single) //单次下发
                            {
                                break;
                            }
                            Thread.Sleep(timing);
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalParas.Log.Error($"{GlobalParas.DebugMCUName}-发送DP的组合数据失败：{ex}");
                        Messenger.Default.Send<string>(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
                    }
                    finally
                    {
                        isReporting = false;
                    }
                });
            }
            else
            {
                // Any other Dataformat value logs the error and releases isReporting at once,
                // because no task was started to clear it.
                GlobalParas.Log.Error($"{GlobalParas.DebugMCUName}-上报DP点条件错误：{sendDataSetModel.Dataformat}");
                isReporting = false;
            }
        }
        /// <summary>
        /// 上报DP
        /// </summary>
        private void ReportCmd(DPCmdInfo cmdInfo)
        {
            // Sync report mode sends with command code 0x22 and any other mode with 0x07.
            // ReportType must be selected, and ChangeLanguage sets it through InitReportType.
            byte cmdCode = (byte)(DataModel.ReportType.Key == ReportModel.SyncModel ? 0x22 : 0x07);
            dataBLL.ReportCmd(cmdInfo, cmdCode);
        }
        /// <summary>
        /// 上报DP
        /// </summary>
        private void ReportCmd(byte[] dpCmdBytes)
        {
            // Makes the same code choice as the DPCmdInfo overload. The single-shot combine branch
            // uses it for the merged payload.
            byte cmdCode = (byte)(DataModel.ReportType.Key == ReportModel.SyncModel ? 0x22 : 0x07);
            dataBLL.ReportCmd(dpCmdBytes, cmdCode);
        }
        /// <summary>
        /// 上报DP
        /// </summary>
        private void ReportCmdEx(byte[] dpCmdBytes)
        {
            // Same body as ReportCmd(byte[]). The looping combine branch calls this one on each
            // repeat.
            byte cmdCode = (byte)(DataModel.ReportType.Key == ReportModel.SyncModel ? 0x22 : 0x07);
            dataBLL.ReportCmd(dpCmdBytes, cmdCode);
        }
        /// <summary>
        /// 发送Hex
        /// </summary>
        /// <param name="msg"></param>
        private void SendHexCmd(List<byte[]> msg)
        {
            // Hex frames from the messenger are dropped silently unless the port is open and
            // connected. Otherwise the list is passed to the base class together with
            // dataBLL.SendData.
            if (!dataBLL.PortSever.IsOpen || !dataBLL.PortSever.ConnectEntity.Connected)
                return;
            base.SendHexCmdInfo(msg, dataBLL.SendData);
        }
        /// <summary>
        /// DP异常数据
        /// </summary>
        /// <param name="list"></param>
        private void SendDpExceptionCmd(List<string> list)
        {
            // Uses the same connection guard as SendHexCmd, then passes the string list and
            // dataBLL.SendData to the base class.
            if (!dataBLL.PortSever.IsOpen || !dataBLL.PortSever.ConnectEntity.Connected)
                return;
            base.SendDpExceptionCmd(list, dataBLL.SendData);
        }
        /// <summary>
        /// 添加文件
        /// </summary>
        private void AddFileCmd()
        {
            // The new row's Index continues from the current count, so with the ten default rows
            // it gets 11. FileList must already exist, which the constructor ensures through
            // ChangeLanguage and InitFileInfo.
            var temp = new WiFiFileTransferModel { Index = DataModel.FileList.Count + 1, FileTypeList = GetEnumShowList<FileTypes>() };
            temp.FileType = temp.FileTypeList[0];
            DataModel.FileList.Add(temp);
        }
        #endregion
    }
}
