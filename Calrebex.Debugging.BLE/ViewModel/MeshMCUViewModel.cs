/*
 * Connects a Mesh MCU debugging view to a SingleMCUBLL through one shared MeshMCUModel instance,
 * which the base view model, this class and the BLL all refer to. The constructor sets the product
 * version, the protocol version choice and the language-dependent layout width. Register is
 * separate from the constructor and subscribes to Messenger channels. Data point and hex messages
 * pass to base-class helpers together with a BLL send delegate, and they are dropped while the
 * port connection is closed.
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
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.ViewModel;

namespace Calrebex.Debugging.BLE.ViewModel
{
    /// <summary>
    /// Mesh应用程序ViewModel
    /// </summary>
    public class MeshMCUViewModel : AppBaseViewModel
    {
        /// <summary>
        /// Owns the port connection and sending; the constructor points its DataModel at this view
        /// model's model.
        /// </summary>
        private SingleMCUBLL dataBLL = new SingleMCUBLL();

        /// <summary>
        /// Replacing the model raises PropertyChanged, but baseModel and dataBLL.DataModel keep the
        /// instance assigned in the constructor.
        /// </summary>
        public MeshMCUModel DataModel
        {
            get { return dataModel; }
            set
            {
                dataModel = value;
                RaisePropertyChanged(() => DataModel);
            }
        }

        private MeshMCUModel dataModel = new MeshMCUModel();

        public MeshMCUViewModel()
        {
            DataModel.ProVer = "1.0.0";

            // The base class, this view model and the BLL share one model object, so values the
            // BLL writes show through DataModel bindings.
            baseModel = DataModel;
            baseBLL = dataBLL;

            dataBLL.DataModel = DataModel;
            dataBLL.InitDir("BLE", "Mesh");

            // The debugging toggle delegate stored in the base class; here a true argument starts
            // the BLL.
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
            // One protocol version, key 0 shown as "0", is offered and selected at once, so
            // ProtocolVersion is set after construction.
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

        public void Register()
        {
            Messenger.Default.Register<LanguageType>(this, GlobalMessageCmd.LanguageChangeCmd, msg => ChangeLanguage(msg));

            // Channel names join this view's panel name with a shared suffix, so only messages
            // meant for this panel reach these handlers.
            Messenger.Default.Register<ObservableCollection<DPCmdInfo>>(this, DataPointName + GlobalMessageCmd.DpMsgEndPart, msg => ReportNormalInfo(msg));

            Messenger.Default.Register<List<byte[]>>(this, HexSendName, msg => SendHexCmd(msg));

            Messenger.Default.Register<List<string>>(this, DPExceptionName + GlobalMessageCmd.SendDpExceptionEndPart, msg => SendDpExceptionCmd(msg));

            Messenger.Default.Register<bool>(this, DPExceptionName + GlobalMessageCmd.StopDpExceptionEndPart, msg => StopSendDpExceptionCmd(msg));
        }

        /// <summary>
        /// 改变语言
        /// </summary>
        private void ChangeLanguage(LanguageType type)
        {
            // English gets a width of 40 and any other language gets 80.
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
            // With the port closed the message is discarded, not queued.
            if (!dataBLL.PortSever.ConnectEntity.IsOpen)
            {
                return;
            }

            // ToList builds a new list from the collection's current items before reporting
            // through dataBLL.ReportCmd.
            ReportDpInfo(dpInfo.ToList(), dataBLL.ReportCmd);
        }

        private void SendHexCmd(List<byte[]> msg)
        {
            if (!dataBLL.PortSever.ConnectEntity.IsOpen)
            {
                return;
            }

            SendHexCmdInfo(msg, dataBLL.SendData);
        }

        private void SendDpExceptionCmd(List<string> list)
        {
            // Unlike the data point and hex handlers, this one has no open-port check and passes
            // the strings straight to the base overload with SendData.
            SendDpExceptionCmd(list, dataBLL.SendData);
        }

        #region 复位指令RelayCommand

        //定义成员变量
        private RelayCommand _resetCommand;

        /// <summary>
        /// 复位指令
        /// </summary>
        public RelayCommand ResetCommand
        {
            get
            {
                if (_resetCommand == null)
                {
                    // The command's action sends the reset through dataBLL.ResetModule.
                    return new RelayCommand(() => dataBLL.ResetModule());
                }
                return _resetCommand;
            }
            set { _resetCommand = value; }
        }

        #endregion
    }
}
