/*
 * Drives the MCU side of the SMesh debugger and shares one SMeshMCUModel with the base view model
 * and with SMeshMCUBLL, which owns the port. The constructor wires up that shared model, the start
 * handler, the protocol version list and the data set, then applies the current language. Register
 * subscribes to messages from the data point, Hex send and DP exception controls, using tokens
 * built from their names. Each message is forwarded to a base-class send helper, with the BLL as
 * the sender. The relay commands call the matching BLL actions.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.ViewModel;
using Calrebex.Debugging.DorriLix.BLL;
using Calrebex.Debugging.DorriLix.Model;

namespace Calrebex.Debugging.DorriLix.ViewModel
{
    /// <summary>
    /// SMesh MCU端ViewModel
    /// </summary>
    public class SMeshMCUViewModel : AppBaseViewModel
    {
        private SMeshMCUBLL dataBLL = new SMeshMCUBLL();

        /// <summary>
        /// The setter does not update baseModel or dataBLL.DataModel, so assigning a new model
        /// leaves those two pointing at the object set in the constructor.
        /// </summary>
        public SMeshMCUModel DataModel
        {
            get { return dataModel; }
            set
            {
                dataModel = value;
                RaisePropertyChanged(() => DataModel);
            }
        }

        /// <summary>
        /// Field initializers run before the constructor body, so DataModel is already non-null
        /// when the constructor first uses it.
        /// </summary>
        private SMeshMCUModel dataModel = new SMeshMCUModel();

        public SMeshMCUViewModel()
        {
            DataModel.ProVer = "1.0.0";

            // After these two lines, the base-class fields refer to the same model and BLL objects
            // as this class.
            baseModel = DataModel;
            baseBLL = dataBLL;

            // The BLL works on the same model instance this view model exposes.
            dataBLL.DataModel = DataModel;

            StartOrStopDebuggingHandler = StartOrStopDebugging;

            InitProtocolVersion();
            InitDataSet();

            //更改语言
            ChangeLanguage(GlobalParas.CurrentConf.Language);
        }

        /// <summary>
        /// 初始化协议版本
        /// </summary>
        private void InitProtocolVersion()
        {
            // The list gets a single entry, key 0 shown as "0", and that entry is then selected,
            // so ProtocolVersion is set from construction onward.
            ComboBoxInfoModel<int> type = new ComboBoxInfoModel<int>();
            type.Key = 0;
            type.DisplayName = "0";
            DataModel.ProtocolVersionList.Add(type);

            DataModel.ProtocolVersion = DataModel.ProtocolVersionList[0];
        }

        private void StartOrStopDebugging(bool isStart)
        {
            if (isStart)
                dataBLL.Start();
        }

        /// <summary>
        /// The tokens are built from DataPointName, HexSendName and DPExceptionName at the moment
        /// this runs, so those names must be set first; changing a name later does not move the
        /// subscriptions.
        /// </summary>
        public void Register()
        {
            Messenger.Default.Register<LanguageType>(this, GlobalMessageCmd.LanguageChangeCmd, msg => ChangeLanguage(msg));

            // A DP list sent under the data point control's name plus DpMsgEndPart is reported
            // through ReportNormalInfo.
            Messenger.Default.Register<ObservableCollection<DPCmdInfo>>(this, DataPointName + GlobalMessageCmd.DpMsgEndPart, msg => ReportNormalInfo(msg));

            // The Hex send token is the control name alone, with no suffix.
            Messenger.Default.Register<List<byte[]>>(this, HexSendName, msg => SendHexCmd(msg));

            Messenger.Default.Register<List<string>>(this, DPExceptionName + GlobalMessageCmd.SendDpExceptionEndPart, msg => SendDpExceptionCmd(msg));

            // A bool sent under the DP exception stop token is passed to the base class's
            // StopSendDpExceptionCmd.
            Messenger.Default.Register<bool>(this, DPExceptionName + GlobalMessageCmd.StopDpExceptionEndPart, msg => StopSendDpExceptionCmd(msg));
        }

        /// <summary>
        /// 改变语言
        /// </summary>
        private void ChangeLanguage(LanguageType type)
        {
            // English uses the narrower width of 40; every other language uses 80.
            if (type == LanguageType.English)
            {
                DataModel.IntervalWidth = 40;
            }
            else
            {
                DataModel.IntervalWidth = 80;
            }
        }

        private void ReportNormalInfo(ObservableCollection<DPCmdInfo> dpInfo)
        {
            // While the port is closed, the DP report is dropped without any message.
            if (!dataBLL.PortSever.ConnectEntity.IsOpen)
            {
                return;
            }

            // ToList copies the items, so later changes to the observable collection do not alter
            // the report being sent.
            ReportDpInfo(dpInfo.ToList(), dataBLL.ReportCmd);
        }

        private void SendHexCmd(List<byte[]> msg)
        {
            // Hex commands are likewise dropped without any message while the port is closed.
            if (!dataBLL.PortSever.ConnectEntity.IsOpen)
            {
                return;
            }

            SendHexCmdInfo(msg, dataBLL.SendData);
        }

        private void SendDpExceptionCmd(List<string> list)
        {
            // Calls the base-class overload with dataBLL.SendData as the sender.
            SendDpExceptionCmd(list, dataBLL.SendData);
        }

        #region RelayCommand

        private RelayCommand _resetModuleCommand;
        private RelayCommand _functionalTestCommand;
        private RelayCommand _realTimeCommand;
        private RelayCommand _moduleBindingCommand;
        private RelayCommand _moduleUnboundCommand;

        /// <summary>
        /// 复位模块-------->ResetModule
        /// </summary>
        public RelayCommand ResetModuleCommand
        {
            get
            {
                // If no command has been assigned, each read builds a new command that calls
                // dataBLL.ResetModule; an assigned command is returned instead.
                if (_resetModuleCommand == null)
                {
                    return new RelayCommand(() => dataBLL.ResetModule());
                }
                return _resetModuleCommand;
            }
            set { _resetModuleCommand = value; }
        }

        /// <summary>
        /// 功能测试（信道取DataModel.Channel）-------->FunctionalTest
        /// </summary>
        public RelayCommand FunctionalTestCommand
        {
            get
            {
                // Same pattern: calls dataBLL.FunctionalTest unless a command has been assigned.
                if (_functionalTestCommand == null)
                {
                    return new RelayCommand(() => dataBLL.FunctionalTest());
                }
                return _functionalTestCommand;
            }
            set { _functionalTestCommand = value; }
        }

        /// <summary>
        /// 请求实时时间-------->GetRealTime
        /// </summary>
        public RelayCommand RealTimeCommand
        {
            get
            {
                // Same pattern: calls dataBLL.GetRealTime unless a command has been assigned.
                if (_realTimeCommand == null)
                {
                    return new RelayCommand(() => dataBLL.GetRealTime());
                }
                return _realTimeCommand;
            }
            set { _realTimeCommand = value; }
        }

        /// <summary>
        /// 绑定回复-------->ModuleBinding
        /// </summary>
        public RelayCommand ModuleBindingCommand
        {
            get
            {
                // Same pattern: calls dataBLL.ModuleBinding unless a command has been assigned.
                if (_moduleBindingCommand == null)
                {
                    return new RelayCommand(() => dataBLL.ModuleBinding());
                }
                return _moduleBindingCommand;
            }
            set { _moduleBindingCommand = value; }
        }

        /// <summary>
        /// 解绑模块-------->ModuleUnbound
        /// </summary>
        public RelayCommand ModuleUnboundCommand
        {
            get
            {
                // Same pattern: calls dataBLL.ModuleUnbound unless a command has been assigned.
                if (_moduleUnboundCommand == null)
                {
                    return new RelayCommand(() => dataBLL.ModuleUnbound());
                }
                return _moduleUnboundCommand;
            }
            set { _moduleUnboundCommand = value; }
        }

        #endregion
    }
}
