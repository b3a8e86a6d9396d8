/*
 * Backs a Wi-Fi low-power MCU debugging screen. It shares one LowPowerMCUModel instance with its
 * base view model and with a LowPowerMCUBLL, so values the view binds to and values the BLL reads
 * or writes are the same object. The constructor wires that sharing and the base-class delegates;
 * Register must be called separately to subscribe to Messenger traffic. Incoming DP reports and
 * hex sends are forwarded to base-class helpers with BLL callbacks, but only while the BLL's port
 * connection is open. Button commands each map to one BLL operation.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Timers;
using System.Windows.Input;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.WiFi.BLL;
using Calrebex.Debugging.WiFi.Model;

namespace Calrebex.Debugging.WiFi.ViewModel
{
    public class LowPowerMCUViewModel : Calrebex.Debugging.Common.ViewModel.AppBaseViewModel
    {
        /// <summary>
        /// 所有数据存储
        /// </summary>
        private LowPowerMCUBLL dataBLL = new LowPowerMCUBLL();
        /// <summary>
        /// Kept as the single model instance; replacing it through the setter does not update
        /// base.baseModel or dataBLL.DataModel, which still point at the old object.
        /// </summary>
        private LowPowerMCUModel dataModel = new LowPowerMCUModel();
        public LowPowerMCUModel DataModel
        {
            get { return dataModel; }
            set
            {
                dataModel = value;
                RaisePropertyChanged(() => DataModel);
            }
        }

        public LowPowerMCUViewModel()
        {
            DataModel.ProVer = "1.0.0";
            DataModel.CurrentNetworkStatus = DevNetStatus.None;
            DataModel.ProUpgradedVer = "2.0.0";

            // The base view model and the BLL must receive the same model before InitDir and
            // InitDataSet run, so whatever they populate lands in the instance the view binds to.
            base.baseModel = DataModel;
            base.baseBLL = dataBLL;
            dataBLL.DataModel = DataModel;
            dataBLL.InitDir("Wi-Fi", "LowPower");
            // The base class calls these delegates, so starting or stopping debugging and incoming
            // DP definitions reach this class only through them.
            this.StartOrStopDebuggingHandler = new Calrebex.Debugging.Common.ViewModel.AppBaseViewModel.StartOrStopDebuggingDelegate(StartOrStopDebugging);
            //DP点数据
            this.SendDpInfoHandler = new Calrebex.Debugging.Common.ViewModel.AppBaseViewModel.SendDpInfoDelegate(InitDpCache);
            //初始化下拉列表
            InitProtocolVersion();//初始化产品协议版本
            // Runs after the protocol version list has its entry and a selection.
            base.InitDataSet();
            //根据多语言
            ChangeLanguage(GlobalParas.CurrentConf.Language);
        }

        /// <summary>
        /// 初始化产品协议下拉框
        /// </summary>
        private void InitProtocolVersion()
        {
            // Exactly one option (key 0, shown as "0") is added and immediately selected, so
            // ProtocolVersion is never null after construction.
            ComboBoxInfoModel<int> model3 = new ComboBoxInfoModel<int>();
            model3.Key = 0;
            model3.DisplayName = "0";
            DataModel.ProtocolVersionList.Add(model3);

            DataModel.ProtocolVersion = DataModel.ProtocolVersionList[0];
        }

        /// <summary>
        /// 开始或结束调试
        /// </summary>
        private void StartOrStopDebugging(bool isStart)
        {
            // Only the start path acts: the network status is reset to None before the BLL starts.
            // A stop request does nothing here.
            if (isStart)
            {
                DataModel.CurrentNetworkStatus = DevNetStatus.None;
                dataBLL.Start();
            }
        }
        /// <summary>
        /// 接收Dp信息
        /// </summary>
        private void InitDpCache(DpModel dpInfo)
        {
            // The list is either created or emptied, so repeated calls replace rather than append.
            // If dpInfo or its Dp_Data is null or empty, the list is left empty.
            if (DataModel.DpInfoList == null)
                DataModel.DpInfoList = new ObservableCollection<CommonCheckModel<int>>();
            else
                DataModel.DpInfoList.Clear();

            // Each DP becomes one selectable entry keyed by its Id, e.g. a DP with Id 1 and Name
            // "switch" gives Key 1, DisplayName "switch".
            if (dpInfo != null && dpInfo.Dp_Data != null && dpInfo.Dp_Data.Count > 0)
            {
                //根据消息ID生成
                dpInfo.Dp_Data.ForEach(p => { DataModel.DpInfoList.Add(new CommonCheckModel<int>() { Key = p.Id, DisplayName = p.Name }); });
            }
        }

        /// <summary>
        /// The constructor does not call this; until it is called, none of the messages below reach
        /// this instance. Message tokens are built by appending GlobalMessageCmd suffixes to
        /// DataPointName, HexSendName and DPExceptionName, so senders must use the same names.
        /// </summary>
        public void Register()
        {
            //多语言切换
            Messenger.Default.Register<LanguageType>(this, GlobalMessageCmd.LanguageChangeCmd, (msg) => ChangeLanguage(msg));
            //Dp点数据上报(普通DP)
            Messenger.Default.Register<ObservableCollection<DPCmdInfo>>(this, DataPointName + GlobalMessageCmd.DpMsgEndPart, (msg) => ReportNormalInfo(msg));
            //Dp点数据上报(特殊DP)
            Messenger.Default.Register<ReportDpInfo<WiFiLowPowerDpTimeType>>(this, DataPointName + GlobalMessageCmd.DpMsgEndPartEx, (msg) => ReportRecordInfo(msg));
            //发送命令
            Messenger.Default.Register<List<byte[]>>(this, HexSendName, (msg) => SendHexCmd(msg));

            //---------------测试指令--------------//
            //发送DP点异常测试
            Messenger.Default.Register<List<string>>(this, DPExceptionName + GlobalMessageCmd.SendDpExceptionEndPart, (msg) => SendDpExceptionCmd(msg));
            //停止发送DP点异常测试
            Messenger.Default.Register<Boolean>(this, DPExceptionName + GlobalMessageCmd.StopDpExceptionEndPart, (msg) => StopSendDpExceptionCmd(msg));
        }

        /// <summary>
        /// English gets a narrower spacing width (20) than other languages (80).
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

            // Assigning the status to itself changes no value but runs the property setter again,
            // so anything the setter does on assignment happens under the new language.
            DataModel.CurrentNetworkStatus = DataModel.CurrentNetworkStatus;
        }

        /// <summary>
        /// Messages that arrive while the port is closed are dropped silently rather than queued.
        /// </summary>
        private void ReportNormalInfo(ObservableCollection<DPCmdInfo> dpInfo)
        {
            //判断端口服务是否打开
            if (!dataBLL.PortSever.ConnectEntity.IsOpen)
            {
                return;
            }

            // Normal DPs go out with time type 0 and data type NormalDp, using the BLL's ReportCmd
            // as the send callback.
            ReportDpInfo(dpInfo.ToList(), dataBLL.ReportCmd, 0, DpDataType.NormalDp, "");
        }

        private void ReportRecordInfo(ReportDpInfo<WiFiLowPowerDpTimeType> model)
        {
            //判断端口服务是否打开
            if (!dataBLL.PortSever.ConnectEntity.IsOpen)
            {
                return;
            }

            // Unlike normal reports, the time type comes from the message (cast to its integer
            // value) and the data type from model.DataType.
            ReportDpInfo(model.DPCmdInfoList.ToList(), dataBLL.ReportCmd, (Int32)model.TimeType, model.DataType, "");
        }

        private void SendHexCmd(List<byte[]> msg)
        {
            //判断端口服务是否打开
            if (!dataBLL.PortSever.ConnectEntity.IsOpen)
            {
                return;
            }

            // The base helper sends the list of byte arrays through dataBLL.SendData.
            SendHexCmdInfo(msg, dataBLL.SendData);
        }

        /// <summary>
        /// Dp点异常测试命令发送
        /// </summary>
        private void SendDpExceptionCmd(List<String> list)
        {
            // No open-port check is made here, unlike the report and hex-send handlers.
            SendDpExceptionCmd(list, dataBLL.SendData);
        }

        #region 命令
        /// <summary>
        /// While the backing field is null, every get builds a new RelayCommand and does not store
        /// it; only a command assigned through the setter is reused.
        /// </summary>
        public RelayCommand ResetCommand
        {
            get
            {
                // The same lazy pattern is repeated for each command below, each mapping to one
                // BLL call.
                if (_resetCommand == null)
                {
                    return new RelayCommand(() => dataBLL.ResetWiFi());
                }
                return _resetCommand;
            }
            set { _resetCommand = value; }
        }
        private RelayCommand _resetCommand;
        public RelayCommand ApModelCommand
        {
            get
            {
                if (_apModelCommand == null)
                {
                    return new RelayCommand(() => dataBLL.SetAPModel());
                }
                return _apModelCommand;
            }
            set { _apModelCommand = value; }
        }
        private RelayCommand _apModelCommand;
        public RelayCommand EzModelCommand
        {
            get
            {
                if (_ezModelCommand == null)
                {
                    return new RelayCommand(() => dataBLL.SetEZModel());
                }
                return _ezModelCommand;
            }
            set { _ezModelCommand = value; }
        }
        private RelayCommand _ezModelCommand;
        public RelayCommand LocalTimeCommand
        {
            get
            {
                if (_localTimeCommand == null)
                {
                    return new RelayCommand(() => dataBLL.GetlocalTime());
                }
                return _localTimeCommand;
            }
            set { _localTimeCommand = value; }
        }
        private RelayCommand _localTimeCommand;
        public RelayCommand FuncTestCommand
        {
            get
            {
                if (_funcTestCommand == null)
                {
                    return new RelayCommand(() => dataBLL.FuncTest());
                }
                return _funcTestCommand;
            }
            set { _funcTestCommand = value; }
        }
        private RelayCommand _funcTestCommand;
        public RelayCommand RssiQueryCommand
        {
            get
            {
                if (_rssiQueryCommand == null)
                {
                    return new RelayCommand(() => dataBLL.QueryRssi());
                }
                return _rssiQueryCommand;
            }
            set { _rssiQueryCommand = value; }
        }
        private RelayCommand _rssiQueryCommand;

        /// <summary>
        /// DP点缓存 
        /// </summary>
        public RelayCommand DpCacheCommand
        {
            get
            {
                if (_dpCacheCommand == null)
                {
                    // DpPickType decides the request. All asks the BLL for every cached DP. Any
                    // other value needs at least one checked entry in DpInfoList.
                    return new RelayCommand(() =>
                    {
                        //获取全部
                        if (DataModel.DpPickType == SelectType.All)
                        {
                            dataBLL.GetAllDpCache();
                        }
                        else
                        {
                            //获取指定
                            if (DataModel.DpInfoList == null || DataModel.DpInfoList.Count == 0 || DataModel.DpInfoList.FirstOrDefault(p => p.IsChecked) == null)
                            {
                                Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_DpIsNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                                return;
                            }

                            // Only the checked entries are passed, e.g. three listed DPs with the
                            // first and third checked send a two-item list.
                            dataBLL.GetDpCache(DataModel.DpInfoList.Where(p => p.IsChecked).ToList());
                        }
                    });
                }
                return _dpCacheCommand;
            }
            set { _dpCacheCommand = value; }
        }
        private RelayCommand _dpCacheCommand;
        public RelayCommand WiFiFirmwareUpgradeCommand
        {
            get
            {
                if (_wifiFirmwareUpgradeCommand == null)
                {
                    // Starts the Wi-Fi module firmware upgrade, which is separate from the MCU
                    // firmware upgrade below.
                    return new RelayCommand(() => dataBLL.UpgradeFirmwareModule());
                }
                return _wifiFirmwareUpgradeCommand;
            }
            set { _wifiFirmwareUpgradeCommand = value; }
        }
        private RelayCommand _wifiFirmwareUpgradeCommand;
        public RelayCommand McuFirmwareUpgradeCommand
        {
            get
            {
                if (_mcuFirmwareUpgradeCommand == null)
                {
                    return new RelayCommand(() => dataBLL.UpgradeMcuFirmware());
                }
                return _mcuFirmwareUpgradeCommand;
            }
            set { _mcuFirmwareUpgradeCommand = value; }
        }
        private RelayCommand _mcuFirmwareUpgradeCommand;
        #endregion
    }
}
