/*
 * Emulates the module side of a serial-port link to an MCU: it listens for frames that start with
 * 0x55 0xAA, shows each one in the UI and replies with values the user has set in DataModel. Start
 * registers the frame handler, starts a 15-second heartbeat and sends a product-info query, and
 * Stop halts the timers. Every received frame passes through DataReceived to DataAnalysis, which
 * uses the command byte (and, for 0x36, the first data byte) to pick a Recv handler. A firmware
 * upgrade begins with StartUpgrade and then advances one packet per MCU acknowledgement, tracked
 * by mcuFileOffset, repeatTime and isFinishOTA.
 */
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Enum.HomeKit;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Debugging.Common.Sever;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Threading;
using Calrebex.Debugging.WiFi.Model;
using Calrebex.Debugging.WiFi.ViewModel;
using Calrebex.Module;
using Calrebex.Util;
using GalaSoft.MvvmLight.Messaging;

namespace Calrebex.Debugging.WiFi.BLL
{
    /// <summary>
    /// HomeKit模式串口调试命令相关逻辑
    /// </summary>
    public class HomeKitModuleBLL : BaseBLL
    {
        /// <summary>
        /// Holds the reply settings (results, network status, RSSI, memory size, packet size) that
        /// the handlers read. It is not created in this class, so it must be assigned before Start
        /// or any frame arrives.
        /// </summary>
        public HomeKitModuleModel DataModel;

        /// <summary>
        /// HomeKit命令
        /// </summary>
        public HomeKitCmdViewModel HKCmdVM = new HomeKitCmdViewModel();
        /// <summary>
        /// 固件升级数据
        /// </summary>
        public byte[] UpgradeFileBytes = null;
        /// <summary>
        /// Frame version byte that marks the acknowledgement format used during transfer. Frames
        /// with this version are only handled for the transfer command; all others go to
        /// DefaultSend.
        /// </summary>
        private byte otaVer = 4;
        /// <summary>
        /// Byte offset of the upgrade packet that is in flight or next to send. It is reset to 0
        /// when the MCU accepts the upgrade start, and it can go past the file length so the final
        /// length-only packet and the finish check can be detected.
        /// </summary>
        private int mcuFileOffset = 0;
        /// <summary>
        /// Number of packets sent since the last successful acknowledgement in the versioned
        /// format. When it reaches 3 and another failure arrives, the transfer stops.
        /// </summary>
        private int repeatTime = 0;
        /// <summary>
        /// Set once the whole file has been sent. RecvQueryProInfo then skips ServiceConfigQuery,
        /// and Start clears the flag.
        /// </summary>
        private bool isFinishOTA = false;
        private HomeKitBLL HKBLL = new HomeKitBLL();
        /// <summary>
        /// 开机
        /// </summary>
        public void Start()
        {
            isFinishOTA = false;
            // Only frames that start with these two header bytes reach DataReceived.
            framePattern = new ComFrameModel { Header = new byte[] { 0x55, 0xaa } };
            // Nothing is registered and no timer runs unless the port is already open, so calling
            // Start before the connection opens does nothing.
            if (PortSever != null && PortSever.ConnectEntity.IsOpen)
            {
                StartCheckProInfoTimer(DataModel);
                (PortSever as CommonSever).FrameHandler.RegisterFrameReceivedHandler<ComFrameModel>(framePattern, DataReceived);//注册帧事件
                // The timer is created once and reused, so a later Start does not attach a second
                // Tick handler.
                if (heartbeatTimer == null)
                {
                    heartbeatTimer = new DispatcherTimer();
                    heartbeatTimer.Tick += HeartbeatTimerTick;
                    heartbeatTimer.Interval = new TimeSpan(0, 0, 15);
                }
                heartbeatTimer.Start();
                // These flags must be set before the first replies arrive. The first heartbeat
                // reply triggers QueryStatus, and the first product-info reply pushes the network
                // status.
                isFirstStart = true;
                isSendStatus = true;
                // Calling the tick directly sends a heartbeat at once instead of waiting 15
                // seconds for the first tick.
                HeartbeatTimerTick(null, null);
                QueryProInfo();
            }
        }


        /// <summary>
        /// 接收数据
        /// </summary>
        private void DataReceived(object sender, ComFrameModel frame)
        {
            try
            {
                // The frame is rebuilt into raw bytes only for the log line; the handlers below
                // work on the parsed frame.
                byte[] receiveByte = CommunicationHelper.ConvertFrameToBytes<ComFrameModel>(frame, FrameFieldType.Header | FrameFieldType.Version | FrameFieldType.Cmd | FrameFieldType.Length | FrameFieldType.Data).ToArray();
                GlobalParas.Log.Info(GlobalParas.DebugModuleName + "-接收的串口数据为：" + Function.ByteToHexStr(receiveByte));
                DataAnalysis(frame);
            }
            catch (System.Exception ex)
            {
                // Any exception from a handler is caught here, such as a Data array shorter than
                // the handler indexes or JSON that cannot be parsed. The exception is logged and
                // its message is sent to the UI, so no reply is sent for that frame.
                GlobalParas.Log.Error(GlobalParas.DebugModuleName + "-接收串口数据异常：" + ex?.ToString());
                Messenger.Default.Send(ex.Message, (GlobalMessageCmd.SendCommonMessageShow)); 
            }
        }

        /// <summary>
        /// 解析结果
        /// </summary>
        /// <param name="frame"></param>
        private void DataAnalysis(ComFrameModel frame)
        {
            // When a frame uses the versioned acknowledgement format, only a transfer
            // acknowledgement (0x0B) gets special handling. Any other command in that format is
            // passed to DefaultSend unchanged.
            if (frame.Version[0] == otaVer && frame.CMD[0] != 0x0B)
            {
                DefaultSend(frame);
                return;
            }
            switch (frame.CMD[0])
            {
                case 0x00:
                    RecvHeartbeat(frame);
                    break;
                case 0x01:
                    RecvQueryProInfo(frame);
                    break;
                case 0x02:
                    RecvQueryWorkMode(frame);
                    break;
                case 0x03:
                    RecvDevNetStatus(frame);
                    break;
                case 0x04:
                    RecvReset(frame);
                    break;
                case 0x07:
                    RecvReportStatus(frame);
                    break;
                case 0x0A:
                    RecvUpgradeStart(frame);
                    break;
                case 0x0B:
                    RecvTransFile(frame);
                    break;
                case 0x0C:
                    RecvQueryGreenTime(frame);
                    break;
                case 0x0E:
                    RecvFuncTest(frame);
                    break;
                case 0x0F:
                    RecvQueryMemory(frame);
                    break;
                case 0x1C:
                    RecvQueryLocalTime(frame);
                    break;
                case 0x24:
                    RecvGetSignalStrength(frame);
                    break;
                case 0x25:
                    RecvStopHeartbeat(frame);
                    break;
                case 0x2B:
                    RecvGetDevNetStatus(frame);
                    break;
                case 0x2D:
                    RecvGetMac(frame);
                    break;
                case 0x34:
                    RecvGetWifiModuleData(frame);
                    break;
                // Command 0x36 carries a subcommand in Data[0]. Subcommands other than 1, 2, 4, 5
                // and 6 fall through with no reply.
                case 0x36:
                    byte subCmd = frame.Data[0];
                    if (subCmd == 0x01)
                        RecvServiceConfigQuery(frame);
                    if (subCmd == 0x02)
                        RecvServiceConfig(frame);
                    if (subCmd == 0x04)
                        RecvStatusReport(frame);
                    if (subCmd == 0x05)
                        RecvFeatureConfig(frame);
                    if (subCmd == 0x06)
                        RecvFeatureValueConfig(frame);
                    break;
                case 0x37:
                    RecvNewFuncSet(frame);
                    break;
                default:
                    DefaultSend(frame);
                    break;
            }
        }

        /// <summary>
        /// 接收特征值配置
        /// </summary>
        /// <param name="frame"></param>
        private void RecvFeatureValueConfig(ComFrameModel frame)
        {
            #region 显示接收数据
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendFeatureValueConfig"].ToString(),
                Details = string.Format("SubCmd: 0x{0}", frame.Data[0].ToString("x2").ToUpper())
            };
            // The payload after the subcommand byte is UTF-8 JSON. A null result from parsing, or
            // a null FeatureValue list, would throw here and be caught in DataReceived.
            FeatureValueModel feature = Newtonsoft.Json.JsonConvert.DeserializeObject<FeatureValueModel>(UTF8Encoding.UTF8.GetString(frame.Data.Skip(1).ToArray()));
            msg.Details += $", service_serial:{feature.ServiceSerial}, char_str:{feature.FeatureMark}, val_type:{feature.FeatureValueType}, valid_val:";
            foreach (var item in feature.FeatureValue)
            {
                msg.Details += $"{item},";
            }
            // Removes the trailing comma left by the loop; when the value list is empty it removes
            // the comma after "valid_val:" instead.
            msg.Details = msg.Details.TrimEnd(',');
            SendToShowControl(msg);
            #endregion
            // Reply format: subcommand 0x06 followed by one byte taken from the configured result.
            List<byte> sendDatas = new List<byte>();
            sendDatas.Add(0x06);
            sendDatas.Add((byte)DataModel.FeatureValueConfigResult.Key);
            PortSever.SendData(0x36, sendDatas.ToArray(), PortVer);
        }

        /// <summary>
        /// 接收模组数据
        /// </summary>
        /// <param name="frame"></param>
        private void RecvGetWifiModuleData(ComFrameModel frame)
        {
            #region 展示接收数据
            ComFrameMsgModel msg = new ComFrameMsgModel { Data = frame };
            msg.Details = "SubCmd: 0x" + frame.Data[0].ToString("x2").ToUpper();
            msg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendGetModuleData"].ToString();
            SendToShowControl(msg);
            #endregion
            List<byte> sendDatas = new List<byte>();
            sendDatas.Add(0x07);
            ResultType result = DataModel.ExecutionResult.Key;
            // Status byte 0 means success and 1 means anything else. JSON data follows only on
            // success.
            sendDatas.Add(result == ResultType.Success ? (byte)0 : (byte)1);
            if (result == ResultType.Success)
            {
                GetHomeKitWiFiModuleDataModel getData = new GetHomeKitWiFiModuleDataModel();
                // Data[1] selects which fields to fill: 0x02 the country code, 0x03 the module SN,
                // 0xFF both. Any other value sends a JSON object with neither field set here.
                if (frame.Data[1] == 0x02 || frame.Data[1] == 0xFF)
                    getData.CountryCode = DataModel.CcDataCmd?.ToString() ?? "";
                if (frame.Data[1] == 0x03 || frame.Data[1] == 0xFF)
                    getData.ModuleSN = DataModel.ModuleSNCmd?.ToString() ?? "";

                sendDatas.AddRange(UTF8Encoding.UTF8.GetBytes(Newtonsoft.Json.JsonConvert.SerializeObject(getData)));
            }
            PortSever.SendData<byte[]>(0x34, sendDatas.ToArray(), PortVer);
        }

        /// <summary>
        /// 新进集模式切换
        /// </summary>
        /// <param name="frame"></param>
        private void RecvNewFuncSet(ComFrameModel frame)
        {
            #region 展示接收数据
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendNewFuncSetNotify"].ToString(),
            };
            // Parses the JSON after the subcommand byte. If parsing gives null, the
            // null-conditional reads make McuOta null, so the message falls into the unknown
            // branch.
            var resultModel = Newtonsoft.Json.JsonConvert.DeserializeObject<HomeKitNewFuncSetModel>(UTF8Encoding.UTF8.GetString(frame.Data.Skip(1).ToArray()));
            if (resultModel?.McuOta == 0)
                msg.Details = $"mcu_ota:0,{SingletonInfo.GetInstance().globalresdic["Dict_HaveStorageCache"]}";
            else if (resultModel?.McuOta == 1)
                msg.Details = $"mcu_ota:1,{SingletonInfo.GetInstance().globalresdic["Dict_NoStorageCache"]}";
            else
                msg.Details = $"mcu_ota:{resultModel?.McuOta},{SingletonInfo.GetInstance().globalresdic["Dict_UnKnown"]}";
            SendToShowControl(msg);
            #endregion
            // The reply always starts with 0x00, followed by the configured result byte, whatever
            // value McuOta had.
            PortSever.SendData(0x37, new byte[] { 0x00, (byte)DataModel.NewFuncSetResult.Key }, PortVer);
        }

        /// <summary>
        /// 服务ID和特征值上报配置
        /// </summary>
        /// <param name="frame"></param>
        private void RecvStatusReport(ComFrameModel frame)
        {
            #region 展示接收数据
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendStatusReport"].ToString(),
            };
            // This subcommand is only displayed and gets no reply. A warning style marks data that
            // GetHkShowText could not fully explain.
            msg.Details=HKBLL.GetHkShowText(frame.Data.Skip(1).ToArray(),out bool isDetail);
            if (!isDetail)
            {
                msg.MsgType = MsgType.Waring;
            }
            SendToShowControl(msg);
            #endregion
        }

        /// <summary>
        /// 接收服务ID和特征值配置
        /// </summary>
        /// <param name="frame"></param>
        private void RecvFeatureConfig(ComFrameModel frame)
        {
            #region 展示接收数据
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendFeatureConfig"].ToString(),
            };
            #endregion

            // When Data is null or empty, only the error text is shown and the reply sent below
            // has an empty payload.
            List<byte> sendDatas = new List<byte>();
            if (frame.Data == null || frame.Data.Count() <= 0)
            {
                msg.Details = SingletonInfo.GetInstance().globalresdic["Cmd_FeatureConfigNull"].ToString();
            }
            else
            {
                sendDatas.Add(0x05);
                // If DataResult is neither Fail nor Success, the reply holds only the subcommand
                // byte.
                if (DataModel.DataResult.Key == ResultType.Fail)
                {
                    sendDatas.Add(0x01);
                }
                else if (DataModel.DataResult.Key == ResultType.Success)
                {
                    sendDatas.Add(0x00);
                    // Data[1] is the service serial number. From index 2 the payload is a series
                    // of [length byte][UTF-8 mark] entries.
                    msg.Details = $"Service Serial Number: {frame.Data[1]}\r\n";
                    int rsp_count = frame.Data.Count();
                    // One status byte per entry is appended, and every entry gets the same value:
                    // 1 when ServiceConfigResult is Fail, otherwise 0.
                    byte isSucc = (byte)(DataModel.ServiceConfigResult.Key == ResultType.Fail ? 0x01 : 0x00);
                    for (int i = 2; i < rsp_count; i++)
                    {
                        sendDatas.Add(isSucc);
                        // The one-byte length is widened through a two-byte little-endian buffer,
                        // so it reads as 0 to 255.
                        byte[] len = new byte[2] { frame.Data[i], 0x00 };
                        msg.Details += "Feature Mark: " + Encoding.UTF8.GetString(frame.Data.Skip(i + 1).Take((int)BitConverter.ToUInt16(len, 0)).ToArray()) + "\r\n";
                        // Skips past the mark bytes; the loop's own i++ then lands on the next
                        // length byte. For example, with Data = 05 03 02 'a' 'b' 01 'c', the loop
                        // reads "ab" at i=2 (i becomes 4, then 5) and "c" at i=5 (i becomes 7).
                        // The reply is 05 00 s s.
                        i += (int)BitConverter.ToUInt16(len, 0);
                    }
                }
            }
            SendToShowControl(msg);
            PortSever.SendData(0x36, sendDatas.ToArray(), PortVer);
        }

        /// <summary>
        /// 接收服务ID和特征值配置
        /// </summary>
        /// <param name="frame"></param>
        private void RecvServiceConfig(ComFrameModel frame)
        {
            #region 展示接收数据
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendServiceConfig"].ToString(),
            };
            #endregion

            List<byte> sendDatas = new List<byte>();
            if (frame.Data == null || frame.Data.Count() <= 0)
            {
                msg.Details = SingletonInfo.GetInstance().globalresdic["Cmd_ServiceConfig"].ToString();
            }
            else
            {
                // Reply format: subcommand 0x02, an overall status byte, then one status byte per
                // service entry, built the same way as in RecvFeatureConfig.
                sendDatas.Add(0x02);
                if (DataModel.DataResult.Key == ResultType.Fail)
                {
                    sendDatas.Add(0x01);
                }
                else if (DataModel.DataResult.Key == ResultType.Success)
                {
                    sendDatas.Add(0x00);
                    int rsp_count = frame.Data.Count();
                    byte isSucc = (byte)(DataModel.ServiceConfigResult.Key == ResultType.Fail ? 0x01 : 0x00);
                    // From index 1 the payload is a series of [serial byte][length byte][UTF-8
                    // service ID] entries.
                    for (int i = 1; i < rsp_count; i++)
                    {
                        sendDatas.Add(isSucc);
                        byte[] len = new byte[2] { frame.Data[i + 1], 0x00 };
                        // Details is reassigned on each entry, so the shown text holds the last
                        // service parsed.
                        msg.Details = string.Format(
                            "Service Serial Number: {0}, Service ID:{1}",
                            frame.Data[i],
                            Encoding.UTF8.GetString(frame.Data.Skip(i + 2).Take((int)BitConverter.ToUInt16(len, 0)).ToArray()));
                        // Advances past the length byte and the ID; the loop's i++ then moves onto
                        // the next serial byte. For example, with Data = 02 07 02 'x' 'y', the
                        // loop reads serial 7 and ID "xy" at i=1, then i becomes 4 and then 5,
                        // which ends the loop.
                        i += 1 + (int)BitConverter.ToUInt16(len, 0);
                    }
                }
            }
            SendToShowControl(msg);
            PortSever.SendData(0x36, sendDatas.ToArray(), PortVer);
        }

        /// <summary>
        /// 接收服务ID和特征值配置查询
        /// </summary>
        /// <param name="frame"></param>
        private void RecvServiceConfigQuery(ComFrameModel frame)
        {
            #region 展示接收数据
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendServiceConfigQuery"].ToString(),
            };
            SendToShowControl(msg);
            #endregion

            // Notifies other parts of the app through the "NewFuncSetCmd" token, then asks the MCU
            // for its work mode. This subcommand gets no direct reply.
            Messenger.Default.Send(string.Empty, "NewFuncSetCmd");
            QueryWorkMode();
        }

        /// <summary>
        /// 接收MAC地址
        /// </summary>
        /// <param name="frame"></param>
        private void RecvGetMac(ComFrameModel frame)
        {
            #region 展示接收数据
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendGetModuleMac"].ToString(),
            };
            SendToShowControl(msg);
            #endregion

            List<byte> sendDatas = new List<byte>();
            try
            {
                NetworkInterface[] networks = NetworkInterface.GetAllNetworkInterfaces();
                // Only the first interface that GetAllNetworkInterfaces returns is used, whatever
                // its type.
                foreach (NetworkInterface item in networks)
                {
                    sendDatas.AddRange(item.GetPhysicalAddress().GetAddressBytes());
                    break;
                }
            }
            catch (Exception e)
            {
                // On an error, anything gathered so far is dropped, so the failure reply below is
                // sent.
                sendDatas.Clear();
                GlobalParas.Log.Error(GlobalParas.DebugModuleName + "-获取MAC错误：" + e?.ToString());
            }
            // Success reply: status 0x00 followed by the address bytes. If the address had no
            // bytes or an error occurred, the reply is status 0x01 followed by six zero bytes.
            if (sendDatas.Count > 0)
            {
                sendDatas.Insert(0, 0x00);
            }
            else
            {
                sendDatas.Add(0x01);
                sendDatas.AddRange(new byte[6]);
            }
            PortSever.SendData<byte[]>(0x2d, sendDatas.ToArray(), PortVer);
        }

        /// <summary>
        /// 查询WIFI网络状态
        /// </summary>
        /// <param name="frame"></param>
        private void RecvGetDevNetStatus(ComFrameModel frame)
        {
            #region 展示接收数据
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendCurrentWiFiNetStatus"].ToString(),
            };
            SendToShowControl(msg);
            #endregion
            List<byte> sendDatas = new List<byte>();
            // Reply: 0x00 plus the Calrebex status, or 0x01 plus the HomeKit status. Any other
            // network type sends an empty payload.
            if (DataModel.NetworkType.Key == NetworkType.Calrebex)
            {
                sendDatas.Add(0x00);
                sendDatas.Add((byte)DataModel.CalrebexNetStatus.Key);
            }
            else if (DataModel.NetworkType.Key == NetworkType.HomeKit)
            {
                sendDatas.Add(0x01);
                sendDatas.Add((byte)DataModel.HomeKitNetStatus.Key);
            }
            PortSever.SendData<byte[]>(0x2b, sendDatas.ToArray(), PortVer);
        }

        /// <summary>
        /// 停止发送心跳包命令
        /// </summary>
        /// <param name="frame"></param>
        private void RecvStopHeartbeat(ComFrameModel frame)
        {
            #region 展示接收数据
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendCloseHeartbeat"].ToString()
            };
            SendToShowControl(msg);
            #endregion
            // The command is echoed back with no data before the timer stops. Heartbeats stay off
            // until Start runs again.
            PortSever.SendData<byte[]>(0x25, null, PortVer);
            heartbeatTimer?.Stop();
        }

        /// <summary>
        /// 查询WiFi RSSI
        /// </summary>
        /// <param name="frame"></param>
        private void RecvGetSignalStrength(ComFrameModel frame)
        {
            #region 展示接收数据
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendCurrentWiFiRSSI"].ToString(),
            };
            SendToShowControl(msg);
            #endregion

            // A negative RSSI in -255..-1 is sent as its low byte, so -60 becomes 0xC4 (196).
            // Zero, positive values, values below -255, and any result other than Success all send
            // 0.
            byte rssi = (byte)(DataModel.SignalStrengthResult.Key != ResultType.Success ? 0 : (DataModel.SignalStrength < 0 && DataModel.SignalStrength >= -255 ? (byte)(0xFF & DataModel.SignalStrength) : (byte)0));
            PortSever.SendData<byte>(0x24, rssi, PortVer);
        }

        /// <summary>
        /// 查询内存容量
        /// </summary>
        /// <param name="frame"></param>
        private void RecvQueryMemory(ComFrameModel frame)
        {
            #region 展示接收数据
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendGetMemory"].ToString(),
            };
            SendToShowControl(msg);
            #endregion
            // A negative configured memory size is clamped to 0 before it is encoded.
            PortSever.SendData<byte[]>(0x0f, Function.Int32toByte(DataModel.MemorySize < 0 ? 0 : DataModel.MemorySize), PortVer);
        }

        /// <summary>
        /// 产品功能测试
        /// </summary>
        /// <param name="frame"></param>
        private void RecvFuncTest(ComFrameModel frame)
        {
            #region 展示接收数据
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendWiFiFuncTest"].ToString(),
            };
            SendToShowControl(msg);
            #endregion
            byte[] result = new byte[2];
            // First byte is the result key. The second is the RSSI value on success, otherwise the
            // configured error code.
            result[0] = (byte)DataModel.FuncResult.Key;
            result[1] = DataModel.FuncResult.Key == ResultType.Success ? (byte)DataModel.RssiValue : (byte)DataModel.FuncError.Key;
            PortSever.SendData<byte[]>(0x0e, result, PortVer);
        }

        /// <summary>
        /// 接收查询本时制时间
        /// </summary>
        private void RecvQueryLocalTime(ComFrameModel frame)
        {
            #region 展示接收数据
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendLocalTime"].ToString()
            };
            SendToShowControl(msg);
            #endregion
            List<byte> sendDatas = new List<byte>();
            // A leading 0x01 byte comes before the local time bytes built by GetDateByte.
            sendDatas.Add(0x01);
            sendDatas.AddRange(GetDateByte(DateTime.Now));
            PortSever.SendData<byte[]>(0x1c, sendDatas.ToArray(), PortVer);
        }

        /// <summary>
        /// 接收查询绿色时间
        /// </summary>
        private void RecvQueryGreenTime(ComFrameModel frame)
        {
            #region 展示接收数据
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendGreenTime"].ToString()
            };
            SendToShowControl(msg);
            #endregion
            List<byte> sendDatas = new List<byte>();
            // Same layout as the local-time reply, but the time is taken in UTC and built by
            // GetTimeByte.
            sendDatas.Add(0x01);
            sendDatas.AddRange(GetTimeByte(DateTime.UtcNow, 2000));
            PortSever.SendData<byte[]>(0x0c, sendDatas.ToArray(), PortVer);
        }

        /// <summary>
        /// 接收传输文件
        /// </summary>
        /// <param name="frame"></param>
        private void RecvTransFile(ComFrameModel frame)
        {
            #region 展示接收数据
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendMcuFileInfo"].ToString(),
            };
            // A versioned acknowledgement with a nonzero first data byte is a failed packet. It is
            // shown as a warning along with its result text.
            if (frame.Version[0] == otaVer && frame.Data[0] != 0x00)
            {
                msg.MsgType = MsgType.Waring;
                msg.Details = GetResultString(frame.Data[0], "Dict_Fail");
            }
            SendToShowControl(msg);
            #endregion

            // The offset moves forward on every acknowledgement first. A failed versioned
            // acknowledgement then undoes the step below, so the same chunk is sent again.
            mcuFileOffset += DataModel.OtaTransEveryLen;


            if (frame.Version[0] == otaVer)
            {
                // After three sends without success, another failure ends the transfer with
                // nothing more sent. A success resets the counter.
                if (repeatTime >= 3 && frame.Data[0] != 0x00)
                    return;
                if (frame.Data[0] == 0x00)
                    repeatTime = 0;
                else
                    mcuFileOffset -= DataModel.OtaTransEveryLen;
            }

            // Packet building and sending run off the receive thread. The task reads mcuFileOffset
            // when it runs, not when it is queued.
            Task.Run(() =>
            {
                List<byte> sendDatas1 = new List<byte>();
                // The offset is one packet past the final length-only packet, so the transfer is
                // finished. QueryProInfo is sent, and with isFinishOTA set its reply skips
                // ServiceConfigQuery. For example, with a 600-byte file and 256-byte packets, the
                // offsets go 0, 256, 512 (88 bytes sent), then 768 (length only), and 1024 ends
                // the transfer.
                if (mcuFileOffset - DataModel.OtaTransEveryLen >= UpgradeFileBytes.Length)
                {
                    isFinishOTA = true;
                    QueryProInfo();
                }
                else
                {
                    // All data has been sent, so a packet holding only the file length is sent as
                    // the end marker.
                    if (mcuFileOffset >= UpgradeFileBytes.Length)
                    {
                        sendDatas1.AddRange(Function.Int32toByte(UpgradeFileBytes.Length));
                    }
                    else if (mcuFileOffset + DataModel.OtaTransEveryLen >= UpgradeFileBytes.Length)
                    {
                        sendDatas1.AddRange(Function.Int32toByte(mcuFileOffset));
                        sendDatas1.AddRange(UpgradeFileBytes.Skip(mcuFileOffset).Take(UpgradeFileBytes.Length - mcuFileOffset).ToArray());
                    }
                    else
                    {
                        sendDatas1.AddRange(Function.Int32toByte(mcuFileOffset));
                        sendDatas1.AddRange(UpgradeFileBytes.Skip(mcuFileOffset).Take(DataModel.OtaTransEveryLen).ToArray());
                    }
                    PortSever.SendData<byte[]>(0x0b, sendDatas1.ToArray(), PortVer);
                    // Only the versioned format counts retries. Frames in other formats never
                    // reach the retry limit.
                    if (frame.Version[0] == otaVer)
                        repeatTime++;
                }
            });
        }

        /// <summary>
        /// 接收固件升级开始
        /// </summary>
        private void RecvUpgradeStart(ComFrameModel frame)
        {
            #region 展示接收数据
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendStartUpgrade"].ToString()
            };
            // The first data byte chooses the packet size: 0 gives 256, 1 gives 512, 2 gives 1024.
            // Any other value shows a warning, and the transfer does not start.
            if (frame.Data[0] == 0x00)
            {
                DataModel.OtaTransEveryLen = 256;
                msg.Details = $"PackSize: {DataModel.OtaTransEveryLen} Byte";
            }
            else if (frame.Data[0] == 0x01)
            {
                DataModel.OtaTransEveryLen = 512;
                msg.Details = $"PackSize: {DataModel.OtaTransEveryLen} Byte";
            }
            else if (frame.Data[0] == 0x02)
            {
                DataModel.OtaTransEveryLen = 1024;
                msg.Details = $"PackSize: {DataModel.OtaTransEveryLen} Byte";
            }
            else
            {
                msg.Details = SingletonInfo.GetInstance().globalresdic["Cmd_PackSizeError"].ToString();
                msg.MsgType = MsgType.Waring;
                SendToShowControl(msg);
                return;
            }
            SendToShowControl(msg);
            #endregion
            // Resets the transfer state so a new upgrade starts from the first byte with no
            // retries carried over.
            mcuFileOffset = 0;
            repeatTime = 0;
            Task.Run(() =>
            {
                List<byte> sendDatas = new List<byte>();
                sendDatas.AddRange(Function.Int32toByte(0));
                // The first packet always has offset 0. A file no larger than one packet is sent
                // whole here, and later acknowledgements lead to the length-only packet and then
                // the finish.
                if (DataModel.OtaTransEveryLen >= UpgradeFileBytes.Length)
                {
                    sendDatas.AddRange(UpgradeFileBytes);
                }
                else
                {
                    sendDatas.AddRange(UpgradeFileBytes.Take(DataModel.OtaTransEveryLen).ToArray());
                }
                PortSever.SendData<byte[]>(0x0b, sendDatas.ToArray(), PortVer);
                repeatTime++;

            });
        }

        /// <summary>
        /// 接收实时上报
        /// </summary>
        private void RecvReportStatus(ComFrameModel frame)
        {
            #region 展示接收数据
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendRealTimeReport"].ToString()
            };
            // The payload is decoded against DpInfo for display only; no reply is sent. A warning
            // marks data that could not be fully decoded.
            msg.Details = dataPointBLL.GetDpShowText(frame.Data, DpInfo, out bool isDetail);
            if (!isDetail)
                msg.MsgType = MsgType.Waring;
            SendToShowControl(msg);
            #endregion
        }

        /// <summary>
        /// 接收模组复位
        /// </summary>
        private void RecvReset(ComFrameModel frame)
        {
            #region 展示接收数据
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModuleResetReq"].ToString()
            };
            SendToShowControl(msg);
            #endregion
            // The reset request is acknowledged by echoing the command with no data.
            PortSever.SendData<byte[]>(0x04, null, PortVer);
        }

        /// <summary>
        /// 接收查询工作模式
        /// </summary>
        private void RecvQueryWorkMode(ComFrameModel frame)
        {
            #region 展示接收数据
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSenWorkMode"].ToString()
            };
            // The data length is taken from the first two DataLength bytes. A length of 0 means
            // one mode, and a length of 3 means three GPIO numbers in Data[0..2]. Any other length
            // is shown as an error.
            int len = Function.Byte2int(frame.DataLength.Take(2).ToArray());
            if (len == 0)
            {
                msg.Details = SingletonInfo.GetInstance().globalresdic["Dict_MCUandModule"].ToString();
            }
            else if (len == 3)
            {
                msg.Details = SingletonInfo.GetInstance().globalresdic["Dict_ModuleSigle"].ToString() + string.Format(", CalrebexLedGPIO: {0}, HomeKitLedGPIO: {1}, ResetGPIO: {2}", frame.Data[0], frame.Data[1], frame.Data[2]);
            }
            else
            {
                msg.Details = SingletonInfo.GetInstance().globalresdic["Cmd_DataLenError"].ToString();
                msg.MsgType = MsgType.Waring;
            }
            SendToShowControl(msg);
            #endregion
        }

        /// <summary>
        /// 接收查询设备WIFI网络状态
        /// </summary>
        private void RecvDevNetStatus(ComFrameModel frame)
        {
            #region 展示接收数据
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendDevNetStatus"].ToString()
            };
            SendToShowControl(msg);
            #endregion
        }

        /// <summary>
        /// 接收产品查询信息
        /// </summary>
        /// <param name="frame"></param>
        private void RecvQueryProInfo(ComFrameModel frame)
        {
            // OpenFunction runs before the payload is parsed, so it still runs even if parsing
            // then throws.
            OpenFunction(DataModel);
            #region 展示接收数据
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_QueryStatusRsp"].ToString()
            };
            // The whole payload is UTF-8 JSON. Null-conditional reads let a null parse result show
            // empty fields instead of throwing.
            HomeKitPrdInfoModel rsp = Newtonsoft.Json.JsonConvert.DeserializeObject<HomeKitPrdInfoModel>(UTF8Encoding.UTF8.GetString(frame.Data));
            msg.Details = string.Format("PID: {0}, Version: {1}, Product Type: {2}", rsp?.Pid, rsp?.Ver, rsp?.HomeKitPrd);
            SendToShowControl(msg);
            #endregion
            // isSendStatus is set only by Start, so only the first product-info reply after Start
            // pushes the network status.
            if (isSendStatus)
            {
                SendDevNetStatus();
                isSendStatus = false;
            }
            if (!isFinishOTA)
                ServiceConfigQuery();
        }

        /// <summary>
        /// 接收心跳包
        /// </summary>
        private void RecvHeartbeat(ComFrameModel frame)
        {
            #region 展示接收数据
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_HeartbeatInfoRsp"].ToString()
            };

            // Only the first heartbeat reply after Start triggers a status query, sent from a
            // background task. Later replies are only displayed.
            if (isFirstStart)
            {
                msg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendHeartBeatReply"].ToString();
                Task.Run(() =>
                {
                    QueryStatus();
                });
                isFirstStart = false;
            }
            SendToShowControl(msg);
            #endregion
        }

        /// <summary>
        /// 发送HomeKit命令
        /// </summary>
        /// <param name="obj"></param>
        public void SendHomeKitCmd(byte[] obj)
        {
            List<byte> sendDatas = new List<byte>();
            // HomeKit commands go out as subcommand 0x03 of command 0x36, followed by the caller's
            // bytes.
            sendDatas.Add(0x03);
            sendDatas.AddRange(obj);
            PortSever.SendData(0x36, sendDatas.ToArray(), PortVer);
        }

        /// <summary>
        /// 发送查询服务ID列表和特征表列表命令
        /// </summary>
        public void ServiceConfigQuery()
        {
            // Sends subcommand 1 as the only payload byte of command 0x36.
            PortSever.SendData<byte>(0x36, 1, PortVer);
        }

        /// <summary>
        /// 下发DP点
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="devId"></param>
        /// <returns></returns>
        public bool SendDpInfo(object obj, string devId)
        {
            // A DPCmdInfo sends its byte array and is also passed to SendData. Any other object is
            // cast with as, so an object that is not a byte array becomes null.
            if (obj is DPCmdInfo)
            {
                DPCmdInfo cmdInfo = obj as DPCmdInfo;
                return PortSever.SendData(0x06, cmdInfo.DpCmdBytes, PortVer, cmdInfo);
            }
            else
            {
                return PortSever.SendData(0x06, obj as byte[], PortVer);
            }
        }

        /// <summary>
        /// 心跳包定时器
        /// </summary>
        private void HeartbeatTimerTick(object sender, EventArgs e)
        {
            // The interval is set again on every tick, so it stays at 15 seconds.
            heartbeatTimer.Interval = new TimeSpan(0, 0, 15);
            PortSever.SendData<byte[]>(0x00, null, PortVer);
        }

        /// <summary>
        /// 发送查询产品信息
        /// </summary>
        public void QueryProInfo()
        {
            PortSever.SendData<byte[]>(0x01, null, PortVer);

        }

        /// <summary>    
        /// 发送查询工作模式
        /// </summary>   
        public void QueryWorkMode()
        {
            PortSever.SendData<byte[]>(0x02, null, PortVer);
        }

        /// <summary>
        /// 发送查询状态
        /// </summary>
        public void QueryStatus()
        {
            PortSever.SendData<byte[]>(0x08, null, PortVer);
        }

        /// <summary>
        /// 发送查询设备WIFI网络状态
        /// </summary>
        public void SendDevNetStatus()
        {
            // Unlike the reply in RecvGetDevNetStatus, a null or unknown network type sends
            // nothing here.
            if (DataModel.NetworkType?.Key == NetworkType.Calrebex)
            {
                PortSever.SendData<byte[]>(0x03, new byte[] { 0x00, (byte)DataModel.CalrebexNetStatus.Key }, PortVer);
            }
            else if (DataModel.NetworkType?.Key == NetworkType.HomeKit)
            {
                PortSever.SendData<byte[]>(0x03, new byte[] { 0x01, (byte)DataModel.HomeKitNetStatus.Key }, PortVer);
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// 发送固件升级开始
        /// </summary>
        public void StartUpgrade()
        {
            // There is nothing to upgrade without file bytes. The file must be loaded before this
            // call.
            if (UpgradeFileBytes == null || UpgradeFileBytes.Length == 0)
                return;
            // The packet size is cleared until the MCU's start reply sets 256, 512 or 1024. The
            // file length goes out as the start request.
            DataModel.OtaTransEveryLen = 0;
            PortSever.SendData<byte[]>(0x0a, Function.Int32toByte(UpgradeFileBytes.Length), PortVer);
        }
        /// <summary>
        /// 停止
        /// </summary>
        public void Stop()
        {
            // Halts both timers. The frame handler registered in Start is left in place.
            StopCheckProdInfoTimer();
            heartbeatTimer?.Stop();
        }
    }


}
