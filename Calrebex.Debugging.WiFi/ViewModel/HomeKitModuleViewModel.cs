/*
 * Drives a debugging screen for a Wi-Fi module that speaks a HomeKit-style command set. The
 * constructor builds one HomeKitModuleModel, shares it with the inherited base fields and with
 * HomeKitModuleBLL, then fills every drop-down through ChangeLanguage. Command lists arrive
 * through Messenger once Register has run, and are sent on a background task either entry by entry
 * or as one concatenated frame, once or repeatedly until isStopSend is set. The isDowning flag
 * allows only one such send at a time. The RelayCommand properties mostly forward button presses
 * straight to HomeKitModuleBLL methods.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Enum.HomeKit;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.ViewModel;
using Calrebex.Debugging.WiFi.BLL;
using Calrebex.Debugging.WiFi.Model;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using static Calrebex.Debugging.Common.ViewModel.AppBaseViewModel;
using static Calrebex.Debugging.WiFi.Model.HomeKitModuleModel;

namespace Calrebex.Debugging.WiFi.ViewModel
{
    public class HomeKitModuleViewModel : AppBaseViewModel
    {
        #region Commond  homekit command
        /// <summary>
        /// Created before the constructor body runs, so the constructor can wire it to the model
        /// and hand it to the base class.
        /// </summary>
        private HomeKitModuleBLL dataBLL = new HomeKitModuleBLL();

        /// <summary>
        /// Order matters: DataModel must exist before it is shared with the base and the BLL.
        /// ChangeLanguage comes last because each list initializer it calls reads and writes
        /// DataModel.
        /// </summary>
        public HomeKitModuleViewModel()
        {
            DataModel = new HomeKitModuleModel();
            DataModel.InitDataModel =new HomeKitCmdModel();
            DataModel.ProVer = "1.0.0";
            baseModel = DataModel;
            baseBLL = dataBLL;
            // The BLL gets the same instance rather than a copy, so values it writes on that
            // object appear on the bound screen.
            dataBLL.DataModel = DataModel;
            dataBLL.InitDir("Wi-Fi", "HomeKit");
            // StartOrStopDebugging runs only when this inherited handler field is invoked.
            StartOrStopDebuggingHandler = new StartOrStopDebuggingDelegate(StartOrStopDebugging);
            InitProtocolVersion();
            InitDataSet();

            // Besides applying the language, this call performs the first fill of every selection
            // list and loads the service definition file.
            ChangeLanguage(GlobalParas.CurrentConf.Language);
        }

        public HomeKitModuleModel DataModel
        {
            get { return dataModel; }
            set
            {
                dataModel = value;
                RaisePropertyChanged(() => DataModel);
            }
        }

        /// <summary>
        /// Used as the Messenger token both in Register and in StartOrStopDebugging, so it must be
        /// set before Register is called.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Registrations are tied to this instance. The tokens are built from the values held at
        /// the time of the call, so changing Name or DataPointName afterwards does not move them.
        /// </summary>
        public void Register()
        {
            Messenger.Default.Register<LanguageType>(this, GlobalMessageCmd.LanguageChangeCmd, (msg) => ChangeLanguage(msg));
            Messenger.Default.Register<ObservableCollection<DPCmdInfo>>(this, DataPointName + GlobalMessageCmd.DpMsgEndPart, msg => DownDpInfo(msg));
            Messenger.Default.Register<ObservableCollection<HKCmdInfo>>(this, Name, msg => DownDpInfo(msg));
        }

        private void DownDpInfo(ObservableCollection<DPCmdInfo> dpList)
        {
            // Converts the data-point list and hands it, together with dataBLL.SendDpInfo as the
            // sender, to the inherited overload.
            DownDpInfo(dpList.ToList(), dataBLL.SendDpInfo);
        }

        private void DownDpInfo(ObservableCollection<HKCmdInfo> dpList)
        {
            // Only one send task may run at a time; a second request while one is active only
            // shows the busy message.
            if (isDowning)
            {
                Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_Downing"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }
            // Set before the task starts and cleared in each branch's finally block, or directly
            // in the fallback branch, so it is always released.
            isDowning = true;
            // Interval and timing are read once here, so edits made during a running send take
            // effect only on the next send.
            var interval = GetInterval();
            var timing = GetTiming();
            // A null list stays null. The ForEach inside the task then throws, and the error is
            // logged and shown instead of being sent.
            List<HKCmdInfo> lstHk = dpList==null?null:dpList.ToList();
            // A null sendDataSetModel matches neither format and falls through to the warning
            // branch.
            if (sendDataSetModel?.Dataformat == DataFormat.Subsection)
            {
                Task.Run(() =>
                {
                    try
                    {
                        while (!isStopSend)
                        {
                            // Each entry becomes its own frame: the index cast to a byte (only its
                            // low eight bits survive), followed by its feature config bytes. For
                            // example, Index 3 with bytes {0x01,0x02} sends {0x03,0x01,0x02}.
                            lstHk.ForEach(p =>
                            {
                                List<byte> byteList = new List<byte>();
                                byteList.Add((byte)p.Index);
                                byteList.AddRange(p.FeatureConfigBytes);
                                dataBLL.SendHomeKitCmd(byteList.ToArray());
                                // The pause also follows the last entry, so a looping pass waits
                                // interval plus timing before starting again.
                                Thread.Sleep(interval); //每2段间隔一点时间再发送
                            });
                            // Single mode makes exactly one pass. Otherwise isStopSend is checked
                            // only before each pass, so a pass already under way always finishes.
                            if (sendDataSetModel.DataSendmode == DataSendMode.Single)
                            {
                                break;
                            }
                            Thread.Sleep(timing);
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalParas.Log.Error(GlobalParas.DebugModuleName + "-发送DP的分段数据失败：" + ex);
                        Messenger.Default.Send(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
                    }
                    finally
                    {
                        isDowning = false;
                    }

                });
            }
            else if (sendDataSetModel?.Dataformat == DataFormat.Combination)
            {
                Task.Run(() =>
                {
                    try
                    {
                        // The frame is built once before the loop. Entries (1,{0xAA}) and
                        // (2,{0xBB,0xCC}) give {0x01,0xAA,0x02,0xBB,0xCC}, and that same array is
                        // resent on every repeat.
                        List<byte> data = new List<byte>();
                        lstHk.ForEach(p =>
                        {
                            data.Add((byte)p.Index);
                            data.AddRange(p.FeatureConfigBytes);

                        });
                        while (!isStopSend)
                        {
                            dataBLL.SendHomeKitCmd(data.ToArray());
                            if (sendDataSetModel.DataSendmode == DataSendMode.Single)
                            {
                                break;
                            }

                            Thread.Sleep(timing);
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalParas.Log.Error(GlobalParas.DebugModuleName + "-发送HomeKit的组合数据失败：" + ex);
                        Messenger.Default.Send(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
                    }
                    finally
                    {
                        isDowning = false;
                    }
                });
            }
            else
            {
                // An unknown or missing format sends nothing; it only logs and releases the busy
                // flag.
                GlobalParas.Log.Warn(GlobalParas.DebugModuleName + "-下发HomeKit错误：" + sendDataSetModel?.Dataformat);
                isDowning = false;
            }
        }

        /// <summary>
        /// 初始化NewFuncSetCmd
        /// </summary>
        private void InitNewFuncSetCmd()
        {
            // Each Init method follows this pattern: remember the currently selected key (or a
            // default when nothing is selected), rebuild the list so its display names follow the
            // current language, then reselect the entry with that key, falling back to the first
            // entry. A prior choice therefore survives a language change.
            var newFunc = DataModel.NewFuncSetResult?.Key ?? McuOtaWayResult.Success;
            DataModel.NewFuncSetResultList = GetEnumShowList<McuOtaWayResult>();
            DataModel.NewFuncSetResult = DataModel.NewFuncSetResultList.FirstOrDefault(p => p.Key == newFunc)??DataModel.NewFuncSetResultList[0];
        }
        /// <summary>
        /// 初始化NetworkStatus
        /// </summary>
        private void InitNetworkStatus()
        {
            // Reads and writes the same two properties as InitCalrebexNetwork. Both run in
            // ChangeLanguage, and the second run keeps whatever the first selected.
            var netStatus = DataModel.CalrebexNetStatus?.Key ?? CalrebexNetStatus.HKConnectedCloud;
            DataModel.CalrebexNetStatusList = GetEnumShowList<CalrebexNetStatus>();
            DataModel.CalrebexNetStatus = DataModel.CalrebexNetStatusList.FirstOrDefault(p => p.Key == netStatus)??DataModel.CalrebexNetStatusList[0];
        }
        /// <summary>
        /// 初始化NetworkType
        /// </summary>
        private void InitNetWorkType()
        {
            var type = DataModel.NetworkType?.Key ?? NetworkType.Calrebex;
            DataModel.NetworkTypeList = GetEnumShowList<NetworkType>();
            DataModel.NetworkType = DataModel.NetworkTypeList.FirstOrDefault(p => p.Key == type) ?? DataModel.NetworkTypeList[0];
        }
        /// <summary>
        /// 初始化HomeKitNetwork
        /// </summary>
        private void InitHomeKitNetwork()
        {
            var netStatus = DataModel.HomeKitNetStatus?.Key ?? HomeKitNetStatus.Bind;
            DataModel.HomeKitNetStatusList = GetEnumShowList<HomeKitNetStatus>();
            DataModel.HomeKitNetStatus = DataModel.HomeKitNetStatusList.FirstOrDefault(p => p.Key == netStatus) ?? DataModel.HomeKitNetStatusList[0];
        }
        /// <summary>
        /// 初始化TuyaNetwork
        /// </summary>
        private void InitCalrebexNetwork()
        {
            var netStatus = DataModel.CalrebexNetStatus?.Key ?? CalrebexNetStatus.HKConnectedCloud;
            DataModel.CalrebexNetStatusList = GetEnumShowList<CalrebexNetStatus>();
            DataModel.CalrebexNetStatus = DataModel.CalrebexNetStatusList.FirstOrDefault(p => p.Key == netStatus) ?? DataModel.CalrebexNetStatusList[0];
        }
        /// <summary>
        /// 初始化FuncResult
        /// </summary>
        private void InitFuncTestResult()
        {
            var ret = DataModel.FuncResult?.Key ?? ResultType.Success;
            DataModel.FuncResultList = GetEnumShowList<ResultType>();
            DataModel.FuncResult = DataModel.FuncResultList.FirstOrDefault(p => p.Key == ret) ?? DataModel.FuncResultList[0];

            // The error list keeps its own selection, independent of FuncResult.
            var type = DataModel.FuncError?.Key ?? FuncTestErrType.NoSsid;
            DataModel.FuncErrorList = GetEnumShowList<FuncTestErrType>();
            DataModel.FuncError = DataModel.FuncErrorList.FirstOrDefault(p => p.Key == type) ?? DataModel.FuncErrorList[0];
        }

        private void InitSignalStrengthResult()
        {
            var ret = DataModel.SignalStrengthResult?.Key ?? ResultType.Success;
            DataModel.SignalStrengthResultList = GetEnumShowList<ResultType>();
            DataModel.SignalStrengthResult = DataModel.SignalStrengthResultList.FirstOrDefault(p => p.Key == ret) ?? DataModel.SignalStrengthResultList[0];
        }
        /// <summary>
        /// 初始化DataResults
        /// </summary>
        private void InitDataResults()
        {
            var ret = DataModel.DataResult?.Key ?? ResultType.Success;
            DataModel.DataResultList = GetEnumShowList<ResultType>();
            DataModel.DataResult = DataModel.DataResultList.FirstOrDefault(p => p.Key == ret) ?? DataModel.DataResultList[0];
        }
        /// <summary>
        /// 初始化ServiceResults
        /// </summary>
        private void InitServiceResults()
        {
            var ret = DataModel.ServiceConfigResult?.Key ?? ResultType.Success;
            DataModel.ServiceConfigResultList = GetEnumShowList<ResultType>();
            DataModel.ServiceConfigResult = DataModel.ServiceConfigResultList.FirstOrDefault(p => p.Key == ret) ?? DataModel.ServiceConfigResultList[0];
        }
        /// <summary>
        /// 初始化FeatureResults
        /// </summary>
        private void InitFeatureResults()
        {
            var ret = DataModel.FeatureConfigResult?.Key ?? ResultType.Success;
            DataModel.FeatureConfigResultList = GetEnumShowList<ResultType>();
            DataModel.FeatureConfigResult = DataModel.FeatureConfigResultList.FirstOrDefault(p => p.Key == ret) ?? DataModel.FeatureConfigResultList[0];
        }

        private void InitGetModuleFunction()
        {
            var ret = DataModel.ExecutionResult?.Key ?? ResultType.Success;
            DataModel.ExecutionResultList = GetEnumShowList<ResultType>();
            DataModel.ExecutionResult = DataModel.ExecutionResultList.FirstOrDefault(p => p.Key == ret) ?? DataModel.ExecutionResultList[0];
        }

        private void InitFeatureValueResults()
        {
            // Unlike the ResultType lists, which default to Success, this one defaults to
            // NotSupportType when nothing is selected.
            var ret = DataModel.FeatureValueConfigResult?.Key ?? FeatureValueConfigResult.NotSupportType;
            DataModel.FeatureValueConfigResultList = GetEnumShowList<FeatureValueConfigResult>();
            DataModel.FeatureValueConfigResult = DataModel.FeatureValueConfigResultList.FirstOrDefault(p => p.Key == ret) ?? DataModel.FeatureValueConfigResultList[0];
        }

        /// <summary>
        /// 修改语言
        /// </summary>
        /// <param name="type"></param>
        private void ChangeLanguage(LanguageType type)
        {
            // English gets width 40 and every other language 80; the value goes only into
            // DataModel.IntervalWidth.
            if (type == LanguageType.English)
                DataModel.IntervalWidth = 40;
            else
                DataModel.IntervalWidth = 80;
            InitNetWorkType();
            InitNetworkStatus();
            InitHomeKitNetwork();
            InitCalrebexNetwork();
            InitFuncTestResult();
            InitSignalStrengthResult();
            InitDataResults();
            InitServiceResults();
            InitFeatureResults();
            // The service file is reread on every language change, so edits to it are picked up
            // then.
            InitHomeKit();
            InitNewFuncSetCmd();
            InitGetModuleFunction();
            InitFeatureValueResults();
        }

        /// <summary>
        /// 初始化HomeKit
        /// </summary>
        private void InitHomeKit()
        {
            // Resolved against the application base directory, not the working directory.
            string filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config\\Service.json");
            if (!File.Exists(filePath))
            {
                // A missing file is only logged, and HKModel keeps whatever it already held.
                GlobalParas.Log.Info($"文件路径[{filePath}]不存在");
            }
            else
            {
                try
                {
                    // Parse failures are logged and swallowed, which leaves HKModel unchanged.
                    var model = Function.JsonDiserialData<HomeKitServiceModel>(filePath);
                    DataModel.InitDataModel.HKModel = model;
                    // Pushes the loaded definition to whatever listens on this fixed token, in
                    // addition to storing it on the model.
                    Messenger.Default.Send(model, "HomeKitMoudleCmdUC");
                }
                catch (Exception ex)
                {
                    GlobalParas.Log.Error($"从文件路径[{filePath}]获取HomeKit信息失败：{ex}");
                }
            }
        }

        /// <summary>
        /// 初始化协议版本
        /// </summary>
        private void InitProtocolVersion()
        {
            // Only one protocol version, key 0, is offered, and it is selected immediately.
            ComboBoxInfoModel<int> comboBoxModel = new ComboBoxInfoModel<int>();
            comboBoxModel.Key = 0;
            comboBoxModel.DisplayName = "0";
            DataModel.ProtocolVersionList.Add(comboBoxModel);
            DataModel.ProtocolVersion = DataModel.ProtocolVersionList[0];
        }
        #endregion
        /// <summary>
        /// 启动/关闭调试，必须在启动前创建好相应对象
        /// </summary>
        /// <param name="isOpening"></param>
        private void StartOrStopDebugging(bool isOpening)
        {
            // The BLL is started before the stored service definition is broadcast under Name, so
            // listeners receive it only once debugging is running.
            if (isOpening)
            {
                dataBLL.Start();
                // This is whatever InitHomeKit last stored; if the file was missing or invalid, it
                // is the value HKModel had before.
                HomeKitServiceModel model = DataModel.InitDataModel.HKModel;
                Messenger.Default.Send(model, Name);
            }
            else
            {
                dataBLL.Stop();
            }
        }

        #region ICommand

        /// <summary>
        /// Each command getter returns the assigned backing field if there is one; otherwise it
        /// builds a new RelayCommand bound to a dataBLL method on every read.
        /// </summary>
        private RelayCommand _queryProInfoCommand;

        public RelayCommand QueryProInfoCommand
        {
            get
            {
                return _queryProInfoCommand ?? (new RelayCommand(dataBLL.QueryProInfo));
            }
            set { _queryProInfoCommand = value; }
        }

        private RelayCommand _workModeCommand;

        public RelayCommand WorkModeCommand
        {
            get
            {
                return _workModeCommand ?? (new RelayCommand(dataBLL.QueryWorkMode));
            }
            set { _workModeCommand = value; }
        }

        private RelayCommand _statusCommand;

        public RelayCommand StatusCommand
        {
            get
            {
                return _statusCommand ?? (new RelayCommand(dataBLL.QueryStatus));
            }
            set { _statusCommand = value; }
        }
        private RelayCommand _devNetStatusCommand;

        public RelayCommand DevNetStatusCommand
        {
            get
            {
                return _devNetStatusCommand ?? (new RelayCommand(dataBLL.SendDevNetStatus));
            }
            set { _devNetStatusCommand = value; }
        }

        private RelayCommand _importUpgradeFileCommand;

        public RelayCommand ImportUpgradeFileCommand
        {
            get
            {
                // Cancelling the browse dialog leaves the previous file in place. After a path is
                // chosen, path and bytes are cleared first, so an empty or unreadable file leaves
                // nothing loaded.
                return _importUpgradeFileCommand ?? (new RelayCommand(() =>
                {
                    var path = FileHelp.BrowseFilePath();
                    if (string.IsNullOrEmpty(path)) return;
                    DataModel.OtaFilePath = "";
                    dataBLL.UpgradeFileBytes = null;
                    var data = FileHelp.GetBinContent(path);
                    if (data == null || data.Length == 0)
                    {
                        Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_OtaFileIsNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                    }
                    else
                    {
                        DataModel.OtaFilePath = path;
                        dataBLL.UpgradeFileBytes = data;
                    }
                }));
            }
            set { _importUpgradeFileCommand = value; }
        }

        private RelayCommand _startOtaUpgradeCommand;

        /// <summary>
        /// Within this class, only ImportUpgradeFileCommand sets dataBLL.UpgradeFileBytes, so it is
        /// the step meant to precede this command.
        /// </summary>
        public RelayCommand StartUpgradeCommand
        {
            get
            {
                return _startOtaUpgradeCommand ?? (new RelayCommand(dataBLL.StartUpgrade));
            }
            set { _startOtaUpgradeCommand = value; }
        }
        /// <summary>
        /// Backing field for DataModel; it is assigned only through the property setter, which
        /// raises the change notification.
        /// </summary>
        private HomeKitModuleModel dataModel;
        #endregion
    }
}
