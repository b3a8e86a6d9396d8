/*
 * Acts as the view model for a BLE door-lock MCU debugging screen. It seeds a DoorLockMCUModel and
 * shares that same instance with a DoorLockMCUBLL and with the base class. Its commands forward
 * view actions straight to BLL methods. After Register is called, Messenger traffic from other
 * view models goes to base-class helpers along with BLL send delegates, but only while the BLL's
 * port connection is open. A language change rebuilds the enum-backed selection lists, keeps the
 * chosen keys, and refreshes the display text of unlock-method entries.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Calrebex.Debugging.BLE.BLL;
using Calrebex.Debugging.BLE.Model;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.Enum;
using Newtonsoft.Json.Linq;
using Calrebex.Debugging.Common.Enum.BLE;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.ViewModel;

namespace Calrebex.Debugging.BLE.ViewModel
{
    /// <summary>
    /// The constructor fills the inherited baseModel, baseBLL and StartOrStopDebuggingHandler, so
    /// base-class behaviour acts on this screen's model and BLL.
    /// </summary>
    public class DoorLockMCUViewModel : AppBaseViewModel
    {
        /// <summary>
        /// Backing fields for the commands below. A getter returns the stored instance only after
        /// its setter has run. Otherwise it builds a new RelayCommand on each read and does not
        /// save it.
        /// </summary>
        private RelayCommand _resetCommand;
        private RelayCommand _moduleUnboundCommand;
        private RelayCommand _realTimeCommand;
        private RelayCommand _connectStatusCommand;
        private RelayCommand _rfTestCommand;
        private RelayCommand _mcuVerCommand;
        private RelayCommand _historyFileCommand;
        private RelayCommand _lowPowerBroadcastIntervalCommand;
        /// <summary>
        /// Carries a SystemTimingEnabledType command parameter, which SystemTimingCommand passes on
        /// to dataBLL.SystemTiming.
        /// </summary>
        private RelayCommand<SystemTimingEnabledType> _systemTimingCommand;
        private RelayCommand _disconnectBluetoothCommand;
        private RelayCommand _wakeUpTimeCommand;
        private RelayCommand _dynamicPasswordCommand;
        private RelayCommand _requestOnlineCommand;
        private RelayCommand _offlinePasswordCommand;
        /// <summary>
        /// This and _accessoryFuncCommand take a BoolType command parameter from the view instead
        /// of no argument.
        /// </summary>
        private RelayCommand<BoolType> _bleBroadcastEnableCommand;
        private RelayCommand _moduleVersionCommand;
        private RelayCommand<BoolType> _accessoryFuncCommand;
        private RelayCommand _cleanUnlockMethodCommand;

        /// <summary>
        /// 传参
        /// </summary>
        public DoorLockMCUModel DataModel
        {
            get => dataModel;
            set
            {
                // Assigning a new model only raises change notification. baseModel and
                // dataBLL.DataModel keep the instance wired in the constructor.
                dataModel = value;
                this.RaisePropertyChanged(() => DataModel);
            }
        }
        /// <summary>
        /// 传参
        /// </summary>
        private DoorLockMCUBLL dataBLL = new DoorLockMCUBLL();
        /// <summary>
        /// Created at field initialisation so the constructor can set defaults on it before handing
        /// it to baseModel and dataBLL.
        /// </summary>
        private DoorLockMCUModel dataModel = new DoorLockMCUModel();

        /// <summary>
        /// Register is not called here, so Messenger messages reach this instance only after a
        /// caller invokes Register separately.
        /// </summary>
        public DoorLockMCUViewModel()
        {
            // Version strings and packet length limits are set before the model is shared, so the
            // BLL and base class see them from the start.
            DataModel.ProVer = "1.0.0";
            DataModel.HardwareVer = "1.0.0";
            DataModel.MaxSinglePackageLen = 200;
            DataModel.OtaMaxLen = 100;
            // baseModel, baseBLL and dataBLL.DataModel all end up referring to this one model
            // instance. Changes made by the BLL or the base class therefore land in the model the
            // view binds to.
            baseModel = DataModel;
            baseBLL = dataBLL;
            dataBLL.DataModel = DataModel;
            // Runs after the BLL has received its model, passing the BLE and DoorLock names to the
            // BLL's directory setup.
            dataBLL.InitDir("BLE", "DoorLock");
            // The base class invokes this delegate when debugging is started or stopped.
            StartOrStopDebuggingHandler = StartOrStopDebugging;
            // Must run before the view reads ProtocolVersion, since it creates and selects the
            // only entry.
            InitProtocolVersion();
            InitDataSet();
            // Runs last so the Init methods and the unlock-method refresh see a fully wired model
            // and BLL. This first call also builds the RealTime, OtaSupport and BleOfflineTimeType
            // lists.
            ChangeLanguage(GlobalParas.CurrentConf.Language);
        }

        /// <summary>
        /// 初始化串口协议版本
        /// </summary>
        private void InitProtocolVersion()
        {
            // Offers a single protocol version, key 0 shown as "0", and selects it straight away.
            var info = new ComboBoxInfoModel<int> { Key = 0, DisplayName = "0" };
            DataModel.ProtocolVersionList.Add(info);
            DataModel.ProtocolVersion = DataModel.ProtocolVersionList[0];
        }

        private void StartOrStopDebugging(bool isStart)
        {
            // Only a start request (true) does work here. A stop request (false) passes through
            // with no action in this view model.
            if (isStart)
            {
                dataBLL.Start();
            }
        }

        /// <summary>
        /// 注册消息
        /// </summary>
        public void Register()
        {
            // 语言改变时触发
            Messenger.Default.Register<LanguageType>(this, GlobalMessageCmd.LanguageChangeCmd, msg => ChangeLanguage(msg));
            // 正常上下行数据报文
            Messenger.Default.Register<ObservableCollection<DPCmdInfo>>(this, DataPointName + GlobalMessageCmd.DpMsgEndPart, msg => ReportNormalInfo(msg));
            // 记录类上下行数据报文
            Messenger.Default.Register<ReportDpInfo<BleDoorLockDpTimeType>>(this, DataPointName + GlobalMessageCmd.DpMsgEndPartEx, msg => ReportRecordInfo(msg));
            // 发送十六进制报文
            Messenger.Default.Register<List<byte[]>>(this, HexSendName, msg => SendHexCmd(msg));
            // 发送异常报文
            Messenger.Default.Register<List<string>>(this, DPExceptionName + GlobalMessageCmd.SendDpExceptionEndPart, msg => SendDpExceptionCmd(msg));
            // 停止异常报文
            Messenger.Default.Register<bool>(this, DPExceptionName + GlobalMessageCmd.StopDpExceptionEndPart, msg => StopSendDpExceptionCmd(msg));
            // 报文指令状态上报
            Messenger.Default.Register<DoorLockDPStatusType>(this, DataPointName + GlobalMessageCmd.DpMsgEndPart, msg =>
            {
                // Shares its token with the ReportNormalInfo registration. The Messenger separates
                // them by message type, so a DoorLockDPStatusType lands here and is stored on the
                // BLL as DpReturnStatus.
                dataBLL.DpReturnStatus = msg;
            });
        }

        /// <summary>
        /// 设置实时上下行时间类型
        /// </summary>
        private void InitRealTime()
        {
            // Saves the current selection's key before the list is replaced. When nothing is
            // selected yet, CustomTime is used.
            var type = DataModel.RealTime?.Key ?? RealTimeType.CustomTime;
            DataModel.RealTimeList = GetEnumShowList<RealTimeType>();
            // Re-selects the entry with the saved key in the rebuilt list, so a language change
            // keeps the user's choice. If no entry matches, the first entry is taken.
            DataModel.RealTime = DataModel.RealTimeList.FirstOrDefault(p => p.Key == type) ?? DataModel.RealTimeList[0];
        }

        /// <summary>
        /// 设置OTA是否支持升级
        /// </summary>
        private void InitOtaSupport()
        {
            // Same pattern as InitRealTime. The saved key defaults to BoolType.No when OtaSupport
            // is still null.
            var type = DataModel.OtaSupport?.Key ?? BoolType.No;
            DataModel.OtaSupportList = GetEnumShowList<BoolType>();
            DataModel.OtaSupport = DataModel.OtaSupportList.FirstOrDefault(p => p.Key == type) ?? DataModel.OtaSupportList[0];
        }

        /// <summary>
        /// 设置蓝牙离线时间类型
        /// </summary>
        private void InitBleOfflineTimeType()
        {
            // Same pattern again. The saved key defaults to ModuleInternalTime on the first run,
            // when no selection exists.
            var type = DataModel.BleOfflineTimeType?.Key ?? BleOfflineTimeType.ModuleInternalTime;
            DataModel.BleOfflineTimeTypeList = GetEnumShowList<BleOfflineTimeType>();
            DataModel.BleOfflineTimeType = DataModel.BleOfflineTimeTypeList.FirstOrDefault(p => p.Key == type) ?? DataModel.BleOfflineTimeTypeList[0];
        }

        /// <summary>
        /// 语言改变
        /// </summary>
        private void ChangeLanguage(LanguageType type)
        {
            // English gets an IntervalWidth of 20. Every other LanguageType gets 80.
            if (type == LanguageType.English)
            {
                DataModel.IntervalWidth = 20;
            }
            else
            {
                DataModel.IntervalWidth = 80;
            }
            // Each Init call rebuilds its list and restores the prior key, so these run on every
            // language change, not only at startup.
            InitRealTime();
            InitOtaSupport();
            InitBleOfflineTimeType();
            // 根据语言改变开锁方式等数据
            if (DataModel.UnlockMethodList.Count > 0)
            {
                // Iterates a copy made by ToList and sets the Show properties on each existing
                // item in place. The items are updated, not replaced.
                DataModel.UnlockMethodList.ToList().ForEach(p =>
                {
                    // The unlock type, administrator flag and effective times are re-translated
                    // through the BLL. Only the stored raw values decide the new text.
                    p.UnlockTypeShow = dataBLL.GetUnlockTypeShow(p.UnlockType);
                    p.AdministratorFlagShow = dataBLL.GetAdministratorFlagShow(p.AdministratorFlag);
                    p.EffectTimesShow = dataBLL.GetEffectiveTimesShow(p.EffectTimes);
                });
            }
        }

        /// <summary>
        /// 上报指令值
        /// </summary>
        private void ReportNormalInfo(ObservableCollection<DPCmdInfo> dpInfo)
        {
            // A normal DP report that arrives while the connection is closed is ignored here, not
            // queued.
            if (dataBLL.PortSever.ConnectEntity.IsOpen)
            {
                // Normal reports pass a fixed time-type value of 1 with NormalDp. ReportRecordInfo
                // passes the record's own TimeType and DataType instead.
                ReportDpInfo(dpInfo.ToList(), dataBLL.ReportCmd, 1, DpDataType.NormalDp);
            }
        }

        /// <summary>
        /// 上报开锁记录
        /// </summary>
        private void ReportRecordInfo(ReportDpInfo<BleDoorLockDpTimeType> model)
        {
            if (dataBLL.PortSever.ConnectEntity.IsOpen)
            {
                // The BleDoorLockDpTimeType is cast to int for the shared base helper. Records use
                // the same dataBLL.ReportCmd delegate as normal reports.
                ReportDpInfo(model.DPCmdInfoList.ToList(), dataBLL.ReportCmd, (int)model.TimeType, model.DataType);
            }
        }

        private void SendHexCmd(List<byte[]> msg)
        {
            if (dataBLL.PortSever.ConnectEntity.IsOpen)
            {
                // dataBLL.SendData is handed over as the sending delegate, so the base helper
                // sends the hex packets through this screen's BLL.
                SendHexCmdInfo(msg, dataBLL.SendData);
            }
        }

        /// <summary>
        /// 发送异常报文
        /// </summary>
        /// <param name="list"></param>
        private void SendDpExceptionCmd(List<string> list)
        {
            if (dataBLL.PortSever.ConnectEntity.IsOpen)
            {
                // Calls the two-argument base overload, not itself. The extra SendData delegate
                // selects that overload.
                SendDpExceptionCmd(list, dataBLL.SendData);
            }
        }

        #region 命令
        #region 复位
        public RelayCommand ResetCommand
        {
            get
            {
                if (_resetCommand == null)
                {
                    // Until ResetCommand is assigned, each read yields a new command bound to
                    // dataBLL.ResetModule. Its execute action simply calls that BLL method.
                    return new RelayCommand(
                        dataBLL.ResetModule);
                }

                return _resetCommand;
            }

            set => _resetCommand = value;
        }
        #endregion

        #region 解绑
        public RelayCommand ModuleUnboundCommand
        {
            get
            {
                if (_moduleUnboundCommand == null)
                {
                    // Same unsaved-instance pattern. Executing it calls dataBLL.ModuleUnbound with
                    // no argument.
                    return new RelayCommand(
                        dataBLL.ModuleUnbound);
                }

                return _moduleUnboundCommand;
            }

            set => _moduleUnboundCommand = value;
        }

        #endregion

        #region 实时时间
        public RelayCommand RealTimeCommand
        {
            get
            {
                if (_realTimeCommand == null)
                {
                    // Executing it calls dataBLL.GetRealTime. The view model adds no checks of its
                    // own, such as the open-port check used for reports.
                    return new RelayCommand(
                        dataBLL.GetRealTime);
                }
                return _realTimeCommand;
            }

            set => _realTimeCommand = value;
        }
        #endregion

        #region 网络连接状态
        public RelayCommand ConnectStatusCommand
        {
            get
            {
                if (_connectStatusCommand == null)
                {
                    // Forwards to dataBLL.QueryConnectStatus. Any result reaches the view only
                    // through the shared model.
                    return new RelayCommand(
                        dataBLL.QueryConnectStatus);
                }

                return _connectStatusCommand;
            }

            set => _connectStatusCommand = value;
        }
        #endregion
        
        #region RF测试
        public RelayCommand RfTestCommand
        {
            get
            {
                if (_rfTestCommand == null)
                {
                    // Forwards to dataBLL.RfTest, under the same unsaved-instance getter pattern
                    // as the other commands.
                    return new RelayCommand(
                        dataBLL.RfTest);
                }

                return _rfTestCommand;
            }

            set => _rfTestCommand = value;
        }
        #endregion

        #region MCU版本号
        public RelayCommand McuVerCommand
        {
            get
            {
                if (_mcuVerCommand == null)
                {
                    // Forwards to dataBLL.SendMcuVer. It uses the BLL's view of the model, which
                    // starts with the constructor's default version values.
                    return new RelayCommand(
                        dataBLL.SendMcuVer);
                }

                return _mcuVerCommand;
            }

            set => _mcuVerCommand = value;
        }
        #endregion

        #region 清除历史记录
        public RelayCommand HistoryFileCommand
        {
            get
            {
                if (_historyFileCommand == null)
                {
                    // Forwards to dataBLL.ClearHistoryFile. This view model touches no files
                    // directly.
                    return new RelayCommand(
                        dataBLL.ClearHistoryFile);
                }

                return _historyFileCommand;
            }

            set => _historyFileCommand = value;
        }
        #endregion

        #region 低功耗广播间隔
        public RelayCommand LowPowerBroadcastIntervalCommand
        {
            get
            {
                if (_lowPowerBroadcastIntervalCommand == null)
                {
                    // Forwards to dataBLL.ModifyBroadcastInterval. Any interval value comes from
                    // the shared model, since no parameter is passed.
                    return new RelayCommand(
                        dataBLL.ModifyBroadcastInterval); ;
                }

                return _lowPowerBroadcastIntervalCommand;
            }
            set => _lowPowerBroadcastIntervalCommand = value;
        }
        #endregion

        #region 系统定时
        public RelayCommand<SystemTimingEnabledType> SystemTimingCommand
        {
            get
            {
                if (_systemTimingCommand == null)
                {
                    // The view's command parameter arrives typed as SystemTimingEnabledType and is
                    // passed unchanged to dataBLL.SystemTiming.
                    return new RelayCommand<SystemTimingEnabledType>(type => dataBLL.SystemTiming(type));
                }

                return _systemTimingCommand;
            }

            set => _systemTimingCommand = value;
        }
        #endregion

        #region 断开蓝牙
        public RelayCommand DisconnectBluetoothCommand
        {
            get
            {
                if (_disconnectBluetoothCommand == null)
                {
                    // Forwards to dataBLL.DisconnectBluetooth without touching the port state this
                    // view model checks elsewhere.
                    return new RelayCommand(
                        dataBLL.DisconnectBluetooth);
                }

                return _disconnectBluetoothCommand;
            }

            set => _disconnectBluetoothCommand = value;
        }
        #endregion

        #region 唤醒时间
        public RelayCommand WakeUpTimeCommand
        {
            get
            {
                if (_wakeUpTimeCommand == null)
                {
                    // Forwards to dataBLL.SetWakeUpTime. The time value comes from the shared
                    // model, not from a command parameter.
                    return new RelayCommand(
                        dataBLL.SetWakeUpTime);
                }

                return _wakeUpTimeCommand;
            }

            set => _wakeUpTimeCommand = value;
        }
        #endregion

        #region 动态密码
        public RelayCommand DynamicPasswordCommand
        {
            get
            {
                if (_dynamicPasswordCommand == null)
                {
                    // Forwards to dataBLL.OpenByDynamicPassword. No password text passes through
                    // this view model.
                    return new RelayCommand(
                        dataBLL.OpenByDynamicPassword);
                }

                return _dynamicPasswordCommand;
            }

            set => _dynamicPasswordCommand = value;
        }
        #endregion

        #region 请求连接
        public RelayCommand RequestOnlineCommand
        {
            get
            {
                if (_requestOnlineCommand == null)
                {
                    // Forwards to dataBLL.RequestOnline, with the same pattern and no argument.
                    return new RelayCommand(
                        dataBLL.RequestOnline);
                }

                return _requestOnlineCommand;
            }

            set => _requestOnlineCommand = value;
        }
        #endregion

        #region 离线密码
        public RelayCommand OfflinePasswordCommand
        {
            get
            {
                if (_offlinePasswordCommand == null)
                {
                    // Forwards to dataBLL.OpenByOfflinePassword. It is a separate BLL entry point
                    // from the dynamic-password command.
                    return new RelayCommand(
                        dataBLL.OpenByOfflinePassword);
                }

                return _offlinePasswordCommand;
            }

            set => _offlinePasswordCommand = value;
        }
        #endregion

        #region 蓝牙广播开关
        public RelayCommand<BoolType> BleBroadcastEnableCommand
        {
            get
            {
                if (_bleBroadcastEnableCommand == null)
                {
                    // The BoolType command parameter from the view decides the value passed to
                    // dataBLL.BleBroadcastEnable.
                    return new RelayCommand<BoolType>(type => dataBLL.BleBroadcastEnable(type));
                }

                return _bleBroadcastEnableCommand;
            }

            set => _bleBroadcastEnableCommand = value;
        }
        #endregion

        #region 查询模块固件版本
        public RelayCommand ModuleVersionCommand
        {
            get
            {
                if (_moduleVersionCommand == null)
                {
                    // Forwards to dataBLL.QueryModuleVersion with no argument.
                    return new RelayCommand(
                        dataBLL.QueryModuleVersion);
                }

                return _moduleVersionCommand;
            }

            set => _moduleVersionCommand = value;
        }
        #endregion

        #region 报文解析开关
        public RelayCommand<BoolType> AccessoryFuncCommand
        {
            get
            {
                if (_accessoryFuncCommand == null)
                {
                    // The BoolType parameter is passed to dataBLL.AccessoryFuncEnable, the same
                    // way BleBroadcastEnableCommand does.
                    return new RelayCommand<BoolType>(type => dataBLL.AccessoryFuncEnable(type));
                }

                return _accessoryFuncCommand;
            }

            set => _accessoryFuncCommand = value;
        }
        #endregion

        #region 清空开锁方式
        public RelayCommand CleanUnlockMethodCommand
        {
            get
            {
                if (_cleanUnlockMethodCommand == null)
                {
                    return new RelayCommand(
                        () =>
                        {
                            // Clears UnlockMethodList in place instead of assigning a new list, so
                            // any holder of that reference sees it empty. This action itself sends
                            // nothing through the BLL.
                            DataModel.UnlockMethodList.Clear();
                        });
                }

                return _cleanUnlockMethodCommand;
            }

            set => _cleanUnlockMethodCommand = value;
        }
        #endregion
        #endregion
    }
}
