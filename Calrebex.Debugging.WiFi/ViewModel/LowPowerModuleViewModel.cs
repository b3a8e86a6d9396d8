/*
 * Backs the low-power module debugging view. It owns one model instance and one business-logic
 * object, and the constructor hands both to the base view model and to the logic object. The
 * constructor also sets defaults, builds the protocol-version and selection lists, and applies the
 * configured language. Register must be called separately to subscribe to messenger tokens for
 * data-point commands, language changes and cached data-point sending. The language handler
 * rebuilds the selection lists while keeping the chosen keys. Button commands forward to the logic
 * object, except OTA import, which reads a file first.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.ViewModel;
using Calrebex.Debugging.WiFi.BLL;
using Calrebex.Debugging.WiFi.Model;

namespace Calrebex.Debugging.WiFi.ViewModel
{
    /// <summary>
    /// 低功耗模块的视图模型
    /// </summary>
    public class LowPowerModuleViewModel : AppBaseViewModel
    {
        #region 对象定义
        /// <summary>
        /// 数据逻辑对象
        /// </summary>
        private Calrebex.Debugging.WiFi.BLL.LowPowerModuleBLL dataBLL = new LowPowerModuleBLL();

        /// <summary>
        /// 数据模型对象
        /// </summary>
        private Calrebex.Debugging.WiFi.Model.LowPowerModuleModel dataModel = new LowPowerModuleModel();
        #endregion

        #region 对象
        /// <summary>
        /// 数据模型对象
        /// </summary>
        public Calrebex.Debugging.WiFi.Model.LowPowerModuleModel DataModel
        {
            // Assigning a new model raises the change notification and updates only this view
            // model's field. The base view model and the logic object keep the instance they were
            // given in the constructor.
            set
            {
                dataModel = value;
                RaisePropertyChanged(() => DataModel);
            }
            get
            {
                return dataModel;
            }
        }

        #endregion 对象

        #region 构造方法
        /// <summary>
        /// 构造方法
        /// </summary>
        public LowPowerModuleViewModel() : base()
        {
            // These defaults are written before the model is shared, so the base view model and
            // the logic object see a protocol version of 1.0.0 and an OtaTransEveryLen of 256 from
            // the start.
            DataModel.ProVer = "1.0.0";
            DataModel.OtaTransEveryLen = 256;
            baseModel = this.DataModel;
            baseBLL = dataBLL;
            // The logic object receives the same model instance, so values it writes show up in
            // bindings on DataModel, and UI edits reach it directly.
            dataBLL.DataModel = this.DataModel;
            // Installs the start/stop callback in the base view model's handler.
            // StartOrStopDebugging only chooses between Start and Stop on the logic object.
            StartOrStopDebuggingHandler = new StartOrStopDebuggingDelegate(StartOrStopDebugging);
            // InitProtocolVersion appends to the list without clearing it, so a second call would
            // add a duplicate entry. It runs only from this constructor.
            InitProtocolVersion();
            InitDataSet();
            // Runs with the configured language so the spacing value and the status and result
            // lists exist before any language-change message arrives.
            ChangeLanguage(GlobalParas.CurrentConf.Language);
        }
        #endregion 构造方法

        #region 协议版本显示
        /// <summary>
        /// 协议版本显示
        /// </summary>
        private void InitProtocolVersion()
        {
            ComboBoxInfoModel<int> item = new ComboBoxInfoModel<int>();
            item.Key = 0;
            item.DisplayName = "0";
            DataModel.ProtocolVersionList.Add(item);
            // The list has one entry, key 0 shown as "0", so the selection is that entry.
            DataModel.ProtocolVersion = DataModel.ProtocolVersionList[0];
        }
        #endregion

        #region 起开启或停止调试
        /// <summary>
        /// 开启或停止调试
        /// </summary>
        /// <param name="isStart"></param>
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

        #endregion

        #region 注册业务
        /// <summary>
        /// 注册
        /// </summary>
        public void Register()
        {
            // The tokens are built from DataPointName and DpCacheControlName at the time of this
            // call, so those values must be final before Register runs. Messages sent under any
            // other token are not received here.
            Messenger.Default.Register<ObservableCollection<DPCmdInfo>>(this, DataPointName + GlobalMessageCmd.DpMsgEndPart, msg => DownDpInfo(msg));
            Messenger.Default.Register<LanguageType>(this, GlobalMessageCmd.LanguageChangeCmd, msg => ChangeLanguage(msg));
            Messenger.Default.Register<List<byte[]>>(this, DataModel.DpCacheControlName + GlobalMessageCmd.SendDpCacheEndPart, msg => SendDpCache(msg));
         }
        #endregion 

        #region 初始化设备状态
        /// <summary>
        /// 初始化设备状态
        /// </summary>
        private void InitDevNetStatus()
        {
            string[] showListStr = new string[] {
                Enum.GetName(typeof(DevNetStatus),DevNetStatus.EZ),
                Enum.GetName(typeof(DevNetStatus),DevNetStatus.AP),
                Enum.GetName(typeof(DevNetStatus),DevNetStatus.NotConnectedRoute),
                Enum.GetName(typeof(DevNetStatus),DevNetStatus.ConnectedRoute),
                Enum.GetName(typeof(DevNetStatus),DevNetStatus.ConnectedCloud)
            };
            // Remembers the currently selected key, or EZ when nothing is selected yet, so
            // rebuilding the list after a language change keeps the user's choice.
            DevNetStatus keyValue = DataModel.DevNetStatus == null ? DevNetStatus.EZ : DataModel.DevNetStatus.Key;
            DataModel.DevNetStatusList = GetEnumShowList<DevNetStatus>(showListStr);
            // Reselects the entry with the remembered key in the new list. If no entry matches,
            // the first entry is taken.
            DataModel.DevNetStatus = DataModel.DevNetStatusList.FirstOrDefault(p => p.Key == keyValue) ?? DataModel.DevNetStatusList[0];

        }
        #endregion

        #region 初始化结果
        /// <summary>
        /// 初始化结果
        /// </summary>
        private void InitResultData()
        {
            // Each of the six selections below follows the same pattern: keep the selected key, or
            // a fixed default when none is selected, rebuild the list, then reselect by key or
            // take the first entry. For example, on the first call FuncResult is null, so the key
            // is Success and the Success entry of the new list is chosen.
            ResultType result = DataModel.FuncResult == null ? ResultType.Success : DataModel.FuncResult.Key;
            DataModel.FuncResultList = GetEnumShowList<ResultType>();
            DataModel.FuncResult = DataModel.FuncResultList.FirstOrDefault(p => p.Key == result) ?? DataModel.FuncResultList[0];

            FuncTestErrType funcRet = DataModel.FuncError == null ? FuncTestErrType.NoSsid : DataModel.FuncError.Key;
            DataModel.FuncErrorList = GetEnumShowList<FuncTestErrType>();
            DataModel.FuncError = DataModel.FuncErrorList.FirstOrDefault(p => p.Key == funcRet) ?? DataModel.FuncErrorList[0];

            // The module and MCU upgrade selections each get their own list from a separate
            // GetEnumShowList call, so they do not share a list instance.
            MCUUpgradeResultType wifiRet = DataModel.ModuleUpgradeReq == null ? MCUUpgradeResultType.NoPowerOffWhenStartCheck : DataModel.ModuleUpgradeReq.Key;
            DataModel.ModuleUpgradeReqList = GetEnumShowList<MCUUpgradeResultType>();
            DataModel.ModuleUpgradeReq = DataModel.ModuleUpgradeReqList.FirstOrDefault(p => p.Key == wifiRet) ?? DataModel.ModuleUpgradeReqList[0];

            MCUUpgradeResultType mcuRet = DataModel.McuUpgradeReq == null ? MCUUpgradeResultType.NoPowerOffWhenStartCheck : DataModel.McuUpgradeReq.Key;
            DataModel.McuUpgradeReqList = GetEnumShowList<MCUUpgradeResultType>();
            DataModel.McuUpgradeReq = DataModel.McuUpgradeReqList.FirstOrDefault(p => p.Key == mcuRet) ?? DataModel.McuUpgradeReqList[0];

            result = DataModel.RssiQueryResult == null ? ResultType.Success : DataModel.RssiQueryResult.Key;
            DataModel.RssiQueryResultList = GetEnumShowList<ResultType>();
            DataModel.RssiQueryResult = DataModel.RssiQueryResultList.FirstOrDefault(p => p.Key == result) ?? DataModel.RssiQueryResultList[0];

            QueryRssiFailType rssiFail = DataModel.RssiQueryError == null ? QueryRssiFailType.DevNoConnectedRoute : DataModel.RssiQueryError.Key;
            DataModel.RssiQueryErrorList = GetEnumShowList<QueryRssiFailType>();
            DataModel.RssiQueryError = DataModel.RssiQueryErrorList.FirstOrDefault(p => p.Key == rssiFail) ?? DataModel.RssiQueryErrorList[0];
        }
        #endregion 初始化结果

        #region 改变语言
        /// <summary>
        /// 改变语言
        /// </summary>
        /// <param name="type"></param>
        private void ChangeLanguage(LanguageType type)
        {
            //解决中英文小搓头图标间距问题
            if (type == LanguageType.Chinese)
            {
                DataModel.IntervalWidth = 40;
            }
            else
            {
                DataModel.IntervalWidth = 80;
            }
            // Both initialisers run after every language switch, including the first call from the
            // constructor, so the lists are rebuilt each time.
            InitDevNetStatus();
            InitResultData();
        }

        #endregion 改变语言
        #region 下传指令的dp
        /// <summary>
        /// 下传指令的dp
        /// </summary>
        /// <param name="dpList"></param>
        private void DownDpInfo(ObservableCollection<DPCmdInfo> dpList)
        {
            // Data-point commands are dropped silently while the port connection is closed.
            if (!dataBLL.PortSever.ConnectEntity.IsOpen)
            {
                return;
            }
            // The observable collection is copied into a List. The base helper receives the logic
            // object's SendDpInfo as its sending callback.
            base.DownDpInfo(dpList.ToList(), dataBLL.SendDpInfo, "");
        }

        /// <summary>
        /// 下发dp缓存
        /// </summary>
        /// <param name="dpInfo"></param>
        private void SendDpCache(List<byte[]> dpInfo)
        {
            // Cached byte arrays are passed to the logic object unchanged.
            dataBLL.SendDpCache(dpInfo);
        }
        #endregion 下传指令的dp

        #region 功能按钮命令方法
        private RelayCommand _queryProInfoCommand;
        public RelayCommand QueryProInfoCommand
        {
            get
            {
                // The backing field is set only through the setter. While it is null, each read
                // creates a new command bound to QueryProInfo. The other command properties follow
                // the same pattern.
                if (_queryProInfoCommand == null)
                {
                    return new RelayCommand(dataBLL.QueryProInfo);
                }
                return _queryProInfoCommand;
            }
            set
            {
                _queryProInfoCommand = value;
            }
        }

        private RelayCommand _sendDevNetStatusCommand;
        public RelayCommand SendDevNetStatusCommand
        {
            get
            {
                if (_sendDevNetStatusCommand == null)
                {
                    return new RelayCommand(dataBLL.SendDevNetStatus);
                }
                return _sendDevNetStatusCommand;
            }
            set
            {
                _sendDevNetStatusCommand = value;
            }
        }

        /// <summary>
        /// 导入文件命令
        /// </summary>
        private RelayCommand _importOtaFileCommand;
        public RelayCommand ImportOtaFileCommand
        {
            get
            {
                if (_importOtaFileCommand == null)
                {

                    // While no command has been assigned, a new import command is built on each
                    // read.
                    return new RelayCommand(() =>
                    {
                        string filePath = FileHelp.BrowseFilePath();
                        if (String.IsNullOrEmpty(filePath))
                        {
                            return;
                        }
                        // The path is cleared before reading, so a failed or empty read leaves it
                        // blank while OtaFileBytes keeps whatever was read.
                        DataModel.OtaFilePath = "";
                        dataBLL.OtaFileBytes = FileHelp.GetBinContent(filePath);
                        // A null or zero-length result shows the localized Msg_OtaFileIsNull text
                        // on the common message channel and leaves the path empty.
                        if (dataBLL.OtaFileBytes == null || dataBLL.OtaFileBytes.Length == 0)
                        {
                            Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_OtaFileIsNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                            return;
                        }
                        // The path is set only after non-empty bytes have been stored on the logic
                        // object.
                        DataModel.OtaFilePath = filePath;

                    });
                }
                return _importOtaFileCommand;
            }
            set
            {
                _importOtaFileCommand = value;
            }
        }

        /// <summary>
        /// 开始OTA升级
        /// </summary>
        private RelayCommand _startOtaUpgradeCommand;
        public RelayCommand StartOtaUpgradeCommand
        {
            get
            {
                if (_startOtaUpgradeCommand == null)
                {
                    // Starting the OTA upgrade only calls the logic object; no check here confirms
                    // that a file was imported.
                    return new RelayCommand(dataBLL.StartOtaUpgrade);
                }
                return _startOtaUpgradeCommand;
            }
            set
            {
                _startOtaUpgradeCommand = value;
            }
        }
        #endregion 功能按钮命令方法
    }
}
