/*
 * Runs the page on which the PC acts as a ZigBee module for an MCU. One ZigBeeModuleModel instance
 * is shared by the page bindings, the base view model and ZigBeeModuleBLL. The constructor wires
 * that sharing and fills the selection lists. Register, which the views pass to JoinView,
 * subscribes to language changes and to data-point lists for this page. Most commands forward to
 * BLL methods, and the OTA import stores a file's bytes in the BLL's OTAFileBytes.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System.Collections.ObjectModel;
using System.Linq;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Enum.ZigBee;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.ViewModel;
using Calrebex.Debugging.ZigBee.BLL;
using Calrebex.Debugging.ZigBee.Model;

namespace Calrebex.Debugging.ZigBee.ViewModel
{
    /// <summary>
    /// ZigBee模组ViewModel（模拟模组调试MCU）
    /// </summary>
    public class ZigBeeModuleViewModel : AppBaseViewModel
    {
        private ZigBeeModuleBLL dataBLL = new ZigBeeModuleBLL();
        private ZigBeeModuleModel dataModel = new ZigBeeModuleModel();
        public ZigBeeModuleModel DataModel
        {
            get { return dataModel; }
            // Replacing DataModel only raises the change: baseModel and dataBLL.DataModel keep the
            // instance set in the constructor.
            set
            {
                dataModel = value;
                RaisePropertyChanged(() => DataModel);
            }
        }

        public ZigBeeModuleViewModel()
        {
            DataModel.ProVer = "1.0.0";
            baseModel = DataModel;
            baseBLL = dataBLL;
            dataBLL.DataModel = DataModel;
            StartOrStopDebuggingHandler = StartOrStopDebugging;
            InitProtocolVersion();
            InitDataSet();
            // Runs last, once the model is shared, to fill the status, result and error lists in
            // the saved language and pick their items.
            ChangeLanguage(GlobalParas.CurrentConf.Language);
        }

        /// <summary>
        /// 初始化协议版本
        /// </summary>
        private void InitProtocolVersion()
        {
            // Only protocol version 2 is offered and selected; calling this again would add a
            // second entry.
            DataModel.ProtocolVersionList.Add(new ComboBoxInfoModel<int>() { Key = 2, DisplayName = "2" });
            DataModel.ProtocolVersion = DataModel.ProtocolVersionList[0];
        }

        /// <summary>
        /// 开始或停止调试
        /// </summary>
        private void StartOrStopDebugging(bool isStart)
        {
            if (isStart)
                dataBLL.Start();
            else
                dataBLL.Stop();
        }

        /// <summary>
        /// 注册消息
        /// </summary>
        public void Register()
        {
            // The data-point token is DataPointName followed by DpMsgEndPart, so only lists sent
            // under this page's name reach SendDpInfo.
            Messenger.Default.Register<LanguageType>(this, GlobalMessageCmd.LanguageChangeCmd, msg => ChangeLanguage(msg), false);
            Messenger.Default.Register<ObservableCollection<DPCmdInfo>>(this, DataPointName + GlobalMessageCmd.DpMsgEndPart, msg => SendDpInfo(msg), false);
        }

        /// <summary>
        /// Rebuilds each enum list in the new language but keeps the choice. The current key is
        /// saved, the list is replaced, and the item with that key is picked again, or else the
        /// first item. On the first call nothing is chosen yet, so the default value is looked up,
        /// except for the result, which looks for Success. Chinese gets an interval width of 40 and
        /// any other language 80.
        /// </summary>
        private void ChangeLanguage(LanguageType type)
        {
            DataModel.IntervalWidth = type == LanguageType.Chinese ? 40 : 80;

            ZigBeeNetStatus netKey = DataModel.DevNetStatus?.Key ?? default(ZigBeeNetStatus);
            DataModel.DevNetStatusList = GetEnumShowList<ZigBeeNetStatus>();
            DataModel.DevNetStatus = DataModel.DevNetStatusList.FirstOrDefault(p => p.Key == netKey) ?? DataModel.DevNetStatusList[0];

            ResultType resultKey = DataModel.FuncResult?.Key ?? ResultType.Success;
            DataModel.FuncResultList = GetEnumShowList<ResultType>();
            DataModel.FuncResult = DataModel.FuncResultList.FirstOrDefault(p => p.Key == resultKey) ?? DataModel.FuncResultList[0];

            FuncTestErrType errKey = DataModel.FuncError?.Key ?? default(FuncTestErrType);
            DataModel.FuncErrorList = GetEnumShowList<FuncTestErrType>();
            DataModel.FuncError = DataModel.FuncErrorList.FirstOrDefault(p => p.Key == errKey) ?? DataModel.FuncErrorList[0];
        }

        /// <summary>
        /// 下发DP
        /// </summary>
        private void SendDpInfo(ObservableCollection<DPCmdInfo> dpInfo)
        {
            // Lists are dropped without notice while the port is closed; otherwise a copy of the
            // list goes to the BLL with an empty string as the last argument.
            if (!dataBLL.PortSever.ConnectEntity.IsOpen)
                return;
            DownDpInfo(dpInfo.ToList(), dataBLL.SendDpInfo, "");
        }

        #region Command

        private RelayCommand _queryProInfoCommand;
        /// <summary>
        /// 查询产品信息
        /// </summary>
        public RelayCommand QueryProInfoCommand
        {
            // Until a command is set, each read builds a new RelayCommand around the BLL method
            // without storing it; the commands below work the same way.
            get { return _queryProInfoCommand ?? new RelayCommand(dataBLL.QueryProInfo); }
            set { _queryProInfoCommand = value; }
        }

        private RelayCommand _queryBtnInfoCommand;
        /// <summary>
        /// 查询按键信息
        /// </summary>
        public RelayCommand QueryBtnInfoCommand
        {
            get { return _queryBtnInfoCommand ?? new RelayCommand(dataBLL.QueryBtnInfo); }
            set { _queryBtnInfoCommand = value; }
        }

        private RelayCommand _devNetStatusCommand;
        /// <summary>
        /// 发送设备入网状态
        /// </summary>
        public RelayCommand DevNetStatusCommand
        {
            get { return _devNetStatusCommand ?? new RelayCommand(dataBLL.SendDevNetStatus); }
            set { _devNetStatusCommand = value; }
        }

        private RelayCommand _importOtaFileCommand;
        /// <summary>
        /// 导入OTA升级文件
        /// </summary>
        public RelayCommand ImportOtaFileCommand
        {
            get
            {
                return _importOtaFileCommand ?? new RelayCommand(() =>
                {
                    string filePath = FileHelp.BrowseFilePath();
                    // An empty or null path leaves the previously loaded file in place.
                    if (string.IsNullOrEmpty(filePath))
                        return;
                    // The old file is cleared before reading, so a new file that reads empty
                    // leaves no file loaded rather than the old one.
                    dataBLL.OTAFileBytes = null;
                    DataModel.OtaFilePath = "";
                    byte[] bytes = FileHelp.GetBinContent(filePath);
                    if (bytes == null || bytes.Length == 0)
                    {
                        Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_FileContentIsNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                        return;
                    }
                    // The path is shown only once the content is known to be non-empty.
                    DataModel.OtaFilePath = filePath;
                    dataBLL.OTAFileBytes = bytes;
                });
            }
            set { _importOtaFileCommand = value; }
        }

        private RelayCommand _startUpgradeCommand;
        /// <summary>
        /// 启动升级
        /// </summary>
        public RelayCommand StartUpgradeCommand
        {
            get { return _startUpgradeCommand ?? new RelayCommand(dataBLL.StartUpgrade); }
            set { _startUpgradeCommand = value; }
        }

        #endregion
    }
}
