/*
 * Backs a Wi-Fi module debugging screen. It holds one WiFiModuleModel that it shares with a
 * WiFiModuleBLL and with the base view model, and it exposes RelayCommand properties that the view
 * binds to, most of which forward straight to a WiFiModuleBLL method. The constructor wires the
 * model and BLL together, fills the combo-box lists through InitProtocolVersion and
 * ChangeLanguage, and hooks StartOrStopDebugging so the base class can start or stop the BLL.
 * Register must run after DataPointName and AttachDpPointName are set, because the Messenger
 * tokens it subscribes to are built from those names. Incoming attached-DP lists are sent to the
 * BLL once or repeatedly on a background task. Importing a DP file parses it, stores its product
 * key and broadcasts the parsed model to other panels through Messenger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Win32;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.ViewModel;
using Calrebex.Debugging.WiFi.BLL;
using Calrebex.Debugging.WiFi.Model;
using System.Windows.Documents;
using System.Threading;
using System.Collections.ObjectModel;
using Calrebex.Debugging.Common.Enum.WiFi;

namespace Calrebex.Debugging.WiFi.ViewModel
{
    /// <summary>
    /// WIFI模块ViewModel
    /// </summary>
    public class WiFiModuleViewModel : AppBaseViewModel
    {
        /// <summary>
        /// 属性模型
        /// </summary>
        private WiFiModuleModel dataModel = new WiFiModuleModel();
        /// <summary>
        /// 数据操作对象
        /// </summary>
        private WiFiModuleBLL dataBLL = new WiFiModuleBLL();
        /// <summary>
        /// 获取或设置数据模型，并通知绑定数据
        /// </summary>
        public WiFiModuleModel DataModel
        {
            // The setter stores the new model and raises PropertyChanged for DataModel. It does
            // not repoint baseModel or dataBLL.DataModel, which the constructor set to the first
            // instance, so code that swaps the model must update those references too or they keep
            // using the old object.
            get => dataModel; set
            {
                dataModel = value;
                //基类中默认使用的变量，在此注册是为了防止用到基类的方法时，模型不能及时更新                
                RaisePropertyChanged(() => DataModel);
            }
        }

        /// <summary>
        /// Token prefix for attached-DP traffic. Register subscribes to it plus
        /// GlobalMessageCmd.DpMsgEndPart, and ImportDPFile sends the parsed DpModel to it unchanged
        /// in the non-sub-id branch. It must be set before Register runs because the token string
        /// is built at registration time; when it is null or empty, ImportDPFile skips that send.
        /// </summary>
        public string AttachDpPointName;
        #region ICommand 实现
        /// <summary>
        /// Backing field for TransferFeedbackCommand, filled only when a caller assigns the
        /// property. While it stays null, the getter wraps dataBLL.TransferFeedbackCmd in a new
        /// RelayCommand on every read and does not keep it. Every command property in this class
        /// uses this same getter shape.
        /// </summary>
        private RelayCommand transferFeedbackCommand;
        /// <summary>
        /// 传输反馈
        /// </summary>
        public RelayCommand TransferFeedbackCommand
        {
            get
            {
                if (transferFeedbackCommand == null)
                {
                    // Each read while the field is null yields a separate RelayCommand instance,
                    // and all of them call the same BLL method.
                    return new RelayCommand(dataBLL.TransferFeedbackCmd);
                }
                return transferFeedbackCommand;
            }
            set
            {
                transferFeedbackCommand = value;
            }
        }

        /// <summary>
        /// Backing field for RfStudyStateControllCommand; it stays null unless assigned through the
        /// setter.
        /// </summary>
        private RelayCommand _RfStudyStateControllCommand;
        /// <summary>
        /// 射频学习状态控制
        /// </summary>
        public RelayCommand RfStudyStateControllCommand
        {
            get
            {
                if (_RfStudyStateControllCommand == null)
                {
                    // Forwards straight to dataBLL.RfStudyStatesConroll with no view-model logic
                    // in between.
                    return new RelayCommand(dataBLL.RfStudyStatesConroll);
                }
                return _RfStudyStateControllCommand;
            }
            set
            {
                _RfStudyStateControllCommand = value;
            }
        }

        /// <summary>
        /// Backing field for AddFileCommand; it stays null unless assigned through the setter.
        /// </summary>
        private RelayCommand addFileCommand;
        /// <summary>
        /// 增加文件到列表命令
        /// </summary>
        public RelayCommand AddFileCommand
        {
            get
            {
                if (addFileCommand == null)
                {
                    // Unlike most commands here, this one runs a view-model method, because
                    // AddFileCmd only appends a row to DataModel.FileList and makes no BLL call.
                    return new RelayCommand(AddFileCmd);
                }
                return addFileCommand;
            }
            set
            {
                addFileCommand = value;
            }
        }

        /// <summary>
        /// Backing field for FileDownLoadCommand; it stays null unless assigned through the setter.
        /// </summary>
        private RelayCommand fileDownLoadCommand;
        /// <summary>
        /// 文件传输
        /// </summary>
        public RelayCommand FileDownLoadCommand
        {
            get
            {
                if (fileDownLoadCommand == null)
                {
                    // Forwards to dataBLL.FileDownLoadCmd. The BLL was given this same DataModel
                    // in the constructor, so it holds the FileList rows edited in the view.
                    return new RelayCommand(dataBLL.FileDownLoadCmd);
                }
                return fileDownLoadCommand;
            }
            set
            {
                fileDownLoadCommand = value;
            }
        }

        /// <summary>
        /// Backing field for DPFileCommand; it stays null unless assigned through the setter.
        /// </summary>
        private RelayCommand dpFileCommand;
        /// <summary>
        /// 导入Dp文件
        /// </summary>
        public RelayCommand DPFileCommand
        {
            get
            {
                if (dpFileCommand == null)
                {
                    // Runs ImportDPFile, which asks FileHelp for a path, parses the file and then
                    // distributes the parsed DP model through Messenger.
                    return new RelayCommand(ImportDPFile);
                }
                return dpFileCommand;
            }
            set
            {
                dpFileCommand = value;
            }
        }

        /// <summary>
        /// 导入Dp文件
        /// </summary>
        protected void ImportDPFile()
        {
            // The constructor sets baseModel to DataModel. If it is null anyway, the import is
            // logged and abandoned before any path is requested.
            if (baseModel == null)
            {
                GlobalParas.Log.Info("点击导入DP文件时，对应模型未赋值");
                return;
            }

            //选择DP文件（json文件）
            string filePath = FileHelp.BrowseRetFilePath();
            // A null or empty path ends the import with no message and leaves the previously
            // imported DP path, PID and listeners as they were.
            if (string.IsNullOrEmpty(filePath))
            {
                return;
            }
            // Starts as null so that a parse failure in the try block leaves it null for the
            // Pro_Key check below.
            DpModel dpModel = null;
            //解析dp文件
            try
            {
                // Reads the chosen file as JSON into a DpModel; any exception from reading or
                // parsing goes to the catch.
                dpModel = Function.JsonDiserialData<DpModel>(filePath);
            }
            catch (Exception ex)
            {
                // On a parse failure the stored DP path is cleared, the error is logged and
                // Msg_ImportDPFailed is shown. The method does not return here, so control reaches
                // the Pro_Key check with dpModel still null.
                baseModel.DPFilePath = null;
                GlobalParas.Log.Error("解析导入的DP文件异常，原因：" + ex);
                Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_ImportDPFailed"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
            }
            // The ?. lets this one check reject both a failed parse (dpModel null) and a file
            // without a Pro_Key. After Msg_NoPidInDpFile the method returns before the PID, the
            // listeners or baseBLL are touched.
            if (string.IsNullOrEmpty(dpModel?.Pro_Key))
            {
                Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_NoPidInDpFile"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }
            // The path and PID are committed only after parsing and the key check have both
            // passed, so PID always comes from the file whose path is stored.
            baseModel.DPFilePath = filePath;
            baseModel.PID = dpModel.Pro_Key;
            // isHaveSubId chooses the message shape. In that mode, the data-point and exception
            // panels each receive a SubDevTempDpModel with SubId "0000" wrapping the parsed model,
            // on their name plus GlobalMessageCmd.DpMsgDevEndPart. The cache-control token, the
            // attached-DP token and SendDpInfoHandler are not notified in this branch.
            if (isHaveSubId)
            {
                if (!string.IsNullOrEmpty(DataPointName))
                    Messenger.Default.Send(new SubDevTempDpModel() { SubId = "0000", DataPoint = dpModel }, DataPointName + GlobalMessageCmd.DpMsgDevEndPart);
                if (!string.IsNullOrEmpty(DPExceptionName))
                    Messenger.Default.Send(new SubDevTempDpModel() { SubId = "0000", DataPoint = dpModel }, DPExceptionName + GlobalMessageCmd.DpMsgDevEndPart);
            }
            else
            {
                // Without sub-ids, the raw DpModel is sent on the bare names. Each of the four
                // Messenger targets is skipped when its name is null or empty.
                if (!string.IsNullOrEmpty(DataPointName))
                    Messenger.Default.Send(dpModel, DataPointName);
                if (!string.IsNullOrEmpty(DPExceptionName))
                    Messenger.Default.Send(dpModel, DPExceptionName);
                if (!string.IsNullOrEmpty(baseModel.DpCacheControlName))
                    Messenger.Default.Send(dpModel, baseModel.DpCacheControlName);
                if (!string.IsNullOrEmpty(AttachDpPointName))
                    Messenger.Default.Send(dpModel, AttachDpPointName);
                // Hands the same model to a direct callback; the null-conditional call makes an
                // unset handler a no-op.
                SendDpInfoHandler?.Invoke(dpModel);
            }
            // Runs in both branches and gives the BLL's DpInfo the same parsed model that the
            // listeners received.
            if (baseBLL != null)
                baseBLL.DpInfo = dpModel;
            // Start becomes enabled only when the base class's isOpening flag is already true;
            // importing a DP file alone does not enable it.
            baseModel.IsCanStart = isOpening;
        }
        #endregion


        /// <summary>
        /// 构造实例
        /// </summary>
        public WiFiModuleViewModel()
        {
            //初始化私有成员默认值
            DataModel.ProVer = "1.0.0";
            // The base class now works on the same model object, so changes it makes through
            // baseModel show up in DataModel and in the view.
            baseModel = DataModel;
            // Likewise, baseBLL is the same WiFiModuleBLL instance, which is where ImportDPFile's
            // DpInfo assignment lands.
            baseBLL = dataBLL;
            //关联模型与dataBLL
            dataBLL.DataModel = DataModel;
            dataBLL.InitDir("Wi-Fi", "GeneralProtocol");
            //绑定功能测试开始按键回调函数StartOrStopDebugging
            StartOrStopDebuggingHandler = new StartOrStopDebuggingDelegate(StartOrStopDebugging);
            //初始化协议版本
            InitProtocolVersion();
            //初始化数据集,包括属性值的初始化
            InitDataSet();
            // Builds the combo-box lists for the language in the current configuration. The same
            // method later handles LanguageChangeCmd, so start-up and language switches follow one
            // path.
            ChangeLanguage(GlobalParas.CurrentConf.Language);
        }
        //注册消息接收方法
        public void Register()
        {
            //注册下载DP点消息处理方法            
            Messenger.Default.Register<ObservableCollection<DPCmdInfo>>(this, DataPointName + GlobalMessageCmd.DpMsgEndPart, msg => DownDpInfo(msg), false);
            // Both DP tokens are built from DataPointName and AttachDpPointName at this moment, so
            // both names must be assigned before Register is called. The final false is
            // Messenger's keepTargetAlive argument.
            Messenger.Default.Register<ReportDpInfo<WiFiAttachDpSourceType>>(this, AttachDpPointName + GlobalMessageCmd.DpMsgEndPart, msg => DownAttachDpInfo(msg), false);
            // Language changes arrive on a fixed token and rebuild every list through
            // ChangeLanguage.
            Messenger.Default.Register<LanguageType>(this, GlobalMessageCmd.LanguageChangeCmd, msg => ChangeLanguage(msg), false);
        }

        #region 响应界面forcombox函数
        /// <summary>
        /// 初始化协议版本
        /// </summary>
        private void InitProtocolVersion()
        {

            // Fills ProtocolVersionList with a single entry, key 0 shown as "0", and selects it.
            // It runs only from the constructor and never clears the list, so another call would
            // append a second entry.
            ComboBoxInfoModel<int> tempModel = new ComboBoxInfoModel<int>();
            tempModel.Key = 0;
            tempModel.DisplayName = "0";
            DataModel.ProtocolVersionList.Add(tempModel);
            DataModel.ProtocolVersion = DataModel.ProtocolVersionList[0];
        }
        #endregion
        /// <summary>
        /// 开始或停止传输
        /// </summary>
        private void StartOrStopDebugging(bool isStart)
        {
            // This is the callback installed as StartOrStopDebuggingHandler in the constructor:
            // true starts the BLL and false stops it.
            if (isStart)
                dataBLL.Start();
            else
                dataBLL.Stop();
        }

        /// <summary>
        /// 添加文件列表命令
        /// </summary>
        private void AddFileCmd()
        {
            // Index continues the 1-based numbering from the current row count. With the ten
            // default rows from InitFileInfo, the new row gets Index 11.
            WiFiFileTransferModel transfer= new WiFiFileTransferModel() {Index= DataModel.FileList.Count+1 };
            transfer.FileTypeList = GetEnumShowList<FileTypes>();
            // Each new row gets its own FileTypes list and starts on its first entry, the same
            // defaults InitFileInfo gives the initial rows.
            transfer.FileType = transfer.FileTypeList[0];
            DataModel.FileList.Add(transfer);
        }

        #region 多语言初始化
        /// <summary>
        /// 初始化功能设置结果
        /// </summary>
        private void InitNewFuncSetData() 
        {
            // Every Init method in this region follows one pattern. It remembers the key of the
            // current selection, or a default on the first call when the selection is null. It
            // then rebuilds the list and reselects by key. Reselecting by key is needed because
            // the rebuilt list holds new entry objects; a user's choice of Fail, for example,
            // stays selected after a language switch. If the key is not found, the first entry is
            // selected.
            FuncSetResult result = DataModel.NewFuncSetResult?.Key ?? FuncSetResult.Success;
            DataModel.NewFuncSetResultList = GetEnumShowList<FuncSetResult>();
            DataModel.NewFuncSetResult = DataModel.NewFuncSetResultList.FirstOrDefault(t => t.Key == result) ?? DataModel.NewFuncSetResultList[0];
        }
        /// <summary>
        /// 初始化文件传输相关数据
        /// </summary>
        private void InitNewFileTranserData() 
        {
            // Ten independent selections are rebuilt here, each with the same remember, rebuild
            // and reselect steps; this one starts on GetCurrentStatus the first time.
            FileInterruptUpdateType updateType = DataModel.TranUpdateType?.Key ?? FileInterruptUpdateType.GetCurrentStatus;
            DataModel.TranUpdateTypeList = GetEnumShowList<FileInterruptUpdateType>();
            DataModel.TranUpdateType = DataModel.TranUpdateTypeList.FirstOrDefault(p => p.Key == updateType) ?? DataModel.TranUpdateTypeList[0];

            // The first of several FileResultType selections. Each one gets its own freshly built
            // list rather than a shared one, so the combo boxes keep independent selections.
            FileResultType tranRes = DataModel.TranUpdateResult?.Key ?? FileResultType.Success;
            DataModel.TranUpdateResultList = GetEnumShowList<FileResultType>();
            DataModel.TranUpdateResult = DataModel.TranUpdateResultList.FirstOrDefault(p => p.Key == tranRes) ?? DataModel.TranUpdateResultList[0];

            // The transfer status starts on Transfering the first time.
            TransferStatusType tranStatus = DataModel.TranUpdateStatus?.Key ?? TransferStatusType.Transfering;
            DataModel.TranUpdateStatusList = GetEnumShowList<TransferStatusType>();
            DataModel.TranUpdateStatus = DataModel.TranUpdateStatusList.FirstOrDefault(p => p.Key == tranStatus) ?? DataModel.TranUpdateStatusList[0];

            FileResultType fileNotify = DataModel.FileUploadResult?.Key ?? FileResultType.Success;
            DataModel.FileUploadResultList = GetEnumShowList<FileResultType>();
            DataModel.FileUploadResult = DataModel.FileUploadResultList.FirstOrDefault(p => p.Key == fileNotify) ?? DataModel.FileUploadResultList[0];

            FileResultType transferRes = DataModel.FileTransferResult?.Key ?? FileResultType.Success;
            DataModel.FileTransferResultList = GetEnumShowList<FileResultType>();
            DataModel.FileTransferResult = DataModel.FileTransferResultList.FirstOrDefault(p => p.Key == transferRes) ?? DataModel.FileTransferResultList[0];

            // The first-time default is default(TransferStatusType), the enum's zero value, unlike
            // the other TransferStatusType selections here, which start on Transfering.
            TransferStatusType otaFailedReason = DataModel.TranFailedReason?.Key ?? default(TransferStatusType);
            DataModel.TranFailedReasonList = GetEnumShowList<TransferStatusType>();
            DataModel.TranFailedReason = DataModel.TranFailedReasonList.FirstOrDefault(p => p.Key == otaFailedReason) ?? DataModel.TranFailedReasonList[0];

            // The feedback type starts on FileDownload the first time.
            TranResultFeedbackType feedbackType = DataModel.TranResFeedbackType?.Key ?? TranResultFeedbackType.FileDownload;
            DataModel.TranResFeedbackTypeList = GetEnumShowList<TranResultFeedbackType>();
            DataModel.TranResFeedbackType = DataModel.TranResFeedbackTypeList.FirstOrDefault(p => p.Key == feedbackType) ?? DataModel.TranResFeedbackTypeList[0];

            FileResultType feedbackRes = DataModel.TranFeedbackResult?.Key ?? FileResultType.Success;
            DataModel.TranFeedbackResultList = GetEnumShowList<FileResultType>();
            DataModel.TranFeedbackResult = DataModel.TranFeedbackResultList.FirstOrDefault(p => p.Key == feedbackRes) ?? DataModel.TranFeedbackResultList[0];

            TransferStatusType feedbackFailed = DataModel.TranFeedbackFailed?.Key ?? TransferStatusType.Transfering;
            DataModel.TranFeedbackFailedList = GetEnumShowList<TransferStatusType>();
            DataModel.TranFeedbackFailed = DataModel.TranFeedbackFailedList.FirstOrDefault(p => p.Key == feedbackFailed) ?? DataModel.TranFeedbackFailedList[0];

            // The execution feedback result starts on Success the first time.
            FileExcuteResultType excuteRes = DataModel.ExcuteFeedbackRes?.Key ?? FileExcuteResultType.Success;
            DataModel.ExcuteFeedbackResList = GetEnumShowList<FileExcuteResultType>();
            DataModel.ExcuteFeedbackRes = DataModel.ExcuteFeedbackResList.FirstOrDefault(p => p.Key == excuteRes) ?? DataModel.ExcuteFeedbackResList[0];

            // The download operation starts on FileExcuteOperType.None the first time.
            FileExcuteOperType oper = DataModel.DownloadOper?.Key ?? FileExcuteOperType.None;
            DataModel.DownloadOperList = GetEnumShowList<FileExcuteOperType>();
            DataModel.DownloadOper = DataModel.DownloadOperList.FirstOrDefault(p => p.Key == oper) ?? DataModel.DownloadOperList[0];
        }

        /// <summary>
        /// 文件类型
        /// </summary>
        private void InitFileInfo()
        {
            // Creates the file list only when none exists yet: ten rows indexed 1 to 10, each with
            // its own FileTypes list set to the first entry. On a language switch, the existing
            // rows, their FileTypeList and their choices are left untouched.
            if (DataModel.FileList == null)
            {
                DataModel.FileList = new ObservableCollection<WiFiFileTransferModel>();
                for (int i = 0; i < 10; i++)
                {
                    WiFiFileTransferModel model = new WiFiFileTransferModel() { Index = i + 1 };
                    model.FileTypeList = GetEnumShowList<FileTypes>();
                    model.FileType = model.FileTypeList[0];
                    DataModel.FileList.Add(model);
                }
            }
            
        }
        /// <summary>
        /// 附加dp点的dp服务
        /// </summary>
        private void InitAttachDpTypeService() 
        {
            // The attached-DP service result starts on Fail the first time and then keeps the
            // user's choice across rebuilds.
            ResultType ret = DataModel.AttachDpTypeService?.Key ?? ResultType.Fail;
            DataModel.AttachDpTypeServiceList = GetEnumShowList<ResultType>();
            DataModel.AttachDpTypeService = DataModel.AttachDpTypeServiceList.FirstOrDefault(p => p.Key == ret) ?? DataModel.AttachDpTypeServiceList[0];
        }
        /// <summary>
        /// 控制命令类型与远程控制开启结果
        /// </summary>
        private void InitBleFuncInfo()
        {
            // The control command type and the remote-control result are two separate selections
            // using the same pattern; the first starts on Common, the second on Fail.
            WiFiControlCmdType ctrType = DataModel.CtrlCmd1?.Key ?? WiFiControlCmdType.Common;
            DataModel.CtrlCmd1List = GetEnumShowList<WiFiControlCmdType>();
            DataModel.CtrlCmd1 = DataModel.CtrlCmd1List.FirstOrDefault(p => p.Key == ctrType) ?? DataModel.CtrlCmd1List[0];

            ResultType ret = DataModel.OpenRemoteCtrl?.Key ?? ResultType.Fail;
            DataModel.OpenRemoteCtrlList = GetEnumShowList<ResultType>();
            DataModel.OpenRemoteCtrl = DataModel.OpenRemoteCtrlList.FirstOrDefault(p => p.Key == ret) ?? DataModel.OpenRemoteCtrlList[0];           
        }
       
        /// <summary>
        /// Rebuilds the CC set-result list, keeps the current ResultType choice and starts on Fail.
        /// </summary>
        private void InitCcSetResult()
        {
            ResultType ret = DataModel.SetCcResult?.Key ?? ResultType.Fail;
            DataModel.SetCcResultList = GetEnumShowList<ResultType>();
            DataModel.SetCcResult = DataModel.SetCcResultList.FirstOrDefault(p => p.Key == ret) ?? DataModel.SetCcResultList[0];

        }

        /// <summary>
        /// 初始化模组命令唤醒功能测试结果
        /// </summary>
        private void InitWakeModuleResult()
        {
            // The module wake result starts on Fail the first time; later calls keep the chosen
            // key.
            ResultType ret = DataModel.WakeModuleResult?.Key ?? ResultType.Fail;
            DataModel.WakeModuleResultList = GetEnumShowList<ResultType>();
            DataModel.WakeModuleResult = DataModel.WakeModuleResultList.FirstOrDefault(p => p.Key == ret) ?? DataModel.WakeModuleResultList[0];
        }

        /// <summary>
        /// 初始化设备联网状态信息
        /// </summary>
        private void InitDevNetStatus()
        {
            DevNetStatus ret = DataModel.DevNetStatus?.Key ?? DevNetStatus.EZ;
            // Built through GetUnspecifiedEnumShowList with an empty name array, where most lists
            // here use GetEnumShowList; the first-time default is EZ.
            DataModel.DevNetStatusList = GetUnspecifiedEnumShowList<DevNetStatus>(new string[0]);
            DataModel.DevNetStatus = DataModel.DevNetStatusList.FirstOrDefault(p => p.Key == ret) ?? DataModel.DevNetStatusList[0];
        }

        /// <summary>
        /// 初始化红外状态测试结果
        /// </summary>
        private void InitInfraredStatus()
        {
            // The infrared status starts on InfraredSending the first time.
            InfraredStatus ret = DataModel.InfraredStatus?.Key ?? InfraredStatus.InfraredSending;
            DataModel.InfraredStatusList = GetEnumShowList<InfraredStatus>();
            DataModel.InfraredStatus = DataModel.InfraredStatusList.FirstOrDefault(p => p.Key == ret) ?? DataModel.InfraredStatusList[0];
        }
        /// <summary>
        /// 初始化功能测试结果
        /// </summary>
        private void InitFuncTestResult()
        {
            ResultType ret = DataModel.FuncResult?.Key ?? ResultType.Fail;
            DataModel.FuncResultList = GetEnumShowList<ResultType>();
            DataModel.FuncResult = DataModel.FuncResultList.FirstOrDefault(p => p.Key == ret) ?? DataModel.FuncResultList[0];

            // The error type list is rebuilt alongside the result and starts on NoSsid,
            // independent of which result is chosen.
            FuncTestErrType type = DataModel.FuncError?.Key ?? FuncTestErrType.NoSsid;
            DataModel.FuncErrorList = GetEnumShowList<FuncTestErrType>();
            DataModel.FuncError = DataModel.FuncErrorList.FirstOrDefault(p => p.Key == type) ?? DataModel.FuncErrorList[0];
        }
        /// <summary>
        /// 初始化信号强度测试结果
        /// </summary>
        private void InitSignalStrengthResult()
        {
            // The signal strength result starts on Fail and is reselected by key on later calls.
            ResultType ret = DataModel.SignalStrengthResult?.Key ?? ResultType.Fail;
            DataModel.SignalStrengthResultList = GetEnumShowList<ResultType>();
            DataModel.SignalStrengthResult = DataModel.SignalStrengthResultList.FirstOrDefault(p => p.Key == ret) ?? DataModel.SignalStrengthResultList[0];
        }
        /// <summary>
        /// 初始化串口联网测试相关结果
        /// </summary>
        private void InitSerialPortNet()
        {
            // The serial port network result starts on DataReceivedSuccess the first time.
            SerialPortNetType ret = DataModel.SerialPortNetResult?.Key ?? SerialPortNetType.DataReceivedSuccess;
            DataModel.SerialPortNetResultList = GetEnumShowList<SerialPortNetType>();
            DataModel.SerialPortNetResult = DataModel.SerialPortNetResultList.FirstOrDefault(p => p.Key == ret) ?? DataModel.SerialPortNetResultList[0];
        }

        /// <summary>
        /// 初始化的蓝牙功能测试结果
        /// </summary>
        private void InitBleFuncResult()
        {
            ResultType ret = DataModel.BleFuncResult?.Key ?? ResultType.Fail;
            DataModel.BleFuncResultList = GetEnumShowList<ResultType>();
            DataModel.BleFuncResult = DataModel.BleFuncResultList.FirstOrDefault(p => p.Key == ret) ?? DataModel.BleFuncResultList[0];

            // The BLE error type is a separate selection from the BLE result and starts on
            // NoFindBleBeacon.
            BleFuncTestErrType type = DataModel.BleFuncError?.Key ?? BleFuncTestErrType.NoFindBleBeacon;
            DataModel.BleFuncErrorList = GetEnumShowList<BleFuncTestErrType>();
            DataModel.BleFuncError = DataModel.BleFuncErrorList.FirstOrDefault(p => p.Key == type) ?? DataModel.BleFuncErrorList[0];
        }
        /// <summary>
        /// 初始化开启实时天气结果
        /// </summary>
        private void InitOpenWeatherResult()
        {
            ResultType ret = DataModel.OpenWeatherResult?.Key ?? ResultType.Fail;
            DataModel.OpenWeatherResultList = GetEnumShowList<ResultType>();
            DataModel.OpenWeatherResult = DataModel.OpenWeatherResultList.FirstOrDefault(p => p.Key == ret) ?? DataModel.OpenWeatherResultList[0];

            // The weather-open error type is remembered separately from its result and starts on
            // IllegalDataFormat.
            OpenWeatherErrType type = DataModel.OpenWeatherErr?.Key ?? OpenWeatherErrType.IllegalDataFormat;
            DataModel.OpenWeatherErrList = GetEnumShowList<OpenWeatherErrType>();
            DataModel.OpenWeatherErr = DataModel.OpenWeatherErrList.FirstOrDefault(p => p.Key == type) ?? DataModel.OpenWeatherErrList[0];
        }
        /// <summary>
        /// 初始化发送实时天气结果
        /// </summary>
        private void InitSendWeatherResult()
        {
            ResultType ret = DataModel.SendWeatherResult?.Key ?? ResultType.Fail;
            DataModel.SendWeatherResultList = GetEnumShowList<ResultType>();
            DataModel.SendWeatherResult = DataModel.SendWeatherResultList.FirstOrDefault(p => p.Key == ret) ?? DataModel.SendWeatherResultList[0];

            // The send-weather error type starts on NoAuthority the first time.
            SendWeatherErrType type = DataModel.SendWeatherErr?.Key ?? SendWeatherErrType.NoAuthority;
            DataModel.SendWeatherErrList = GetEnumShowList<SendWeatherErrType>();
            DataModel.SendWeatherErr = DataModel.SendWeatherErrList.FirstOrDefault(t => t.Key == type) ?? DataModel.SendWeatherErrList[0];
        }
        /// <summary>
        /// 初始化开启透传流结果
        /// </summary>
        private void InitOpenTransStreamResult()
        {
            // The open and end stream results use GetUnspecifiedEnumShowList with an empty name
            // array, while InitTransStreamResult uses GetEnumShowList. So the three
            // StreamResultType lists come from two different builders.
            StreamResultType ret = DataModel.OpenTransStreamResult?.Key ?? StreamResultType.Success;
            DataModel.OpenTransStreamResultList = GetUnspecifiedEnumShowList<StreamResultType>(new string[0]);
            DataModel.OpenTransStreamResult = DataModel.OpenTransStreamResultList.FirstOrDefault(p => p.Key == ret) ?? DataModel.OpenTransStreamResultList[0];
        }
        /// <summary>
        /// 初始化透传流结果
        /// </summary>
        private void InitTransStreamResult()
        {
            StreamResultType ret = DataModel.TransStreamResult?.Key ?? StreamResultType.Success;
            // Uses the same enum as the open and end results but is built with GetEnumShowList; it
            // starts on Success.
            DataModel.TransStreamResultList = GetEnumShowList<StreamResultType>();
            DataModel.TransStreamResult = DataModel.TransStreamResultList.FirstOrDefault(p => p.Key == ret) ?? DataModel.TransStreamResultList[0];
        }
        /// <summary>
        /// 初始化结束透传流结果
        /// </summary>
        private void InitEndTransStreamResult()
        {
            StreamResultType ret = DataModel.EndTransStreamResult?.Key ?? StreamResultType.Success;
            // Built the same way as the open result, with its own remembered key.
            DataModel.EndTransStreamResultList = GetUnspecifiedEnumShowList<StreamResultType>(new string[0]);
            DataModel.EndTransStreamResult = DataModel.EndTransStreamResultList.FirstOrDefault(p => p.Key == ret) ?? DataModel.EndTransStreamResultList[0];
        }
        /// <summary>
        /// 初始化发送时间结果
        /// </summary>
        private void InitServerTimeResult()
        {
            // The server time result starts on Fail the first time.
            ResultType ret = DataModel.ServerTimeResult?.Key ?? ResultType.Fail;
            DataModel.ServerTimeResultList = GetEnumShowList<ResultType>();
            DataModel.ServerTimeResult = DataModel.ServerTimeResultList.FirstOrDefault(p => p.Key == ret) ?? DataModel.ServerTimeResultList[0];
        }
        /// <summary>
        /// 初始化发送时间
        /// </summary>
        private void InitServerTime()
        {
            WiFiDoorLockDpTimeType ret = DataModel.ServerTime?.Key ?? WiFiDoorLockDpTimeType.GreenTime;
            // The name array holds one entry, the string form of WiFiDoorLockDpTimeType.None
            // produced with ToString(); GreenTime is the first-time default.
            DataModel.ServerTimeList = GetUnspecifiedEnumShowList<WiFiDoorLockDpTimeType>(new[] { WiFiDoorLockDpTimeType.None.ToString() });
            DataModel.ServerTime = DataModel.ServerTimeList.FirstOrDefault(p => p.Key == ret) ?? DataModel.ServerTimeList[0];
        }
        /// <summary>
        /// 初始化控制上报结果
        /// </summary>
        private void InitControlReportResult()
        {
            // The control report result starts on Fail and is reselected by key after each
            // rebuild.
            ResultType ret = DataModel.ControlReportResult?.Key ?? ResultType.Fail;
            DataModel.ControlReportResultList = GetEnumShowList<ResultType>();
            DataModel.ControlReportResult = DataModel.ControlReportResultList.FirstOrDefault(p => p.Key == ret) ?? DataModel.ControlReportResultList[0];
        }
        /// <summary>
        /// 初始化开启天气功能结果
        /// </summary>
        private void InitWeatherOpenResult()
        {
            // The weather-open result starts on Fail the first time.
            ResultType ret = DataModel.WeatherOpenResult?.Key ?? ResultType.Fail;
            DataModel.WeatherOpenResultList = GetEnumShowList<ResultType>();
            DataModel.WeatherOpenResult = DataModel.WeatherOpenResultList.FirstOrDefault(p => p.Key == ret) ?? DataModel.WeatherOpenResultList[0];
        }
        /// <summary>
        /// 初始化发送复位状态测试结果
        /// </summary>
        private void InitResetStatusResult()
        {
            // The reset status test result starts on Fail the first time.
            ResultType ret = DataModel.ResetStatusResult?.Key ?? ResultType.Fail;
            DataModel.ResetStatusResultList = GetEnumShowList<ResultType>();
            DataModel.ResetStatusResult = DataModel.ResetStatusResultList.FirstOrDefault(p => p.Key == ret) ?? DataModel.ResetStatusResultList[0];
        }
        /// <summary>
        /// 初始化复位状态类型
        /// </summary>
        private void InitResetStatusType()
        {
            // The reset status type starts on LocalReset the first time.
            ResetStatusType ret = DataModel.ResetStatusType?.Key ?? ResetStatusType.LocalReset;
            DataModel.ResetStatusTypeList = GetEnumShowList<ResetStatusType>();
            DataModel.ResetStatusType = DataModel.ResetStatusTypeList.FirstOrDefault(p => p.Key == ret) ?? DataModel.ResetStatusTypeList[0];
        }
        /// <summary>
        /// 初始化发送语音状态测试结果
        /// </summary>
        private void InitVoiceStatusCode()
        {
            // The voice status code starts on Free the first time.
            VoiceStatusCode ret = DataModel.VoiceStatusCode?.Key ?? VoiceStatusCode.Free;
            DataModel.VoiceStatusCodeList = GetEnumShowList<VoiceStatusCode>();
            DataModel.VoiceStatusCode = DataModel.VoiceStatusCodeList.FirstOrDefault(p => p.Key == ret) ?? DataModel.VoiceStatusCodeList[0];
        }
        /// <summary>
        /// 初始化静音设置默认参数
        /// </summary>
        private void InitMicMuteSettingsList()
        {
            MicMuteSettingsType ret = DataModel.MicMuteSettings?.Key ?? MicMuteSettingsType.MICOpen;
            // Passes the name of QueryMuteStatus as the only entry of the name array; MICOpen is
            // selected the first time.
            DataModel.MicMuteSettingsList = GetUnspecifiedEnumShowList<MicMuteSettingsType>(new[] { MicMuteSettingsType.QueryMuteStatus.ToString() });
            DataModel.MicMuteSettings = DataModel.MicMuteSettingsList.FirstOrDefault(p => p.Key == ret) ?? DataModel.MicMuteSettingsList[0];
        }
        /// <summary>
        /// 初始化回放设备录音数据默认参数
        /// </summary>
        private void InitAudioTest()
        {
            AudioTestType ret = DataModel.AudioTest?.Key ?? AudioTestType.CloseAudioTest;
            // Passes the name of QueryCurrentStatus as the only entry of the name array;
            // CloseAudioTest is selected the first time.
            DataModel.AudioTestList = GetUnspecifiedEnumShowList<AudioTestType>(new[] { AudioTestType.QueryCurrentStatus.ToString() });
            DataModel.AudioTest = DataModel.AudioTestList.FirstOrDefault(p => p.Key == ret) ?? DataModel.AudioTestList[0];
        }
        /// <summary>
        /// 初始化按键唤醒功能测试结果
        /// </summary>
        private void InitWakeUpResult()
        {
            // The key wake-up result starts on Fail the first time.
            ResultType ret = DataModel.WakeUpResult?.Key ?? ResultType.Fail;
            DataModel.WakeUpResultList = GetEnumShowList<ResultType>();
            DataModel.WakeUpResult = DataModel.WakeUpResultList.FirstOrDefault(p => p.Key == ret) ?? DataModel.WakeUpResultList[0];
        }
        /// <summary>
        /// Rebuilds three RF lists with separately remembered keys (ret, ret1, ret2), so each
        /// selection survives a rebuild on its own. The study state starts on StudySucess, the ack
        /// on Fail and the control on Into.
        /// </summary>
        private void InitRf()
        {
            RfStudyStatesType ret = DataModel.RfStudyStatesType?.Key ?? RfStudyStatesType.StudySucess;
            DataModel.RfStudyStatesTypeList = GetEnumShowList<RfStudyStatesType>();
            DataModel.RfStudyStatesType = DataModel.RfStudyStatesTypeList.FirstOrDefault(p => p.Key == ret) ?? DataModel.RfStudyStatesTypeList[0];

            RfAckStates ret1 = DataModel.RfAckStates?.Key ?? RfAckStates.Fail;
            DataModel.RfAckStatesList = GetEnumShowList<RfAckStates>();
            DataModel.RfAckStates = DataModel.RfAckStatesList.FirstOrDefault(p => p.Key == ret1) ?? DataModel.RfAckStatesList[0];

            RfControllStates ret2 = DataModel.RfControllStates?.Key ?? RfControllStates.Into;
            DataModel.RfControllStatesList = GetEnumShowList<RfControllStates>();
            DataModel.RfControllStates = DataModel.RfControllStatesList.FirstOrDefault(p => p.Key == ret2) ?? DataModel.RfControllStatesList[0];
        }


        /// <summary>
        /// 播报状态
        /// </summary>
        private void InitPlayStatus()
        {
            // The play status starts on Pause the first time.
            PlayStatus ret = DataModel.PlayStatus?.Key ?? PlayStatus.Pause;
            DataModel.PlayStatusList = GetEnumShowList<PlayStatus>();
            DataModel.PlayStatus = DataModel.PlayStatusList.FirstOrDefault(p => p.Key == ret) ?? DataModel.PlayStatusList[0];
        }

        /// <summary>
        /// 蓝牙功能状态
        /// </summary>
        private void InitBleFuncStatus()
        {
            // A bool-keyed list built from the two resource keys Dict_BleOpen and Dict_BleClose.
            // True is the first-time default, and the entry is matched by key like the enum lists.
            bool ret = DataModel.BleFuncStatus?.Key ?? true;
            DataModel.BleFuncStatusList = GetBoolShowList("Dict_BleOpen", "Dict_BleClose");
            DataModel.BleFuncStatus = DataModel.BleFuncStatusList.FirstOrDefault(p => p.Key == ret) ?? DataModel.BleFuncStatusList[0];
        }
        /// <summary>
        /// 初始化MCU功能信息设置的测试结果
        /// </summary>
        private void InitMCUFunctionSettingResult()
        {
            // The MCU function setting result starts on Fail the first time.
            ResultType ret = DataModel.MCUFunctionSettingResult?.Key ?? ResultType.Fail;
            DataModel.MCUFunctionSettingResultList = GetEnumShowList<ResultType>();
            DataModel.MCUFunctionSettingResult = DataModel.MCUFunctionSettingResultList.FirstOrDefault(p => p.Key == ret) ?? DataModel.MCUFunctionSettingResultList[0];
        }
        /// <summary>
        /// 初始化获取模组功能结果
        /// </summary>
        private void InitGetModuleFunction()
        {
            // The module function execution result starts on Fail the first time.
            ResultType ret = DataModel.ExecutionResult?.Key ?? ResultType.Fail;
            DataModel.ExecutionResultList = GetEnumShowList<ResultType>();
            DataModel.ExecutionResult = DataModel.ExecutionResultList.FirstOrDefault(p => p.Key == ret) ?? DataModel.ExecutionResultList[0];
        }
        /// <summary>
        /// 初始化日志打印控制的结果
        /// </summary>
        private void InitLogAdjust()
        {
            // The log control result starts on Fail the first time.
            ResultType ret = DataModel.ModuleExecutionResult?.Key ?? ResultType.Fail;
            DataModel.ModuleExecutionResultList = GetEnumShowList<ResultType>();
            DataModel.ModuleExecutionResult = DataModel.ModuleExecutionResultList.FirstOrDefault(p => p.Key == ret) ?? DataModel.ModuleExecutionResultList[0];
        }

        /// <summary>
        /// 初始化SessionID传输结果
        /// </summary>
        private void InitSessionIDResult()
        {
            // The SessionID transfer result starts on GetIDFail the first time.
            SessionIDTranResultType ret = DataModel.SessionIDTranResult?.Key ?? SessionIDTranResultType.GetIDFail;
            DataModel.SessionIDTranResultList = GetEnumShowList<SessionIDTranResultType>();
            DataModel.SessionIDTranResult = DataModel.SessionIDTranResultList.FirstOrDefault(p => p.Key == ret) ?? DataModel.SessionIDTranResultList[0];
        }

        /// <summary>
        /// 初始化播报状态
        /// </summary>
        private void InitPlayControl()
        {
            // The play control starts on Next the first time.
            WiFiPlayControlType ret = DataModel.PlayControl?.Key ?? WiFiPlayControlType.Next;
            DataModel.PlayControlList = GetEnumShowList<WiFiPlayControlType>();
            DataModel.PlayControl = DataModel.PlayControlList.FirstOrDefault(p => p.Key == ret) ?? DataModel.PlayControlList[0];
        }
        #region CC Init

        /// <summary>
        /// 初始化蓝牙功能类型
        /// </summary>
        private void InitBleFuncCtrlType() 
        {
            // The control type follows the usual pattern, but the two byte lists below do not.
            // They are recreated on every call and their selections are reset, so after a language
            // switch CtrlCmd2 returns to its first entry and CtrlCmd3 to its second.
            ControlType ret = DataModel.ControlType?.Key ?? ControlType.BroadcastControl;
            DataModel.ControlTypeList = GetEnumShowList<ControlType>();
            DataModel.ControlType = DataModel.ControlTypeList.FirstOrDefault(p => p.Key == ret) ?? DataModel.ControlTypeList[0];

            // Seven fixed values shown as two-digit uppercase hex in this order, so 0xFF appears
            // as "FF" and 0x1 as "01"; the first entry, 0xFF, becomes the default.
            List<byte> typeList = new List<byte>() { 0xFF,0XF1,0xF2,0xF3,0x1,0x2,0x3};
            DataModel.CtrlCmd2List = new ObservableCollection<ComboBoxInfoModel<byte>>();
            DataModel.CtrlCmd3List = new ObservableCollection<ComboBoxInfoModel<byte>>();
            for (int i = 0; i < typeList.Count; i++)
            {
                ComboBoxInfoModel<byte> model = new ComboBoxInfoModel<byte>()
                {
                    Key = typeList[i],
                    DisplayName = typeList[i].ToString("x2").ToUpper()
                };
                DataModel.CtrlCmd2List.Add(model);
            }
            DataModel.CtrlCmd2 = DataModel.CtrlCmd2List[0];

            // Four extra values that are appended after the 0x00 to 0x0F range built below.
            List<byte> list = new List<byte>() { 0x10, 0x11, 0x12, 0x13 };
            // Adds the sixteen values 0x00 to 0x0F, shown as "00" to "0F". A byte counter works
            // here because the loop stops at 0x10.
            for (byte i = 0; i < 0x10; i++)
            {
                ComboBoxInfoModel<byte> model = new ComboBoxInfoModel<byte>()
                {
                    Key = i,
                    DisplayName = i.ToString("x2").ToUpper()
                };
                DataModel.CtrlCmd3List.Add(model);
            }

            // These four are shown with plain ToString(), which is decimal, so 0x10 to 0x13 appear
            // as "16" to "19" right after the hex-labelled "0F". The list ends with twenty
            // entries.
            for (int i = 0; i < list.Count; i++)
            {
                ComboBoxInfoModel<byte> model = new ComboBoxInfoModel<byte>()
                {
                    Key = list[i],
                    DisplayName = list[i].ToString()
                };
                DataModel.CtrlCmd3List.Add(model);
            }
            // Index 1 is key 0x01, shown as "01".
            DataModel.CtrlCmd3 = DataModel.CtrlCmd3List[1];
        }
        
        /// <summary>
        /// 初始化CnIot服务结果
        /// </summary>
        private void InitCnIotService()
        {
            // The CnIot service result starts on Success the first time.
            NewResultType ret = DataModel.CnIotResult?.Key ?? NewResultType.Success;
            DataModel.CnIotResultList = GetEnumShowList<NewResultType>();
            DataModel.CnIotResult = DataModel.CnIotResultList.FirstOrDefault(t => t.Key == ret) ?? DataModel.CnIotResultList[0];
        }
        #endregion

        #endregion
        /// <summary>
        /// 强制更新界面多语言
        /// </summary>
        private void ChangeLanguage(LanguageType type)
        {
            // English gets an IntervalWidth of 40 and any other language gets 80; the view model
            // only sets the value.
            if (type == LanguageType.English)
                DataModel.IntervalWidth = 40;
            else
                DataModel.IntervalWidth = 80;
            // Every list below is rebuilt on each call, both from the constructor and on each
            // LanguageChangeCmd message; InitProtocolVersion is not part of this sequence.
            InitDevNetStatus();
            InitInfraredStatus();
            InitFuncTestResult();
            InitSignalStrengthResult();
            InitSerialPortNet();
            InitBleFuncResult();
            InitOpenWeatherResult();
            InitSendWeatherResult();
            InitOpenTransStreamResult();
            InitTransStreamResult();
            InitEndTransStreamResult();
            InitServerTimeResult();
            InitServerTime();
            InitControlReportResult();
            InitWeatherOpenResult();
            InitResetStatusResult();
            InitResetStatusType();
            InitVoiceStatusCode();
            InitMicMuteSettingsList();
            InitAudioTest();
            InitWakeUpResult();
            InitPlayStatus();
            InitRf();
            InitBleFuncStatus();
            InitMCUFunctionSettingResult();
            InitGetModuleFunction();
            InitLogAdjust();
            InitSessionIDResult();
            InitWakeModuleResult();
            InitPlayControl();
            InitCcSetResult();
            InitBleFuncInfo();
            InitBleFuncCtrlType();
            InitAttachDpTypeService();
            InitFileInfo();            
            InitNewFileTranserData();
            InitNewFuncSetData();
            InitCnIotService();
        }
        /// <summary>
        /// 下载Dp点信息    
        /// </summary>
        /// <param name="dpList">dp点集合</param>
        private void DownDpInfo(ObservableCollection<DPCmdInfo> dpList)
        {
            // Copies the collection into a List and hands it to the base class's DownDpInfo, with
            // dataBLL.SendDpInfo as the send routine and an empty string as the third argument.
            base.DownDpInfo(dpList.ToList(), dataBLL.SendDpInfo, "");
        }

        /// <summary>
        /// 下载附加Dp点信息    
        /// </summary>
        /// <param name="model">dp点集合</param>
        private void DownAttachDpInfo(ReportDpInfo<WiFiAttachDpSourceType> model)
        {
            // isDowning allows one attached-DP send at a time. A request that arrives while a send
            // task is running shows Msg_Downing and returns without queueing.
            if (isDowning)
            {
                Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_Downing"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }
            // Set before the task starts, so a second request is refused from this point on. It is
            // cleared by the task's finally block or by the invalid-format branch.
            isDowning = true;
            //分段发送每次的间隔时长            
            int interval = GetInterval();
            //整块发送的周期
            int timing = GetTiming();
            // A two-byte prefix placed in front of every frame: a fixed 0x02, then model.TimeType
            // cast to byte. With DP bytes {A, B, C}, a subsection frame becomes {0x02, t, A, B,
            // C}.
            byte[] source = { 0x02  ,(byte)model.TimeType };
            //分段
            if (sendDataSetModel?.Dataformat == DataFormat.Subsection)
            {
                // The subsection format sends each DP as its own frame and waits interval
                // milliseconds after every frame. One pass covers all DPs. Single mode stops after
                // one pass; any other mode sleeps timing milliseconds and repeats. For example,
                // three DPs with an interval of 100 take about 300 ms per pass.
                Task.Run(() =>
                {
                    try
                    {
                        // isStopSend is checked only before each pass, so a stop request takes
                        // effect after the current pass and the timing wait have finished.
                        while (!isStopSend)
                        {
                            foreach (DPCmdInfo cmd in model.DPCmdInfoList)
                            {
                                List <byte> cmdBytes = new List<byte>();
                                cmdBytes.AddRange(source);
                                cmdBytes.AddRange(cmd.DpCmdBytes);
                                dataBLL.SendAttachDpInfo(cmdBytes.ToArray());
                                // This wait also follows the last frame of a pass, before the
                                // timing wait.
                                Thread.Sleep(interval);
                            }
                            //单次发送则退出
                            if (sendDataSetModel.DataSendmode == DataSendMode.Single)
                            {
                                break;
                            }
                            //定时发送等待特定时间后直接发送
                            Thread.Sleep(timing);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception ends the loop. It is logged with the module name and its
                        // message is shown, and the finally block then clears isDowning.
                        GlobalParas.Log.Error(GlobalParas.DebugModuleName + "-发送DP的分段数据失败：" + ex);
                        Messenger.Default.Send<string>(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
                    }
                    finally
                    {
                        isDowning = false;
                    }

                });
            }
            else if (sendDataSetModel?.Dataformat == DataFormat.Combination)//组合
            {
                // The combination format sends one frame per pass. The DP bytes are merged once
                // before the loop and reused, and the same single-or-repeat rule as the subsection
                // branch applies, without the per-frame interval.
                Task.Run(() =>
                {
                    try
                    {
                        // Starts from an empty array and folds each DP's bytes in through
                        // Function.MergerArray, in list order.
                        byte[] combineCmd = new byte[0];
                        foreach (DPCmdInfo cmd in model.DPCmdInfoList)
                        {
                            combineCmd = Function.MergerArray(combineCmd, cmd.DpCmdBytes);
                        }
                        List<byte> cmdBytes = new List<byte>();
                        cmdBytes.AddRange(source);
                        cmdBytes.AddRange(combineCmd);
                        while (!isStopSend)
                        {
                            // The same prefix and merged bytes go out on every pass; ToArray
                            // copies the list each time.
                            dataBLL.SendAttachDpInfo(cmdBytes.ToArray());
                            //单次发送则退出
                            if (sendDataSetModel.DataSendmode == DataSendMode.Single)
                            {
                                break;
                            }
                            //定时发送等待特定时间后直接发送
                            Thread.Sleep(timing);
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalParas.Log.Error(GlobalParas.DebugModuleName + "-发送DP的组合数据失败：" + ex);
                        Messenger.Default.Send<string>(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
                    }
                    finally
                    {
                        isDowning = false;
                    }

                });
            }
            else
            {
                // Any other format, including a null sendDataSetModel, is logged as a warning and
                // ends the request synchronously. isDowning is cleared here so the next request is
                // not refused.
                GlobalParas.Log.Warn(GlobalParas.DebugModuleName + "-下发DP点条件错误：" + sendDataSetModel?.Dataformat);
                isDowning = false;
                return;
            }
        }
        #region 各DP点数据下发命令
        /// <summary>
        /// Backing field for BleDataNoticeCommand; it stays null unless assigned through the
        /// setter.
        /// </summary>
        private RelayCommand _bleDataNoticeCommand;
        /// <summary>
        /// 蓝牙透传数据通知
        /// </summary>
        public RelayCommand BleDataNoticeCommand
        {
            get
            {
                if (_bleDataNoticeCommand == null)
                {
                    // Forwards to dataBLL.BleDataNoticeCmd.
                    return new RelayCommand(dataBLL.BleDataNoticeCmd);
                }
                return _bleDataNoticeCommand;
            }
            set
            {
                _bleDataNoticeCommand = value;
            }
        }

        private RelayCommand _queryProInfoCommand;
        /// <summary>
        /// 查询产品信息
        /// </summary>
        public RelayCommand QueryProInfoCommand
        {
            get
            {
                if (_queryProInfoCommand == null)
                {
                    // Forwards to dataBLL.QueryProInfo.
                    return new RelayCommand(dataBLL.QueryProInfo);
                }
                return _queryProInfoCommand;
            }
            set
            {
                _queryProInfoCommand = value;
            }
        }

        private RelayCommand _workModeCommand;
        /// <summary>
        /// 查询模块工作方式
        /// </summary>
        public RelayCommand WorkModeCommand
        {
            get
            {
                if (_workModeCommand == null)
                {
                    // Forwards to dataBLL.QueryWorkMode.
                    return new RelayCommand(dataBLL.QueryWorkMode);
                }
                return _workModeCommand;
            }
            set
            {
                _workModeCommand = value;
            }
        }

        private RelayCommand _devNetStatusCommand;
        /// <summary>
        /// 上报设备联网状态
        /// </summary>
        public RelayCommand DevNetStatusCommand
        {
            get
            {
                if (_devNetStatusCommand == null)
                {
                    // Forwards to dataBLL.SendDevNetStatus; the DevNetStatus list in the shared
                    // DataModel is built by InitDevNetStatus.
                    return new RelayCommand(dataBLL.SendDevNetStatus);
                }
                return _devNetStatusCommand;
            }
            set
            {
                _devNetStatusCommand = value;
            }
        }

        private RelayCommand _statusCommand;
        /// <summary>
        /// 查询模块状态
        /// </summary>
        public RelayCommand StatusCommand
        {
            get
            {
                if (_statusCommand == null)
                {
                    // Forwards to dataBLL.QueryStatus.
                    return new RelayCommand(dataBLL.QueryStatus);
                }
                return _statusCommand;
            }
            set
            {
                _statusCommand = value;
            }
        }

        private RelayCommand _importUpgradeFileCommand;
        /// <summary>
        /// 导入升级程序
        /// </summary>
        public RelayCommand ImportUpgradeFileCommand
        {
            get
            {
                if (_importUpgradeFileCommand == null)
                {
                    // The import logic runs in the view model: pick a path, clear the previous OTA
                    // path and bytes, load the file, and keep both only if content was read.
                    // Cancelling the path pick leaves the old import in place, but a failed load
                    // leaves nothing imported.
                    return new RelayCommand(() =>
                    {
                        //选择升级文件
                        string filepath = FileHelp.BrowseFilePath();
                        if (string.IsNullOrEmpty(filepath))
                        {
                            return;
                        }
                        // Cleared before loading, so a failed load does not leave an old path next
                        // to missing bytes.
                        DataModel.OtaFilePath = "";
                        dataBLL.UpgradeFileBytes = null;
                        //加载升级文件内容           
                        byte[] bytes = FileHelp.GetBinContent(filepath);
                        // Null or zero-length content is refused with Msg_OtaFileIsNull, and the
                        // path and bytes stay cleared.
                        if (bytes == null || bytes.Length == 0)
                        {
                            Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_OtaFileIsNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                            return;
                        }
                        // The path and bytes are set together only on success, so a shown
                        // OtaFilePath always matches dataBLL.UpgradeFileBytes.
                        DataModel.OtaFilePath = filepath;
                        dataBLL.UpgradeFileBytes = bytes;
                    });
                }
                return _importUpgradeFileCommand;
            }
            set
            {
                _importUpgradeFileCommand = value;
            }
        }

        private RelayCommand _startOtaUpgradeCommand;
        /// <summary>
        /// 开始OTA升级
        /// </summary>
        public RelayCommand StartUpgradeCommand
        {
            get
            {
                if (_startOtaUpgradeCommand == null)
                {
                    // Forwards to dataBLL.StartUpgrade; ImportUpgradeFileCommand is what fills
                    // dataBLL.UpgradeFileBytes.
                    return new RelayCommand(dataBLL.StartUpgrade);
                }
                return _startOtaUpgradeCommand;
            }
            set
            {
                _startOtaUpgradeCommand = value;
            }
        }

        private RelayCommand _infraredStatusCommand;
        /// <summary>
        /// 红外状态通知
        /// </summary>
        public RelayCommand InfraredStatusCommand
        {
            get
            {
                if (_infraredStatusCommand == null)
                {
                    // Forwards to dataBLL.NotifyInfraredStatus; the InfraredStatus list in the
                    // shared DataModel is built by InitInfraredStatus.
                    return new RelayCommand(dataBLL.NotifyInfraredStatus);
                }
                return _infraredStatusCommand;
            }
            set
            {
                _infraredStatusCommand = value;
            }
        }

        private RelayCommand _downloadCommand;
        /// <summary>
        /// 开始下载文件
        /// </summary>
        public RelayCommand DownloadCommand
        {
            get
            {
                if (_downloadCommand == null)
                {
                    // Forwards to dataBLL.StartDownload; ImportFileCommand is what fills
                    // dataBLL.FileBytes.
                    return new RelayCommand(dataBLL.StartDownload);
                }
                return _downloadCommand;
            }
            set
            {
                _downloadCommand = value;
            }
        }

        private RelayCommand _importFileCommand;
        /// <summary>
        /// 导入文件
        /// </summary>
        public RelayCommand ImportFileCommand
        {
            get
            {
                if (_importFileCommand == null)
                {
                    // Follows the same steps as the OTA import but fills dataBLL.FileBytes and
                    // DataModel.FilePath, and shows Msg_FileContentIsNull on empty content.
                    return new RelayCommand(() =>
                    {
                        //选择文件
                        string filepath = FileHelp.BrowseFilePath();
                        if (string.IsNullOrEmpty(filepath))
                        {
                            return;
                        }
                        // Both are cleared before loading, so a refused file leaves no earlier
                        // import behind.
                        DataModel.FilePath = "";
                        dataBLL.FileBytes = null;
                        //加载文件内容           
                        byte[] bytes = FileHelp.GetBinContent(filepath);
                        if (bytes == null || bytes.Length == 0)
                        {
                            Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_FileContentIsNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                            return;
                        }
                        // The bytes are stored before the path, and only once the content is known
                        // to be non-empty.
                        dataBLL.FileBytes = bytes;
                        DataModel.FilePath = filepath;
                    });
                }
                return _importFileCommand;
            }
            set
            {
                _importFileCommand = value;
            }
        }

        private RelayCommand _timeNoticeCommand;
        /// <summary>
        /// 模块时间通知
        /// </summary>
        public RelayCommand TimeNoticeCommand
        {
            get
            {
                if (_timeNoticeCommand == null)
                {
                    // Forwards to dataBLL.TimeNotice.
                    return new RelayCommand(dataBLL.TimeNotice);
                }
                return _timeNoticeCommand;
            }
            set
            {
                _timeNoticeCommand = value;
            }
        }

        private RelayCommand _statusNotifyCommand;
        /// <summary>
        /// 本地状态通知
        /// </summary>
        public RelayCommand StatusNotifyCommand
        {
            get
            {
                if (_statusNotifyCommand == null)
                {
                    // Forwards to dataBLL.StatusNotify.
                    return new RelayCommand(dataBLL.StatusNotify);
                }
                return _statusNotifyCommand;
            }
            set
            {
                _statusNotifyCommand = value;
            }
        }
        private RelayCommand _sendControlCommand;
        /// <summary>
        /// 本地控制命令
        /// </summary>
        public RelayCommand SendControlCommand
        {
            get
            {
                if (_sendControlCommand == null)
                {
                    // Forwards to dataBLL.SendControl.
                    return new RelayCommand(dataBLL.SendControl);
                }
                return _sendControlCommand;
            }
            set
            {
                _sendControlCommand = value;
            }
        }

        private RelayCommand _sendRemoteControlCommand;
        /// <summary>
        /// 远程控制命令
        /// </summary>
        public RelayCommand SendRemoteControlCommand
        {
            get
            {
                if (_sendRemoteControlCommand == null)
                {
                    // Forwards to dataBLL.SendRemoteControl.
                    return new RelayCommand(dataBLL.SendRemoteControl);
                }
                return _sendRemoteControlCommand;
            }
            set
            {
                _sendRemoteControlCommand = value;
            }
        }

        private RelayCommand _resetStatusNotificationCommand;
        /// <summary>
        /// 复位状态通知
        /// </summary>
        public RelayCommand ResetStatusNotificationCommand
        {
            get
            {
                if (_resetStatusNotificationCommand == null)
                {
                    // Forwards to dataBLL.ResetStatusNotification; the ResetStatusType and
                    // ResetStatusResult lists in the shared DataModel are built in ChangeLanguage.
                    return new RelayCommand(dataBLL.ResetStatusNotification);
                }
                return _resetStatusNotificationCommand;
            }
            set
            {
                _resetStatusNotificationCommand = value;
            }
        }
        #endregion
    }
}
