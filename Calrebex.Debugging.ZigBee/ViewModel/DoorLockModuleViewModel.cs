/*
 * Backs the ZigBee door-lock module debugging screen: it shares one model with a DoorLockModuleBLL
 * and exposes commands that forward button presses to that BLL. The constructor hands the same
 * model instance to the base class and the BLL, so values the BLL writes appear in the bound view.
 * Language changes rebuild the localized drop-down lists while keeping the user's current choice
 * where it still exists. Register must be called separately to subscribe to language-change and
 * data-point messages; until then neither handler runs.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Enum.ZigBee;
using ModuleNetStatus = Calrebex.Debugging.Common.Enum.ZigBee.ModuleNetStatus;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.ViewModel;
using Calrebex.Debugging.ZigBee.BLL;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Calrebex.Debugging.ZigBee.ViewModel
{
    public class DoorLockModuleViewModel : AppBaseViewModel
    {
        private Model.DoorLockModuleModel dataModel = new Model.DoorLockModuleModel();

        public Model.DoorLockModuleModel DataModel
        {
            get { return dataModel; }
            set
            {
                dataModel = value;
                RaisePropertyChanged(() => DataModel);
            }
        }

        /// <summary>
        /// Holds the debugging logic; its DataModel is set to this view model's model in the
        /// constructor.
        /// </summary>
        private DoorLockModuleBLL dataBLL = new DoorLockModuleBLL();



        public DoorLockModuleViewModel()
        {
            DataModel.ProVer = "1.0.0";
            // The base class and the BLL get the same model object as DataModel, so all three read
            // and write one shared state.
            baseModel = DataModel;
            baseBLL = dataBLL;
            dataBLL.DataModel = DataModel;
            // Lets the base class start or stop debugging without knowing about DoorLockModuleBLL.
            StartOrStopDebuggingHandler = new StartOrStopDebuggingDelegate(StartOrStopDebugging);
            InitProtocolVersion();
            InitDataSet();
            // Builds the localized lists for the current configured language so they are filled
            // before the view first binds.
            ChangeLanguage(GlobalParas.CurrentConf.Language);

        }

        //初始化协议版本
        private void InitProtocolVersion()
        {
            ComboBoxInfoModel<int> protocolVersion = new ComboBoxInfoModel<int>();
            // Only protocol version 3 is offered, and it is selected at once so ProtocolVersion is
            // never left empty.
            protocolVersion.Key = 3;
            protocolVersion.DisplayName = "3";
            DataModel.ProtocolVersionList.Add(protocolVersion);
            DataModel.ProtocolVersion = DataModel.ProtocolVersionList[0];
        }

        /// <summary>
        /// 开始或停止调试
        /// </summary>
        /// <param name="isStart">true:开始，false停止</param>
        private void StartOrStopDebugging(bool isStart)
        {
            if (isStart)
            {
                dataBLL.Start();
            }
            else
            {
                dataBLL.Stop();
            }
        }

        public void Register()
        {
            // Subscribes to language changes so the lists and spacing follow the global language
            // setting.
            Messenger.Default.Register<LanguageType>(this, GlobalMessageCmd.LanguageChangeCmd, new Action<LanguageType>(
            msg =>
            {
                ChangeLanguage(msg);
            }), false);
            // The token combines DataPointName with DpMsgEndPart, so only data-point messages
            // meant for this screen reach ReportDpInfo.
            Messenger.Default.Register<ObservableCollection<DPCmdInfo>>(this, DataPointName + GlobalMessageCmd.DpMsgEndPart, new Action<ObservableCollection<DPCmdInfo>>(
            msg =>
            {
                ReportDpInfo(msg);
            }), false);
        }

        private void InitStateNotice()
        {
            // Remembers the current key before the list is rebuilt; with nothing selected yet,
            // GatewayAndServerConnected becomes the preferred default.
            ModuleNetStatus oldKEY = DataModel.StateNotice == null ? ModuleNetStatus.GatewayAndServerConnected : DataModel.StateNotice.Key;
            // The list leaves out ModuleNetStatus.None, so that value can never be selected.
            DataModel.StateNoticeList = GetUnspecifiedEnumShowList<ModuleNetStatus>(new string[] { ModuleNetStatus.None.ToString() });
            // Reselects the remembered key in the new list, or falls back to its first entry if
            // that key is absent.
            DataModel.StateNotice = DataModel.StateNoticeList.FirstOrDefault(p => p.Key == oldKEY) == null ? DataModel.StateNoticeList[0] : DataModel.StateNoticeList.FirstOrDefault(p => p.Key == oldKEY);

        }
        private void InitIsDisposable()
        {
            // With no prior choice, true is preferred, which is the entry labelled by Dict_Yes.
            bool oldKEY = DataModel.IsDisposable == null ? true : DataModel.IsDisposable.Key;
            DataModel.IsDisposableList = GetBoolShowList("Dict_Yes", "Dict_No");
            DataModel.IsDisposable = DataModel.IsDisposableList.FirstOrDefault(p => p.Key == oldKEY) == null ? DataModel.IsDisposableList[0] : DataModel.IsDisposableList.FirstOrDefault(p => p.Key == oldKEY);

        }
        private void InitOffLineDynamicPwdResultList()
        {
            // With no prior choice, the enum's default value is preferred.
            OffLinePwdResultType oldKEY = DataModel.OffLineDynamicPwdResult == null ? default(OffLinePwdResultType) : DataModel.OffLineDynamicPwdResult.Key;
            DataModel.OffLineDynamicPwdResultList = GetEnumShowList<OffLinePwdResultType>();
            DataModel.OffLineDynamicPwdResult = DataModel.OffLineDynamicPwdResultList.FirstOrDefault(p => p.Key == oldKEY) == null ? DataModel.OffLineDynamicPwdResultList[0] : DataModel.OffLineDynamicPwdResultList.FirstOrDefault(p => p.Key == oldKEY);

        }
        private void ChangeLanguage(LanguageType type)
        {
            // English gets a spacing width of 40 and every other language 80.
            if (type == LanguageType.English)
            {
                DataModel.IntervalWidth = 40;
            }
            else
            {
                DataModel.IntervalWidth = 80;
            }
            // The lists are rebuilt after each language switch so their display text matches the
            // new language, and the previous selection is kept by key.
            InitStateNotice();
            InitIsDisposable();
            InitOffLineDynamicPwdResultList();
        }

        private void ReportDpInfo(ObservableCollection<DPCmdInfo> dpInfo)
        {
            // Data-point reports are dropped while the port is closed, so nothing is queued for
            // sending later.
            if (!dataBLL.PortSever.ConnectEntity.IsOpen)
            {
                return;
            }
            // The collection is copied to a List, and BLL.SendDpInfo is passed as the send action.
            DownDpInfo(dpInfo.ToList(), dataBLL.SendDpInfo, "");
        }


        private RelayCommand _queryProInfoCommand;
        /// <summary>
        /// While the backing field is null, each read of this property returns a new command; the
        /// same pattern is used for every command below.
        /// </summary>
        public RelayCommand QueryProInfoCommand
        {
            get
            {
                if (_queryProInfoCommand == null)
                {
                    return new RelayCommand(() => dataBLL.QueryProInfo()); 
                }
                return _queryProInfoCommand;

            }
            set { _queryProInfoCommand = value; }
        }
        private RelayCommand _wakeUpCommand;
        public RelayCommand WakeUpCommand
        {
            get
            {
                if (_wakeUpCommand == null)
                {
                    return new RelayCommand(() => dataBLL.WakeUpMCU()); 
                }
                return _wakeUpCommand;

            }
            set { _wakeUpCommand = value; }
        }
        private RelayCommand _queryMcuVerCommand;
        public RelayCommand QueryMcuVerCommand
        {
            get
            {
                if (_queryMcuVerCommand == null)
                {
                    return new RelayCommand(() => dataBLL.QueryMcuVer()); 
                }
                return _queryMcuVerCommand;

            }
            set { _queryMcuVerCommand = value; }
        }
        private RelayCommand _zigBeeStatusCommand;
        public RelayCommand ZigBeeStatusCommand
        {
            get
            {
                if (_zigBeeStatusCommand == null)
                {
                    return new RelayCommand(() => dataBLL.ZigBeeStatus()); 
                }
                return _zigBeeStatusCommand;

            }
            set { _zigBeeStatusCommand = value; }
        }
        private RelayCommand _remotePasswordUnlockCommand;
        public RelayCommand RemotePasswordUnlockCommand
        {
            get
            {
                if (_remotePasswordUnlockCommand == null)
                {
                    return new RelayCommand(() => dataBLL.RemotePasswordUnlock()); 
                }
                return _remotePasswordUnlockCommand;

            }
            set { _remotePasswordUnlockCommand = value; }
        }
        private RelayCommand _remoteNoPasswordUnlockCommand;
        public RelayCommand RemoteNoPasswordUnlockCommand
        {
            get
            {
                if (_remoteNoPasswordUnlockCommand == null)
                {
                    return new RelayCommand(() => dataBLL.RemoteNoPasswordUnlock()); 
                }
                return _remoteNoPasswordUnlockCommand;

            }
            set { _remoteNoPasswordUnlockCommand = value; }
        }
        private RelayCommand _createDynamicPasswordCommand;
        public RelayCommand CreateDynamicPasswordCommand
        {
            get
            {
                if (_createDynamicPasswordCommand == null)
                {
                    return new RelayCommand(() => 
                    {
                        // Only fills the model's dynamic-password fields; nothing is sent to the
                        // device here.
                        DataModel.DynamicPassword = Function.GetSpecifiedRandomNumber(8);
                        // Stamps local time in year/month/day 24-hour format.
                        DataModel.DynamicPasswordTime = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");

                    }); 
                }
                return _createDynamicPasswordCommand;

            }
            set { _createDynamicPasswordCommand = value; }
        }


        private RelayCommand<OperationAuthority> _tempPwdManageCommand;
        public RelayCommand<OperationAuthority> TempPwdManageCommand
        {
            get
            {
                if (_tempPwdManageCommand == null)
                {
                    // The OperationAuthority command parameter from the view is passed unchanged
                    // to TempPwdManage.
                    return new RelayCommand<OperationAuthority>(type => dataBLL.TempPwdManage(type)); 
                }
                return _tempPwdManageCommand;

            }
            set { _tempPwdManageCommand = value; }
        }
        private RelayCommand _importOtaBinCommand;
        public RelayCommand ImportOtaBinCommand
        {
            get
            {
                if (_importOtaBinCommand == null)
                {
                    return new RelayCommand(() =>
                    {
                        // An empty path means the browse was cancelled, and the previously
                        // imported file stays loaded.
                        string filePath = FileHelp.BrowseFilePath();
                        if (string.IsNullOrEmpty(filePath))
                        {
                            return;
                        }
                        // Clears the previous image before reading, so a failed or empty read
                        // leaves no stale OTA data behind.
                        dataBLL.OtaBinByte = null;
                        DataModel.OtaFilePath = "";
                        byte[] bytes = FileHelp.GetBinContent(filePath);
                        if (bytes is null || bytes.Length == 0)
                        {
                            // Reports an empty file through the shared message channel, using the
                            // text from the global resource dictionary.
                            Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_FileContentIsNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                            return;
                        }
                        // The path and bytes are set only after the content has been checked, so
                        // they always describe the same non-empty file.
                        DataModel.OtaFilePath = filePath;
                        dataBLL.OtaBinByte = bytes;
                    });
                }
                return _importOtaBinCommand;

            }
            set { _importOtaBinCommand = value; }
        }
        private RelayCommand _otaUpdatenotification;
        public RelayCommand OTAUpdatenotification
        {
            get
            {
                if (_otaUpdatenotification == null)
                {
                    // Sends the OTA update notification; the image comes from the bytes stored by
                    // ImportOtaBinCommand.
                    return new RelayCommand(() => dataBLL.NotifyOTAUpdate()); 
                }
                return _otaUpdatenotification;

            }
            set { _otaUpdatenotification = value; }
        }

    }
}
