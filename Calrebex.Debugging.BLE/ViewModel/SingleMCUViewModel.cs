/*
 * View model for a BLE single-point MCU debugging screen. It binds one SingleMCUModel to a
 * SingleMCUBLL and to the base class, so the UI, the business layer and the shared helpers all
 * read and write the same model instance. The constructor seeds defaults, fills the option lists
 * and applies the current language. Register must be called separately to subscribe to messenger
 * traffic. Each incoming report or send message is dropped while the port is closed; otherwise it
 * is forwarded with a BLL method as the sender. The commands expose BLL actions to the view.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.ViewModel;
using Calrebex.Debugging.BLE.BLL;
using Calrebex.Debugging.BLE.Model;
using static Calrebex.Debugging.Common.GlobalMessageCmd;

namespace Calrebex.Debugging.BLE.ViewModel
{
    public class SingleMCUViewModel : AppBaseViewModel
    {
        #region 属性字段

        /// <summary>
        /// Assigning here only replaces the backing field and raises the change notification.
        /// baseModel and dataBLL.DataModel keep the instance set in the constructor.
        /// </summary>
        public SingleMCUModel DataModel
        {
            get { return dataModel; }
            set
            {
                dataModel = value;
                RaisePropertyChanged(() => DataModel);
            }
        }

        SingleMCUBLL dataBLL = new SingleMCUBLL();
        SingleMCUModel dataModel = new SingleMCUModel();

        #endregion

        #region 构造函数、相关方法

        /// <summary>
        /// Defaults are written into DataModel before it is handed to the base class and the BLL,
        /// so all three start from the same values.
        /// </summary>
        public SingleMCUViewModel()
        {
            DataModel.ProVer = "1.0.0";
            DataModel.HardwareVer = "1.0.0";
            DataModel.MaxSinglePackageLen = 200;
            DataModel.OtaMaxLen = 100;

            baseModel = DataModel;
            baseBLL = dataBLL;
            // Shares the model with the BLL so that values the BLL writes show up in the bound
            // view.
            dataBLL.DataModel = DataModel;

            // Passes "BLE" and "SinglePoint" to InitDir, which receives the directory names for
            // this screen.
            dataBLL.InitDir("BLE", "SinglePoint");

            StartOrStopDebuggingHandler = StartOrStopDebugging;

            // Runs before ChangeLanguage, so the protocol version list is filled before the
            // enum-based lists are built.
            InitProtocolVersion();

            InitDataSet();

            // Called last because it builds the RealTime, low-power, system-timing and OTA lists
            // from the language now in use.
            ChangeLanguage(GlobalParas.CurrentConf.Language);
        }

        /// <summary>
        /// Adds a single entry with key 0 and display "0" and selects it. Each call appends one
        /// more entry, while the selection stays on index 0.
        /// </summary>
        private void InitProtocolVersion()
        {
            var info = new ComboBoxInfoModel<int>() { Key = 0, DisplayName = "0" };
            DataModel.ProtocolVersionList.Add(info);

            DataModel.ProtocolVersion = DataModel.ProtocolVersionList[0];
        }

        /// <summary>
        /// When isStart is true, the BLL is started. When it is false, this method does nothing.
        /// </summary>
        private void StartOrStopDebugging(bool isStart)
        {
            if (isStart)
            {
                dataBLL.Start();
            }
        }

        /// <summary>
        /// Subscribes this instance to language changes, data-point reports, raw hex sends and
        /// DP-exception start/stop. Each token is a shared name joined with a suffix, so a sender
        /// must use the same concatenation to reach these handlers.
        /// </summary>
        public void Register()
        {
            Messenger.Default.Register<LanguageType>(this, GlobalMessageCmd.LanguageChangeCmd, (msg) => ChangeLanguage(msg));

            Messenger.Default.Register<ObservableCollection<DPCmdInfo>>(this, DataPointName + DpMsgEndPart, (msg) => ReportNormalInfo(msg));
            Messenger.Default.Register<ReportDpInfo<BleDoorLockDpTimeType>>(this, DataPointName + DpMsgEndPartEx, (msg) => ReportRecordInfo(msg));

            Messenger.Default.Register<List<byte[]>>(this, HexSendName, (msg) => SendHexCmd(msg));

            Messenger.Default.Register<List<string>>(this, DPExceptionName + SendDpExceptionEndPart, (msg) => SendDpExceptionCmd(msg));
            Messenger.Default.Register<bool>(this, DPExceptionName + StopDpExceptionEndPart, (msg) => StopSendDpExceptionCmd(msg));
        }

        /// <summary>
        /// Rebuilds the list in the current language but keeps the user's choice by key. If
        /// RealTime had key 1 and the new list holds key 1, that entry is reselected. If there was
        /// no selection (null gives key 0) or the key is missing, the first entry is used. Index 0
        /// requires a non-empty list.
        /// </summary>
        private void InitRealTime()
        {
            var type = DataModel.RealTime?.Key ?? 0;

            DataModel.RealTimeList = GetEnumShowList<RealTimeType>();

            DataModel.RealTime = DataModel.RealTimeList.FirstOrDefault(p => p.Key == type)
                                ?? DataModel.RealTimeList[0];
        }

        private void InitEnabledLowPower()
        {
            var type = DataModel.EnabledLowPower?.Key ?? 0;

            DataModel.EnabledLowPowerList = GetEnumShowList<LowPowerEnabledType>();

            DataModel.EnabledLowPower = DataModel.EnabledLowPowerList.FirstOrDefault(p => p.Key == type)
                                ?? DataModel.EnabledLowPowerList[0];
        }

        /// <summary>
        /// Same rebuild-and-reselect pattern as InitRealTime, except the fallback key is cast to
        /// SystemTimingEnabledType to match this list's key type.
        /// </summary>
        private void InitEnabledSystemCalc()
        {
            var type = DataModel.EnabledSystemCalc?.Key ?? (SystemTimingEnabledType)0;

            DataModel.EnabledSystemCalcList = GetEnumShowList<SystemTimingEnabledType>();

            DataModel.EnabledSystemCalc = DataModel.EnabledSystemCalcList.FirstOrDefault(p => p.Key == type)
                                ?? DataModel.EnabledSystemCalcList[0];
        }

        private void InitOtaSupport()
        {
            var type = DataModel.OtaSupport?.Key ?? 0;

            DataModel.OtaSupportList = GetEnumShowList<BoolType>();

            DataModel.OtaSupport = DataModel.OtaSupportList.FirstOrDefault(p => p.Key == type)
                                ?? DataModel.OtaSupportList[0];
        }

        /// <summary>
        /// English uses an IntervalWidth of 20 and every other language uses 80. All four enum
        /// lists are then rebuilt, so their display text follows the new language while each
        /// selection is kept by key.
        /// </summary>
        private void ChangeLanguage(LanguageType type)
        {
            if (type == LanguageType.English)
            {
                DataModel.IntervalWidth = 20;
            }
            else
            {
                DataModel.IntervalWidth = 80;
            }

            InitRealTime();

            InitEnabledLowPower();
            InitEnabledSystemCalc();
            InitOtaSupport();
        }

        /// <summary>
        /// The collection is copied with ToList before it is handed off together with
        /// dataBLL.ReportCmd, which is used to send the report.
        /// </summary>
        private void ReportNormalInfo(ObservableCollection<DPCmdInfo> dpInfo)
        {
            if (!dataBLL.PortSever.ConnectEntity.IsOpen)
            {
                return;
            }

            ReportDpInfo(dpInfo.ToList(), dataBLL.ReportCmd);
        }

        private void ReportRecordInfo(ReportDpInfo<BleDoorLockDpTimeType> model)
        {
            if (!dataBLL.PortSever.ConnectEntity.IsOpen)
            {
                return;
            }

            // The time type enum is passed as its int value along with the data type, so the
            // record report carries its timestamp format.
            ReportDpInfo(model.DPCmdInfoList.ToList(), dataBLL.ReportCmd, (int)model.TimeType, model.DataType);
        }

        /// <summary>
        /// Each byte array in the list is passed with dataBLL.SendData as the send method. Nothing
        /// is sent while the connection is closed.
        /// </summary>
        private void SendHexCmd(List<byte[]> msg)
        {
            if (!dataBLL.PortSever.ConnectEntity.IsOpen)
            {
                return;
            }

            SendHexCmdInfo(msg, dataBLL.SendData);
        }

        /// <summary>
        /// Overload resolution sends this call to a different SendDpExceptionCmd with two
        /// parameters, not back into this one-parameter method.
        /// </summary>
        private void SendDpExceptionCmd(List<string> list)
        {
            if (!dataBLL.PortSever.ConnectEntity.IsOpen)
            {
                return;
            }

            SendDpExceptionCmd(list, dataBLL.SendData);
        }

        #endregion

        #region 命令

        private RelayCommand _resetCommand = null;
        /// <summary>
        /// If nothing has been assigned through the setter, each get builds a RelayCommand bound to
        /// dataBLL.ResetModule. The same pattern applies to every command below, each bound to the
        /// BLL method it names.
        /// </summary>
        public RelayCommand ResetCommand
        {
            get
            {
                return _resetCommand ?? new RelayCommand(dataBLL.ResetModule);
            }
            set { _resetCommand = value; }
        }

        private RelayCommand _realTimeCommand = null;
        public RelayCommand RealTimeCommand
        {
            get
            {
                return _realTimeCommand ?? new RelayCommand(dataBLL.GetRealTime);
            }
            set { _realTimeCommand = value; }
        }

        private RelayCommand _rfTestCommand = null;
        public RelayCommand RfTestCommand
        {
            get
            {
                return _rfTestCommand ?? new RelayCommand(dataBLL.RfTest);
            }
            set { _rfTestCommand = value; }
        }

        private RelayCommand _enabledLowPowerCommand = null;
        public RelayCommand EnabledLowPowerCommand
        {
            get
            {
                return _enabledLowPowerCommand ?? new RelayCommand(dataBLL.EnabledLowPower);
            }
            set { _enabledLowPowerCommand = value; }
        }

        private RelayCommand _modifyBroadcastIntervalCommand = null;
        public RelayCommand ModifyBroadcastIntervalCommand
        {
            get
            {
                return _modifyBroadcastIntervalCommand ?? new RelayCommand(dataBLL.ModifyBroadcastInterval);
            }
            set { _modifyBroadcastIntervalCommand = value; }
        }

        private RelayCommand _enabledSystemCalcCommand = null;
        public RelayCommand EnabledSystemCalcCommand
        {
            get
            {
                return _enabledSystemCalcCommand ?? new RelayCommand(dataBLL.EnabledSystemCalc);
            }
            set { _enabledSystemCalcCommand = value; }
        }

        private RelayCommand _moduleUnboundCommand = null;
        public RelayCommand ModuleUnboundCommand
        {
            get
            {
                return _moduleUnboundCommand ?? new RelayCommand(dataBLL.ModuleUnbound);
            }
            set { _moduleUnboundCommand = value; }
        }

        private RelayCommand _disconnectBluetoothCommand = null;
        public RelayCommand DisconnectBluetoothCommand
        {
            get
            {
                return _disconnectBluetoothCommand ?? new RelayCommand(dataBLL.DisconnectBluetooth);
            }
            set { _disconnectBluetoothCommand = value; }
        }

        private RelayCommand _connectStatusCommand = null;
        public RelayCommand ConnectStatusCommand
        {
            get
            {
                return _connectStatusCommand ?? new RelayCommand(dataBLL.QueryConnectStatus);
            }
            set { _connectStatusCommand = value; }
        }

        private RelayCommand _mcuVerCommand = null;

        public RelayCommand McuVerCommand
        {
            get
            {
                return _mcuVerCommand ?? new RelayCommand(dataBLL.SendMcuVer);
            }
            set { _mcuVerCommand = value; }
        }

        private RelayCommand _historyFileCommand = null;

        public RelayCommand HistoryFileCommand
        {
            get
            {
                // Bound to dataBLL.ClearHistoryFile, which clears the history file, even though
                // the property is named HistoryFileCommand.
                return _historyFileCommand ?? new RelayCommand(dataBLL.ClearHistoryFile);
            }
            set { _historyFileCommand = value; }
        }

        private RelayCommand _resetNewCommand = null;

        public RelayCommand ResetNewCommand
        {
            get
            {
                // Bound to ResetModuleNew, a separate BLL method from the one behind ResetCommand.
                return _resetNewCommand ?? new RelayCommand(dataBLL.ResetModuleNew);
            }
            set { _resetNewCommand = value; }
        }

        #endregion
    }
}
