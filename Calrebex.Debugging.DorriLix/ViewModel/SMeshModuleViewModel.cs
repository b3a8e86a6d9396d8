/*
 * Binds the module debugging screen to a shared SMeshModuleModel and an SMeshModuleBLL, exposing
 * BLL actions as commands and keeping the screen's option lists in step with the display language.
 * The constructor wires one model instance into the base view model and the BLL, so values the BLL
 * writes show up in bindings. ChangeLanguage runs once at construction and again for each language
 * message once Register has been called, rebuilding every option list while keeping each current
 * choice by its key. Incoming data-point messages are forwarded to the BLL only while its port
 * reports open.
 */
using GalaSoft.MvvmLight.Command;
using System.Collections.ObjectModel;
using System.Linq;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Model;
using System.Windows.Input;
using Calrebex.Debugging.Common.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using Calrebex.Debugging.DorriLix.Model;
using Calrebex.Debugging.DorriLix.BLL;

namespace Calrebex.Debugging.DorriLix.ViewModel
{
    public class SMeshModuleViewModel : AppBaseViewModel
    {
        #region 数据
        /// <summary>
        /// Created before the constructor body runs; the constructor gives it the same model
        /// instance the view binds to.
        /// </summary>
        private SMeshModuleBLL dataBLL = new SMeshModuleBLL();
        public SMeshModuleModel DataModel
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
        /// when the constructor writes to it, even though this line sits below the property.
        /// </summary>
        private SMeshModuleModel dataModel = new SMeshModuleModel();
        #endregion

        #region RelayCommand
        /// <summary>
        /// These stay null unless a setter assigns a command; the getters below never store what
        /// they create.
        /// </summary>
        private RelayCommand queryProInfoCommand;
        private RelayCommand workModeCommand;
        private RelayCommand moduleNetworkCommand;
        private RelayCommand statusCommand;
        private RelayCommand restoreModuleCommand;

        /// <summary>
        /// 查询产测信息-------->QueryProInfo
        /// </summary>
        public RelayCommand QueryProInfoCommand
        {
            get
            {
                // With no command assigned, each read builds a fresh RelayCommand around the BLL
                // method and returns it uncached, so two reads give two different instances; the
                // other four command properties work the same way.
                if (queryProInfoCommand == null)
                {
                    return new RelayCommand(dataBLL.QueryProInfo);
                }
                return queryProInfoCommand;
            }
            set
            {
                queryProInfoCommand = value;
            }
        }

        /// <summary>
        /// 查询工作模式-------->GetWorkMode
        /// </summary>
        public RelayCommand WorkModeCommand
        {
            get
            {
                if (workModeCommand == null)
                {
                    return new RelayCommand(dataBLL.GetWorkMode);
                }
                return workModeCommand;
            }
            set
            {
                workModeCommand = value;
            }
        }

        /// <summary>
        /// 上报模块组网状态-------->ReportModuleNetwork
        /// </summary>
        public RelayCommand ModuleNetworkCommand
        {
            get
            {
                if (moduleNetworkCommand == null)
                {
                    return new RelayCommand(dataBLL.ReportModuleNetwork);
                }
                return moduleNetworkCommand;
            }
            set
            {
                moduleNetworkCommand = value;
            }
        }

        /// <summary>
        /// 查询状态信息-------->QueryStatus
        /// </summary>
        public RelayCommand StatusCommand
        {
            get
            {
                if (statusCommand == null)
                {
                    return new RelayCommand(dataBLL.QueryStatus);
                }
                return statusCommand;
            }
            set
            {
                statusCommand = value;
            }
        }

        /// <summary>
        /// 恢复出厂-------->RestoreModule
        /// </summary>
        public RelayCommand RestoreModuleCommand
        {
            get
            {
                if (restoreModuleCommand == null)
                {
                    return new RelayCommand(dataBLL.RestoreModule);
                }
                return restoreModuleCommand;
            }
            set
            {
                restoreModuleCommand = value;
            }
        }
        #endregion
        #region 初始化数据
        /// <summary>
        /// 构造函数，初始化
        /// </summary>
        public SMeshModuleViewModel() : base()
        {
            DataModel.ProVer = "1.0.0";
            // The base class, the BLL and this view model must all hold this one model instance
            // before the calls below fill it, or BLL updates would not reach the bindings.
            baseModel = DataModel;
            baseBLL = dataBLL;
            dataBLL.DataModel = DataModel;
            // The base class calls this handler to start or stop debugging; StartOrStopDebugging
            // only routes the flag to the BLL's Start or Stop.
            StartOrStopDebuggingHandler = StartOrStopDebugging;
            InitProtocolVersion();
            InitDataSet();
            // Builds the option lists for the configured language at startup, before any language
            // message can arrive.
            ChangeLanguage(GlobalParas.CurrentConf.Language);
        }

        /// <summary>
        /// 初始化协议版本
        /// </summary>
        private void InitProtocolVersion()
        {
            // Appends a protocol version with key 0 and display text "0", then selects the list's
            // first entry as the current version.
            var info = new ComboBoxInfoModel<int>();
            info.Key = 0;
            info.DisplayName = "0";
            DataModel.ProtocolVersionList.Add(info);
            DataModel.ProtocolVersion = DataModel.ProtocolVersionList[0];
        }
        /// <summary>
        /// 开始调试或停止调试
        /// </summary>
        /// <param name="isStart">开始参数</param>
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
        /// <summary>
        /// 接收外部数据的处理
        /// </summary>
        public void Register()
        {
            // Subscriptions are matched by token: data-point lists arrive only when sent with this
            // screen's DataPointName followed by the DpMsgEndPart suffix. Nothing here is received
            // until Register is called from outside.
            Messenger.Default.Register<ObservableCollection<DPCmdInfo>>(this, DataPointName + GlobalMessageCmd.DpMsgEndPart, (msg) => DownDpInfo(msg), false);
            Messenger.Default.Register<LanguageType>(this, GlobalMessageCmd.LanguageChangeCmd, (msg) => ChangeLanguage(msg), false);
        }
        /// <summary>
        /// 初始化模块组网状态
        /// </summary>
        private void InitDevNetStatus()
        {
            // Keeps the current key before the list is replaced (NotOnline if nothing is chosen
            // yet), then selects the entry with that key in the rebuilt list, or the first entry
            // if none matches; a status chosen before a language switch stays chosen afterwards as
            // the matching new entry.
            var id = DataModel.DevNetStatus == null ? ModuleNetStatus.NotOnline : DataModel.DevNetStatus.Key;
            DataModel.DevNetStatusList = GetEnumShowList<ModuleNetStatus>();
            DataModel.DevNetStatus = DataModel.DevNetStatusList.FirstOrDefault(p => p.Key == id) ?? DataModel.DevNetStatusList[0];
        }

        /// <summary>
        /// 初始化模块离网情况
        /// </summary>
        public void InitModuleUnboundResult()
        {
            // Same keep-by-key rebuild as the network status, defaulting to Fail when nothing is
            // selected yet.
            var id = DataModel.ModuleUnboundResult == null ? ResultType.Fail : DataModel.ModuleUnboundResult.Key;
            DataModel.ModuleUnboundResultList = GetEnumShowList<ResultType>();
            DataModel.ModuleUnboundResult = DataModel.ModuleUnboundResultList.FirstOrDefault(p => p.Key == id) ?? DataModel.ModuleUnboundResultList[0];
        }

        /// <summary>
        /// 初始化功能测试情况
        /// </summary>
        private void InitFuncTestData()
        {
            var id = DataModel.FuncResult == null ? ResultType.Fail : DataModel.FuncResult.Key;
            DataModel.FuncResultList = GetEnumShowList<ResultType>();
            DataModel.FuncResult = DataModel.FuncResultList.FirstOrDefault(p => p.Key == id) ?? DataModel.FuncResultList[0];
            // The error list is rebuilt together with the function result on every call, so the
            // two are refreshed as a pair.
            InitFuncTestErrorData();
        }

        /// <summary>
        /// 初始化功能测试错误情况
        /// </summary>
        private void InitFuncTestErrorData()
        {
            // Defaults to RSSIIsNotScanned when no error is selected yet; the new list's first
            // entry is the fallback if the kept key is absent.
            var id = DataModel.FuncError == null ? DorriLixFuncTestErrType.RSSIIsNotScanned : DataModel.FuncError.Key;
            DataModel.FuncErrorList = GetEnumShowList<DorriLixFuncTestErrType>();
            DataModel.FuncError = DataModel.FuncErrorList.FirstOrDefault(p => p.Key == id) ?? DataModel.FuncErrorList[0];
        }
        /// <summary>
        /// 下发DP数据
        /// </summary>
        /// <param name="dpInfo">下发的命令</param>
        private void DownDpInfo(ObservableCollection<DPCmdInfo> dpInfo)
        {
            // PortSever is read through dynamic, so ConnectEntity and IsOpen are resolved at run
            // time and a port object lacking them throws a RuntimeBinderException here. While the
            // port is closed, the message is dropped, not queued.
            if (!((dynamic)dataBLL.PortSever).ConnectEntity.IsOpen)
            {
                return;
            }
            // Copies the received collection into a list and hands it to the base-class overload,
            // with the BLL's SendDpInfo as the callback that does the sending.
            DownDpInfo(dpInfo.ToList(), dataBLL.SendDpInfo, "");
        }
        /// <summary>
        /// 改变语言
        /// </summary>
        /// <param name="type"></param>
        private void ChangeLanguage(LanguageType type)
        {
            // English sets IntervalWidth to 40; every other language gets 80.
            if (type == LanguageType.English)
            {
                DataModel.IntervalWidth = 40;
            }
            else
            {
                DataModel.IntervalWidth = 80;
            }
            // Runs on every language change so the option lists are rebuilt, each keeping its
            // current selection by key.
            InitDevNetStatus();//初始化模块组网状态
            InitModuleUnboundResult();//初始化模块离网情况
            InitFuncTestData();//初始化功能测试情况
        }
        #endregion

    }
}
