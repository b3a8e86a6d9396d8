/*
 * Backs a device debugging screen: one NBMCUModel instance is shared by this view model, its
 * NBMCUBLL and the inherited base fields. The constructor fills the model's selection lists, and
 * each exposed command calls one BLL method. Register subscribes to messenger tokens that route
 * data-point reports, hex frames and DP exception requests to inherited helpers, handing them the
 * BLL's report or send delegate. Report and hex messages are dropped while the BLL's port
 * connection is not open. A language change resets a width value and rebuilds two enum lists while
 * keeping their current selections.
 */
using System.Collections.Generic;
using System.Linq;
using Calrebex.Debugging.NB.BLL;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.NB.Model;
using Calrebex.Debugging.Common.Enum;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System.Collections.ObjectModel;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.ViewModel;
using Calrebex.Debugging.Common.Enum.NB;

namespace Calrebex.Debugging.NB.ViewModel
{
    public class NBMCUViewModel : AppBaseViewModel
    {
        /// <summary>
        /// The BLL that performs device I/O; the constructor points it at the same model object
        /// this view model displays.
        /// </summary>
        private NBMCUBLL dataBLL = new NBMCUBLL();
        private NBMCUModel dataModel = new NBMCUModel();
        public NBMCUModel DataModel
        {
            get { return dataModel; }
            set
            {
                // Replacing the model after construction updates only this property: baseModel and
                // dataBLL.DataModel keep the instance assigned in the constructor.
                dataModel = value;
                RaisePropertyChanged(() => DataModel);
            }
        }
        public NBMCUViewModel()
        {
            DataModel.ProVer = "1.0.0";
            // The order matters: the base class and the BLL are both pointed at the model before
            // the lists are filled, so all three see the same selections.
            baseModel = DataModel;
            baseBLL = dataBLL;
            dataBLL.DataModel = DataModel;
            // The inherited start/stop hook is routed to StartOrStopDebugging.
            this.StartOrStopDebuggingHandler = StartOrStopDebugging;
            InitProtocolVersion();
            InitDataSet();
            InitParameter();
            // Runs last because it fills the sleep lock and electricity detection lists, using the
            // language from the global configuration.
            ChangeLanguage(GlobalParas.CurrentConf.Language);
        }

        private void InitParameter()
        {
            // Each list is built from its enum by the inherited GetEnumShowList.
            DataModel.PowerConsumpModeList = GetEnumShowList<PowerConsumMode>();
            DataModel.ConnCloudModeList = GetEnumShowList<ConnectCloudMode>();
        }
        private void InitProtocolVersion()
        {
            // Protocol version offers one choice, key 0 shown as "0", and it is selected right
            // away so ProtocolVersion is not left null.
            ComboBoxInfoModel<int> nodeInfo = new ComboBoxInfoModel<int>();
            nodeInfo.Key = 0;
            nodeInfo.DisplayName = "0";
            DataModel.ProtocolVersionList.Add(nodeInfo);
            DataModel.ProtocolVersion = DataModel.ProtocolVersionList[0];
        }
        private void InitSleepLock()
        {
            // The previous selection's key is remembered before the list is rebuilt; on the first
            // call nothing is selected yet, so UnlockSleepLock is used.
            SleepLockFuncType orgSelectType = DataModel.SleepLock == null ? SleepLockFuncType.UnlockSleepLock : DataModel.SleepLock.Key;
            DataModel.SleepLockList = GetEnumShowList<SleepLockFuncType>();
            // The new item with the remembered key is selected; if no item matches, the first
            // entry is used, which throws if the enum list is empty.
            DataModel.SleepLock = DataModel.SleepLockList.FirstOrDefault(p => p.Key == orgSelectType) ?? DataModel.SleepLockList[0];
        }
        private void InitElectricityDetection()
        {
            // Same scheme as InitSleepLock: the first call defaults to NormalPowerStatus, and
            // later calls keep the chosen key across the rebuild.
            ElectricityDetectionResult orgSelectType = DataModel.ElectricityDetectionResult == null ? ElectricityDetectionResult.NormalPowerStatus : DataModel.ElectricityDetectionResult.Key;
            DataModel.ElectricityDetectionResultList = GetEnumShowList<ElectricityDetectionResult>();
            DataModel.ElectricityDetectionResult = DataModel.ElectricityDetectionResultList.FirstOrDefault(p => p.Key == orgSelectType) ?? DataModel.ElectricityDetectionResultList[0];
        }
        private void StartOrStopDebugging(bool isStart)
        {
            // Only the start case reaches the BLL; when isStart is false this method does nothing.
            if (isStart)
            {
                dataBLL.Start();
            }
        }
        /// <summary>
        /// Subscriptions are not made in the constructor, so callers must invoke Register before
        /// messages reach this view model. The tokens combine inherited names with GlobalMessageCmd
        /// suffixes, so they only match senders that build the same strings.
        /// </summary>
        public void Register()
        {
            Messenger.Default.Register<LanguageType>(this, GlobalMessageCmd.LanguageChangeCmd, msg =>
            {
                ChangeLanguage(msg);
            });
            Messenger.Default.Register<ObservableCollection<DPCmdInfo>>(this, DataPointName + GlobalMessageCmd.DpMsgEndPart, msg =>
            {
                ReportNormalInfo(msg);
            });
            Messenger.Default.Register<ReportDpInfo<int>>(this, DataPointName + GlobalMessageCmd.DpMsgEndPartEx, msg =>
            {
                ReportRecordInfo(msg);
            });
            Messenger.Default.Register<List<byte[]>>(this, HexSendName, msg =>
            {
                SendHexCmd(msg);
            });
            // DP exception requests are passed on even while the port is closed; this handler has
            // no IsOpen check.
            Messenger.Default.Register<List<string>>(this, DPExceptionName + GlobalMessageCmd.SendDpExceptionEndPart, msg =>
            {
                SendDpExceptionCmd(msg);
            });
            // StopSendDpExceptionCmd is not declared here, so this handler calls the inherited
            // method.
            Messenger.Default.Register<bool>(this, DPExceptionName + GlobalMessageCmd.StopDpExceptionEndPart, msg =>
            {
                StopSendDpExceptionCmd(msg);
            });
        }
        private void ChangeLanguage(LanguageType type)
        {
            // English gets width 40 and every other language gets 80.
            if (type == LanguageType.English)
            {
                DataModel.IntervalWidth = 40;
            }
            else
            {
                DataModel.IntervalWidth = 80;
            }
            // The two lists are rebuilt on each language change, with their selections kept by
            // key.
            this.InitSleepLock();
            this.InitElectricityDetection();
        }

        private void ReportNormalInfo(ObservableCollection<DPCmdInfo> dpInfo)
        {
            // Messages that arrive while the connection is closed are discarded, not queued.
            if (dataBLL.PortSever.ConnectEntity.IsOpen == false)
            {
                return;
            }
            // The observable collection is copied into a list before it is passed on, together
            // with the BLL's report delegate.
            ReportDpInfo(dpInfo.ToList(), dataBLL.ReportCmd, 0);
        }
        private void ReportRecordInfo(ReportDpInfo<int> model)
        {
            if (dataBLL.PortSever.ConnectEntity.IsOpen == false)
            {
                return;
            }
            // Works like ReportNormalInfo but also passes the message's DataType through to the
            // base helper.
            ReportDpInfo(model.DPCmdInfoList.ToList(), dataBLL.ReportCmd, 0, model.DataType);
        }
        private void SendHexCmd(List<byte[]> msg)
        {
            if (dataBLL.PortSever.ConnectEntity.IsOpen == false)
            {
                return;
            }
            // The hex frames are handed to the base helper along with the BLL's SendData method.
            SendHexCmdInfo(msg, dataBLL.SendData);
        }
        private void SendDpExceptionCmd(List<string> list)
        {
            // Calls the base overload, which takes the send delegate, not this private method of
            // the same name.
            base.SendDpExceptionCmd(list, dataBLL.SendData);
        }
        private RelayCommand resetCommand;
        public RelayCommand ResetCommand
        {
            get
            {
                // While nothing has been assigned, each read builds a new RelayCommand bound to
                // dataBLL.ResetModule, with MvvmLight's keepTargetAlive set to false. The
                // remaining command properties below follow the same pattern.
                return resetCommand == null ? new RelayCommand(dataBLL.ResetModule, false) : resetCommand;
            }
            set { resetCommand = value; }
        }

        private RelayCommand localTimeCommand;
        public RelayCommand LocalTimeCommand
        {
            get
            {
                return localTimeCommand == null ? new RelayCommand(dataBLL.GetLocalTime, false) : localTimeCommand;
            }
            set
            {
                localTimeCommand = value;
            }
        }

        private RelayCommand greenTimeCommand;
        public RelayCommand GreenTimeCommand
        {
            get
            {
                return greenTimeCommand == null ? new RelayCommand(dataBLL.GetGreenTime, false) : greenTimeCommand;
            }
            set { greenTimeCommand = value; }
        }

        private RelayCommand netStrengthCommand;
        public RelayCommand NetStrengthCommand
        {
            get
            {
                return netStrengthCommand == null ? new RelayCommand(dataBLL.QueryNetStrength, false) : netStrengthCommand;
            }
            set { netStrengthCommand = value; }
        }

        private RelayCommand bindingStatusCommand;
        public RelayCommand BindingStatusCommand
        {
            get
            {
                return bindingStatusCommand == null ? new RelayCommand(dataBLL.QueryBindingStatus, false) : bindingStatusCommand;
            }
            set { bindingStatusCommand = value; }
        }

        private RelayCommand sleepLockCommand;
        public RelayCommand SleepLockCommand
        {
            get
            {
                // Runs the BLL's SetSleepLock; the SleepLock selection on the shared model is what
                // the BLL can read.
                return sleepLockCommand == null ? new RelayCommand(dataBLL.SetSleepLock, false) : sleepLockCommand;
            }
            set { sleepLockCommand = value; }
        }

        private RelayCommand heartbeatIntervalCommand;
        public RelayCommand HeartbeatIntervalCommand
        {
            get
            {
                return heartbeatIntervalCommand == null ? new RelayCommand(dataBLL.SetHeartbeatInterval, false) : heartbeatIntervalCommand;
            }
            set { heartbeatIntervalCommand = value; }
        }

        private RelayCommand imsiCommand;
        public RelayCommand IMSICommand
        {
            get
            {
                return imsiCommand == null ? new RelayCommand(dataBLL.GetIMSI, false) : imsiCommand;
            }
            set { imsiCommand = value; }
        }

        private RelayCommand iccidCommand;
        public RelayCommand ICCIDCommand
        {
            get
            {
                return iccidCommand == null ? new RelayCommand(dataBLL.GetICCID, false) : iccidCommand;
            }
            set { iccidCommand = value; }
        }

        private RelayCommand cesqCommand;
        public RelayCommand CESQCommand
        {
            get
            {
                return cesqCommand == null ? new RelayCommand(dataBLL.GetCESQ, false) : cesqCommand;
            }
            set { cesqCommand = value; }
        }

        private RelayCommand t3324Command;
        public RelayCommand T3324Command
        {
            get
            {
                // Like the other commands, only a value set through the setter is cached; reads
                // alone never store one.
                return t3324Command == null ? new RelayCommand(dataBLL.SetT3324, false) : t3324Command;
            }
            set { t3324Command = value; }
        }

        private RelayCommand imeiCommand;
        public RelayCommand IMEICommand
        {
            get
            {
                return imeiCommand == null ? new RelayCommand(dataBLL.GetIMEI, false) : imeiCommand;
            }
            set { imeiCommand = value; }
        }

        private RelayCommand _rtcTimeCommand;
        public RelayCommand RTCTimeCommand
        {
            get
            {
                // The last command calls dataBLL.SetRTCTime the same way the others call their BLL
                // methods.
                return _rtcTimeCommand == null ? new RelayCommand(dataBLL.SetRTCTime, false) : _rtcTimeCommand;
            }
            set { _rtcTimeCommand = value; }
        }
    }
}
