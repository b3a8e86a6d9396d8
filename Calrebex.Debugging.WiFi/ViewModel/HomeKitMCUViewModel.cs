/*
 * Drives a HomeKit debugging screen: it fills one shared HomeKitMCUModel with combo-box choices,
 * builds HomeKit service and feature configuration frames from user input, and pushes DP, HomeKit,
 * hex and exception data through HomeKitMCUBLL over the open port. The constructor wires the same
 * model into the BLL and the base view model, then ChangeLanguage builds the localized lists and
 * reads Config\Service.json. Register subscribes to MVVM Light messages, keyed by tokens read when
 * it is called, that trigger sends, service configuration and row deletion. Repeated reports run
 * on background tasks guarded by the inherited isReporting and isStopSend flags, and the
 * RelayCommand properties forward most other buttons straight to the BLL.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Text.RegularExpressions;
using System.Text;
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
using System.IO.Ports;
using System.IO;
using DataFormat = Calrebex.Debugging.Common.Enum.DataFormat;

namespace Calrebex.Debugging.WiFi.ViewModel
{
    /// <summary>
    /// View model whose state lives in DataModel; the same instance is given to the inherited
    /// baseModel and to dataBLL, so whatever is edited here is what the BLL reads when it sends.
    /// </summary>
    public class HomeKitMCUViewModel : AppBaseViewModel
    {
        /// <summary>
        /// The one BLL for this screen; every port check in this class reads its
        /// PortSever.ConnectEntity.IsOpen before sending anything.
        /// </summary>
        private readonly HomeKitMCUBLL dataBLL = new HomeKitMCUBLL();

        private HomeKitMCUModel dataModel;

        /// <summary>
        /// Setting it raises PropertyChanged for bindings, but dataBLL and baseModel keep the
        /// reference handed over in the constructor, so replacing the model later does not reach
        /// them.
        /// </summary>
        public HomeKitMCUModel DataModel
        {
            get
            {
                return dataModel;
            }
            set
            {
                dataModel = value;
                RaisePropertyChanged(() => DataModel);
            }
        }

        /// <summary>
        /// Message token: Register listens for HK reports on it, and StartOrStopDebugging sends
        /// HKModel on it and copies it into HKCmdVM.ControlName, so it must be set before either of
        /// them runs.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 初始化
        /// </summary>
        public HomeKitMCUViewModel()
        {
            // ServiceInfoList and InitDataModel.HKCmdInfoList are created here so the add, clear
            // and delete handlers can work on them without null checks.
            DataModel = new HomeKitMCUModel()
            {
                ServiceInfoList = new ObservableCollection<HKServiceInfo>(),
                InitDataModel = new HomeKitCmdModel()
                {
                    HKCmdInfoList = new ObservableCollection<HKCmdInfo>()
                }
            };
            DataModel.ProVer = "1.0.0";
            DataModel.CurrentNetworkStatus = CurrNetStatus.None;
            DataModel.HkCurrentNetworkStatus = CurrNetStatus.None;

            DataModel.ProUpgradedVer = "2.0.0";

            // These three assignments make the base class, the BLL and this view model share one
            // model instance.
            baseModel = DataModel;
            baseBLL = dataBLL;
            dataBLL.DataModel = DataModel;

            dataBLL.InitDir("Wi-Fi", "HomeKit");
            // Stores StartOrStopDebugging in the inherited handler field so start and stop
            // requests reach this class.
            StartOrStopDebuggingHandler = new StartOrStopDebuggingDelegate(StartOrStopDebugging);
            InitProtocolVersion();

            InitMcuOtaPackSize();

            InitTransmissionProtocol();

            base.InitDataSet();
            // Runs last: it fills the language-dependent lists and loads the service configuration
            // from Service.json for the current language.
            ChangeLanguage(GlobalParas.CurrentConf.Language);
        }

        /// <summary>
        /// 注册事件
        /// </summary>
        public void Register()
        {
            // Tokens such as Name, DataPointName, HexSendName and DPExceptionName are read at the
            // moment each Register call runs, so they must already hold their final values;
            // changing them afterwards does not move a subscription.
            Messenger.Default.Register<LanguageType>(this, GlobalMessageCmd.LanguageChangeCmd,
                (msg) => { ChangeLanguage(msg); });

            Messenger.Default.Register<ObservableCollection<DPCmdInfo>>(this, DataPointName + GlobalMessageCmd.DpMsgEndPart,
                (msg) => { ReportDpInfo(msg); });

            Messenger.Default.Register<ObservableCollection<HKCmdInfo>>(this, "InitHKReportCmd", (msg) => { ReportInitHkInfo(msg); });

            Messenger.Default.Register<ObservableCollection<HKCmdInfo>>(this, Name, (msg) => { ReportHkInfo(msg); });

            // No token is given, so this receives string messages sent without a token and starts
            // service configuration with them.
            Messenger.Default.Register<string>(this, (msg) => { SeviceConfig(msg); });

            Messenger.Default.Register<HKServiceInfo>(this, "Delete Service Configuration", (msg) => { DelSerConfigInfo(msg); });

            Messenger.Default.Register<List<byte[]>>(this, HexSendName, (msg) => { SendHexCmd(msg); });

            Messenger.Default.Register<List<string>>(this, DPExceptionName + GlobalMessageCmd.SendDpExceptionEndPart, (msg) => { SendDpExceptionCmd(msg); });
            Messenger.Default.Register<bool>(this, DPExceptionName + GlobalMessageCmd.StopDpExceptionEndPart, (msg) => { StopSendDpExceptionCmd(msg); });
            
            // Also tokenless: HKServiceInfo messages sent without a token reach DelInfo, which
            // chooses the list by runtime type.
            Messenger.Default.Register<HKServiceInfo>(this, (msg) => { DelInfo(msg); });
            
            // The string payload is ignored; any message on this token runs the BLL command
            // directly.
            Messenger.Default.Register<string>(this, "NewFuncSetCmd", (msg) => { dataBLL.NewFuncSetCmd(); });
        }

        /// <summary>
        /// 上报DP指令
        /// </summary>
        /// <param name="msg"></param>
        private void ReportDpInfo(ObservableCollection<DPCmdInfo> msg)
        {
            // Only one repeated report may run at a time: isReporting is set before the task
            // starts and cleared in the task's finally, so a request arriving in between only
            // shows the Msg_Reporting text.
            if (isReporting)
            {
                Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_Reporting"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }

            // With the port closed the request is dropped silently, before isReporting is touched.
            if (!dataBLL.PortSever.ConnectEntity.IsOpen)
            {
                return;
            }

            isReporting = true;

            // Interval and timing are read once here; DataSendmode and IntervalTimes, by contrast,
            // are read again by the task on every pass.
            int interval = GetInterval();
            int timing = GetTiming();

            // Subsection sends each DP as its own frame, sleeping interval ms between frames when
            // IntervalTimes > 0; after a round, Single mode stops, while any other mode waits
            // timing ms and starts again until isStopSend is set.
            if (sendDataSetModel.Dataformat == DataFormat.Subsection)
            {
                Task.Run(() =>
                {
                    try
                    {
                        // isStopSend is also checked before the first round, so if it is already
                        // set nothing is sent at all.
                        while (!isStopSend)
                        {
                            foreach (var buf in msg)
                            {
                                ReportCmd(buf);

                                if (sendDataSetModel.IntervalTimes > 0)
                                {
                                    Thread.Sleep(interval);
                                }
                            }

                            // 如果只发送一次，则跳出循环
                            if ((sendDataSetModel.DataSendmode == DataSendMode.Single))
                            {
                                break;
                            }

                            Thread.Sleep(timing);
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalParas.Log.Error(GlobalParas.DebugMCUName + "-发送DP的分段数据失败：" + ex);
                        Messenger.Default.Send(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
                    }
                    finally
                    {
                        isReporting = false;
                    }
                });
            }
            else if (sendDataSetModel?.Dataformat == DataFormat.Combination)
            {
                Task.Run(() =>
                {
                    try
                    {
                        byte[] dpCmdBytes = new byte[] { };
                        foreach (var buf in msg)
                        {
                            dpCmdBytes = Function.MergerArray(dpCmdBytes, buf.DpCmdBytes);
                        }

                        while (!isStopSend)
                        {
                            // 发送数据
                            ReportCmd(dpCmdBytes);

                            // 如果只发送一次，则跳出循环
                            if ((sendDataSetModel.DataSendmode == DataSendMode.Single))
                            {
                                break;
                            }

                            Thread.Sleep(timing);
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalParas.Log.Error(GlobalParas.DebugMCUName + "-发送DP的组合数据失败：" + ex);
                        Messenger.Default.Send(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
                    }
                    finally
                    {
                        isReporting = false;
                    }
                });
            }
            else
            {
                // Any other format sends nothing; isReporting is reset here because no task was
                // started that would clear it.
                GlobalParas.Log.Error(GlobalParas.DebugMCUName + "-上报DP点条件错误：" + sendDataSetModel.Dataformat);
                isReporting = false;
            }
        }

        /// <summary>
        /// 上报数据
        /// </summary>
        /// <param name="dpCmdBytes"></param>
        private void ReportCmd(byte[] dpCmdBytes)
        {
            // Forwards the merged buffer of the Combination path to dataBLL.ReportCmd; the
            // DPCmdInfo overload below serves the Subsection path.
            dataBLL.ReportCmd(dpCmdBytes);
        }

        /// <summary>
        /// 上报数据
        /// </summary>
        /// <param name="cmdInfo"></param>
        private void ReportCmd(DPCmdInfo cmdInfo)
        {
            dataBLL.ReportCmd(cmdInfo);
        }

        /// <summary>
        /// Chooses the list by exact runtime type name: a plain HKServiceInfo is removed from
        /// ServiceInfoList, and any other type is cast to HKCmdInfo and removed from
        /// InitDataModel.HKCmdInfoList.
        /// </summary>
        private void DelInfo(HKServiceInfo info)
        {
            if (info.GetType().Name == "HKServiceInfo")
            {
                DataModel.ServiceInfoList.Remove(info);
            }
            else
            {
                DataModel.InitDataModel.HKCmdInfoList.Remove(info as HKCmdInfo);
            }
        }

        /// <summary>
        /// Hands the list to the inherited SendDpExceptionCmd with dataBLL.SendData as the writer;
        /// nothing happens while the port is closed.
        /// </summary>
        private void SendDpExceptionCmd(List<string> list)
        {
            if (!dataBLL.PortSever.ConnectEntity.IsOpen)
            {
                return;
            }

            SendDpExceptionCmd(list, dataBLL.SendData);
        }

        /// <summary>
        /// Passes the hex frames to the inherited SendHexCmdInfo with dataBLL.SendData as the
        /// writer, only while the port is open.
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
        /// 上报HK配置指令
        /// </summary>
        /// <param name="sendHKList"></param>
        private void ReportInitHkInfo(ObservableCollection<HKCmdInfo> sendHKList)
        {
            if (!dataBLL.PortSever.ConnectEntity.IsOpen)
            {
                return;
            }

            // Unlike ReportHkInfo, this has no isReporting guard and sends a single round. Each
            // frame is the item's Index cast to a byte followed by its FeatureConfigBytes, e.g.
            // Index 2 with {0x02,0x31,0x32} gives {0x02,0x02,0x31,0x32}. The format is compared by
            // name, so only Combination and Subsection send anything.
            if (sendDataSetModel.Dataformat.ToString().Equals("Combination"))
            {
                // Combination: all items are joined into one buffer and reported once.
                Task t = new Task(() =>
                {
                    byte[] sendBytes = new byte[] { };
                    foreach (var item in sendHKList)
                    {
                        List<byte> strBytes = new List<byte>();

                        strBytes.Add((byte)item.Index);
                        strBytes.AddRange(item.FeatureConfigBytes);

                        sendBytes = Function.MergerArray(sendBytes, strBytes.ToArray());
                    }

                    dataBLL.ReportHKCmd(sendBytes);
                });
                t.Start();
            }
            else if (sendDataSetModel.Dataformat.ToString().Equals("Subsection"))
            {
                // Subsection: each item is reported as its own frame, back to back with no delay
                // between them.
                Task t1 = new Task(() =>
                {
                    foreach (var item in sendHKList)
                    {
                        List<byte> strBytes = new List<byte>();

                        strBytes.Add((byte)item.Index);
                        strBytes.AddRange(item.FeatureConfigBytes);

                        dataBLL.ReportHKCmd(strBytes.ToArray());
                    }
                });
                t1.Start();
            }
        }

        /// <summary>
        /// 上报HK指令
        /// </summary>
        /// <param name="sendHKList"></param>
        private void ReportHkInfo(ObservableCollection<HKCmdInfo> sendHKList)
        {
            // The port is checked before the busy flag, the reverse of ReportDpInfo, so with the
            // port closed no busy message is shown.
            if (!dataBLL.PortSever.ConnectEntity.IsOpen)
            {
                return;
            }
            else if (isReporting)
            {
                Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_Reporting"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }

            isReporting = true;

            int interval = GetInterval();
            int timing = GetTiming();

            if (sendDataSetModel.Dataformat == DataFormat.Subsection)
            {
                Task.Run(() =>
                {
                    try
                    {
                        while (!isStopSend)
                        {
                            // ToList takes a snapshot of the list for the pass; the interval sleep
                            // comes before every send, the first one included, and unlike
                            // ReportDpInfo it does not depend on IntervalTimes.
                            sendHKList?.ToList().ForEach(p =>
                            {
                                List<byte> strBytes = new List<byte>();
                                strBytes.Add((byte)p.Index);
                                strBytes.AddRange(p.FeatureConfigBytes);

                                Thread.Sleep(interval);
                                dataBLL.ReportHKCmd(strBytes.ToArray());
                            });

                            // 如果只发送一次，则跳出循环
                            if ((sendDataSetModel.DataSendmode == DataSendMode.Single))
                            {
                                break;
                            }

                            Thread.Sleep(timing);
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalParas.Log.Error(GlobalParas.DebugMCUName + "-发送DP的分段数据失败：" + ex);
                        Messenger.Default.Send(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
                    }
                    finally
                    {
                        isReporting = false;
                    }
                });
            }
            else if (sendDataSetModel?.Dataformat == DataFormat.Combination)
            {
                Task.Run(() =>
                {
                    try
                    {
                        // Frames are joined once before the loop, so edits made to the list while
                        // it repeats are not sent.
                        byte[] sendBytes = new byte[] { };
                        foreach (var item in sendHKList)
                        {
                            List<byte> strBytes = new List<byte>();
                            strBytes.Add((byte)item.Index);
                            strBytes.AddRange(item.FeatureConfigBytes);

                            sendBytes = Function.MergerArray(sendBytes, strBytes.ToArray());
                        }

                        while (!isStopSend)
                        {
                            // 发送数据
                            dataBLL.ReportHKCmd(sendBytes);

                            // 如果只发送一次，则跳出循环
                            if ((sendDataSetModel.DataSendmode == DataSendMode.Single))
                            {
                                break;
                            }

                            Thread.Sleep(timing);
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalParas.Log.Error(GlobalParas.DebugMCUName + "-发送DP的组合数据失败：" + ex);
                        Messenger.Default.Send(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
                    }
                    finally
                    {
                        isReporting = false;
                    }
                });
            }
            else
            {
                // Any other format sends nothing; the flag is reset here because no task will
                // clear it.
                GlobalParas.Log.Error(GlobalParas.DebugMCUName + "-上报DP点条件错误：" + sendDataSetModel.Dataformat);
                isReporting = false;
            }
        }

        private void DelSerConfigInfo(HKServiceInfo info)
        {
            // Removes the row and shifts the Index of every later row down by one; rows indexed 1,
            // 2, 3 with row 2 deleted leave 1, 2. Rows before the deleted one keep their Index.
            int index = DataModel.ServiceInfoList.IndexOf(info);
            DataModel.ServiceInfoList.Remove(info);
            for (int i = index; i < DataModel.ServiceInfoList.Count; i++)
            {
                var buf = DataModel.ServiceInfoList[i];
                DataModel.ServiceInfoList[i].Index = DataModel.ServiceInfoList[i].Index - 1;
                buf.Index = DataModel.ServiceInfoList[i].Index;
            }
        }

        /// <summary>
        /// 初始化配置ComboBox
        /// </summary>
        private void InitServiceConfig()
        {
            // Cleared before the file check, so a missing Service.json leaves the optional-feature
            // list empty and every other list as it was.
            DataModel.OptionalFeaturesList?.Clear();
            // 从文件获取配置信息
            var jsonFilePath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config\\Service.json");

            if (!System.IO.File.Exists(jsonFilePath))
            {
                GlobalParas.Log.Info("文件路径[" + jsonFilePath + "]不存在");
                return;
            }

            try
            {
                // Any read or parse failure, and any null met while the lists are being filled,
                // lands in the catch below and is only logged.
                var configConfig = Function.JsonDiserialData<HomeKitServiceModel>(jsonFilePath);

                DataModel.InitDataModel.HKModel = configConfig;

                DataModel.HomeKitProTypeList = new ObservableCollection<ComboBoxInfoModel<string>>();
                DataModel.ServiceList = new ObservableCollection<ComboboxInfoModel_HK>();
                DataModel.InitDataModel.HkServiceList = new ObservableCollection<ComboboxInfoModel_HK>();
                DataModel.OptionalFeaturesList = new ObservableCollection<CommonCheckModel<string>>();

                // The current selections are remembered so the rebuilt lists can pick the same
                // service by Text again, for example after a language change; if no entry matches,
                // the first one is taken.
                var buf = DataModel.InitDataModel.HkService;
                var buf1 = DataModel.Service;

                if (configConfig != null && configConfig.HK_Data.Count() > 0)
                {
                    foreach (var v in configConfig.HK_Data)
                    {
                        var ProNumber = new ComboBoxInfoModel<string>()
                        {
                            Key = v.ProNumber,
                            DisplayName = v.ProName
                        };

                        DataModel.HomeKitProTypeList.Add(ProNumber);
                    }
                    if (DataModel.HomeKitProTypeList != null && DataModel.HomeKitProTypeList.Count() > 0)
                    {
                        // The product type is reset to the first entry on every call; it is not
                        // restored the way the services are.
                        DataModel.HomeKitProType = DataModel.HomeKitProTypeList[0];
                    }

                    // Only the services of the selected product are loaded, and the same
                    // ComboboxInfoModel_HK objects go into both HkServiceList and ServiceList.
                    foreach (var p in configConfig.HK_Data)
                    {
                        if (p.ProNumber == DataModel.HomeKitProType.Key)
                        {
                            foreach (var v in p?.Services)
                            {
                                var service = new ComboboxInfoModel_HK();
                                service.Text = v.Name;
                                service.Obj = v.Mark;
                                service.DataItem = v;

                                DataModel.InitDataModel.HkServiceList.Add(service);
                                DataModel.ServiceList.Add(service);
                            }
                            break;
                        }
                    }

                    if (DataModel.InitDataModel.HkServiceList != null && DataModel.InitDataModel.HkServiceList.Count() > 0)
                    {
                        DataModel.InitDataModel.HkService = DataModel.InitDataModel.HkServiceList.FirstOrDefault(p => p.Text == buf?.Text) ?? DataModel.InitDataModel.HkServiceList[0];
                        DataModel.InitDataModel.HKServiceMark = DataModel.InitDataModel.HkService.Obj?.ToString();
                    }

                    // Optional features come from the service selected in InitDataModel, not from
                    // DataModel.Service; only entries whose FeatureFlag is "optional" are offered,
                    // all of them unchecked.
                    foreach (var v in DataModel.InitDataModel.HkService?.DataItem?.Features)
                    {
                        if (v.FeatureFlag == "optional")
                        {
                            var featuresList = new CommonCheckModel<string>();
                            featuresList.Key = v.FeatureMark;
                            featuresList.DisplayName = v.FeatureName;
                            featuresList.IsChecked = false;
                            DataModel.OptionalFeaturesList.Add(featuresList);
                        }
                    }

                    if (DataModel.ServiceList != null && DataModel.ServiceList.Count() > 0)
                    {
                        DataModel.Service = DataModel.ServiceList.FirstOrDefault(p => p.Text == buf1?.Text) ?? DataModel.ServiceList[0];
                        DataModel.ServiceMark = DataModel.Service.Obj?.ToString();
                    }
                    // Every feature of that service is appended to InitDataModel.FeaturesList,
                    // which this method neither recreates nor clears.
                    DataModel.InitDataModel.HkService.DataItem?.Features.ForEach(p =>
                    {
                        var featureList = new ComboBoxHKInfoModel<string>()
                        {
                            Key = p.FeatureMark,
                            DisplayName = p.FeatureName,
                            FeatureType = p.FeatureType
                        };
                        DataModel.InitDataModel.FeaturesList.Add(featureList);
                    });

                    if (DataModel.InitDataModel.FeaturesList != null && DataModel.InitDataModel.FeaturesList.Count() > 0)
                    {
                        // Reselects the previous feature by DisplayName, falling back to the first
                        // entry.
                        var feature = DataModel.InitDataModel.Feature?.DisplayName;
                        DataModel.InitDataModel.Feature = DataModel.InitDataModel.FeaturesList.FirstOrDefault(p => p.DisplayName == feature) ?? DataModel.InitDataModel.FeaturesList[0];
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalParas.Log.Error(string.Format("从文件路径[{0}]获取服务配置信息失败：{1}", jsonFilePath, ex));
            }
        }

        /// <summary>
        /// Adds a single choice, protocol version 3, to the model's existing ProtocolVersionList
        /// and selects element 0.
        /// </summary>
        private void InitProtocolVersion()
        {
            var Three = new ComboBoxInfoModel<int>
            {
                Key = 3,
                DisplayName = "3"
            };

            DataModel.ProtocolVersionList.Add(Three);
            DataModel.ProtocolVersion = DataModel.ProtocolVersionList[0];
        }

        private void InitTransmissionResult()
        {
            // Keeps the current key, or Success when nothing is selected, so rebuilding the
            // localized list on a language change keeps the user's choice. InitWorkMode,
            // InitNewFuncSetCmd and InitFuncTestType follow the same pattern.
            var buf = DataModel.TransmissionResult?.Key ?? ResultType.Success;

            DataModel.TransmissionResultList = GetEnumShowList<ResultType>();
            DataModel.TransmissionResult = DataModel.TransmissionResultList.FirstOrDefault(p => p.Key == buf) ?? DataModel.TransmissionResultList[0];
        }

        /// <summary>
        ///  InitTransmissionProtocol
        /// </summary>
        private void InitTransmissionProtocol()
        {
            // Two transmission protocol options, shown as 0x03 and 0x04, with 0x03 selected by
            // default.
            var ZeroThree = new ComboBoxInfoModel<ProtocolVersionType>
            {
                Key = ProtocolVersionType.ProtocolVer3,
                DisplayName = "0x03"
            };

            var ZeroFour = new ComboBoxInfoModel<ProtocolVersionType>
            {
                Key = ProtocolVersionType.ProtocolVer4,
                DisplayName = "0x04"
            };

            DataModel.TransmissionProtocolList = new ObservableCollection<ComboBoxInfoModel<ProtocolVersionType>>();
            DataModel.TransmissionProtocolList.Add(ZeroThree);
            DataModel.TransmissionProtocolList.Add(ZeroFour);

            DataModel.TransmissionProtocol = DataModel.TransmissionProtocolList[0];
        }

        /// <summary>
        /// InitMcuOtaPackSize
        /// </summary>
        private void InitMcuOtaPackSize()
        {
            // MCU OTA pack size choices of 256, 512 and 1024, with 256 selected by default.
            var Pack1 = new ComboBoxInfoModel<int>
            {
                Key = 256,
                DisplayName = "256"
            };

            var Pack2 = new ComboBoxInfoModel<int>
            {
                Key = 512,
                DisplayName = "512"
            };

            var Pack3 = new ComboBoxInfoModel<int>
            {
                Key = 1024,
                DisplayName = "1024"
            };

            DataModel.McuOtaPackSizeList = new ObservableCollection<ComboBoxInfoModel<int>>();
            DataModel.McuOtaPackSizeList.Add(Pack1);
            DataModel.McuOtaPackSizeList.Add(Pack2);
            DataModel.McuOtaPackSizeList.Add(Pack3);

            DataModel.McuOtaPackSize = DataModel.McuOtaPackSizeList[0];
        }


        private void InitWorkMode()
        {
            var buf = DataModel.ModWorkModel?.Key ?? ModuleWorkModel.MCUandModule;
            DataModel.ModWorkModelList = GetEnumShowList<ModuleWorkModel>();
            DataModel.ModWorkModel = DataModel.ModWorkModelList.FirstOrDefault(p => p.Key == buf) ?? DataModel.ModWorkModelList[0];
        }

        private void InitNewFuncSetCmd()
        {
            // HaveStorageCache is the default only when nothing was selected before.
            var buf = DataModel.NewFuncSetCmd?.Key ?? McuOtaWay.HaveStorageCache;
            DataModel.NewFuncSetCmdList = GetEnumShowList<McuOtaWay>();
            DataModel.NewFuncSetCmd = DataModel.NewFuncSetCmdList.FirstOrDefault(p => p.Key == buf) ?? DataModel.NewFuncSetCmdList[0];
        }

        private void InitFuncTestType()
        {
            var buf = DataModel.FuncTestType?.Key ?? FuncTestType.ScanSpecifiedRoutes;
            DataModel.FuncTestTypeList = GetEnumShowList<FuncTestType>();
            DataModel.FuncTestType = DataModel.FuncTestTypeList.FirstOrDefault(p => p.Key == buf) ?? DataModel.FuncTestTypeList[0];
        }

        private void InitGetModuleInfo()
        {
            // Unlike the selections above, no previous state is looked up here; the list is simply
            // replaced.
            DataModel.ModuleFuncList = GetCheckedEnumShowList<HomeKitModuleFunctionsEnum>();
        }

        private void ChangeLanguage(LanguageType type)
        {
            // IntervalWidth is 20 for Chinese and 100 for every other language.
            if (type == LanguageType.Chinese)
                DataModel.IntervalWidth = 20;
            else
                DataModel.IntervalWidth = 100;

            // Reassigning each status to itself runs its setter again without changing the value.
            DataModel.CurrentNetworkStatus = DataModel.CurrentNetworkStatus;
            DataModel.HkCurrentNetworkStatus = DataModel.HkCurrentNetworkStatus;
            // Rebuilds every localized list; through InitServiceConfig, Service.json is also read
            // again on each language change.
            InitWorkMode();
            InitFuncTestType();
            InitTransmissionResult();
            InitServiceConfig();
            InitNewFuncSetCmd();
            InitGetModuleInfo();
        }

        /// <summary>
        /// 启用或禁用调试
        /// </summary>
        /// <param name="isStart"></param>
        private void StartOrStopDebugging(bool isStart)
        {
            // Start resets both network statuses to None before dataBLL.Start, so no status from
            // an earlier session is left showing; stop only calls dataBLL.Close.
            if (isStart)
            {
                DataModel.CurrentNetworkStatus = CurrNetStatus.None;
                DataModel.HkCurrentNetworkStatus = CurrNetStatus.None;
                dataBLL.Start();

                // After Start, the HK command view model inside the BLL receives the shared
                // InitDataModel and this view's Name, and the HKModel loaded from Service.json is
                // sent on the Name token.
                dataBLL.HKCmdVM.DataModel = DataModel.InitDataModel;
                dataBLL.HKCmdVM.ControlName = Name;
                Messenger.Default.Send(DataModel.InitDataModel.HKModel, Name);
            }
            else
            {
                dataBLL.Close();
            }
        }

        private void AddCmd()
        {
            HKServiceInfo serviceInfo = new HKServiceInfo()
            {
                Index = DataModel.ServiceNumber,
                ServiceMark = DataModel.Service.Obj.ToString(),
                ServiceName = DataModel.Service.Text,
                IsChecked = true
            };

            try
            {
                // SerConfigBytes is [Index byte][mark length][mark in UTF-8]; e.g. Index 1 with
                // mark "A1" gives {0x01,0x02,0x41,0x31}. The length byte counts characters, so it
                // matches the byte count only for ASCII marks.
                List<byte> strBytes = new List<byte>();
                List<byte> feaConData = new List<byte>();
                strBytes.Add((byte)serviceInfo.Index);
                strBytes.Add((byte)serviceInfo.ServiceMark.Length);
                strBytes.AddRange(Encoding.UTF8.GetBytes(serviceInfo.ServiceMark));
                serviceInfo.SerConfigBytes = strBytes.ToArray();

                // Optional features are added only when Features is Yes: each checked one, in list
                // order, adds its DisplayName to the comma-separated Features text and [key
                // length][key UTF-8] to FeatureConfigBytes.
                if (DataModel.Features == IsOrNot.Yes)
                {
                    DataModel.OptionalFeaturesList.ToList().ForEach(p =>
                    {
                        if (p.IsChecked)
                        {
                            serviceInfo.Features += p.DisplayName + ",";
                            feaConData.Add((byte)p.Key.Length);
                            feaConData.AddRange(Encoding.UTF8.GetBytes(p.Key));
                        }
                    });

                    // Removes the trailing comma that the loop leaves behind.
                    serviceInfo.Features = serviceInfo.Features.TrimEnd(',');
                    serviceInfo.FeatureConfigBytes = feaConData.ToArray();
                }
                DataModel.ServiceInfoList.Add(serviceInfo);
            }
            catch (Exception ex)
            {
                Messenger.Default.Send(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
                GlobalParas.Log.Error("添加服务配置数据失败：" + ex);
            }
        }
        private void CleanCmd()
        {
            DataModel.ServiceInfoList.Clear();
        }

        public void SeviceConfig(string configType)
        {
            // At least one checked row is required; otherwise the Msg_CmdIsNull text is shown and
            // nothing is sent.
            if (DataModel == null || DataModel.ServiceInfoList == null || DataModel.ServiceInfoList.Count <= 0
                || DataModel.ServiceInfoList.FirstOrDefault(p => p.IsChecked) == null)
            {
                Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_CmdIsNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }

            int i = 0;
            // Only the first checked row is sent here; dataBLL.count receives how many rows are
            // checked and startNum the position of the one sent. E.g. rows 0 to 3 with rows 1 and
            // 3 checked give count 2, send row 1 and set startNum to 1.
            dataBLL.count = DataModel.ServiceInfoList.Where(p => p.IsChecked).Count();
            for (; i < DataModel.ServiceInfoList.Count(); i++)
            {
                if (DataModel.ServiceInfoList[i].IsChecked)
                {
                    byte[] temp = new byte[] { };
                    temp = DataModel.ServiceInfoList[i].SerConfigBytes;
                    dataBLL.ServiceConfigCmd(temp);
                    dataBLL.startNum = i;
                    break;
                }
            }
        }

        private void HKCleanCmd()
        {
            DataModel.InitDataModel.HKCmdInfoList?.Clear();
        }
        private void HKAddCmd()
        {
            // CheckValue is cleared first and set to the Msg_CheckHKValue text for any rejected
            // value; a rejected value adds no row.
            DataModel.InitDataModel.CheckValue = null;

            // 添加进表格数据中
            HKCmdInfo CmdInfo = new HKCmdInfo()
            {
                Index = DataModel.InitDataModel.HKServiceNumber,
                ServiceMark = DataModel.InitDataModel.HkService.Obj.ToString(),
                ServiceName = DataModel.InitDataModel.HkService.Text,
                Features = DataModel.InitDataModel.Feature.DisplayName,
                IsChecked = true
            };

            try
            {
                // FeatureConfigBytes layout: [key length][key UTF-8][type code][length
                // high][length low][value]; the type codes are bool 0, uint 1, int 2, ulong 3,
                // float 4, string 5 and raw 6.
                List<byte> strBytes = new List<byte>();

                string value = DataModel.InitDataModel.FeatureValue;
                if (string.IsNullOrEmpty(value))
                {
                    DataModel.InitDataModel.CheckValue = SingletonInfo.GetInstance().globalresdic["Msg_CheckHKValue"].ToString();
                    return;
                }

                string strId = DataModel.InitDataModel.Feature.Key?.ToString();
                // The type is looked up by key in FeaturesList; a type that matches no case stores
                // the row with only its key part.
                string FeatureType = DataModel.InitDataModel.FeaturesList.FirstOrDefault(p => p.Key == strId)?.FeatureType;
                strBytes.Add((byte)(strId.Length));
                strBytes.AddRange(Encoding.UTF8.GetBytes(strId));

                switch (FeatureType)
                {
                    case "bool":
                        if (!bool.TryParse(value, out bool datb))
                        {
                            DataModel.InitDataModel.CheckValue = SingletonInfo.GetInstance().globalresdic["Msg_CheckHKValue"].ToString();
                            return;
                        }
                        CmdInfo.Value = value;
                        // Example: key "25" with value "true" gives
                        // {0x02,0x32,0x35,0x00,0x00,0x01,0x01}.
                        strBytes.Add((byte)0);
                        strBytes.Add((byte)0);
                        strBytes.Add((byte)1);
                        strBytes.Add(datb ? (byte)1 : (byte)0);
                        break;
                    case "int":
                        if (!int.TryParse(value, out int dati))
                        {
                            DataModel.InitDataModel.CheckValue = SingletonInfo.GetInstance().globalresdic["Msg_CheckHKValue"].ToString();
                            return;
                        }
                        CmdInfo.Value = value;
                        // Int32toByte supplies the value bytes declared by the length field 0x00
                        // 0x04.
                        byte[] t2 = Function.Int32toByte(dati);
                        strBytes.Add((byte)2);
                        strBytes.Add((byte)0);
                        strBytes.Add((byte)4);
                        strBytes.AddRange(t2);
                        break;
                    case "uint":
                        if (!uint.TryParse(value, out uint tmpUint))
                        {
                            DataModel.InitDataModel.CheckValue = SingletonInfo.GetInstance().globalresdic["Msg_CheckHKValue"].ToString();
                            return;
                        }
                        CmdInfo.Value = value;
                        byte[] tmpUintBytes = Function.UintToByte(tmpUint);
                        strBytes.Add((byte)1);
                        strBytes.Add((byte)0);
                        strBytes.Add((byte)4);
                        strBytes.AddRange(tmpUintBytes);
                        break;
                    case "float":
                        // A float is accepted only if each dot-separated part parses as a short
                        // and rejoining the parsed parts gives the same value: "12.5" passes,
                        // while "12.05" fails because its fraction parses to 5 and rejoins as
                        // 12.5. A part outside the short range makes short.Parse throw, which the
                        // catch reports.
                        if (!float.TryParse(value, out float datf) || float.Parse(string.Join(".", value.Split('.').Select(short.Parse))) != datf)
                        {
                            DataModel.InitDataModel.CheckValue = SingletonInfo.GetInstance().globalresdic["Msg_CheckHKValue"].ToString();
                            return;
                        }
                        CmdInfo.Value = value;
                        string[] parr = value.Split('.');

                        strBytes.Add((byte)4);
                        strBytes.Add((byte)0);
                        strBytes.Add((byte)4);
                        // The value is written as the integer part and then the fractional part,
                        // each through Int2ByteArray; with no dot, the fraction is written as two
                        // zero bytes.
                        if (parr.Length == 1)
                        {
                            strBytes.AddRange(Function.Int2ByteArray(Convert.ToInt16(parr[0])));
                            strBytes.AddRange(new byte[] { 0, 0 });
                        }
                        else
                        {
                            foreach (var item in parr)
                            {
                                strBytes.AddRange(Function.Int2ByteArray(Convert.ToInt16(item)));
                            }
                        }
                        break;
                    case "ulong":
                        if (!ulong.TryParse(value, out ulong datl))
                        {
                            DataModel.InitDataModel.CheckValue = SingletonInfo.GetInstance().globalresdic["Msg_CheckHKValue"].ToString();
                            return;
                        }
                        CmdInfo.Value = value;
                        byte[] t6 = Function.UlongtoByte(datl);
                        strBytes.Add((byte)3);
                        strBytes.Add((byte)0);
                        strBytes.Add((byte)8);
                        strBytes.AddRange(t6);

                        break;
                    case "string":
                        CmdInfo.Value = value;
                        byte[] t7 = Encoding.UTF8.GetBytes(value);
                        strBytes.Add((byte)5);
                        // The string length is two bytes, big-endian: 300 UTF-8 bytes give 0x01
                        // 0x2C. Above 65535 only the low byte of Length/256 is kept.
                        strBytes.Add((byte)(t7.Length / 256));
                        strBytes.Add((byte)(t7.Length % 256));
                        strBytes.AddRange(t7);
                        break;
                    case "raw":
                        CmdInfo.Value = value;
                        strBytes.Add((byte)6);
                        // Whitespace is removed before the hex is parsed, so "0A 0B" and "0A0B"
                        // give the same two data bytes.
                        string value1 = Regex.Replace(value, @"\s", "");
                        byte[] rawData = Function.HexStringToBytes(value1);
                        // BitConverter gives the 4-byte length in host order; reversing it and
                        // keeping the last two bytes yields a big-endian 16-bit length on a
                        // little-endian host, e.g. length 2 becomes 0x00 0x02.
                        byte[] l8 = BitConverter.GetBytes(rawData.Length);
                        Array.Reverse(l8);
                        for (int i = 2; i < l8.Length; i++)
                        {
                            strBytes.Add(l8[i]);
                        }
                        strBytes.AddRange(rawData);
                        break;
                }

                CmdInfo.FeatureConfigBytes = strBytes.ToArray();
                DataModel.InitDataModel.HKCmdInfoList.Add(CmdInfo);
            }
            catch (Exception ex)
            {
                Messenger.Default.Send(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
                GlobalParas.Log.Error("添加HomeKi数据失败：" + ex);
            }
        }

        #region GlobalCmd
        private RelayCommand _getModuleDataCommand;
        public RelayCommand GetModuleDataCommand
        {
            // While the backing field is null, the getter returns a new RelayCommand on every
            // read; assigning the property stores one instance that is returned from then on. Each
            // command below follows the same pattern.
            get { return _getModuleDataCommand ?? new RelayCommand(dataBLL.GetModuleData); }
            set { _getModuleDataCommand = value; }
        }

        private RelayCommand newFuncSetCommand;
        public RelayCommand NewFuncSetCommand
        {
            // Runs the same BLL method as the NewFuncSetCmd message registered in Register.
            get { return newFuncSetCommand ?? new RelayCommand(dataBLL.NewFuncSetCmd); }
            set { newFuncSetCommand = value; }
        }

        private RelayCommand hkCleanCommand;
        public RelayCommand HKCleanCommand
        {
            // Clears only the HomeKit command rows; the service rows are cleared by CleanCommand.
            get { return hkCleanCommand ?? new RelayCommand(HKCleanCmd); }
            set { hkCleanCommand = value; }
        }

        private RelayCommand hkAddCommand;
        public RelayCommand HKAddCommand
        {
            get { return hkAddCommand ?? new RelayCommand(HKAddCmd); }
            set { hkAddCommand = value; }
        }

        private RelayCommand cleanCommand;
        public RelayCommand CleanCommand
        {
            get { return cleanCommand ?? new RelayCommand(CleanCmd); }
            set { cleanCommand = value; }
        }

        private RelayCommand _addCommand;
        public RelayCommand AddCommand
        {
            get { return _addCommand ?? new RelayCommand(AddCmd); }
            set { _addCommand = value; }
        }

        private RelayCommand _queryMemoryCommand;
        public RelayCommand QueryMemoryCommand
        {
            get { return _queryMemoryCommand ?? new RelayCommand(dataBLL.QueryMemory); }
            set { _queryMemoryCommand = value; }
        }

        private RelayCommand _rssiCommand;
        public RelayCommand RssiCommand
        {
            get { return _rssiCommand ?? new RelayCommand(dataBLL.QueryRssi); }
            set { _rssiCommand = value; }
        }

        private RelayCommand _getSystemTimeCommand;
        public RelayCommand GetSystemTimeCommand
        {
            get { return _getSystemTimeCommand ?? new RelayCommand(dataBLL.GetSystemTime); }
            set { _getSystemTimeCommand = value; }
        }

        private RelayCommand _getLocalTimeCommand;
        public RelayCommand GetLocalTimeCommand
        {
            get { return _getLocalTimeCommand ?? new RelayCommand(dataBLL.GetLocalTime); }
            set { _getLocalTimeCommand = value; }
        }

        private RelayCommand _stopHeartCommand;
        public RelayCommand StopHeartCommand
        {
            get { return _stopHeartCommand ?? new RelayCommand(dataBLL.StopHeart); }
            set { _stopHeartCommand = value; }
        }

        private RelayCommand _netStatusCommand;
        public RelayCommand NetStatusCommand
        {
            get { return _netStatusCommand ?? new RelayCommand(dataBLL.GetNetStatus); }
            set { _netStatusCommand = value; }
        }

        private RelayCommand _moduleMacCommand;
        public RelayCommand ModuleMacCommand
        {
            get { return _moduleMacCommand ?? new RelayCommand(dataBLL.GetModuleMac); }
            set { _moduleMacCommand = value; }
        }

        private RelayCommand _functionTestCommand;
        /// <summary>
        /// 功能测试
        /// </summary>
        public RelayCommand FunctionTestCommand
        {
            get { return _functionTestCommand ?? new RelayCommand(dataBLL.FuncTest); }
            set { _functionTestCommand = value; }
        }

        private RelayCommand _resetModelCommand;
        public RelayCommand ResetModelCommand
        {
            get { return _resetModelCommand ?? new RelayCommand(dataBLL.ResetModule); }
            set { _resetModelCommand = value; }
        }
        #endregion
    }
}
