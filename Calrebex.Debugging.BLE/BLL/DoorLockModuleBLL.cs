/*
 * Plays the module end of a serial link to an MCU for debugging. Frames that start with 0x55 0xAA
 * are dispatched by their first command byte to handlers, which display a description and usually
 * send a reply built from DataModel. Start registers the frame handler and the log listener, then
 * starts a 3-second heartbeat. The first heartbeat reply triggers a product-info query, and in
 * low-power mode that reply moves the heartbeat to 10 seconds. OTA upgrade is a chain of MCU
 * replies driving file info, resume offset, numbered data packets and an end frame. otaFileOffset
 * and otaTransNo hold the packet position shared by those steps.
 */
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Calrebex.Debugging.BLE.Model;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Debugging.Common.Sever;
using Calrebex.Model;
using Calrebex.Module;
using Calrebex.Util;

namespace Calrebex.Debugging.BLE.BLL
{
    /// <summary>
    /// Replies and outgoing DP commands read their values from DataModel, so the user's settings in
    /// that model decide every answer sent to the MCU.
    /// </summary>
    public class DoorLockModuleBLL : BaseBLL
    {
        /// <summary>
        /// Supplies versions, passwords, power mode, RF result and OTA settings to the handlers; it
        /// must be set before Start or before any frame arrives.
        /// </summary>
        public DoorLockModuleModel DataModel;
        /// <summary>
        /// Byte position in the OTA file where the current transfer run begins; packet n starts at
        /// otaFileOffset + n * OtaTransEveryLen.
        /// </summary>
        int otaFileOffset = 0;
        /// <summary>
        /// Zero-based packet index within the current run; SendUpgradeData resets it to 0 and each
        /// acknowledged packet increments it.
        /// </summary>
        int otaTransNo = 0;

        /// <summary>
        /// Sets up framing and the heartbeat; nothing is registered or timed unless the port server
        /// exists and its connection is open.
        /// </summary>
        public void Start()
        {
            // Only frames with this two-byte header and the current protocol version are matched
            // and delivered to DataReceived.
            framePattern = new ComFrameModel
            {
                Header = new byte[] { 0x55, 0xaa },
                Version = PortVer
            };
            // isFirstStart makes the next heartbeat reply start the product-info query;
            // isSendStatus stays false until that reply arrives.
            isFirstStart = true;
            isSendStatus = false;
            if (PortSever != null && PortSever.ConnectEntity.IsOpen)
            {
                //开启定时查询蓝牙状态
                StartCheckProInfoTimer(DataModel);

                CommonSever currPortSever = PortSever as CommonSever;
                // The server log event is then unsubscribed before it is subscribed, so calling
                // Start more than once leaves a single RecvServerLog handler.
                currPortSever.FrameHandler.RegisterFrameReceivedHandler<ComFrameModel>(this.framePattern, DataReceived);

                (PortSever as CommonSever).ServerLogEvent -= RecvServerLog;
                (PortSever as CommonSever).ServerLogEvent += RecvServerLog;

                // The timer is created once and reused, and Tick is attached only at creation, so
                // repeated Start calls do not add extra tick handlers.
                if (heartbeatTimer == null)
                {
                    heartbeatTimer = new DispatcherTimer();
                    heartbeatTimer.Tick += HeartbeatTimerTick;
                }
                // Reset to 3 seconds on every Start, because RecvQryPrdInfo and ChangePowerMode
                // may have left it at 10 seconds.
                heartbeatTimer.Interval = new TimeSpan(0, 0, 3);
                // Sends one heartbeat at once instead of waiting for the first 3-second interval.
                HeartbeatTimerTick(null, null);
                heartbeatTimer.Start();
            }
        }

        /// <summary>
        /// 停止后台工作
        /// </summary>
        public void Stop()
        {
            //关闭定时查询蓝牙状态
            StopCheckProdInfoTimer();
            // heartbeatTimer is still null if Start never reached the open-port branch. Stop only
            // halts the timers; the frame handler and the log subscription stay registered.
            if (heartbeatTimer != null)
            {
                heartbeatTimer.Stop();
            }
        }

        /// <summary>
        /// Inspects raw received traffic for protocol errors that may never become a valid frame;
        /// each error string becomes its own error message in the display.
        /// </summary>
        private void RecvServerLog(object sender, ComLogInfo log)
        {
            // Sent data and other log types are ignored.
            if (log.OpType != OperateType.Receive)
            {
                return;
            }
            // The first byte of PortVer is passed as the protocol version to check against.
            List<string> infoList = protocolCheck.GetErrorData(log.Data, PortVer[0], false);
            if (infoList != null && infoList.Any())
            {
                infoList.ForEach(p =>
                {
                    var frame = new ComFrameMsgModel()
                    {
                        MsgType = MsgType.Error,
                        Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuReportErr"].ToString(),
                        Details = p,
                    };
                    SendToShowControl(frame);
                });
            }
        }

        /// <summary>
        /// 数据解析
        /// </summary>
        private void DataReceived(object sender, ComFrameModel frame)
        {
            // Every matched frame passes through here. An exception from any handler, for example
            // an index past the end of a short Data array, is logged and shown as a message
            // instead of escaping to the frame handler.
            try
            {
                // The frame is turned back into bytes only so the log can show it in hex.
                byte[] btmp = CommunicationHelper.ConvertFrameToBytes(frame).ToArray();
                GlobalParas.Log.Info(GlobalParas.DebugModuleName + "-接收的串口数据为：" + Function.ByteToHexStr(btmp));
                DataAnalysis(frame);
            }
            catch (Exception ex)
            {
                GlobalParas.Log.Error(GlobalParas.DebugModuleName + "-接收串口数据异常：" + ex?.ToString());
                // Only the exception message reaches the user; the full text goes to the log.
                Messenger.Default.Send(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
            }
        }

        /// <summary>
        /// 解析指令
        /// </summary>
        private void DataAnalysis(ComFrameModel frame)
        {
            // Dispatch uses only the first command byte. Each case below shows the frame and,
            // unless noted, answers with the same command code.
            switch (frame.CMD[0])
            {
                case CMD.HEARTBEAT: //心跳包指令
                    RecvHeartbeat(frame);
                    break;

                case CMD.QUERY_PRODUCT_INFO:
                    RecvQryPrdInfo(frame);
                    break;

                case CMD.QUERY_WORK_MODE:
                    RecvWorkMode(frame);
                    break;

                case CMD.QUERY_WORK_STATUS:
                    RecvWorkStatus(frame);
                    break;

                case CMD.RESET_MODULE:
                    RecvResetModule(frame);
                    break;

                case CMD.REPORT_STATUS:
                    RecvReportStatus(frame);
                    break;

                case CMD.UNBOUND:
                    RecvModuleUnbound(frame);
                    break;

                case CMD.QUERY_CONNECT_STATUS:
                    RecvQueryConnectStatus(frame);
                    break;

                case CMD.RF_TEST:
                    RecvRfTest(frame);
                    break;

                case CMD.MODULE_VER_QUERY:
                    RecvQueryModuleVersion(frame);
                    break;

                case CMD.OFFLINE_PWD:
                    RecvOfflinePassword(frame);
                    break;

                case CMD.BLE_BROADCAST_ENABLE:
                    RecvBleBroadcastEnable(frame);
                    break;

                case CMD.REQUEST_ONLINE:
                    RecvRequestOnline(frame);
                    break;

                case CMD.ACCESSORIES_FUNC:
                    RecvAccessoriesFunc(frame);
                    break;

                case CMD.MCU_WAKEUP_CONFIG:
                    RecvMCUWakeUpConfig(frame);
                    break;

                case CMD.MCU_REPORT_RECORD:
                    RecvOfflineFlash(frame);
                    break;

                case CMD.SYNCHRONIZE_TIME:
                    RecvRealTime(frame);
                    break;

                case CMD.BROADCAST_INTERVAL:
                    RecvModifyBroadcastInterval(frame);
                    break;

                case CMD.CLOSE_CALC_TIME:
                    RecvCloseCalcTime(frame);
                    break;

                case CMD.MCU_REQUEST_DYNAMIC_PWD:
                    RecvDynamicPassword(frame);
                    break;

                case CMD.UNBOUND_BLUETOOTH:
                    RecvDisconnectBluetooth(frame);
                    break;

                case CMD.QUERY_MCU_VERSION:
                    RecvMcuVersion(frame);      //查询MCU版本
                    break;

                case CMD.MCU_AUTO_SEND_VERSION:
                    RecvAutoMcuVersion(frame);   //MCU主动发送其版本信息
                    break;

                case CMD.OTA_UPGRADE_REQ:
                    RecvOtaUpgradeReq(frame);
                    break;

                case CMD.OTA_FILE_INFO:
                    RecvOtaUpgradeFileInfo(frame);
                    break;

                case CMD.OTA_FILE_EFFSET:
                    RecvOtaUpgradeOffsetReq(frame);
                    break;

                case CMD.OTA_DATA_TRANS:
                    RecvOtaUpgradeData(frame);
                    break;

                case CMD.OTA_TRANS_END:
                    RecvOtaUpgradeEnd(frame);
                    break;

                // Command bytes without a case here are handed to the shared DefaultSend for the
                // Ble helper type.
                default:
                    DefaultSend(frame, DebugHelperType.Ble);
                    break;
            }
        }

        /// <summary>
        /// 接受心跳包信息
        /// </summary>
        private void RecvHeartbeat(ComFrameModel frame)
        {
            // The heartbeat reply itself does not produce a reply frame.
            ComFrameMsgModel frameShowModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_HeartbeatInfoRsp"].ToString()
            };
            // Only the first heartbeat reply after Start acts. It marks that a product-info reply
            // is awaited and queries it on a task, because QueryProInfo blocks for 20 ms between
            // its two sends.
            if (isFirstStart)
            {
                isFirstStart = false;
                isSendStatus = true;
                Task.Run(() =>
                {
                    QueryProInfo();
                });
            }
        }

        /// <summary>
        /// 接收查询产品信息
        /// </summary>
        private void RecvQryPrdInfo(ComFrameModel frame)
        {
            // Runs whenever product info is received, whether or not this is the first reply.
            OpenFunction(DataModel);
            // A product-info reply stops the heartbeat, so in normal power mode no heartbeat runs
            // after it.
            heartbeatTimer.Stop();
            // The first 8 data bytes are shown as UTF-8 text; shorter data gives a shorter PID.
            ComFrameMsgModel frameShowModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_QueryStatusRsp"].ToString(),
                Details = "PID: " + Encoding.UTF8.GetString(frame.Data.Take(8).ToArray())
            };
            SendToShowControl(frameShowModel);
            // Only for the reply that followed the first heartbeat, and only in low-power mode,
            // does the heartbeat resume at a slower 10-second interval.
            if (isSendStatus && DataModel.PowerMode.Key == PowerConsumptionMode.LowPower)
            {
                heartbeatTimer.Interval = new TimeSpan(0, 0, 10);
                heartbeatTimer.Start();
            }
            // Cleared after any product-info reply, which also lets ChangePowerMode act, since it
            // does nothing while this flag is set.
            isSendStatus = false;
        }

        /// <summary>
        /// 接收工作模式信息
        /// </summary>
        private void RecvWorkMode(ComFrameModel frame)
        {
            ComFrameMsgModel frameShowModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSenWorkMode"].ToString()
            };

            SendToShowControl(frameShowModel);
        }

        /// <summary>
        /// 接收工作状态信息
        /// </summary>
        private void RecvWorkStatus(ComFrameModel frame)
        {
            ComFrameMsgModel frameShowModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_WorkStatusRsp"].ToString()
            };
            SendToShowControl(frameShowModel);
        }

        /// <summary>
        /// 接收重置模块信息
        /// </summary>
        private void RecvResetModule(ComFrameModel frame)
        {
            ComFrameMsgModel frameShowModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModuleResetReq"].ToString()
            };
            SendToShowControl(frameShowModel);
            // Acknowledged with the same command and an empty payload.
            PortSever.SendData<byte[]>(CMD.RESET_MODULE, null, PortVer);
        }

        /// <summary>
        /// 请求查询状态
        /// </summary>
        public void QueryStatus()
        {
            // Sends command 0x08 with no payload.
            PortSever.SendData<byte[]>(0x08, null, PortVer);
        }

        /// <summary>
        /// 接收状态上报信息
        /// </summary>
        private void RecvReportStatus(ComFrameModel frame)
        {
            ComFrameMsgModel frameShowModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendStatusReport"].ToString()
            };
            // The reply byte is 0 when the DP payload parses and 1 when it does not.
            byte packageType = 0;
            // The DP text is built from the whole data field against the current DP definitions in
            // DpInfo.
            frameShowModel.Details = dataPointBLL.GetDpShowText(frame.Data, DpInfo, out bool parseSucess);
            if (!parseSucess)
            {
                frameShowModel.MsgType = MsgType.Error;
                packageType = 1;
            }
            SendToShowControl(frameShowModel);

            // The status report is acknowledged with the parse result, so a malformed DP payload
            // is reported back to the MCU.
            PortSever.SendData(CMD.REPORT_STATUS, packageType, PortVer);
        }

        /// <summary>
        /// 接收模块解绑
        /// </summary>
        /// <param name="frame"></param>
        private void RecvModuleUnbound(ComFrameModel frame)
        {
            ComFrameMsgModel frameShowModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendUnbound"].ToString()
            };
            SendToShowControl(frameShowModel);
            // Always acknowledged with 0.
            PortSever.SendData(CMD.UNBOUND, (byte)0, PortVer);
        }

        /// <summary>
        /// 接收查询连接状态
        /// </summary>
        /// <param name="frame"></param>
        private void RecvQueryConnectStatus(ComFrameModel frame)
        {
            ComFrameMsgModel frameShowModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendConnectStatus"].ToString()
            };
            SendToShowControl(frameShowModel);
            // The answer is the WorkStatus chosen in DataModel, cast to one byte, not a measured
            // state.
            PortSever.SendData(CMD.QUERY_CONNECT_STATUS, (byte)DataModel.WorkStatus.Key, PortVer);
        }

        /// <summary>
        /// 接收Rf测试
        /// </summary>
        /// <param name="frame"></param>
        private void RecvRfTest(ComFrameModel frame)
        {
            ComFrameMsgModel frameShowModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendRFTest"].ToString()
            };
            SendToShowControl(frameShowModel);
            // The answer follows the RSSI result set in DataModel: Ret true with the RSSI value on
            // success, otherwise Ret false with Rssi left unset.
            RfTestInfo model = new RfTestInfo();
            if (DataModel.RssiResult.Key == ResultType.Success)
            {
                model.Ret = true;
                model.Rssi = DataModel.RssiValue.ToString();
            }
            else
            {
                model.Ret = false;
            }
            // The RF test reply is a JSON string made by GetRemoveNullJsonStr rather than raw
            // bytes.
            PortSever.SendData(CMD.RF_TEST, GetRemoveNullJsonStr(model), PortVer);
        }

        /// <summary>
        /// 查询模块版本号
        /// </summary>
        /// <param name="frame"></param>
        private void RecvQueryModuleVersion(ComFrameModel frame)
        {
            ComFrameMsgModel frameShowModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendQueryModuleVersion"].ToString()
            };
            SendToShowControl(frameShowModel);

            //发送请求回复
            List<byte> data = new List<byte>();
            // Each dot-separated part of ProVer and then of HardwareVer becomes one byte. For
            // example, "1.0.2" and "2.1.0" give 01 00 02 02 01 00. A part that is not an integer
            // throws, and a value above 255 keeps only its low byte, so 256 becomes 0.
            DataModel.ProVer.Split('.').ToList().ForEach(p => data.Add((byte)int.Parse(p)));
            DataModel.HardwareVer.Split('.').ToList().ForEach(p => data.Add((byte)int.Parse(p)));
            PortSever.SendData(CMD.MODULE_VER_QUERY, data.ToArray(), PortVer);
        }

        /// <summary>
        /// 发送离线密码查询信息
        /// </summary>
        /// <param name="frame"></param>
        private void RecvOfflinePassword(ComFrameModel frame)
        {
            ComFrameMsgModel frameShowModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendOfflinePwdReport"].ToString()
            };
            // Data[0] selects the time source: 0 means the MCU supplies a six-byte time at bytes 1
            // to 6; any other value means the module's own time. In both cases byte 7 is the
            // password length and the digits start at byte 8.
            if (frame.Data[0] == 0)
            {
                frameShowModel.Details = GetTypeString(frame.Data[0], "Dict_MCUUpload");
                frameShowModel.Details += ", Time: " + GetTimeStr(frame.Data.Skip(1).Take(6).ToArray());
            }
            else
            {
                frameShowModel.Details = GetTypeString(frame.Data[0], "Dict_ModuleInternalTime");
            }
            // The length byte is only displayed; the loop below reads every byte from index 8 to
            // the end.
            frameShowModel.Details += $", OfflinePasswordLen: {frame.Data[7]}, OfflinePassword: ";
            string realPassword = "";
            // Each byte is written in decimal and appended, so bytes 1, 2, 3 give "123", while a
            // single byte of 12 also adds "12".
            for (int i = 8; i < frame.Data.Length; i++)
            {
                realPassword += frame.Data[i].ToString("d");
            }
            frameShowModel.Details += realPassword;
            SendToShowControl(frameShowModel);

            //发送请求回复
            List<byte> data = new List<byte>();
            // Exact string match with the offline password configured in DataModel decides the
            // reply.
            if (realPassword == DataModel.OfflinePassword)
            {
                data.Add(0x00);
                data.Add(0x00);
                // With no clear code configured the reply is 00 00 00, where the last byte is a
                // zero length.
                if (string.IsNullOrEmpty(DataModel.ClearCodeOrPassword))
                {
                    data.Add(0x00);
                }
                else
                {
                    data.AddRange(Encoding.UTF8.GetBytes(DataModel.ClearCodeOrPassword));
                    // The length is inserted after the text is appended: data.Count - 2 counts
                    // only the text bytes, so "AB" gives 00 00 02 41 42.
                    data.Insert(2, (byte)(data.Count - 2));
                }                
            }
            else   //密码错误
            {
                // A wrong password is answered 01 00 00.
                data.Add(0x01);
                data.Add(0x00);
                data.Add(0x00);
            }
            PortSever.SendData(CMD.OFFLINE_PWD, data.ToArray(), PortVer);
        }

        /// <summary>
        /// 设置蓝牙广播使能信息
        /// </summary>
        /// <param name="frame"></param>
        private void RecvBleBroadcastEnable(ComFrameModel frame)
        {
            ComFrameMsgModel frameShowModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendBleBroadcastEnable"].ToString()
            };
            SendToShowControl(frameShowModel);
            // Only 0 (close) and 1 (open) are accepted; any other value is marked as an error, and
            // the reply byte is 1 for an error and 0 otherwise.
            if (frame.Data[0] == 0x00)
                frameShowModel.Details = string.Format("Type: {0}(close)", frame.Data[0]);
            else if (frame.Data[0] == 0x01)
                frameShowModel.Details = string.Format("Type: {0}(open)", frame.Data[0]);
            else
            {
                frameShowModel.Details = string.Format("Type: {0}(unknown)", frame.Data[0]);
                frameShowModel.MsgType = MsgType.Error;
            }
            SendToShowControl(frameShowModel);
            PortSever.SendData(CMD.BLE_BROADCAST_ENABLE, (byte)(frameShowModel.MsgType == MsgType.Error ? 1 : 0), PortVer);
        }

        /// <summary>
        /// 请求在线查询信息
        /// </summary>
        /// <param name="frame"></param>
        private void RecvRequestOnline(ComFrameModel frame)
        {
            ComFrameMsgModel frameShowModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendRequestOnline"].ToString()
            };
            SendToShowControl(frameShowModel);
            // Always acknowledged with 0.
            PortSever.SendData(CMD.REQUEST_ONLINE, (byte)0x00, PortVer);
        }

        /// <summary>
        /// 接收附件使能
        /// </summary>
        private void RecvAccessoriesFunc(ComFrameModel frame)
        {
            ComFrameMsgModel frameShowModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendAccessoriesFunc"].ToString()
            };
            // Only bit 0 decides the label, so 0x03 is shown as open and 0x02 as closed; the reply
            // is always 0.
            if ((frame.Data[0] & 0x01) == 1)
            {
                frameShowModel.Details = string.Format("Type: {0}({1})", frame.Data[0], SingletonInfo.GetInstance().globalresdic["Cmd_OpenAccessoryFunc"].ToString());
            }
            else
            {
                frameShowModel.Details = string.Format("Type: {0}({1})", frame.Data[0], SingletonInfo.GetInstance().globalresdic["Cmd_CloseAccessoryFunc"].ToString());
            }
            SendToShowControl(frameShowModel);
            PortSever.SendData(CMD.ACCESSORIES_FUNC, (byte)0x00, PortVer);
        }

        /// <summary>
        /// 接收蓝牙唤醒配置信息
        /// </summary>
        /// <param name="frame"></param>
        private void RecvMCUWakeUpConfig(ComFrameModel frame)
        {
            ComFrameMsgModel frameShowModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendMCUWakeUpConfig"].ToString()
            };
            // The first data byte is shown as the interval without validation; the reply is always
            // 0.
            frameShowModel.Details = string.Format("Interval: {0}", frame.Data[0]);
            SendToShowControl(frameShowModel);
            PortSever.SendData(CMD.MCU_WAKEUP_CONFIG, (byte)0x00, PortVer);
        }

        /// <summary>
        /// 接收离线记录信息
        /// </summary>
        /// <param name="frame"></param>
        private void RecvOfflineFlash(ComFrameModel frame)
        {
            ComFrameMsgModel frameShowModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendRecordReport"].ToString()
            };
            byte[] dpData = null;
            byte packageType = 0;
            // The first byte gives the record's time type. Types 1 and 2 carry DP data right after
            // it, type 3 has a 13-character timestamp first, and any other type is an error.
            if (frame.Data[0] == 0x01)
            {
                frameShowModel.Details = GetTypeString(frame.Data[0], "Dict_ModuleSelfTime");
                // Take(Length - 1) after Skip(1) keeps every byte after the type byte.
                dpData = frame.Data.Skip(1).Take(frame.Data.Length - 1).ToArray();
            }
            else if (frame.Data[0] == 0x02)
            {
                frameShowModel.Details = GetTypeString(frame.Data[0], "Dict_NoTime");
                dpData = frame.Data.Skip(1).Take(frame.Data.Length - 1).ToArray();
            }
            else if (frame.Data[0] == 0x03)
            {
                // Bytes 1 to 13 are read as decimal text of milliseconds since the Unix epoch; for
                // example "0000000001000" is one second after the epoch.
                string timestr = Encoding.Default.GetString(frame.Data, 1, 13);
                // The epoch is converted to local time first, so the displayed record time is in
                // the PC's local zone.
                DateTime TimeStampBegin = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
                // One millisecond is 10,000 ticks, hence the multiplication before building the
                // TimeSpan.
                TimeSpan ts = new TimeSpan(long.Parse(timestr) * 10000);
                frameShowModel.Details = GetTypeString(frame.Data[0], "Dict_McuSelfTime") + ", Time: " + TimeStampBegin.Add(ts).ToString("yyyy/MM/dd HH:mm:ss");
                // Skipping 14 bytes passes the type byte and the 13 timestamp characters; the
                // oversized Take still yields every remaining byte.
                dpData = frame.Data.Skip(14).Take(frame.Data.Length - 1).ToArray();
            }
            else
            {
                frameShowModel.Details = GetTypeString(frame.Data[0], "Dict_Unknown");
                frameShowModel.MsgType = MsgType.Error;
                // An unknown type is rejected with reply 1 and its data is not parsed.
                packageType = 0x01;
            }

            // A DP parse failure also turns the reply into 1, even for a known record type.
            if (dpData != null)
            {
                frameShowModel.Details += "\r\n\r\n" + dataPointBLL.GetDpShowText(dpData, DpInfo, out bool parseSucess);
                if (!parseSucess)
                {
                    frameShowModel.MsgType = MsgType.Error;
                    packageType = 1;
                }
            }
            SendToShowControl(frameShowModel);

            PortSever.SendData(CMD.MCU_REPORT_RECORD, packageType, PortVer);
        }

        /// <summary>
        /// 接受实时时间请求
        /// </summary>
        /// <param name="frame"></param>
        private void RecvRealTime(ComFrameModel frame)
        {
            ComFrameMsgModel frameShowModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendRealTime"].ToString()
            };
            // Type 0 is custom time, 1 is Unix time and 2 is a proposed custom time; anything else
            // is shown as an unknown error.
            if (frame.Data[0] == 0x00)
                frameShowModel.Details = string.Format("TimeType: {0}({1})", frame.Data[0], SingletonInfo.GetInstance().globalresdic["Dict_CustomTime"].ToString());
            else if (frame.Data[0] == 0x01)
                frameShowModel.Details = string.Format("TimeType: {0}({1})", frame.Data[0], SingletonInfo.GetInstance().globalresdic["Dict_UnixTime"].ToString());
            else if (frame.Data[0] == 0x02)
                frameShowModel.Details = string.Format("TimeType: {0}({1})", frame.Data[0], SingletonInfo.GetInstance().globalresdic["Dict_CustomTimeProposal"].ToString());
            else
            {
                frameShowModel.MsgType = MsgType.Error;
                frameShowModel.Details = string.Format("TimeType: {0}({1})", frame.Data[0], SingletonInfo.GetInstance().globalresdic["Dict_Unknown"].ToString());
            }
            SendToShowControl(frameShowModel);
            // Every successful reply starts with 00 and echoes the requested type; an unknown type
            // is answered with the single byte 01.
            List<byte> dataList = new List<byte>();
            if (frame.Data[0] == 0x00)
            {
                dataList.Add(0x00);
                dataList.Add(0x00);
                DateTime now = DateTime.Now;
                // The current local time is encoded by GetTimeByte with a base year argument of
                // 2018 here and 2000 for type 2; that argument is the only difference between the
                // two replies.
                dataList.AddRange(GetTimeByte(now, 2018));
                // DayOfWeek is cast directly, so Sunday is sent as 0 and Saturday as 6.
                dataList.Add((byte)now.DayOfWeek);
                dataList.AddRange(Function.Int2ByteArray(Function.GetCurrentTimeZone()));
            }
            else if (frame.Data[0] == 0x01)
            {
                dataList.Add(0x00);                
                dataList.Add(0x01);
                // Unix time is sent as ASCII decimal milliseconds since the locally converted
                // epoch, not as a binary integer, followed by the time-zone bytes.
                dataList.AddRange(Encoding.UTF8.GetBytes(((long)(DateTime.Now - TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1))).TotalMilliseconds).ToString()));
                dataList.AddRange(Function.Int2ByteArray(Function.GetCurrentTimeZone()));
            }
            else if (frame.Data[0] == 0x02)
            {
                dataList.Add(0x00);
                dataList.Add(0x02);
                DateTime now = DateTime.Now;
                dataList.AddRange(GetTimeByte(now, 2000));
                dataList.Add((byte)now.DayOfWeek);
                dataList.AddRange(Function.Int2ByteArray(Function.GetCurrentTimeZone()));
            }
            else 
            {
                dataList.Add(0x01);
            }            
            PortSever.SendData(CMD.SYNCHRONIZE_TIME, dataList.ToArray(), PortVer);
        }

        /// <summary>
        /// 接收修改广播间隔
        /// </summary>
        private void RecvModifyBroadcastInterval(ComFrameModel frame)
        {
            ComFrameMsgModel frameShowModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendBroadcastInterval"].ToString(),
                Details = $"{SingletonInfo.GetInstance().globalresdic["Text_BroadcastInterval"].ToString()} {frame.Data[0]}"
            };
            SendToShowControl(frameShowModel);
            // Always acknowledged with 0 regardless of the requested interval.
            PortSever.SendData<byte>(CMD.BROADCAST_INTERVAL, 0x00, PortVer);
        }

        /// <summary>
        /// 接收关闭模块的闹钟和计算时间
        /// </summary>
        /// <param name="frame"></param>
        private void RecvCloseCalcTime(ComFrameModel frame)
        {
            ComFrameMsgModel frameShowModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendCloseCalcTime"].ToString()
            };
            // Same 0/1 validation as broadcast enable; the reply byte is 1 only for an
            // out-of-range type.
            if (frame.Data[0] == 0x00)
                frameShowModel.Details = string.Format("Type: {0}(close)", frame.Data[0]);
            else if (frame.Data[0] == 0x01)
                frameShowModel.Details = string.Format("Type: {0}(open)", frame.Data[0]);
            else
            {
                frameShowModel.Details = string.Format("Type: {0}(unknown)", frame.Data[0]);
                frameShowModel.MsgType = MsgType.Error;
            }
            SendToShowControl(frameShowModel);
            PortSever.SendData(CMD.CLOSE_CALC_TIME, (byte)(frameShowModel.MsgType == MsgType.Error ? 1 : 0), PortVer);
        }

        /// <summary>
        /// 接收MCU请求返回的动态密码
        /// </summary>
        /// <param name="frame"></param>
        private void RecvDynamicPassword(ComFrameModel frame)
        {
            ComFrameMsgModel frameShowModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendReqDynamicPassword"].ToString()
            };
            // At least 9 bytes are needed: an 8-character dynamic password plus an admin-password
            // length byte. Shorter or missing data is shown as a length error and answered with 1.
            if (frame.Data == null || frame.Data.Length < 9)
            {
                frameShowModel.MsgType = MsgType.Error;
                frameShowModel.Details = "Error: " + SingletonInfo.GetInstance().globalresdic["Cmd_DataLenError"].ToString();
                SendToShowControl(frameShowModel);
                PortSever.SendData(CMD.MCU_REQUEST_DYNAMIC_PWD, (byte)1, PortVer);
            }
            else
            {
                string dynamicPassword = Encoding.UTF8.GetString(frame.Data.Take(8).ToArray());
                frameShowModel.Details = $"DynamicPassword: {dynamicPassword}, AdminPasswordLen: {frame.Data[8]}";
                // A zero length would keep start at 9 forever, so the loop runs only for a
                // positive length.
                if (frame.Data[8] > 0)
                {
                    // The bytes after index 8 are split into chunks of the stated length; with
                    // length 4 and 17 bytes, the chunks are bytes 9 to 12 and 13 to 16. A short
                    // final chunk is shown as it is.
                    int start = 9;
                    while (start < frame.Data.Length)
                    {
                        frameShowModel.Details += "\r\nAdminPassword: " + Encoding.UTF8.GetString(frame.Data.Skip(start).Take(frame.Data[8]).ToArray());
                        start += frame.Data[8];
                    }
                    frameShowModel.Details += "\r\n";
                }
                SendToShowControl(frameShowModel);
                // Only the first 8 bytes are compared with the configured dynamic password; the
                // admin passwords do not affect the reply.
                byte result = dynamicPassword == DataModel.DynamicPassword ? (byte)0x00 : (byte)0x01;
                PortSever.SendData(CMD.MCU_REQUEST_DYNAMIC_PWD, result, PortVer);
            }
        }

        /// <summary>
        /// 接收模块发送断开蓝牙请求
        /// </summary>
        /// <param name="frame"></param>
        private void RecvDisconnectBluetooth(ComFrameModel frame)
        {
            ComFrameMsgModel frameShowModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendDisconnectBluetooth"].ToString()
            };
            SendToShowControl(frameShowModel);
            PortSever.SendData(CMD.UNBOUND_BLUETOOTH, (byte)0x00, PortVer);
        }

        /// <summary>
        /// Expects at least 6 bytes: software version in bytes 0 to 2 and hardware version in bytes
        /// 3 to 5, each shown in decimal. resKey lets the auto-report path reuse this with its own
        /// description.
        /// </summary>
        private void RecvMcuVersion(ComFrameModel frame, string resKey = "Cmd_McuSendQueryMCUVersion")
        {
            ComFrameMsgModel frameShowModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[resKey].ToString()
            };
            frameShowModel.Details = "SoftVersion: " + frame.Data[0].ToString("d") + "." + frame.Data[1].ToString("d") + "." + frame.Data[2].ToString("d");
            frameShowModel.Details += ",  ";
            frameShowModel.Details += "HardVersion: " + frame.Data[3].ToString("d") + "." + frame.Data[4].ToString("d") + "." + frame.Data[5].ToString("d");
            SendToShowControl(frameShowModel);
        }

        /// <summary>
        /// Unlike the query path, the MCU's unsolicited version report is acknowledged: 0 when it
        /// displays, 1 when parsing throws, for example on fewer than 6 data bytes.
        /// </summary>
        private void RecvAutoMcuVersion(ComFrameModel frame)
        {
            byte result = 0;
            try
            {
                this.RecvMcuVersion(frame, "Cmd_McuSendAutoMcuVersion");
            }
            catch (Exception ex)
            {
                GlobalParas.Log.Error(GlobalParas.DebugModuleName + "-接收MCU主动发送的MCU版本信息失败：" + ex?.ToString());
                result = 1;
            }
            PortSever.SendData(CMD.MCU_AUTO_SEND_VERSION, result, PortVer);
        }

        private void RecvOtaUpgradeReq(ComFrameModel frame)
        {
            ComFrameMsgModel frameShowModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendOta"].ToString()
            };

            // Result 0 allows the upgrade. Bytes 1 to 3 then hold the MCU version and bytes 4 to 5
            // the largest packet it accepts.
            if (frame.Data[0] == 0)
            {
                // This length becomes the data size of every packet TransUpgradeFile sends, so a
                // wrong value here changes all packet boundaries.
                DataModel.OtaTransEveryLen = Function.Byte2int(frame.Data.Skip(4).Take(2).ToArray());
                frameShowModel.Details = GetResultString(frame.Data[0], "Dict_AllowUpgrade");   //允许升级
                frameShowModel.Details += $", MCUVersion: V{frame.Data[1]}.{frame.Data[2]}.{frame.Data[3]}, MCUMaxLen: {DataModel.OtaTransEveryLen}";// 2.bytes表示MCU的最大传输数据大小
            }
            else
            {
                frameShowModel.Details = GetResultString(frame.Data[0], "Dict_RefusedToUpgrade");  //拒绝升级
                frameShowModel.MsgType = MsgType.Error;
            }
            SendToShowControl(frameShowModel);

            // Only an accepted request moves on to the file-info step; a refusal ends the OTA
            // chain here.
            if (frame.Data[0] == 0) {
                SendUpgradeFileInfo();
            }
            
        }

        /// <summary>
        /// 接收模块请求的固件文件信息
        /// </summary>
        private void RecvOtaUpgradeFileInfo(ComFrameModel frame)
        {
            ComFrameMsgModel frameShowModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendOtaFileInfo"].ToString()
            };
            // Starts as an error and becomes a tooltip only for result 0.
            frameShowModel.MsgType = MsgType.Error;
            int savedLen = 0;
            // 新增savedcrc32和savedmd5，返回格式兼容旧的版本
            uint savedCrc32 = 0;
            if (frame.Data[0] == 0)
            {
                frameShowModel.Details = GetResultString(frame.Data[0], "Dict_NormalUpgrade");   //正常升级
                // For result 0, the MCU reports what it already holds: length in bytes 1 to 4,
                // CRC32 in bytes 5 to 8 and MD5 in bytes 9 to 24, shown as hex without spaces.
                savedLen = Function.BytetoIn32(frame.Data.Skip(1).Take(4).ToArray());
                frameShowModel.Details += ", MCUSavedLen: " + savedLen;
                savedCrc32 = Function.ByteToUint(frame.Data.Skip(5).Take(4).ToArray());
                frameShowModel.Details += ", MCUSavedCrc32: " + savedCrc32;
                frameShowModel.Details += ", MCUSavedMd5: " + Function.ByteToHexStr(frame.Data.Skip(9).Take(16).ToArray()).Trim().Replace(" ", "");
                frameShowModel.MsgType = MsgType.Tooltip;
            }
            else if (frame.Data[0] == 1)
            {
                frameShowModel.Details = GetResultString(frame.Data[0], "Dict_InconsistentPid");
                // Extra text left in showCorrectData is shown once with the PID mismatch and then
                // cleared.
                if (!string.IsNullOrEmpty(showCorrectData))
                {
                    frameShowModel.Details += showCorrectData;
                    showCorrectData = string.Empty;
                }
            }
            else if (frame.Data[0] == 2)
            {
                frameShowModel.Details = GetResultString(frame.Data[0], "Dict_CurrentVerNew");  //下载的升级包比模块当前的固件版本要低
            }
            else if (frame.Data[0] == 3)
            {
                frameShowModel.Details = GetResultString(frame.Data[0], "FileLenOut");
            }
            else
            {
                frameShowModel.Details = GetResultString(frame.Data[0], "Dict_OtherErr");
            }
            SendToShowControl(frameShowModel);

            // Only a normal result continues; the saved length and CRC decide whether transfer
            // resumes or restarts.
            if (frame.Data[0] == 0) {
                SendUpgradeOffsetReq(savedLen, savedCrc32);
            }
            
        }

        private void RecvOtaUpgradeOffsetReq(ComFrameModel frame)
        {
            ComFrameMsgModel frameShowModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendOtaFileOffset"].ToString()
            };
            // The first four bytes give the offset the MCU wants; transfer then starts from there.
            int offset = Function.BytetoIn32(frame.Data.Take(4).ToArray());
            frameShowModel.Details = $"Offset: {offset}";
            SendToShowControl(frameShowModel);

            this.SendUpgradeData(offset);
        }

        /// <summary>
        /// 接收数据传送情况
        /// </summary>
        private void RecvOtaUpgradeData(ComFrameModel frame)
        {
            ComFrameMsgModel frameShowModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendOtaData"].ToString()
            };
            frameShowModel.MsgType = MsgType.Error;
            // Result 0 means the last packet was accepted; each other code only selects an error
            // text.
            if (frame.Data[0] == 0)
            {
                frameShowModel.Details = GetResultString(frame.Data[0], "Dict_OtaDataTransSuc");
                frameShowModel.MsgType = MsgType.Tooltip;
            }
            else if (frame.Data[0] == 1)
            {
                frameShowModel.Details = GetResultString(frame.Data[0], "Dict_OtaPackageNoErr");
            }
            else if (frame.Data[0] == 2)
            {
                frameShowModel.Details = GetResultString(frame.Data[0], "Dict_OtaErrLen");
            }
            else if (frame.Data[0] == 3)
            {
                frameShowModel.Details = GetResultString(frame.Data[0], "Dict_OtaCrcErr");
            }
            else if (frame.Data[0] == 4)
            {
                frameShowModel.Details = GetResultString(frame.Data[0], "Dict_OtaOtherErr");
            }
            else
            {
                frameShowModel.Details = GetResultString(frame.Data[0], "Dict_OtaUnkonowErr");
            }
            SendToShowControl(frameShowModel);

            // Any non-zero result stops the transfer; no packet is resent.
            if (frame.Data[0] == 0) {
                // Checks whether the packet just acknowledged reached the end of the file. With a
                // 1000-byte file, offset 0 and 256-byte packets, acking packet 2 gives 768, which
                // is less than 1000, so packet 3 is sent; acking packet 3 gives 1024, so the end
                // frame follows.
                if (otaFileOffset + (otaTransNo + 1) * DataModel.OtaTransEveryLen >= new FileInfo(DataModel.OtaFilePath).Length)  //发送完毕
                {
                    this.SendEndUpgrade();
                }
                else
                {
                    otaTransNo++;
                    TransUpgradeFile();
                }
            }
        }

        /// <summary>
        /// 接受升级信息
        /// </summary>
        private void RecvOtaUpgradeEnd(ComFrameModel frame)
        {
            ComFrameMsgModel frameShowModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendOtaEnd"].ToString()
            };
            frameShowModel.MsgType = MsgType.Error;
            // Only result 0 is shown as success; codes 1 to 3 and any others are errors.
            if (frame.Data[0] == 0)
            {
                frameShowModel.Details = GetResultString(frame.Data[0], "Dict_OtaUpgradeSuc");
                frameShowModel.MsgType = MsgType.Tooltip;
            }
            else if (frame.Data[0] == 1)
            {
                frameShowModel.Details = GetResultString(frame.Data[0], "Dict_OtaUpgradeLenErr");
            }
            else if (frame.Data[0] == 2)
            {
                frameShowModel.Details = GetResultString(frame.Data[0], "Dict_OtaUpgradeCrcErr");
            }
            else if (frame.Data[0] == 3)
            {
                frameShowModel.Details = GetResultString(frame.Data[0], "Dict_OtaUpgradeOtherErr");
            }
            else
            {
                frameShowModel.Details = GetResultString(frame.Data[0], "Dict_OtaUpgradeUnkonwErr");
            }
            SendToShowControl(frameShowModel);
        }

        /// <summary>
        /// 发送升级信息
        /// </summary>
        private void SendUpgradeFileInfo()
        {
            // Every required setting and the file are validated first; on failure a message is
            // shown and nothing is sent.
            if (!IsCanOta())
            {
                return;
            }
            // The file length is cast to int below, so the four-byte length field covers files up
            // to int.MaxValue bytes.
            long len = new FileInfo(DataModel.OtaFilePath).Length;
            List<byte> data = new List<byte>();

            //pid
            data.AddRange(Encoding.UTF8.GetBytes(DataModel.PID));

            //软件版本
            DataModel.ProVer.Split('.').ToList().ForEach(p => data.Add((byte)int.Parse(p)));

            //md5(16位数组)
            string md5 = Function.GetFileMd5(DataModel.OtaFilePath).Trim();
            // The MD5 hex string is turned back into 16 raw bytes.
            data.AddRange(Function.HexStringToBytes(md5));

            //文件长度(4位)
            data.AddRange(Function.Int32toByte((int)len));

            //文件crc32值(四位)
            uint crc32 = Function.GetFileCrc32Value(DataModel.OtaFilePath);
            data.AddRange(Function.UintToByte(crc32));

            PortSever.SendData(CMD.OTA_FILE_INFO, data.ToArray(), PortVer);
        }

        private void TransUpgradeFile()
        {
            // Runs on a thread-pool task and reads otaFileOffset and otaTransNo when it executes.
            // It must not overlap with the next acknowledgement, which changes those fields.
            Task.Run(() =>
            {
                // A packet is the packet number, the data length, a two-byte CRC16 of the data,
                // and then the data itself.
                List<byte> data = new List<byte>();

                //数据包序号
                data.AddRange(Function.Int2ByteArray(otaTransNo));

                //当前数据包长度
                int totalLen = (int)new FileInfo(DataModel.OtaFilePath).Length;
                // The last packet is shortened to the bytes left. With a 1000-byte file, offset
                // 100, 256-byte packets and packet 3, 100 + 4 * 256 = 1124 is over 1000, so the
                // length is 1000 - 768 - 100 = 132, ending exactly at byte 1000.
                int currLen = otaFileOffset + (otaTransNo + 1) * DataModel.OtaTransEveryLen > totalLen ?
                    totalLen - otaTransNo * DataModel.OtaTransEveryLen - otaFileOffset : DataModel.OtaTransEveryLen;
                data.AddRange(Function.Int2ByteArray(currLen));

                byte[] bytes;
                using (FileStream fileStream = new FileStream(DataModel.OtaFilePath, FileMode.Open, FileAccess.Read))
                {
                    bytes = new byte[currLen];
                    // Seeks to the packet start counted from the resume offset, not from the
                    // file's beginning.
                    fileStream.Seek(otaFileOffset + otaTransNo * DataModel.OtaTransEveryLen, SeekOrigin.Begin);
                    fileStream.Read(bytes, 0, bytes.Length);
                    fileStream.Close();
                }
                //当前数据包Crc16
                ushort crc16 = Function.GetCrc16Value(bytes);
                byte[] crc16Bytes = BitConverter.GetBytes(crc16);
                // BitConverter follows the machine's byte order; on a little-endian PC reversing
                // the bytes puts the high byte of the CRC16 first.
                crc16Bytes = crc16Bytes.Reverse().ToArray();
                data.AddRange(crc16Bytes);

                //当前数据包数据
                data.AddRange(bytes);

                PortSever.SendData(CMD.OTA_DATA_TRANS, data.ToArray(), PortVer);
            });            
        }

        /// <summary>
        /// Decides where transfer resumes from what the MCU reports it has saved. If the CRC32 of
        /// the first len bytes of the local file equals the MCU's CRC, transfer continues at len,
        /// capped at the file length; otherwise, or when len is 0 or less, it restarts at 0.
        /// </summary>
        public void SendUpgradeOffsetReq(int len, uint crc32)
        {
            int offset = 0;
            if(len > 0)
            {
                int totalLen = (int)new FileInfo(DataModel.OtaFilePath).Length;
                // The CRC is computed only over the first len bytes, so the match also confirms
                // the saved part belongs to this file.
                uint fileCrc32 = Function.GetFileCrc32Value(DataModel.OtaFilePath, len);
                if (fileCrc32 == crc32) {
                    offset = len > totalLen ? totalLen:len;
                }
            }
            PortSever.SendData(CMD.OTA_FILE_EFFSET, Function.Int32toByte(offset), PortVer);
        }

        /// <summary>
        /// An offset at or past the end means the MCU already has the whole file, so only the end
        /// frame is sent.
        /// </summary>
        private void SendUpgradeData(int offset) {
            int totalLen = (int)new FileInfo(DataModel.OtaFilePath).Length;
            if(offset >= totalLen)
            {
                this.SendEndUpgrade();
                return;
            }
            otaFileOffset = offset;
            // Packet numbers restart from 0 after every offset, counting from the resume point.
            otaTransNo = 0;
            TransUpgradeFile();

        }

        private void SendEndUpgrade()
        {
            // Ends the transfer with an empty payload; the MCU's verdict arrives in
            // RecvOtaUpgradeEnd.
            PortSever.SendData<byte[]>(CMD.OTA_TRANS_END, null, PortVer);
        }
        /// <summary>
        /// 状态切换
        /// </summary>
        public void ChangePowerMode()
        {
            // Nothing changes before Start has created the timer, while DataModel.IsCanFunc is
            // false, before the first heartbeat reply, or while its product-info reply is still
            // awaited.
            if (DataModel.PowerMode == null)
                return;
            if (heartbeatTimer == null || !DataModel.IsCanFunc)
                return;
            if (isFirstStart)
                return;
            if (isSendStatus)
                return;
            // Normal power stops the heartbeat; low power starts it at 10 seconds.
            if (DataModel.PowerMode.Key == PowerConsumptionMode.NormalPower)
            {
                heartbeatTimer.Stop();
            }
            else
            {
                // A timer that is already running is left alone, so a repeated low-power selection
                // does not restart its countdown.
                if (!heartbeatTimer.IsEnabled)
                {
                    heartbeatTimer.Interval = new TimeSpan(0, 0, 10);
                    heartbeatTimer.Start();
                }
            }
        }

        /// <summary>
        /// 发送心跳包定时器
        /// </summary>
        private void HeartbeatTimerTick(object sender, EventArgs e)
        {
            // Fired every tick; it sends without checking the port state.
            PortSever.SendData<byte[]>(CMD.HEARTBEAT, null, PortVer);
        }

        /// <summary>
        /// 查询产品信息
        /// </summary>
        public void QueryProInfo()
        {
            PortSever.SendData<byte[]>(CMD.QUERY_PRODUCT_INFO, null, PortVer);
            // A 20 ms pause separates the two query frames and blocks the calling thread for that
            // time.
            System.Threading.Thread.Sleep(20);
            QueryMcuVersion();      //同步信息
        }

        /// <summary>
        /// 查询工作模式
        /// </summary>
        public void QueryWorkMode()
        {
            PortSever.SendData<byte[]>(CMD.QUERY_WORK_MODE, null, PortVer);
        }

        /// <summary>
        /// 查询工作状态
        /// </summary>
        public void QueryWorkStatus()
        {
            // Sends the configured WorkStatus key as the single payload byte.
            PortSever.SendData(CMD.QUERY_WORK_STATUS, (byte)DataModel.WorkStatus.Key, PortVer);
        }

        /// <summary>
        /// 查询MCU版本
        /// </summary>
        public void QueryMcuVersion()
        {
            PortSever.SendData<byte[]>(CMD.QUERY_MCU_VERSION, null, PortVer);
        }

        /// <summary>
        /// 开始ota升级
        /// </summary>
        public void StartOtaUpgrade()
        {
            // Runs the same checks as the file-info step, so MaxSinglePackageLen is within 1 to
            // 65535 when it is sent.
            if (!this.IsCanOta())
            {
                return;
            }
            PortSever.SendData(CMD.OTA_UPGRADE_REQ, Function.Int2ByteArray(DataModel.MaxSinglePackageLen), PortVer);
        }

        #region 属性配置
        /// <summary>
        /// 恢复出厂设置
        /// </summary>
        public void RestoreFactorySettings()
        {
            // Sends command 0xA1 with no payload.
            PortSever.SendData<byte[]>(0xA1, null, PortVer);
        }

        /// <summary>
        /// 同步模型中DP的属性数据
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="devId"></param>
        public bool SendDpInfo(object obj,string devId)
        {
            // A DPCmdInfo sends its prepared bytes and also passes itself to SendData; any other
            // object is sent as a byte array, and an object that is not one becomes null. The
            // return value is the send result.
            if(obj is DPCmdInfo)
            {
                DPCmdInfo dpCmdInfo = obj as DPCmdInfo;
                return PortSever.SendData(CMD.DP_CMD, dpCmdInfo.DpCmdBytes, PortVer,dpCmdInfo);
            }
            else
            {
                return PortSever.SendData(CMD.DP_CMD, obj as byte[], PortVer);
            }
        }

        /// <summary>
        /// 增加解锁方式
        /// </summary>
        public void AddUnlockMethod()
        {
            // A null package means the password was empty and the user has already been told.
            var data = GetUnlockMethod();          
            if (data == null)
            {
                return;
            }
            PortSever.SendData(CMD.DP_CMD, data, PortVer);
        }

        /// <summary>
        /// 取消解锁方式
        /// </summary>
        public void CancelUnlockMethod()
        {
            var data = GetUnlockMethod();          
            if (data == null)
            {
                return;
            }
            // Index 5 is counted after the length field has been inserted at index 2; the byte
            // there is set to 0xFE.
            data[5] = 0xFE;
            PortSever.SendData(CMD.DP_CMD, data, PortVer);
        }

        /// <summary>
        /// 删除解锁方式
        /// </summary>
        public void DelUnlockMethod()
        {
            // Fixed eight-byte body starting with 0x02 and ending with 0x01, built from the type,
            // admin flag, member and hardware IDs in DataModel.
            List<byte> data = new List<byte>();
            data.Add(0x02);
            data.Add(0x00);
            data.Add((byte)DataModel.UnlockMethodType.Key);
            data.Add(0x00);
            data.Add((byte)DataModel.AdministratorFlagType.Key);
            data.Add((byte)DataModel.MemberID);
            data.Add((byte)DataModel.HardwareID);
            data.Add(0x01);
            // The length of everything after the first two bytes is inserted at index 2; for this
            // eight-byte body it is 6.
            data.InsertRange(2, Function.Int2ByteArray(data.Count - 2));
            PortSever.SendData(CMD.DP_CMD, data.ToArray(), PortVer);
        }

        /// <summary>
        /// 删除指定期限的用户的管理员权限
        /// </summary>
        public void DeleteSpecifiedMember()
        {
            // Same layout as DelUnlockMethod, but the unlock type byte and the last byte are both
            // 0.
            List<byte> data = new List<byte>();
            data.Add(0x02);
            data.Add(0x00);
            data.Add(0x00);
            data.Add(0x00);
            data.Add((byte)DataModel.AdministratorFlagType.Key);
            data.Add((byte)DataModel.MemberID);
            data.Add((byte)DataModel.HardwareID);
            data.Add(0x00);
            data.InsertRange(2, Function.Int2ByteArray(data.Count - 2));
            PortSever.SendData(CMD.DP_CMD, data.ToArray(), PortVer);
        }

        /// <summary>
        /// 将离线密码设为永久
        /// </summary>
        public void ModifyUnlockMethod()
        {
            var data = GetUnlockMethod();           
            if (data == null)
            {
                return;
            }
            // Starts from the full add package and changes its first byte to 0x03; index 5 is
            // counted after the inserted length field.
            data[0] = 0x03;
            data[5] = 0x00;
            PortSever.SendData(CMD.DP_CMD, data, PortVer);
        }

        /// <summary>
        /// 修改成员时效
        /// </summary>
        public void ModifyMemberTimeliness()
        {
            var data = GetUnlockMethod();            
            if (data == null)
            {
                return;
            }
            // Index 4 is also cleared here, counted after the inserted length field.
            data[0] = 0x03;  //修改命令
            data[4] = 0x00;//修改管理员等级为0
            data[5] = 0x00;//修改生效时间
            PortSever.SendData(CMD.DP_CMD, data, PortVer);
        }

        /// <summary>
        /// 获取解锁方式数据包
        /// </summary>
        private byte[] GetUnlockMethod()
        {
            // Shared by add, cancel, modify and timeliness; an empty unlock password stops all
            // four with a message.
            if (string.IsNullOrEmpty(DataModel.UnlockPassword))
            {
                Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_EnterPwd"].ToString(),
                    GlobalMessageCmd.SendCommonMessageShow);
                return null;
            }
            // The package begins 01 00, then type, 00, admin flag, member ID and hardware ID; the
            // length field goes in at index 2 at the end.
            List<byte> data = new List<byte>();
            data.Add(0x01);
            data.Add(0x00);
            data.Add((byte)DataModel.UnlockMethodType.Key);
            data.Add(0x00);
            data.Add((byte)DataModel.AdministratorFlagType.Key);
            data.Add((byte)DataModel.MemberID);
            data.Add((byte)DataModel.HardwareID);
            // When the EffectiveTimes key is 0, fixed start and end constants are used instead of
            // the user's start and end times.
            if (DataModel.EffectiveTimes.Key == 0)
            {
                data.AddRange(Function.CalculateUTC(DateTime.Parse("2000-01-01 00:00:00")));
            }
            else
            {
                data.AddRange(Function.CalculateUTC(DataModel.StartTime));
            }
            if (DataModel.EffectiveTimes.Key == 0)
            {
                data.AddRange(Function.CalculateUTC(DateTime.Parse("2030-12-31 23:59:59")));
            }
            else
            {
                data.AddRange(Function.CalculateUTC(DataModel.EndTime));
            }
            data.Add((byte)DataModel.AgingCycleMode.Key);
            // No loop adds 8 zero bytes. Day and weekly cycles add 4 pattern bytes plus start and
            // end hour and minute, also 8 bytes; the monthly cycle matches that when its list has
            // 25 to 32 entries.
            if (DataModel.AgingCycleMode.Key == AgingCycleMode.NoLoop)
            {
                for (int i = 0; i < 8; i++)
                    data.Add(0x00);
            }
            else
            {
                if (DataModel.AgingCycleMode.Key == AgingCycleMode.DayCycle)
                {
                    for (int i = 0; i < 4; i++)
                        data.Add(0x00);
                }
                else if (DataModel.AgingCycleMode.Key == AgingCycleMode.WeeklyCycle)
                {
                    for (int i = 0; i < 3; i++)
                        data.Add(0x00);
                    // Weekday bits: Saturday 0x01, Sunday 0x02, Monday 0x04 and so on up to Friday
                    // 0x40; Monday and Wednesday checked give 0x14.
                    byte result = 0x00;
                    foreach (var week in DataModel.WeeklyCycleList)
                    {
                        if (week.IsChecked && week.Key == WeekType.Saturday)
                            result |= 0x01;
                        if (week.IsChecked && week.Key == WeekType.Sunday)
                            result |= 0x02;
                        if (week.IsChecked && week.Key == WeekType.Monday)
                            result |= 0x04;
                        if (week.IsChecked && week.Key == WeekType.Tuesday)
                            result |= 0x08;
                        if (week.IsChecked && week.Key == WeekType.Wednesday)
                            result |= 0x10;
                        if (week.IsChecked && week.Key == WeekType.Thursday)
                            result |= 0x20;
                        if (week.IsChecked && week.Key == WeekType.Friday)
                            result |= 0x40;
                    }
                    data.Add(result);
                }
                else
                {
                    List<byte> monthData = new List<byte>();
                    // The list is packed in groups of 8 entries, one byte per group, so 31 entries
                    // give 4 bytes.
                    for (int i = 0; i < DataModel.MonthlyCycleList.Count; i += 8)
                    {
                        monthData.Add(this.GetEffectiveMonthByte(i, (i + 7)));
                    }
                    // Reversing puts the group with the highest entries first, so entry 0 ends up
                    // as bit 0 of the last byte.
                    monthData.Reverse();
                    data.AddRange(monthData);
                }
                data.Add((byte)DataModel.DayStartHour.Key);
                data.Add((byte)DataModel.DayStartMinute.Key);

                data.Add((byte)DataModel.DayEndHour.Key);
                data.Add((byte)DataModel.DayEndMinute.Key);
            }
            data.Add((byte)DataModel.EffectiveTimes.Key);
            data.Add((byte)DataModel.UnlockPassword.Length);
            // Each password character is sent as its digit value, one byte each, so "123" gives 01
            // 02 03; a character that is not a digit makes int.Parse throw.
            DataModel.UnlockPassword.ToList().ForEach(p => data.Add((byte)int.Parse(p.ToString())));
            // Counts all bytes after the first two; the size of the inserted field depends on
            // Int2ByteArray.
            data.InsertRange(2, Function.Int2ByteArray(data.Count - 2));
            return data.ToArray();
        }

        /// <summary>
        /// 判断是否可以发送升级指令
        /// </summary>
        private bool IsCanOta()
        {
            // Checks run in order, and the first failure shows its message and returns false:
            // packet length 1 to 65535, PID, version, file path, file existence, then non-empty
            // file.
            if (DataModel.MaxSinglePackageLen <= 0 || DataModel.MaxSinglePackageLen > 65535)
            {
                Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_MaxSinglePackageLenOut"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return false;
            }

            if (string.IsNullOrEmpty(DataModel.PID))
            {
                Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_PidNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return false;
            }

            if (string.IsNullOrEmpty(DataModel.ProVer))
            {
                Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_UpgradeVerNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return false;
            }

            if (string.IsNullOrEmpty(DataModel.OtaFilePath))
            {
                Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_OtaFileIsNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return false;
            }

            if (!File.Exists(DataModel.OtaFilePath))
            {
                Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_NoOtaFile"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return false;
            }

            if (new FileInfo(DataModel.OtaFilePath).Length <= 0)
            {
                Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_FileDataIsNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 获取对于月的字节
        /// </summary>
        /// <param name="start">1月为第一位开始的索引</param>
        /// <param name="end">12月为最后一位的索引</param>
        /// <returns>按位计算，即从后往前，第一位为1月</returns>
        private byte GetEffectiveMonthByte(int start, int end)
        {
            // Bit index counts from 0 at start, so entry start is bit 0 and entry end is bit 7.
            // With start 8, entries 8 and 10 checked give 0x05. Entries past the end of the list
            // are ignored.
            byte result = 0x00;
            int index = 0;
            for (int i = start; i <= end; i++)
            {
                if (i > DataModel.MonthlyCycleList.Count - 1)
                {
                    break;
                }
                if (DataModel.MonthlyCycleList[i].IsChecked)
                    result |= (byte)Math.Pow(2, index);
                index++;
            }
            return result;
        }
        #endregion
    }
}
