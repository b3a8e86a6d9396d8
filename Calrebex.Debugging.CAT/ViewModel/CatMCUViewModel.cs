/*
 * Drives the CAT module debugging screen by filling a CatMCUModel with selectable options, passing
 * view commands and messenger traffic to a CatMCUBLL, and running data point report loops on
 * background tasks. The constructor wires the model and the BLL into the base, builds the fixed
 * option lists once, then calls ChangeLanguage, which rebuilds every enum-backed list while
 * keeping the current selections; each later language message repeats that rebuild. Register has
 * to be called separately to subscribe to language, data point, hex and exception messages. Report
 * loops share the isReporting and isStopSend flags, and most send paths return early while
 * dataBLL's port connection is closed.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Calrebex.Debugging.CAT.BLL;
using Calrebex.Debugging.CAT.Model;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Enum.CAT;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.ViewModel;
using Action = GalaSoft.MvvmLight.Command.RelayCommand;

namespace Calrebex.Debugging.CAT.ViewModel
{
    /// <summary>
    /// 接口测试-模块功能
    /// </summary>
    public class CatMCUViewModel : AppBaseViewModel
    {
        #region Property

        /// <summary>
        /// 界面显示模型
        /// </summary>
        public CatMCUModel DataModel
        {
            // The constructor hands this same instance to baseModel and dataBLL.DataModel, so all
            // three start out reading and writing one model.
            get => dataModel;
            set
            {
                // Assigning a new model here raises the change notification for the view, but
                // baseModel and dataBLL.DataModel keep the instance they were given in the
                // constructor.
                dataModel = value;
                RaisePropertyChanged(() => DataModel);
            }
        }

        #endregion

        #region Field

        /// <summary>
        /// Each device action and each report in this class goes through this BLL;
        /// PortSever.ConnectEntity.IsOpen on it is the gate checked before reporting or sending.
        /// </summary>
        private CatMCUBLL dataBLL = new CatMCUBLL();

        private CatMCUModel dataModel = new CatMCUModel();

        #endregion

        /// <summary>
        /// The order matters: the model and BLL must be linked before InitDir and the Init calls,
        /// and ChangeLanguage runs last because it fills all the enum-backed lists that the fixed
        /// lists above it do not cover.
        /// </summary>
        public CatMCUViewModel()
        {
            DataModel.ProVer = "1.0.0";
            DataModel.CurrentNetworkStatus = NetStatusType.None;
            DataModel.ProUpgradedVer = "2.0.0";

            // Points the base at this view model's model and BLL, and gives the BLL the same model
            // the screen binds to.
            baseModel = DataModel;
            baseBLL = dataBLL;
            dataBLL.DataModel = DataModel;

            dataBLL.InitDir("CAT", "Cat1.0");
            // The base calls this handler with true to start debugging and false to stop it; it
            // forwards to dataBLL.Start or dataBLL.Stop.
            StartOrStopDebuggingHandler = StartOrStopDebugging;

            InitProtocolVersion();
            InitMcuOtaPackSize();
            InitTransmissionProtocol();
            InitWeatherInfo();


            // InitDataSet is called before ChangeLanguage, and it is the only place in the
            // constructor where sendDataSetModel could be set before ReportInfo reads its format
            // and send mode.
            InitDataSet();
            ChangeLanguage(GlobalParas.CurrentConf.Language);
        }

        /// <summary>
        /// Adds one entry to the existing ProtocolVersionList, with key 3 shown as "3", and selects
        /// it; the constructor is the only caller here, so the list ends up with that single entry.
        /// </summary>
        private void InitProtocolVersion()
        {
            var obj = new ComboBoxInfoModel<int>
            {
                Key = 3,
                DisplayName = "3",
            };
            DataModel.ProtocolVersionList.Add(obj);
            DataModel.ProtocolVersion = DataModel.ProtocolVersionList[0];
        }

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
        /// 注册
        /// </summary>
        public void Register()
        {
            Messenger.Default.Register<LanguageType>(this, GlobalMessageCmd.LanguageChangeCmd,
                msg => { ChangeLanguage(msg); });
            //发送DP上报后的DP点信息（显示日志），包括上报结束发送等
            Messenger.Default.Register<ObservableCollection<DPCmdInfo>>(this, DataPointName + GlobalMessageCmd.DpMsgEndPart, msg => ReportInfo(msg));
            //主动发送HEX数据
            Messenger.Default.Register<List<byte[]>>(this,HexSendName, msg => SendHexCmd(msg));
            //主动发送DP异常数据
            Messenger.Default.Register<List<string>>(this,DPExceptionName+GlobalMessageCmd.SendDpExceptionEndPart , msg => SendDpExceptionCmd(msg));
            //主动发送DP异常数据结束
            Messenger.Default.Register<bool>(this,DPExceptionName+GlobalMessageCmd.StopDpExceptionEndPart, msg => StopSendDpExceptionCmd(msg));
        }

        /// <summary>
        /// 设置语言
        /// </summary>
        /// <param name="type"></param>
        private void ChangeLanguage(LanguageType type)
        {
            // English gets an interval width of 20 and any other language gets 100.
            if (type == LanguageType.English) {
                DataModel.IntervalWidth = 20;
            } else {
                DataModel.IntervalWidth = 100;
            }
            // Assigning the property its own value runs its setter again after a language switch,
            // with no change to the status itself.
            DataModel.CurrentNetworkStatus = DataModel.CurrentNetworkStatus;
            // Each Init call below remembers the key of the current selection, asks
            // GetEnumShowList for a fresh list, and reselects by that key. This keeps the user's
            // choices across a language change.
            InitMcuWorkMode();
            InitCatWorkMode();
            InitReportType();
            InitTransmissionResult();
            InitPowerType();
            InitExpandService();
            InitPositionType();
            InitMessageFunction();
            InitSetVolume();
            InitSDKAudioPlay();
        }

        /// <summary>
        /// Reports the given data points over the open port, either one at a time or merged into
        /// one frame, once or repeatedly, according to sendDataSetModel. Only one report loop runs
        /// at a time through this method, because isReporting is set here and cleared when the
        /// background task ends.
        /// </summary>
        private void ReportInfo(ObservableCollection<DPCmdInfo> dpInfo)
        {
            // With the port closed, the request is dropped with no message. A request that arrives
            // while a report is already running gets the Msg_Reporting text as a message and is
            // also dropped.
            if (!dataBLL.PortSever.ConnectEntity.IsOpen)
            {
                return;
            }else if (isReporting)
            {
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_Reporting"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }
            // The collection is copied to a List before the background task starts, so the loop
            // works on a snapshot of the entries passed in.
            var dpInfoLst = dpInfo == null ? null : dpInfo.ToList();

            // The flag is set on the calling thread before Task.Run. A second ReportInfo that
            // arrives before the task starts is still turned away.
            isReporting = true;
            // Both values are read once here, so changes to the settings while a loop runs do not
            // change its pacing.
            var interval = GetInterval(); 
            var timing = GetTiming();
            if (sendDataSetModel.Dataformat == DataFormat.Subsection)
            {
                // In subsection mode each data point is sent as its own report with a pause after
                // each one. For example, with three points, Single mode sends P1, waits interval,
                // sends P2, waits interval, sends P3, waits interval, and stops. Any other send
                // mode then waits timing and starts over with P1 until isStopSend becomes true.
                Task.Run(() =>
                {
                    try
                    {
                        // isStopSend is checked only at the top of each pass, so setting it lets
                        // the current pass over all points finish first.
                        while (!isStopSend)
                        {
                            //分段上报模式
                            dpInfoLst.ForEach(p =>
                            {
                                ReportCmd(p);
                                Thread.Sleep(interval);
                            });
                            // Single mode leaves after one full pass, before the timing pause, so
                            // a one-shot report ends right after its last interval.
                            if (sendDataSetModel.DataSendmode == DataSendMode.Single)
                            {
                                break;
                            }
                            Thread.Sleep(timing);
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalParas.Log.Error(GlobalParas.DebugMCUName + "-发送DP的分段数据失败：" + ex);
                        Messenger.Default.Send<string>(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
                    }
                    finally
                    {
                        // Clearing the flag in finally lets a new report start whether the loop
                        // ended normally, by isStopSend, or by an exception.
                        isReporting = false;
                    }
                });
            }
            else if (sendDataSetModel != null && sendDataSetModel.Dataformat == DataFormat.Combination)
            {
                // In combination mode all data points are merged once, before the loop, into one
                // byte array, and that same array is sent as one report per pass.
                Task.Run(() =>
                {
                    try
                    {
                        //组合上报模式
                        var cmdBytes = new byte[0];
                        dpInfoLst.ForEach(p =>
                        {
                            // The merge starts from an empty array and folds in each point's
                            // DpCmdBytes in list order through Function.MergerArray.
                            cmdBytes = Function.MergerArray(cmdBytes, p.DpCmdBytes);
                        });
                        // Each pass sends the merged frame, then leaves in Single mode or waits
                        // timing before the next pass, until isStopSend is set.
                        while (!isStopSend)
                        {
                            ReportCmd(cmdBytes);
                            if (sendDataSetModel.DataSendmode == DataSendMode.Single)
                            {
                                break;
                            }
                            Thread.Sleep(timing);
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalParas.Log.Error(GlobalParas.DebugMCUName + "-发送DP的组合数据失败：" + ex);
                        Messenger.Default.Send<string>(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
                    }
                    finally
                    {
                        isReporting = false;
                    }
                });
            }
            else
            {
                // Reached when the data format is neither subsection nor combination. No task is
                // started, so the flag is cleared here; otherwise every later ReportInfo would be
                // refused as already reporting.
                GlobalParas.Log.Error(GlobalParas.DebugMCUName + "-上报DP点条件错误：" + sendDataSetModel.Dataformat);
                isReporting = false;
            }
        }

        /// <summary>
        /// Overload for a merged byte frame. The report type byte depends on the model's ReportType
        /// at the moment of each send, so changing it mid-loop affects the following frames.
        /// </summary>
        private void ReportCmd(byte[] dpCmdBytes)
        {
            // SyncModel sends type byte 0x22, and every other report mode sends 0x07.
            var reporType = (byte)(DataModel.ReportType.Key == ReportModel.SyncModel ? 0x22 : 0x07);
            dataBLL.ReportCmd(dpCmdBytes, reporType);
        }

        /// <summary>
        /// Overload for a single data point, used by the subsection loop; it picks the type byte
        /// with the same rule as the byte-array overload.
        /// </summary>
        private void ReportCmd(DPCmdInfo cmdInfo)
        {
            var reporType = (byte)(DataModel.ReportType.Key == ReportModel.SyncModel ? 0x22 : 0x07);
            dataBLL.ReportCmd(cmdInfo, reporType);
        }
        
        
        /// <summary>
        /// Hex frames from the messenger go to SendHexCmdInfo with dataBLL.SendData as the sender,
        /// and only while the port is open; otherwise they are dropped with no message.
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
        /// Same port gate as SendHexCmd; the list of exception strings is passed to the base
        /// SendDpExceptionCmd with dataBLL.SendData as the sender.
        /// </summary>
        private void SendDpExceptionCmd(List<string> list)
        {
            if (!dataBLL.PortSever.ConnectEntity.IsOpen)
            {
                return;
            }
            base.SendDpExceptionCmd(list,dataBLL.SendData);
        }

        /// <summary>
        /// The first call finds no selection and falls back to GpsBeiDou. Later calls keep whatever
        /// key was selected, or take the list's first item if that key is not in the new list.
        /// </summary>
        private void InitPositionType()
        {
            var mode = DataModel.PositionType?.Key ?? PositionType.GpsBeiDou;
            DataModel.PositionTypeList = GetEnumShowList<PositionType>();
            DataModel.PositionType = DataModel.PositionTypeList.FirstOrDefault(p => p.Key == mode) ?? DataModel.PositionTypeList[0];
        }

        /// <summary>
        /// Rebuilds six option lists in a row, each with the same keep-or-default rule. For
        /// example, if WiFiControlCmd held a key other than StartUp before a language switch, the
        /// rebuilt list reselects the item with that key instead of returning to StartUp.
        /// </summary>
        private void InitExpandService()
        {
            // GPS and WiFi control each take their own list from GetEnumShowList, so each keeps
            // its own selection.
            var gpsControl = DataModel.GpsControlCmd?.Key ?? ControlCommandType.StartUp;
            DataModel.GpsControlCmdList = GetEnumShowList<ControlCommandType>();
            DataModel.GpsControlCmd = DataModel.GpsControlCmdList.FirstOrDefault(p => p.Key == gpsControl) ?? DataModel.GpsControlCmdList[0];

            var wiFiControl = DataModel.WiFiControlCmd?.Key ?? ControlCommandType.StartUp;
            DataModel.WiFiControlCmdList = GetEnumShowList<ControlCommandType>();
            DataModel.WiFiControlCmd = DataModel.WiFiControlCmdList.FirstOrDefault(p => p.Key == wiFiControl) ?? DataModel.WiFiControlCmdList[0];

            var level = DataModel.LevelType?.Key ?? LevelType.LowLevel;
            DataModel.LevelTypeList = GetEnumShowList<LevelType>();
            DataModel.LevelType = DataModel.LevelTypeList.FirstOrDefault(p => p.Key == level) ?? DataModel.LevelTypeList[0];

            var mains = DataModel.MainPowerState?.Key ?? GNSSMainPowerState.OpenMains;
            DataModel.MainPowerStateList = GetEnumShowList<GNSSMainPowerState>();
            DataModel.MainPowerState = DataModel.MainPowerStateList.FirstOrDefault(p => p.Key == mains) ?? DataModel.MainPowerStateList[0];

            var sw = DataModel.GnssSwitch?.Key ?? GNSSSwitchType.Opened;
            DataModel.GnssSwitchList = GetEnumShowList<GNSSSwitchType>();
            DataModel.GnssSwitch = DataModel.GnssSwitchList.FirstOrDefault(p => p.Key == sw) ?? DataModel.GnssSwitchList[0];

            // Defaults to BluetoothControll the first time, and keeps the current function item on
            // later rebuilds.
            var functionItem = DataModel.FunctionItems?.Key ?? FunctionItem.BluetoothControll;
            DataModel.FunctionItemsList = GetEnumShowList<FunctionItem>();
            DataModel.FunctionItems = DataModel.FunctionItemsList.FirstOrDefault(p => p.Key == functionItem) ?? DataModel.FunctionItemsList[0];
        }

        /// <summary>
        /// Loads Config\Weather.json from the application base directory into WeatherList. A
        /// missing file is only logged at info level and leaves WeatherList as it was.
        /// </summary>
        private void InitWeatherInfo()
        {
            var filePath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config\\Weather.json");
            if (!System.IO.File.Exists(filePath))
            {
                GlobalParas.Log.Info($"文件路径[{filePath}]不存在");
                return;
            }
            try
            {
                // WeatherList is replaced only after deserialization returns. If reading the JSON
                // throws, the catch logs the error and the previous list stays in place.
                var model = Function.JsonDiserialData<WeatherModel>(filePath);
                DataModel.WeatherList = new ObservableCollection<CommonCheckModel<string>>();
                if (model != null)
                {
                    if (model.Data.Count > 0)
                    {
                        model.Data.ForEach(p =>
                        {
                            var obj = new CommonCheckModel<string>();
                            // The key packs three fields separated by semicolons; for example Key
                            // "temp", Value "v" and an empty ForecastDays give "temp;v;". The
                            // trailing field is blank rather than missing when ForecastDays is
                            // null or empty.
                            obj.Key = $"{p.Key};{p.Value};{(string.IsNullOrEmpty(p.ForecastDays) ? "" : p.ForecastDays)}";

                            obj.DisplayName = p.Key;
                            // Only entries keyed "temp" or "pm25" start checked; all others start
                            // unchecked.
                            obj.IsChecked = p.Key == "temp" || p.Key == "pm25" ? true : false;
                            DataModel.WeatherList.Add(obj);
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalParas.Log.Error($"从文件路径[{filePath}]获取天气数据失败：{ex}");
            }
        }

        /// <summary>
        /// OTA pack sizes are fixed at 256, 512 and 1024. The list is replaced rather than added
        /// to, and 256 is selected by default.
        /// </summary>
        private void InitMcuOtaPackSize()
        {
            var obj = new ComboBoxInfoModel<int>();
            obj.Key = 256;
            obj.DisplayName = "256";

            var obj1 = new ComboBoxInfoModel<int>();
            obj1.Key = 512;
            obj1.DisplayName = "512";

            var obj2 = new ComboBoxInfoModel<int>();
            obj2.Key = 1024;
            obj2.DisplayName = "1024";

            DataModel.McuOtaPackSizeList = new ObservableCollection<ComboBoxInfoModel<int>>();
            DataModel.McuOtaPackSizeList.Add(obj);
            DataModel.McuOtaPackSizeList.Add(obj1);
            DataModel.McuOtaPackSizeList.Add(obj2);
            DataModel.McuOtaPackSize = DataModel.McuOtaPackSizeList[0];
        }

        /// <summary>
        /// Two transmission protocol choices, ProtocolVer3 shown as "0x03" and ProtocolVer4 shown
        /// as "0x04", with version 3 selected. This list is built once in the constructor and not
        /// rebuilt on a language change.
        /// </summary>
        private void InitTransmissionProtocol()
        {
            var obj = new ComboBoxInfoModel<ProtocolVersionType>();
            obj.Key = ProtocolVersionType.ProtocolVer3;
            obj.DisplayName = "0x03";

            var obj1 = new ComboBoxInfoModel<ProtocolVersionType>();
            obj1.Key = ProtocolVersionType.ProtocolVer4;
            obj1.DisplayName = "0x04";

            DataModel.TransmissionProtocolList = new ObservableCollection<ComboBoxInfoModel<ProtocolVersionType>>();
            DataModel.TransmissionProtocolList.Add(obj);
            DataModel.TransmissionProtocolList.Add(obj1);
            DataModel.TransmissionProtocol = DataModel.TransmissionProtocolList[0];
        }

        /// <summary>
        /// Defaults to Fail the first time, and keeps the selected result on later language
        /// rebuilds.
        /// </summary>
        private void InitTransmissionResult()
        {
            var result = DataModel.TransmissionResult?.Key ?? ResultType.Fail;
            DataModel.TransmissionResultList = GetEnumShowList<ResultType>();
            DataModel.TransmissionResult = DataModel.TransmissionResultList.FirstOrDefault(p => p.Key == result) ?? DataModel.TransmissionResultList[0];
        }

        /// <summary>
        /// Defaults to MCUandModule the first time, and keeps the selected mode on later rebuilds.
        /// </summary>
        private void InitMcuWorkMode()
        {
            var mode = DataModel.ModWorkModel?.Key ?? ModuleWorkModel.MCUandModule;
            DataModel.ModWorkModelList = GetEnumShowList<ModuleWorkModel>();
            DataModel.ModWorkModel = DataModel.ModWorkModelList.FirstOrDefault(p => p.Key == mode) ?? DataModel.ModWorkModelList[0];
        }

        /// <summary>
        /// Defaults to SmallestMode the first time, and keeps the selected mode on later rebuilds.
        /// </summary>
        private void InitCatWorkMode()
        {
            var mode = DataModel.CatWorkModel?.Key ?? WorkModeType.SmallestMode;
            DataModel.CatWorkModelList = GetEnumShowList<WorkModeType>();
            DataModel.CatWorkModel = DataModel.CatWorkModelList.FirstOrDefault(p => p.Key == mode) ?? DataModel.CatWorkModelList[0];
        }

        /// <summary>
        /// Defaults to AsyncModel, so reports use type byte 0x07 until the user picks SyncModel.
        /// </summary>
        private void InitReportType()
        {
            var mode = DataModel.ReportType?.Key ?? ReportModel.AsyncModel;
            DataModel.ReportTypeList = GetEnumShowList<ReportModel>();
            DataModel.ReportType = DataModel.ReportTypeList.FirstOrDefault(p => p.Key == mode) ?? DataModel.ReportTypeList[0];
        }

        /// <summary>
        /// Defaults to NormalPower the first time, and keeps the selected power mode on later
        /// rebuilds.
        /// </summary>
        private void InitPowerType()
        {
            var mode = DataModel.PowerType?.Key ?? PowerConsumptionMode.NormalPower;
            DataModel.PowerTypeList = GetEnumShowList<PowerConsumptionMode>();
            DataModel.PowerType = DataModel.PowerTypeList.FirstOrDefault(p => p.Key == mode) ?? DataModel.PowerTypeList[0];
        }
        
        /// <summary>
        /// Message notify result has its own ResultType list and selection, separate from
        /// TransmissionResult, and also defaults to Fail.
        /// </summary>
        private void InitMessageFunction()
        {
            var result = DataModel.MesNotifyResult?.Key ?? ResultType.Fail;
            DataModel.MesNotifyResultList = GetEnumShowList<ResultType>();
            DataModel.MesNotifyResult = DataModel.MesNotifyResultList.FirstOrDefault(p => p.Key == result) ?? DataModel.MesNotifyResultList[0];
        }
        /// <summary>
        /// Defaults to LocalVolume the first time, and keeps the selected volume type on later
        /// rebuilds.
        /// </summary>
        private void InitSetVolume()
        {
            var mode = DataModel.VolumeType?.Key ?? VolumeType.LocalVolume;
            DataModel.VolumeTypeList = GetEnumShowList<VolumeType>();
            DataModel.VolumeType = DataModel.VolumeTypeList.FirstOrDefault(p => p.Key == mode) ?? DataModel.VolumeTypeList[0];
        }
        
        /// <summary>
        /// Rebuilds the audio port and control word lists with the keep-or-default rule. It then
        /// builds the file format list from the model's SDKAudioFileFormatType pairs, using each
        /// pair's key as the item key and its value as the display name.
        /// </summary>
        private void InitSDKAudioPlay()
        {
            var mode = DataModel.Port?.Key ?? SDKAudioPortType.LocalTrumpt;
            DataModel.PortList = GetEnumShowList<SDKAudioPortType>();
            DataModel.Port = DataModel.PortList.FirstOrDefault(p => p.Key == mode) ?? DataModel.PortList[0];
            
            var controlWord = DataModel.ControlWord?.Key ?? SDKAudioControlType.Stop;
            DataModel.ControlWordList = GetEnumShowList<SDKAudioControlType>();
            DataModel.ControlWord = DataModel.ControlWordList.FirstOrDefault(p => p.Key == controlWord) ?? DataModel.ControlWordList[0];

            DataModel.FileFormatList = new ObservableCollection<ComboBoxInfoModel<int>>();
            foreach (var kv in DataModel.SDKAudioFileFormatType)
            {
                var obj = new ComboBoxInfoModel<int>()
                {
                    Key = kv.Key,
                    DisplayName = kv.Value
                };
                DataModel.FileFormatList.Add(obj);
            }
            // With nothing selected yet, key 1 is looked up. When that key or the previously
            // selected key is not among the pairs, the first item is taken; the indexer throws if
            // the dictionary was empty.
            DataModel.FileFormat = DataModel.FileFormatList.FirstOrDefault(p => p.Key == (DataModel.FileFormat == null?1:DataModel.FileFormat.Key)) ?? DataModel.FileFormatList[0];
        }
        
        /// <summary>
        /// Each command below follows one pattern. Until a command is assigned, every read of the
        /// property builds a new RelayCommand bound to the matching dataBLL method. After a command
        /// is assigned, that stored command is returned instead.
        /// </summary>
        private Action _checkModuleFuncCommand;

        public Action CheckModuleFuncCommand
        {
            get
            {
                // Runs dataBLL.CheckModuleFunc when the view executes it, with no parameter and no
                // can-execute check.
                return _checkModuleFuncCommand == null ? new Action(dataBLL.CheckModuleFunc) : _checkModuleFuncCommand;
            }
            set { _checkModuleFuncCommand = value; }
        }
        
        private Action _gpsResetStatusCommand;
        public Action GpsResetStatusCommand
        {
            get
            {
                return _gpsResetStatusCommand == null ? new Action(dataBLL.GpsResetStatus) : _gpsResetStatusCommand;
            }
            set { _gpsResetStatusCommand = value; }
        }
        
        private Action _gnssSwitchCommand;
        public Action GNSSSwitchCommand
        {
            get
            {
                return _gnssSwitchCommand == null ? new Action(dataBLL.GNSSSwitch) : _gnssSwitchCommand;
            }
            set { _gnssSwitchCommand = value; }
        }
        
        private Action _wifiPositionFuncCommand;
        public Action WiFiPositionFuncCommand
        {
            get
            {
                return _wifiPositionFuncCommand == null ? new Action(dataBLL.WiFiPositionFunc) : _wifiPositionFuncCommand;
            }
            set { _wifiPositionFuncCommand = value; }
        }
        
        private Action _wifiPositionInfoCommand;
        public Action WiFiPositionInfoCommand
        {
            get
            {
                return _wifiPositionInfoCommand == null ? new Action(dataBLL.WiFiPositionInfo) : _wifiPositionInfoCommand;
            }
            set { _wifiPositionInfoCommand = value; }
        }
        
        private Action _gpsSpeedCommand;
        public Action GpsSpeedCommand
        {
            get
            {
                return _gpsSpeedCommand == null ? new Action(dataBLL.GpsSpeed) : _gpsSpeedCommand;
            }
            set { _gpsSpeedCommand = value; }
        }
        private Action _gpsSignalStrengthCommand;
        public Action GpsSignalStrengthCommand
        {
            get
            {
                return _gpsSignalStrengthCommand == null ? new Action(dataBLL.GpsSignalStrength) : _gpsSignalStrengthCommand;
            }
            set { _gpsSignalStrengthCommand = value; }
        }
        
        private Action _gpsPositionInfoCommand;
        public Action GpsPositionInfoCommand
        {
            get
            {
                return _gpsPositionInfoCommand == null ? new Action(dataBLL.GpsPositionInfo) : _gpsPositionInfoCommand;
            }
            set { _gpsPositionInfoCommand = value; }
        }
        private Action _gpsPositionFuncCommand;
        public Action GpsPositionFuncCommand
        {
            get
            {
                return _gpsPositionFuncCommand == null ? new Action(dataBLL.GpsPositionFunc) : _gpsPositionFuncCommand;
            }
            set { _gpsPositionFuncCommand = value; }
        }

        private Action _gnssMainPowerCommand;
        public Action GNSSMainPowerCommand
        {
            get
            {
                // The command property name ends in Power, but the BLL method it binds to is
                // GnssMainPower.
                return _gnssMainPowerCommand == null ? new Action(dataBLL.GnssMainPower) : _gnssMainPowerCommand;
            }
            set { _gnssMainPowerCommand = value; }
        }

        private Action _gnssMainStateCommand;
        public Action GNSSMainStateCommand
        {
            get
            {
                // Binds to GetGnssMainState; GNSSMainsStatusCommand below binds to a different BLL
                // method, GNSSMainsStatus.
                return _gnssMainStateCommand == null ? new Action(dataBLL.GetGnssMainState) : _gnssMainStateCommand;
            }
            set { _gnssMainStateCommand = value; }
        }

        private Action _getMacCommand;

        public Action GetMacCommand
        {
            get
            {
                return _getMacCommand == null ? new Action(dataBLL.GetMac) : _getMacCommand;
            }
            set { _getMacCommand = value; }
        }
        
        private Action _getIMEICommand;
        public Action GetIMEICommand
        {
            get
            {
                return _getIMEICommand == null ? new Action(dataBLL.GetIMEI) : _getIMEICommand;
            }
            set { _getIMEICommand = value; }
        }
        private Action _getIMCICommand;
        public Action GetIMCICommand
        {
            get
            {
                // Binds to dataBLL.GetIMCI exactly as spelled. It is separate from GetIMSICommand
                // just below.
                return _getIMCICommand == null ? new Action(dataBLL.GetIMCI) : _getIMCICommand;
            }
            set { _getIMCICommand = value; }
        }
        private Action _getIMSICommand;
        public Action GetIMSICommand
        {
            get
            {
                return _getIMSICommand == null ? new Action(dataBLL.GetIMSI) : _getIMSICommand;
            }
            set { _getIMSICommand = value; }
        }

        private Action _openWeatherFunCommand;
        public Action OpenWeatherFunCommand
        {
            get
            {
                // Only sends through the BLL. The weather items loaded by InitWeatherInfo live on
                // the shared model, where the BLL can read them.
                return _openWeatherFunCommand == null ? new Action(dataBLL.OpenWeatherFunc) : _openWeatherFunCommand;
            }
            set { _openWeatherFunCommand = value; }
        }

        private Action _queryMemoryCommand;

        public Action QueryMemoryCommand
        {
            get
            {
                return _queryMemoryCommand == null ? new Action(dataBLL.QueryMemory) : _queryMemoryCommand;
            }
            set { _queryMemoryCommand = value; }
        }

        private Action _queryPositionCommand;

        /// <summary>
        /// 查询定位
        /// </summary>
        public Action QueryPositionCommand
        {
            get
            {
                return _queryPositionCommand == null ? new Action(dataBLL.QueryPosition) : _queryPositionCommand;
            }
            set { _queryPositionCommand = value; }
        }

        private Action _getWorkModeCommand;

        /// <summary>
        /// 查询工作模式
        /// </summary>
        public Action GetWorkModeCommand
        {
            get
            {
                return _getWorkModeCommand == null ? new Action(dataBLL.GetWorkMode) : _getWorkModeCommand;
            }
            set { _getWorkModeCommand = value; }
        }

        private Action _netStatusCommand;

        /// <summary>
        /// 查询网络状态
        /// </summary>
        public Action NetStatusCommand
        {
            get
            {
                return _netStatusCommand == null ? new Action(dataBLL.NetStatus) : _netStatusCommand;
            }
            set { _netStatusCommand = value; }
        }

        private Action _stopHeartCommand;

        /// <summary>
        /// 停止心跳
        /// </summary>
        public Action StopHeartCommand
        {
            get
            {
                return _stopHeartCommand == null ? new Action(dataBLL.StopHeart) : _stopHeartCommand;
            }
            set { _stopHeartCommand = value; }
        }

        private Action _rssiCommand;

        /// <summary>
        /// 查询信号强度
        /// </summary>
        public Action RssiCommand
        {
            get
            {
                return _rssiCommand == null ? new Action(dataBLL.QueryRssi) : _rssiCommand;
            }
            set { _rssiCommand = value; }
        }

        private Action _getLocalTimeCommand;

        /// <summary>
        /// 获取本地时间
        /// </summary>
        public Action GetLocalTimeCommand
        {
            get
            {
                return _getLocalTimeCommand == null ? new Action(dataBLL.GetLocalTime) : _getLocalTimeCommand;
            }
            set { _getLocalTimeCommand = value; }
        }

        private Action _getSystemTimeCommand;

        /// <summary>
        /// 获取产品时间
        /// </summary>
        public Action GetSystemTimeCommand
        {
            get
            {
                return _getSystemTimeCommand == null ? new Action(dataBLL.GetSystemTime) : _getSystemTimeCommand;
            }
            set { _getSystemTimeCommand = value; }
        }

        private Action _setWorkModeCommand;

        /// <summary>
        /// 设置工作模式
        /// </summary>
        public Action SetWorkModeCommand
        {
            get
            {
                // Binds to SetCatWorkMode, so the work mode applied comes from the model's current
                // CatWorkModel selection on the shared model.
                return _setWorkModeCommand == null ? new Action(dataBLL.SetCatWorkMode) : _setWorkModeCommand;
            }
            set { _setWorkModeCommand = value; }
        }

        private Action _resetModelCommand;

        /// <summary>
        /// 模块重启
        /// </summary>
        public Action ResetModelCommand
        {
            // Same fallback pattern written in a single line: a fresh RelayCommand over
            // dataBLL.ResetModule unless one was assigned.
            get { return _resetModelCommand == null ? new Action(dataBLL.ResetModule) : _resetModelCommand; }
            set => _resetModelCommand = value;
        }

        private Action _getLBSPositionCommand;

        /// <summary>
        /// 获取LBS定位信息
        /// </summary>
        public Action GetLBSPositionCommand
        {
            get
            {
                return _getLBSPositionCommand==null?new Action(dataBLL.GetLBSPosition):_getLBSPositionCommand;
            }
            set { _getLBSPositionCommand = value; }
        }
        
        private Action _gnssMainsStatusCommand;

        /// <summary>
        /// 获取LBS定位信息
        /// </summary>
        public Action GNSSMainsStatusCommand
        {
            get
            {
                // Binds to dataBLL.GNSSMainsStatus.
                return _gnssMainsStatusCommand==null?new Action(dataBLL.GNSSMainsStatus):_gnssMainsStatusCommand;
            }
            set { _gnssMainsStatusCommand = value; }
        }
       
        private Action _callOutCommand;
        public Action CallOutCommand
        {
            get
            {
                // Binds to dataBLL.CallOut; the answer, hang-up and state query commands that
                // follow each bind to their own BLL method.
                return _callOutCommand==null?new Action(dataBLL.CallOut):_callOutCommand;
            }
            set { _callOutCommand = value; }
        }
        
        private Action _phoneAnswerCommand;
        public Action PhoneAnswerCommand
        {
            get
            {
                return _phoneAnswerCommand==null?new Action(dataBLL.PhoneAnswer):_phoneAnswerCommand;
            }
            set { _phoneAnswerCommand = value; }
        }
        
        private Action _phoneHangUpCommand;
        public Action PhoneHangUpCommand
        {
            get
            {
                return _phoneHangUpCommand==null?new Action(dataBLL.PhoneHangUp):_phoneHangUpCommand;
            }
            set { _phoneHangUpCommand = value; }
        }
        
        private Action _phoneStateQueryCommand;
        public Action PhoneStateQueryCommand
        {
            get
            {
                return _phoneStateQueryCommand==null?new Action(dataBLL.PhoneStateQuery):_phoneStateQueryCommand;
            }
            set { _phoneStateQueryCommand = value; }
        }
        
        private Action _sendMessageCommand;
        public Action SendMessageCommand
        {
            get
            {
                return _sendMessageCommand==null?new Action(dataBLL.SendMessage):_sendMessageCommand;
            }
            set { _sendMessageCommand = value; }
        }
        
        private Action _electricityQueryCommand;
        public Action ElectricityQueryCommand
        {
            get
            {
                return _electricityQueryCommand==null?new Action(dataBLL.ElectricityQuery):_electricityQueryCommand;
            }
            set { _electricityQueryCommand = value; }
        }
        
        private Action _chargeStateQueryCommand;
        public Action ChargeStateQueryCommand
        {
            get
            {
                return _chargeStateQueryCommand==null?new Action(dataBLL.ChargeStateQuery):_chargeStateQueryCommand;
            }
            set { _chargeStateQueryCommand = value; }
        }
        
        private Action _audioPlayQueryCommand;
        public Action AudioPlayQueryCommand
        {
            get
            {
                return _audioPlayQueryCommand==null?new Action(dataBLL.AudioPlayQuery):_audioPlayQueryCommand;
            }
            set { _audioPlayQueryCommand = value; }
        }

        private Action _setVolumeCommand;
        public Action SetVolumeCommand
        {
            get
            {
                // SetVolume and SetSDKVolume below bind to two different BLL methods, so the two
                // volume commands are separate actions.
                return _setVolumeCommand==null?new Action(dataBLL.SetVolume):_setVolumeCommand;
            }
            set { _setVolumeCommand = value; }
        }
        
        private Action _setSDKvolumeCommand;
        public Action SetSDKVolumeCommand
        {
            get
            {
                return _setSDKvolumeCommand==null?new Action(dataBLL.SetSDKVolume):_setSDKvolumeCommand;
            }
            set { _setSDKvolumeCommand = value; }
        }
        
        private Action _importVolumeFileCommand;

        /// <summary>
        /// Unlike the other commands, this one does its work in the view model: it picks a file,
        /// checks that it can be read, and records the path on the model.
        /// </summary>
        public Action ImportVolumeFileCommand
        {
            get
            {
                if (_importVolumeFileCommand != null)
                {
                    return _importVolumeFileCommand;
                }

                return new Action(() =>
                {
                    var filePth = FileHelp.BrowseFilePath();
                    // A cancelled or empty file selection returns before anything changes, so the
                    // previously recorded path is kept.
                    if (string.IsNullOrEmpty(filePth))
                    {
                        return;
                    }

                    // The path is cleared before reading, so a file that cannot be read leaves
                    // VolumeFilePath empty instead of still pointing at the earlier file.
                    DataModel.VolumeFilePath = string.Empty;
                    var fileInfo = FileHelp.GetBinContent(filePth);
                    // A null result from GetBinContent shows the Msg_OtaFileIsNull message and
                    // stops, with the path still empty.
                    if (fileInfo == null)
                    {
                        Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_OtaFileIsNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                        return;
                    }

                    // Only the path is stored; the content read by GetBinContent is used only for
                    // the null check here.
                    DataModel.VolumeFilePath = filePth;
                });
            }
            set => _importVolumeFileCommand = value;
        }
    }
}
