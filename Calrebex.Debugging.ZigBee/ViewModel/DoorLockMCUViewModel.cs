/*
 * Hosts the ZigBee door-lock MCU debugging screen. It binds one DoorLockMCUModel to the UI, to the
 * base view model (through baseModel) and to a DoorLockMCUBLL that does the port work. Messenger
 * messages for data points, hex frames and DP exception frames go to base-class helpers that get
 * the BLL's send or report methods, but only while the port is open. Most commands call straight
 * into the BLL. The remote-password list is kept here, with its Index values renumbered after each
 * delete. Register must be called separately after construction, because the constructor does not
 * subscribe to any messages.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.ViewModel;
using Calrebex.Debugging.ZigBee.BLL;
using Calrebex.Debugging.ZigBee.Model;

namespace Calrebex.Debugging.ZigBee.ViewModel
{
    public class DoorLockMCUViewModel : AppBaseViewModel
    {
        /// <summary>
        /// 复位命令
        /// </summary>
        private RelayCommand _resetCommand;
        /// <summary>
        /// 配置模组命令
        /// </summary>
        private RelayCommand _configModularCommand;
        /// <summary>
        /// 时间同步
        /// </summary>
        private RelayCommand _timeSynchronizationCommand;
        /// <summary>
        /// 唤醒模组
        /// </summary>
        private RelayCommand _wakeupmoduleCommand;
        /// <summary>
        /// 查询模组入网状态
        /// </summary>
        private RelayCommand _moduleNetworkCommand;
        /// <summary>
        /// 功能测试
        /// </summary>
        private RelayCommand _functionTestCommand;
        /// <summary>
        /// 临时密码解锁
        /// </summary>
        private RelayCommand _tmpPasswordUnlockCommand;
        /// <summary>
        /// 添加远程密码
        /// </summary>
        private RelayCommand _addRemotePasswordCommand;
        /// <summary>
        /// 删除远程密码
        /// </summary>
        private RelayCommand _delRemotePasswordCommand;
        /// <summary>
        /// 离线一次性动态密码
        /// </summary>
        private RelayCommand _reportOffLineDynamicPwdCommand;

        /// <summary>
        /// The field initializers for dataBLL and dataModel run before this body, so DataModel is
        /// never null here. The steps run in this order: model defaults, then sharing the one model
        /// instance with the base class and the BLL, then protocol version, then language-dependent
        /// lists.
        /// </summary>
        public DoorLockMCUViewModel()
        {
            DataModel.ProVer = "1.0.0";
            DataModel.OtaTransEveryLen = 10;
            // The base view model and the BLL get the same instance assigned here. A later
            // DataModel setter call replaces only this view model's reference unless these lines
            // run again.
            baseModel = DataModel;
            baseBLL = dataBLL;
            dataBLL.DataModel = DataModel;
            StartOrStopDebuggingHandler = new StartOrStopDebuggingDelegate(StartOrStopDebugging);
            InitProtocolVersion();
            InitDataSet();
            // Fills in the OTA choices and the localized password display texts for the starting
            // language. The same method runs again on each language change message.
            ChangeLanguage(GlobalParas.CurrentConf.Language);
        }

        /// <summary>
        /// 初始化协议版本
        /// </summary>
        private void InitProtocolVersion()
        {
            // Offers a single protocol version, key 3, and selects it. This relies on the list
            // being empty beforehand so that index 0 is this entry.
            ComboBoxInfoModel<int> verModel = new ComboBoxInfoModel<int>();
            verModel.Key = 3;
            verModel.DisplayName = "3";
            DataModel.ProtocolVersionList.Add(verModel);
            DataModel.ProtocolVersion = DataModel.ProtocolVersionList[0];
        }

        /// <summary>
        /// 开始或停止调试
        /// </summary>
        /// <param name="isStart"></param>
        private void StartOrStopDebugging(bool isStart)
        {
            // Only the start case does anything. A false argument leaves the BLL running as it is.
            if (isStart)
            {
                dataBLL.Start();
            }
        }

        /// <summary>
        /// 初始化注册
        /// </summary>
        public void Register()
        {
            // Each subscription passes false as keepTargetAlive, so MvvmLight holds the handlers
            // weakly. The data-point, hex and exception tokens are this instance's name properties
            // joined with fixed suffixes, so only senders that use the same names reach this view
            // model.
            Messenger.Default.Register<LanguageType>(this, GlobalMessageCmd.LanguageChangeCmd, msg => ChangeLanguage(msg), false);
            Messenger.Default.Register<ObservableCollection<DPCmdInfo>>(this, DataPointName + GlobalMessageCmd.DpMsgEndPart, msg => ReportNormalInfo(msg), false);
            Messenger.Default.Register<ReportDpInfo<DpTimeType>>(this, DataPointName + GlobalMessageCmd.DpMsgEndPartEx, msg => ReportRecordInfo(msg), false);
            Messenger.Default.Register<List<byte[]>>(this, HexSendName, msg => SendHexCmd(msg), false);
            Messenger.Default.Register<List<string>>(this, DPExceptionName + GlobalMessageCmd.SendDpExceptionEndPart, msg => SendDpExceptionCmd(msg), false);
            Messenger.Default.Register<bool>(this, DPExceptionName + GlobalMessageCmd.StopDpExceptionEndPart, msg => StopSendDpExceptionCmd(msg), false);
            // Dynamic-password requests skip the open-port check and go straight to the BLL.
            Messenger.Default.Register<DynamicPasswordModel>(this, DataModel.DynamicPasswordMessageId, msg => dataBLL.OpenByDynamicPassword(msg), false);
        }

        /// <summary>
        /// 初始化支持OTA
        /// </summary>
        private void InitSupportOta()
        {
            // Keeps the current choice across a rebuild of the list. On the first call SupportOta
            // is null, so No is used.
            BoolType key = DataModel.SupportOta?.Key ?? BoolType.No;
            DataModel.SupportOtaList = GetEnumShowList<BoolType>();
            // If the rebuilt list has no item with the saved key, the first entry is selected
            // instead.
            DataModel.SupportOta = DataModel.SupportOtaList.FirstOrDefault(p => p.Key == key) ?? DataModel.SupportOtaList[0];
        }

        /// <summary>
        /// 改变语言
        /// </summary>
        /// <param name="type"></param>
        private void ChangeLanguage(LanguageType type)
        {
            // English gets the narrower spacing of 40. Every other language gets 80.
            if (type == LanguageType.English)
            {
                DataModel.IntervalWidth = 40;
            }
            else
            {
                DataModel.IntervalWidth = 80;
            }
            InitSupportOta();
            // Changes only display texts, not the list itself. A password whose IsDisposable or
            // OptAuthority matches none of the branches keeps its old text.
            DataModel.TemporaryPasswordList.ToList().ForEach(p =>
            {
                if (p.IsDisposable == true)
                {
                    // The texts come from the shared resource dictionary, so they follow whatever
                    // resources are loaded for the current language.
                    p.IsDisposableShow = SingletonInfo.GetInstance().globalresdic["Dict_Yes"].ToString();
                }
                else if (p.IsDisposable == false)
                {
                    p.IsDisposableShow = SingletonInfo.GetInstance().globalresdic["Dict_No"].ToString();
                }
                if (p.OptAuthority == OperationAuthority.Add)
                {
                    p.OperationTypeShow = SingletonInfo.GetInstance().globalresdic["Dict_Add"].ToString();
                }
                else if (p.OptAuthority == OperationAuthority.Modify)
                {
                    p.OperationTypeShow = SingletonInfo.GetInstance().globalresdic["Dict_Modify"].ToString();
                }
                else if (p.OptAuthority == OperationAuthority.Freeze)
                {
                    p.OperationTypeShow = SingletonInfo.GetInstance().globalresdic["Dict_Freeze"].ToString();
                }
                else if (p.OptAuthority == OperationAuthority.Unfreeze)
                {
                    p.OperationTypeShow = SingletonInfo.GetInstance().globalresdic["Dict_Unfreeze"].ToString();
                }
            });
        }

        /// <summary>
        /// 接受正常信息
        /// </summary>
        /// <param name="dpInfo"></param>
        private void ReportNormalInfo(ObservableCollection<DPCmdInfo> dpInfo)
        {
            // When the port is closed the data points are dropped without notice. The normal path
            // passes time type 0 and the NormalDp data type.
            if (dataBLL.PortSever.ConnectEntity.IsOpen)
            {
                ReportDpInfo(dpInfo.ToList(), dataBLL.ReportCmd, 0, DpDataType.NormalDp, "");
            }
        }

        /// <summary>
        /// 接受记录信息
        /// </summary>
        /// <param name="model"></param>
        private void ReportRecordInfo(ReportDpInfo<DpTimeType> model)
        {
            if (dataBLL.PortSever.ConnectEntity.IsOpen)
            {
                // Record reports carry their own time type, cast to int, and their own data type.
                // This differs from the normal path, which uses fixed values.
                ReportDpInfo(model.DPCmdInfoList.ToList(), dataBLL.ReportCmd, (int)model.TimeType, model.DataType, "");
            }
        }

        /// <summary>
        /// 发送Hex命令
        /// </summary>
        /// <param name="list"></param>
        private void SendHexCmd(List<byte[]> list)
        {
            // Frames that arrive while the port is closed are discarded, not queued.
            if (dataBLL.PortSever.ConnectEntity.IsOpen)
            {
                SendHexCmdInfo(list, dataBLL.SendData);
            }
        }

        /// <summary>
        /// 发送DP异常指令
        /// </summary>
        /// <param name="list"></param>
        private void SendDpExceptionCmd(List<string> list)
        {
            if (dataBLL.PortSever.ConnectEntity.IsOpen)
            {
                // Calls the base-class overload, which takes a send delegate, not this method
                // again.
                SendDpExceptionCmd(list, dataBLL.SendData);
            }
        }

        #region ICommand

        /// <summary>
        /// 复位
        /// </summary>
        public RelayCommand ResetCommand
        {
            get
            {
                // Until a setter assigns a command, each read of this property builds a new
                // RelayCommand around the BLL method. The same pattern applies to each command
                // property below.
                if (_resetCommand == null)
                {
                    return new RelayCommand(dataBLL.ResetModule);
                }
                return _resetCommand;
            }
            set
            {
                _resetCommand = value;
            }
        }

        /// <summary>
        /// 配置模组
        /// </summary>
        public RelayCommand ConfigModularCommand
        {
            get
            {
                if (_configModularCommand == null)
                {
                    return new RelayCommand(dataBLL.ConfigModule);
                }
                return _configModularCommand;
            }
            set
            {
                _configModularCommand = value;
            }
        }

        /// <summary>
        /// 时间同步
        /// </summary>
        public RelayCommand TimeSynchronizationCommand
        {
            get
            {
                if (_timeSynchronizationCommand == null)
                {
                    return new RelayCommand(dataBLL.TimeSynchronization);
                }
                return _timeSynchronizationCommand;
            }
            set
            {
                _timeSynchronizationCommand = value;
            }
        }

        /// <summary>
        /// 唤醒模组
        /// </summary>
        public RelayCommand WakeUpModuleCommand
        {
            get
            {
                if (_wakeupmoduleCommand == null)
                {
                    return new RelayCommand(dataBLL.WakeUpModule);
                }
                return _wakeupmoduleCommand;
            }
            set
            {
                _wakeupmoduleCommand = value;
            }
        }

        /// <summary>
        /// 查询模组入网状态
        /// </summary>
        public RelayCommand ModuleNetworkCommand
        {
            get
            {
                if (_moduleNetworkCommand == null)
                {
                    return new RelayCommand(dataBLL.QueryModuleNetwork);
                }
                return _moduleNetworkCommand;
            }
            set
            {
                _moduleNetworkCommand = value;
            }
        }

        /// <summary>
        /// 功能测试
        /// </summary>
        public RelayCommand FunctionTestCommand
        {
            get
            {
                if (_functionTestCommand == null)
                {
                    return new RelayCommand(dataBLL.FunctionTest);
                }
                return _functionTestCommand;
            }
            set
            {
                _functionTestCommand = value;
            }
        }

        /// <summary>
        /// 临时密码解锁
        /// </summary>
        public RelayCommand TmpPasswordUnlockCommand
        {
            get
            {
                if (_tmpPasswordUnlockCommand == null)
                {
                    return new RelayCommand(dataBLL.TmpPasswordUnlock);
                }
                return _tmpPasswordUnlockCommand;
            }
            set
            {
                _tmpPasswordUnlockCommand = value;
            }
        }

        /// <summary>
        /// 添加远程密码
        /// </summary>
        public RelayCommand AddRemotePasswordCommand
        {
            get
            {
                if (_addRemotePasswordCommand == null)
                {
                    // Index is the one-based position at the end of the list. PasswordID is one
                    // more than the current highest ID, or 1 for an empty list. For example, with
                    // IDs 1, 2 and 5 the new entry gets Index 4 and PasswordID 6.
                    return new RelayCommand(() =>
                    {
                        RemotePasswordModel model = new RemotePasswordModel();
                        model.Index = DataModel.RemotePasswordList.Count + 1;
                        model.PasswordID = DataModel.RemotePasswordList.Count == 0 ? 1 : DataModel.RemotePasswordList.Max(p => p.PasswordID) + 1;
                        DataModel.RemotePasswordList.Add(model);
                    }, false);
                }
                return _addRemotePasswordCommand;
            }
            set
            {
                _addRemotePasswordCommand = value;
            }
        }
        /// <summary>
        /// 删除远程密码
        /// </summary>
        public RelayCommand DelRemotePasswordCommand
        {
            get
            {
                if (_delRemotePasswordCommand == null)
                {
                    return new RelayCommand(() =>
                    {
                        // If nothing is checked, the user gets a "no item selected" message and
                        // the list is left unchanged.
                        if (DataModel.RemotePasswordList.FirstOrDefault(p => p.IsChecked) == null)
                        {
                            Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_SelectedNoItem"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                        }
                        else
                        {
                            // Walks the list from the end so that RemoveAt does not shift the
                            // positions of entries still to be checked.
                            for (int i = DataModel.RemotePasswordList.Count - 1; i >= 0; i--)
                            {
                                if (DataModel.RemotePasswordList[i].IsChecked)
                                {
                                    DataModel.RemotePasswordList.RemoveAt(i);
                                }
                            }
                            // Only Index is renumbered, from 1, for the remaining entries.
                            // PasswordID values are kept, so gaps in IDs stay. For example,
                            // deleting the second of four entries leaves Index values 1, 2 and 3.
                            int intex = 1;
                            DataModel.RemotePasswordList.ToList().ForEach(p => p.Index = intex++);
                        }
                    }, false);
                }
                return _delRemotePasswordCommand;
            }
            set
            {
                _delRemotePasswordCommand = value;
            }
        }

        /// <summary>
        /// 离线一次动态密码
        /// </summary>
        public RelayCommand ReportOffLineDynamicPwdCommand
        {
            get
            {
                if (_reportOffLineDynamicPwdCommand == null)
                {
                    // Passes false as keepTargetAlive, which makes the command hold the BLL method
                    // weakly.
                    return new RelayCommand(dataBLL.ReportOffLineDynamicPwd, false);
                }
                return _reportOffLineDynamicPwdCommand;
            }
            set
            {
                _reportOffLineDynamicPwdCommand = value;
            }
        }
        #endregion

        #region Model

        /// <summary>
        /// 数据Model
        /// </summary>
        public DoorLockMCUModel DataModel
        {
            get
            {
                return dataModel;
            }
            set
            {
                dataModel = value;
                // Raises the change notice so bindings pick up the new instance. baseModel and
                // dataBLL.DataModel keep the instance they were given in the constructor.
                RaisePropertyChanged(() => DataModel);
            }
        }
        #endregion

        /// <summary>
        /// Owns the port connection used by every send path. PortSever.ConnectEntity.IsOpen gates
        /// each incoming message handler.
        /// </summary>
        private DoorLockMCUBLL dataBLL = new DoorLockMCUBLL();
        private DoorLockMCUModel dataModel = new DoorLockMCUModel();
    }
}
