/*
 * Runs the host side of a serial debugging session with a BLE module, using frames headed 0x55
 * 0xAA. Start registers DataReceived for those frames and starts a 3-second heartbeat, then asks
 * for product and MCU version info. DataAnalysis routes each incoming frame by its command byte to
 * a Recv handler. Each handler builds a localized message for the display and, for most commands,
 * sends an acknowledgement with the same command byte. The firmware upgrade path runs in a fixed
 * order: 0xEA request, 0xEB file info, 0xEC resume offset, repeated 0xED data packets, then 0xEE
 * end. The shared fields otaFileOffset and otaTransNo carry that transfer's position between
 * handlers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Messaging;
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
    /// Session logic for one BLE module; Start must run on an open port before frames are handled,
    /// and Stop halts the timers it started.
    /// </summary>
    public class SingleModuleBLL : BaseBLL
    {
        /// <summary>
        /// Holds the user-entered settings (work status, RSSI result, PID, version, OTA file path,
        /// package sizes) that replies and upgrade packets are built from; the value reported as
        /// each packet's size by the MCU in its 0xEA reply is also stored here.
        /// </summary>
        public SingleModuleModel DataModel;
        /// <summary>
        /// File position where the current upgrade transfer began, as agreed through the 0xEC
        /// offset exchange; packet positions are counted from here.
        /// </summary>
        private int otaFileOffset;
        /// <summary>
        /// Zero-based index of the packet being sent since otaFileOffset; packet n starts at byte
        /// otaFileOffset + n * OtaTransEveryLen.
        /// </summary>
        private int otaTransNo;

        /// <summary>
        /// Only frames that match this header and protocol version reach DataReceived.
        /// </summary>
        public void Start()
        {
            framePattern = new ComFrameModel
            {
                Header = new byte[] { 0x55, 0xAA },
                Version = PortVer
            };

            // Lets the first product-info reply after this Start trigger the follow-up work mode
            // and status queries, once only.
            isFirstStart = true;
            if (PortSever != null && PortSever.ConnectEntity.IsOpen)
            {
                StartCheckProInfoTimer(DataModel);
                var comSever = PortSever as CommonSever;
                comSever.FrameHandler.RegisterFrameReceivedHandler(framePattern, DataReceived);
                // Unsubscribing before subscribing keeps a repeated Start from attaching
                // RecvServerLog twice, which would show every error twice.
                comSever.ServerLogEvent -= RecvServerLog;
                comSever.ServerLogEvent += RecvServerLog;
                // The timer is built once and reused, so repeated Start calls add no second Tick
                // handler.
                if (heartbeatTimer == null)
                {
                    heartbeatTimer = new DispatcherTimer();
                    heartbeatTimer.Tick += HeartbeatTimerTick;
                    heartbeatTimer.Interval = new TimeSpan(0, 0, 3);
                }

                heartbeatTimer.Start();
                isSendStatus = true;
                // Heartbeats keep going until the module answers this query; RecvQryPrdInfo then
                // stops the timer.
                QueryProInfo();
            }
        }

        /// <summary>
        /// Leaves the frame handler and log subscription in place; a later Start reuses them.
        /// </summary>
        public void Stop()
        {
            StopCheckProdInfoTimer();
            heartbeatTimer?.Stop();
            isSendStatus = false;
        }

        /// <summary>
        /// Only looks at received traffic: each chunk that protocolCheck reports as bad is shown as
        /// its own error entry. A null result from GetErrorData shows nothing.
        /// </summary>
        private void RecvServerLog(object sender, ComLogInfo log)
        {
            if (log.OpType != OperateType.Receive) return;
            List<string> errData = protocolCheck.GetErrorData(log.Data, PortVer[0], false);
            errData?.ForEach(p =>
            {
                ComFrameMsgModel comFrameStatisticalModel = new ComFrameMsgModel
                {
                    MsgType = MsgType.Error,
                    Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuReportErr"].ToString(),
                    Details = p,
                };
                SendToShowControl(comFrameStatisticalModel);
            });
        }

        /// <summary>
        /// Entry point for every matched frame. It logs the frame as hex, then dispatches it. Any
        /// exception from a handler, such as an index error on a frame whose Data is too short, is
        /// logged and shown as a common message rather than thrown back to the frame handler.
        /// </summary>
        private void DataReceived(object sender, ComFrameModel frame)
        {
            try
            {
                var comFrameBytes = frame.ConvertFrameToBytes().ToArray();
                GlobalParas.Log.Info(GlobalParas.DebugModuleName + "-接收的串口数据为：" + comFrameBytes.ByteToHexStr());
                DataAnalysis(frame);
            }
            catch (Exception exception)
            {
                GlobalParas.Log.Error(GlobalParas.DebugModuleName + "-接收串口数据异常：" + exception);
                Messenger.Default.Send(exception.Message, GlobalMessageCmd.SendCommonMessageShow);
            }
        }


        /// <summary>
        /// Picks the handler from the first command byte; any command not listed goes to
        /// DefaultSend, which handles unrecognized commands for the BLE helper type.
        /// </summary>
        private void DataAnalysis(ComFrameModel frame)
        {
            switch (frame.CMD[0])
            {
                case 0x00://心跳
                    RecvHeartbeat(frame);
                    break;
                case 0x01://查询产品信息
                    RecvQryPrdInfo(frame);
                    break;
                case 0x02://查询工作模式
                    RecvWorkMode(frame);
                    break;
                case 0x03://查询工作状态
                    RecvWorkStatus(frame);
                    break;
                case 0x04://模块重置
                    RecvResetModule(frame);
                    break;
                case 0x05://模块重置(设备主动发出)
                    RecvResetModuleNew(frame);
                    break;
                case 0x07://状态上报MCU
                    RecvReportStatus(frame);
                    break;
                case 0x09://模块解绑
                    RecvModuleUnbound(frame);
                    break;
                case 0x0A://查询连接状态
                    RecvQueryConnectStatus(frame);
                    break;
                case 0x0E://RF射频测试
                    RecvRfTest(frame);
                    break;
                case 0xE0://离线闪灯
                    RecvOfflineFlash(frame);
                    break;
                case 0xE1://实时时间
                    RecvRealTime(frame);
                    break;
                case 0xE2://修改广播间隔
                    RecvModifyBroadcastInterval(frame);
                    break;
                case 0xE4://闭合本地时间
                    RecvCloseCalcTime(frame);
                    break;
                case 0xE5://开启低功耗
                    RecvEnableLowPower(frame);
                    break;
                case 0xE7://断开蓝牙链接
                    RecvDisconnectBluetooth(frame);
                    break;
                case 0xE8://查询MCU版本信息
                    RecvMcuVersion(frame);
                    break;
                case 0xE9://自动发送MCU版本信息
                    RecvAutoMcuVersion(frame);
                    break;
                case 0xEA:
                    RecvOtaUpgradeReq(frame);
                    break;
                case 0xEB:
                    RecvOtaUpgradeFileInfo(frame);
                    break;
                case 0xEC:
                    RecvOtaUpgradeOffsetReq(frame);
                    break;
                case 0xED:
                    RecvOtaUpgradeData(frame);
                    break;
                case 0xEE:
                    RecvOtaUpgradeEnd(frame);
                    break;
                default://不认识的命令
                    DefaultSend(frame, DebugHelperType.Ble);
                    break;
            }
        }

        /// <summary>
        /// Module-initiated reset (0x05); shows it and replies with an empty 0x05 frame.
        /// </summary>
        private void RecvResetModuleNew(ComFrameModel frame)
        {
            ComFrameMsgModel comFrameReplyModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModuleResetReq"].ToString()
            };
            SendToShowControl(comFrameReplyModel);
            PortSever.SendData(5, null, PortVer); //应答
        }

        /// <summary>
        /// Heartbeat replies are only displayed; no frame is sent back.
        /// </summary>
        private void RecvHeartbeat(ComFrameModel frame)
        {
            var comFrameReplyModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_HeartbeatInfoRsp"].ToString()
            };
            SendToShowControl(comFrameReplyModel);
        }

        /// <summary>
        /// Reply to the product-info query sent by QueryProInfo.
        /// </summary>
        private void RecvQryPrdInfo(ComFrameModel frame)
        {
            // A product-info reply means the module is talking, so this stops the heartbeat, which
            // has only been repeated to draw that reply.
            OpenFunction(DataModel);
            heartbeatTimer?.Stop();
            var comFrameReplyModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_QueryStatusRsp"].ToString()
            };
            // Data layout: the first 8 bytes are the PID and all remaining bytes are the version
            // string, both decoded as UTF-8. For example, 8 PID bytes followed by "1.0.0" give
            // Version "1.0.0".
            string strPid = Encoding.UTF8.GetString(frame.Data.Take(8).ToArray()); //获取产品信息
            string strVer = Encoding.UTF8.GetString(frame.Data.Skip(8).Take(frame.Data.Length - 8).ToArray()); //获取产品信息
            comFrameReplyModel.Details = "PID: " + strPid + ", Version: " + strVer;
            SendToShowControl(comFrameReplyModel);
            // Only the first reply after Start sends these three queries; later replies are only
            // displayed.
            if (isFirstStart)
            {
                QueryWorkMode();
                QueryWorkStatus();
                QueryStatus();
                isFirstStart = false;
            }
        }
        /// <summary>
        /// 查询工作模式
        /// </summary>
        private void RecvWorkMode(ComFrameModel frame)
        {
            var comFrameReplyModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSenWorkMode"].ToString()
            };
            SendToShowControl(comFrameReplyModel);
        }

        private void RecvWorkStatus(ComFrameModel frame)
        {
            var comFrameReplyModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_WorkStatusRsp"].ToString()
            };
            SendToShowControl(comFrameReplyModel);
        }

        private void RecvResetModule(ComFrameModel frame)
        {
            ComFrameMsgModel comFrameReplyModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModuleResetReq"].ToString()
            };
            SendToShowControl(comFrameReplyModel);
            PortSever.SendData(4, null, PortVer); //应答
        }

        /// <summary>
        /// The MCU reports data point values (0x07); they are decoded against DpInfo for display.
        /// </summary>
        private void RecvReportStatus(ComFrameModel frame)
        {
            ComFrameMsgModel comFrameReplyModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendStatusReport"].ToString()
            };
            // The acknowledgement byte is 0 when every data point decodes and 1 when dataPointBLL
            // reports a failure; a failure also marks the message as an error.
            byte ret = 0;
            bool isSuc;
            comFrameReplyModel.Details = dataPointBLL.GetDpShowText(frame.Data, DpInfo, out isSuc);
            if (!isSuc)
            {
                comFrameReplyModel.MsgType = MsgType.Error;
                ret = 1;
            }
            SendToShowControl(comFrameReplyModel);
            PortSever.SendData(7, ret, PortVer);
        }

        private void RecvModuleUnbound(ComFrameModel frame)
        {
            ComFrameMsgModel comFrameReplyModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendUnbound"].ToString()
            };
            SendToShowControl(comFrameReplyModel);
            PortSever.SendData(9, (byte)0, PortVer);
        }

        /// <summary>
        /// Answers with the work status chosen in DataModel, sent as one byte, so the user decides
        /// which connection state the MCU sees.
        /// </summary>
        private void RecvQueryConnectStatus(ComFrameModel frame)
        {
            ComFrameMsgModel comFrameReplyModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendConnectStatus"].ToString()
            };
            SendToShowControl(comFrameReplyModel);
            PortSever.SendData(0x0A, (byte)DataModel.WorkStatus.Key, PortVer);
        }

        /// <summary>
        /// RF test reply: the result is built from DataModel, not measured, and sent as JSON with
        /// null members removed. On failure Rssi is left unset, so only Ret goes out.
        /// </summary>
        private void RecvRfTest(ComFrameModel frame)
        {
            ComFrameMsgModel comFrameReplyModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendRFTest"].ToString(),
            };
            SendToShowControl(comFrameReplyModel);
            RfTestInfo result = new RfTestInfo();
            if (DataModel.RssiResult.Key == ResultType.Success)
            {
                result.Ret = true;
                result.Rssi = DataModel.RssiValue.ToString();
            }
            else
            {
                result.Ret = false;
            }
            PortSever.SendData(14, GetRemoveNullJsonStr(result), PortVer);
        }

        /// <summary>
        /// Offline flash data (0xE0): the first data byte picks the time format, and the bytes
        /// after the time part are data points.
        /// </summary>
        private void RecvOfflineFlash(ComFrameModel frame)
        {
            ComFrameMsgModel comFrameReplyModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendFlash"].ToString(),
            };
            byte[] dpData = null;//模块自定义交给模块解析
            byte ret = 0;
            // For modes 0x01 and 0x02 the data points start right after the mode byte.
            if (frame.Data[0] == 0x01)//模块自定义时间
            {
                comFrameReplyModel.Details = GetTypeString(frame.Data[0], "Dict_ModuleSelfTime");
                dpData = frame.Data.Skip(1).Take(frame.Data.Length - 1).ToArray();
            }
            else if (frame.Data[0] == 0x02)//没有时间
            {
                comFrameReplyModel.Details = GetTypeString(frame.Data[0], "Dict_NoTime");
                dpData = frame.Data.Skip(1).Take(frame.Data.Length - 1).ToArray();
            }
            else if (frame.Data[0] == 0x03)//准确时间+常量
            {
                // Mode 0x03 carries a 13-character decimal millisecond timestamp at bytes 1 to 13.
                // Multiplying by 10000 turns milliseconds into 100-nanosecond ticks:
                // "0000000001000" is 1000 ms, which is 10,000,000 ticks, one second after the
                // start time.
                string times = System.Text.Encoding.Default.GetString(frame.Data, 1, 13);
                DateTime timeStampStartTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
                TimeSpan toNow = new TimeSpan(Int64.Parse(times) * 10000);
                comFrameReplyModel.Details = GetTypeString(frame.Data[0], "Dict_McuSelfTime")
                    + ", Time: " + timeStampStartTime.Add(toNow).ToString("yyyy-MM-dd HH:mm:ss");
                // Data points follow the 14 bytes of mode and timestamp.
                dpData = frame.Data.Skip(14).Take(frame.Data.Length - 1).ToArray();

            }
            else
            {
                // An unknown mode skips data point decoding and acknowledges with 1.
                comFrameReplyModel.Details = GetTypeString(frame.Data[0], "Dict_Unknown");
                comFrameReplyModel.MsgType = MsgType.Error;
                ret = 1;
            }
            // The decoded data point text goes below the time description, and a decoding failure
            // turns the acknowledgement to 1.
            if (dpData != null)
            {
                bool isSuc;
                comFrameReplyModel.Details += "\r\n\r\n" + dataPointBLL.GetDpShowText(dpData, DpInfo, out isSuc);
                if (!isSuc)
                {
                    comFrameReplyModel.MsgType = MsgType.Error;
                    ret = 1;
                }
            }
            SendToShowControl(comFrameReplyModel);
            PortSever.SendData(0xE0, ret, PortVer);
        }

        /// <summary>
        /// Time request (0xE1): the first data byte picks the format that is displayed here and
        /// used to build the reply below.
        /// </summary>
        private void RecvRealTime(ComFrameModel frame)
        {
            ComFrameMsgModel comFrameReplyModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendRealTime"].ToString(),
            };
            if (frame.Data[0] == 0x00)
                comFrameReplyModel.Details = string.Format("TimeType: {0}({1})", frame.Data[0],
                    SingletonInfo.GetInstance().globalresdic["Dict_CustomTime"].ToString());
            else if (frame.Data[0] == 0x01)
                comFrameReplyModel.Details = string.Format("TimeType: {0}({1})", frame.Data[0],
                    SingletonInfo.GetInstance().globalresdic["Dict_UnixTime"].ToString());
            else if (frame.Data[0] == 0x02)
                comFrameReplyModel.Details = string.Format("TimeType: {0}({1})", frame.Data[0],
                    SingletonInfo.GetInstance().globalresdic["Dict_CustomTimeProposal"].ToString());
            else
            {
                comFrameReplyModel.MsgType = MsgType.Error;
                comFrameReplyModel.Details = string.Format("TimeType: {0}({1})", frame.Data[0],
                    SingletonInfo.GetInstance().globalresdic["Dict_Unknown"].ToString());
            }
            SendToShowControl(comFrameReplyModel);
            //应答
            List<byte> data = new List<byte>();
            // Reply layout for a known type: a 0x00 status byte, the echoed type byte, the time,
            // then the current time zone from Function.GetCurrentTimeZone. Type 0x00 and type 0x02
            // both use GetTimeByte plus a day-of-week byte, and differ only in the base year
            // passed (2018 and 2000).
            if (frame.Data[0] == 0x00)
            {
                data.Add(0x00);
                data.Add(0x00);
                var now = DateTime.Now;
                data.AddRange(GetTimeByte(now, 2018));
                data.Add((byte)now.DayOfWeek);
                data.AddRange(Function.Int2ByteArray(Function.GetCurrentTimeZone()));
            }
            else if (frame.Data[0] == 0x01)
            {
                data.Add(0x00);
                data.Add(0x01);
                // Type 0x01 sends the current Unix time in milliseconds as ASCII decimal digits,
                // not as a binary number.
                data.AddRange(Encoding.UTF8.GetBytes(((long)(DateTime.Now - TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)))
             .TotalMilliseconds).ToString()));
                data.AddRange(Function.Int2ByteArray(Function.GetCurrentTimeZone()));
            }
            else if (frame.Data[0] == 0x02)
            {
                data.Add(0x00);
                data.Add(0x02);
                var now = DateTime.Now;
                data.AddRange(GetTimeByte(now, 2000));
                data.Add((byte)now.DayOfWeek);
                data.AddRange(Function.Int2ByteArray(Function.GetCurrentTimeZone()));
            }
            else
            {
                //不支持所有类型
                data.Add(0x01);
            }
            PortSever.SendData(0xE1, data.ToArray(), PortVer);
        }

        /// <summary>
        /// The requested broadcast interval is the first data byte, shown as is and always
        /// acknowledged with 0.
        /// </summary>
        private void RecvModifyBroadcastInterval(ComFrameModel frame)
        {
            ComFrameMsgModel comFrameReplyModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendBroadcastInterval"].ToString(),
                Details = string.Format("{0} {1}",
                    SingletonInfo.GetInstance().globalresdic["Text_BroadcastInterval"].ToString(), frame.Data[0])
            };
            SendToShowControl(comFrameReplyModel);
            PortSever.SendData(0xE2, (byte)0, PortVer);
        }

        /// <summary>
        /// Data byte 0x00 and 0x01 are the two accepted values; anything else is shown as an error
        /// and acknowledged with 1.
        /// </summary>
        private void RecvCloseCalcTime(ComFrameModel frame)
        {
            ComFrameMsgModel comFrameReplyModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendCloseCalcTime"].ToString(),

            };
            byte res = 0;
            if (frame.Data[0] == 0x00)
            {
                comFrameReplyModel.Details = GetTypeString(frame.Data[0], "Dict_CloseSystemTiming");
            }
            else if (frame.Data[0] == 0x01)
            {
                comFrameReplyModel.Details = GetTypeString(frame.Data[0], "Dict_OpenSystemTiming");
            }
            else
            {
                comFrameReplyModel.Details = GetTypeString(frame.Data[0], "Dict_Unknown");
                comFrameReplyModel.MsgType = MsgType.Error;
                res = 1;
            }

            SendToShowControl(comFrameReplyModel);
            PortSever.SendData(0xE4, res, PortVer);
        }

        /// <summary>
        /// Same 0/1 acceptance rule as RecvCloseCalcTime: 0x00 and 0x01 are accepted, and any other
        /// value is shown as an error and acknowledged with 1.
        /// </summary>
        private void RecvEnableLowPower(ComFrameModel frame)
        {
            ComFrameMsgModel comFrameReplyModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendEnableLowPower"].ToString()
            };
            byte res = 0;
            if (frame.Data[0] == 0x00)
            {
                comFrameReplyModel.Details = GetTypeString(frame.Data[0], "Dict_CloseLowPower");
            }
            else if (frame.Data[0] == 0x01)
            {
                comFrameReplyModel.Details = GetTypeString(frame.Data[0], "Dict_OpenLowPower");
            }
            else
            {
                comFrameReplyModel.Details = GetTypeString(frame.Data[0], "Dict_Unknown");
                comFrameReplyModel.MsgType = MsgType.Error;
                res = 1;
            }

            SendToShowControl(comFrameReplyModel);
            PortSever.SendData(0xE5, res, PortVer);
        }

        private void RecvDisconnectBluetooth(ComFrameModel frame)
        {
            ComFrameMsgModel comFrameReplyModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendDisconnectBluetooth"].ToString()
            };
            SendToShowControl(comFrameReplyModel);
            PortSever.SendData(0xE7, (byte)0, PortVer);
        }

        /// <summary>
        /// Needs at least 6 data bytes: bytes 0 to 2 are the firmware version and bytes 3 to 5 the
        /// hardware version, each printed in decimal. For example, 01 02 03 00 01 00 gives V1.2.3
        /// and V0.1.0. A shorter frame throws an index exception.
        /// </summary>
        private void RecvMcuVersion(ComFrameModel frame, string resKey = "Cmd_McuSendQueryMCUVersion")
        {
            ComFrameMsgModel comFrameReplyModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[resKey].ToString(),
            };
            comFrameReplyModel.Details = "MCUFirmwareVersion: V"
                                         + frame.Data[0].ToString("d") + "."
                                         + frame.Data[1].ToString("d") + "."
                                         + frame.Data[2].ToString("d");
            comFrameReplyModel.Details += ",  ";
            comFrameReplyModel.Details += "MCUHardwareVersion: V"
                                         + frame.Data[3].ToString("d") + "."
                                         + frame.Data[4].ToString("d") + "."
                                         + frame.Data[5].ToString("d");
            SendToShowControl(comFrameReplyModel);
        }

        /// <summary>
        /// The MCU sent its version unprompted (0xE9), so it is acknowledged: 0 when the version is
        /// shown, 1 when RecvMcuVersion throws, for example on a short frame.
        /// </summary>
        private void RecvAutoMcuVersion(ComFrameModel frame)
        {
            byte err = 0;
            try
            {
                RecvMcuVersion(frame, "Cmd_McuSendAutoMcuVersion");
            }
            catch (Exception e)
            {
                GlobalParas.Log.Error(GlobalParas.DebugModuleName + "-接收MCU主动发送的MCU版本信息失败：" + e);
                err = 1;
            }
            PortSever.SendData(0xE9, err, PortVer);
        }


        #region 固件升级
        /// <summary>
        /// MCU answer to StartOtaUpgrade. Byte 0 is 0x00 to allow the upgrade, bytes 1 to 3 are its
        /// current version and bytes 4 to 5 are the packet size it accepts.
        /// </summary>
        private void RecvOtaUpgradeReq(ComFrameModel frame)
        {
            ComFrameMsgModel comFrameReplyModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendOta"].ToString()
            };

            if (frame.Data[0] == 0x00)//允许升级
            {
                // This value becomes the packet size for every later 0xED packet and for the
                // end-of-file check in RecvOtaUpgradeData.
                DataModel.OtaTransEveryLen = Function.Byte2int(frame.Data.Skip(4).Take(2).ToArray());
                comFrameReplyModel.Details = GetResultString(frame.Data[0], "Dict_AllowUpgrade");
                comFrameReplyModel.Details += string.Format(", MCUVersion: V{0}.{1}.{2}, MCUMaxLen: {3}",
                    frame.Data[1], frame.Data[2], frame.Data[3], DataModel.OtaTransEveryLen);
            }
            else
            {
                comFrameReplyModel.Details = GetResultString(frame.Data[0], "Dict_RefusedToUpgrade");
                comFrameReplyModel.MsgType = MsgType.Error;
            }
            SendToShowControl(comFrameReplyModel);
            //发送升级文件信息
            if (frame.Data[0] == 0x00)
            {
                SendUpgradeFileInfo();
            }
        }

        /// <summary>
        /// MCU answer to the file info. It starts as an error and becomes Default only for 0x00,
        /// where the MCU reports what it already holds: bytes 1 to 4 are the saved length, 5 to 8
        /// its CRC32, and 9 to 24 its MD5, shown as hex without spaces.
        /// </summary>
        private void RecvOtaUpgradeFileInfo(ComFrameModel frame)
        {
            ComFrameMsgModel comFrameReplyModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendOtaFileInfo"].ToString(),
                MsgType = MsgType.Error
            };
            int fileLen = 0;
            UInt32 crc32 = 0;
            if (frame.Data[0] == 0x00)//继续升级
            {
                comFrameReplyModel.Details = GetResultString(frame.Data[0], "Dict_NormalUpgrade");
                fileLen = Function.BytetoIn32(frame.Data.Skip(1).Take(4).ToArray());
                comFrameReplyModel.Details += ", MCUSavedLen: " + fileLen;
                crc32 = Function.ByteToUint(frame.Data.Skip(5).Take(4).ToArray());
                comFrameReplyModel.Details += ", MCUSavedCrc32: " + crc32;
                comFrameReplyModel.Details += ", MCUSavedMd5: " +
                    frame.Data.Skip(9).Take(16).ToArray().ByteToHexStr().Trim().Replace(" ", "");
                comFrameReplyModel.MsgType = MsgType.Default;
            }
            else if (frame.Data[0] == 0x01)//PID不一致
            {
                comFrameReplyModel.Details = GetResultString(frame.Data[0], "Dict_InconsistentPid");
                // Extra text in showCorrectData is appended once and then cleared, so it is not
                // repeated on a later PID mismatch.
                if (!string.IsNullOrEmpty(showCorrectData))
                {
                    comFrameReplyModel.Details += showCorrectData;
                    showCorrectData = string.Empty;
                }
            }
            else if (frame.Data[0] == 0x02)//版本号一致
            {
                comFrameReplyModel.Details = GetResultString(frame.Data[0], "Dict_CurrentVerNew");
            }
            else if (frame.Data[0] == 0x03)//文件长度不一致
            {
                comFrameReplyModel.Details = GetResultString(frame.Data[0], "FileLenOut");
            }
            else
                comFrameReplyModel.Details = GetResultString(frame.Data[0], "Dict_OtherErr");
            SendToShowControl(comFrameReplyModel);
            //发送升级文件偏移
            if (frame.Data[0] == 0x00)
            {
                SendUpgradeOffsetReq(fileLen, crc32);
            }
        }

        /// <summary>
        /// The MCU confirms the offset from bytes 0 to 3 of the data, and the transfer starts
        /// there.
        /// </summary>
        private void RecvOtaUpgradeOffsetReq(ComFrameModel frame)
        {
            ComFrameMsgModel comFrameReplyModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendOtaFileOffset"].ToString()
            };
            int offset = Function.BytetoIn32(frame.Data.Take(4).ToArray());
            comFrameReplyModel.Details = string.Format("Offset: {0}", offset);
            SendToShowControl(comFrameReplyModel);
            SendUpgradeData(offset);
        }

        /// <summary>
        /// Acknowledgement for one 0xED packet. Only 0x00 moves the transfer forward; any other
        /// code is shown as an error and the transfer waits, sending nothing.
        /// </summary>
        private void RecvOtaUpgradeData(ComFrameModel frame)
        {
            ComFrameMsgModel comFrameReplyModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendOtaData"].ToString(),
                MsgType = MsgType.Error
            };
            if (frame.Data[0] == 0x00)//升级数据传输成功
            {
                comFrameReplyModel.Details = GetResultString(frame.Data[0], "Dict_OtaDataTransSuc");
                comFrameReplyModel.MsgType = MsgType.Default;
            }
            else if (frame.Data[0] == 0x01)//数据包编号错误
            {
                comFrameReplyModel.Details = GetResultString(frame.Data[0], "Dict_OtaPackageNoErr");
            }
            else if (frame.Data[0] == 0x02)//数据长度错误
            {
                comFrameReplyModel.Details = GetResultString(frame.Data[0], "Dict_OtaErrLen");

            }
            else if (frame.Data[0] == 0x03)//需要重传
            {
                comFrameReplyModel.Details = GetResultString(frame.Data[0], "Dict_OtaCrcErr");
            }
            else if (frame.Data[0] == 0x04)//其他错误
            {
                comFrameReplyModel.Details = GetResultString(frame.Data[0], "Dict_OtaOtherErr");
            }
            else
            {
                comFrameReplyModel.Details = GetResultString(frame.Data[0], "Dict_OtaUnkonowErr");
            }
            SendToShowControl(comFrameReplyModel);
            if (frame.Data[0] == 0x00)//继续发送数据
            {
                // Sends the next packet while its start position is still inside the file. For
                // example, with offset 0, packet size 256 and a 1000-byte file: after packet 2 the
                // check is 768 < 1000, so packet 3 goes; after packet 3 it is 1024 < 1000, false,
                // so the end command is sent.
                if (otaFileOffset + (otaTransNo + 1) * DataModel.OtaTransEveryLen < new FileInfo(DataModel.OtaFilePath).Length)
                {
                    otaTransNo++;
                    TransUpgradeFile();
                }
                else//发送结束升级命令
                {
                    SendEndUpgrade();
                }
            }
        }

        /// <summary>
        /// Final upgrade result from the MCU; it is only displayed, nothing is sent back.
        /// </summary>
        private void RecvOtaUpgradeEnd(ComFrameModel frame)
        {
            ComFrameMsgModel comFrameReplyModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendOtaEnd"].ToString(),
                MsgType = MsgType.Error
            };
            if (frame.Data[0] == 0x00)//升级成功
            {
                comFrameReplyModel.Details = GetResultString(frame.Data[0], "Dict_OtaUpgradeSuc");
                comFrameReplyModel.MsgType = MsgType.Default;
            }
            else if (frame.Data[0] == 0x01)//升级文件长度错误
            {
                comFrameReplyModel.Details = GetResultString(frame.Data[0], "Dict_OtaUpgradeLenErr");
            }
            else if (frame.Data[0] == 0x02)//升级文件CRC错误
            {
                comFrameReplyModel.Details = GetResultString(frame.Data[0], "Dict_OtaUpgradeCrcErr");
            }
            else if (frame.Data[0] == 0x03)//升级过程中其他错误
            {
                comFrameReplyModel.Details = GetResultString(frame.Data[0], "Dict_OtaUpgradeOtherErr");
            }
            else
            {
                comFrameReplyModel.Details = GetResultString(frame.Data[0], "Dict_OtaUpgradeUnkonwErr");
            }
            SendToShowControl(comFrameReplyModel);
        }
        #endregion


        /// <summary>
        /// Sends an empty 0x00 frame every 3 seconds until the product-info reply stops the timer.
        /// </summary>
        private void HeartbeatTimerTick(object sender, EventArgs e)
        {
            PortSever.SendData(0x00, null, PortVer);
        }

        #region 发送数据
        /// <summary>
        /// 查询产品信息
        /// </summary>
        public void QueryProInfo()
        {

            // The MCU version query goes out with every product-info query, so both answers appear
            // together.
            PortSever.SendData(0x01, null, PortVer);
            QueryMcuVersion();
        }

        /// <summary>
        ///查询工作模式
        /// </summary>
        public void QueryWorkMode()
        {
            PortSever.SendData(0x02, null, PortVer);
        }

        /// <summary>
        /// 查询工作状态
        /// </summary>
        public void QueryWorkStatus()
        {
            // Sends DataModel's chosen work status as a single byte with the query.
            PortSever.SendData(0x03, (byte)DataModel.WorkStatus.Key, PortVer);
        }

        /// <summary>
        /// 查询状态
        /// </summary>
        public void QueryStatus()
        {
            PortSever.SendData(0x08, null, PortVer);
        }

        /// <summary>
        /// 查询MCU版本信息
        /// </summary>
        public void QueryMcuVersion()
        {
            PortSever.SendData(0xE8, null, PortVer);
        }

        /// <summary>
        /// 发送升级开始命令
        /// </summary>
        public void StartOtaUpgrade()
        {
            if (!IsCanOta()) return;

            PortSever.SendData(0xEA, Function.Int2ByteArray(DataModel.MaxSinglePackageLen), PortVer);
        }

        /// <summary>
        /// Checks the upgrade settings in order and stops at the first failure, showing its
        /// message. The maximum packet length must be 1 to 65535, PID and version must be set, and
        /// the file must exist and be non-empty.
        /// </summary>
        private bool IsCanOta()
        {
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
        /// Sent after the MCU allows the upgrade. The payload is the PID as UTF-8, then one byte
        /// for each dot-separated version part, then the file MD5 as bytes, the file length as
        /// Int32 and the file CRC32. For example, "1.2.3" adds 0x01 0x02 0x03. A version part that
        /// is not a number makes int.Parse throw.
        /// </summary>
        public void SendUpgradeFileInfo()
        {
            if (!IsCanOta()) return;

            long fileLen = new FileInfo(DataModel.OtaFilePath).Length;
            List<byte> data = new List<byte>();
            data.AddRange(Encoding.UTF8.GetBytes(DataModel.PID));
            DataModel.ProVer.Split('.').ToList().ForEach(p => data.Add((byte)int.Parse(p)));
            string md5 = Function.GetFileMd5(DataModel.OtaFilePath).Trim();
            data.AddRange(Function.HexStringToBytes(md5));
            data.AddRange(Function.Int32toByte((int)fileLen));
            UInt32 crc32 = Function.GetFileCrc32Value(DataModel.OtaFilePath);
            data.AddRange(Function.UintToByte(crc32));
            PortSever.SendData(0xEB, data.ToArray(), PortVer);
        }

        /// <summary>
        /// Picks the resume offset. If the MCU holds len bytes and the CRC32 computed over len
        /// bytes of the local file equals the MCU's crc32, the transfer resumes at len, capped at
        /// the file length. Otherwise it starts at 0. For example, len 4096 with matching CRC on a
        /// 10000-byte file gives offset 4096; a mismatch gives 0.
        /// </summary>
        public void SendUpgradeOffsetReq(int len, UInt32 crc32)
        {
            int offset = 0;
            if (len > 0)
            {
                int fileLen = (int)new FileInfo(DataModel.OtaFilePath).Length;
                UInt32 fileCrc32 = Function.GetFileCrc32Value(DataModel.OtaFilePath, len);
                if (fileCrc32 == crc32)
                {
                    offset = len > fileLen ? fileLen : len;
                }
            }
            PortSever.SendData(0xEC, Function.Int32toByte(offset), PortVer);
        }

        /// <summary>
        /// Starts packet transfer from the offset confirmed by the MCU. An offset at or past the
        /// file end means nothing is left, so it goes straight to the end command.
        /// </summary>
        public void SendUpgradeData(int offset)
        {
            int fileLen = (int)new FileInfo(DataModel.OtaFilePath).Length;

            if (offset >= fileLen)
            {
                SendEndUpgrade();
                return;
            }

            otaFileOffset = offset;
            // Packet numbering restarts at 0 for each new offset; positions are always offset +
            // index * packet size.
            otaTransNo = 0;
            TransUpgradeFile();
        }

        public void SendEndUpgrade()
        {
            PortSever.SendData(0xEE, null, PortVer);
        }

        /// <summary>
        /// 传输升级文件
        /// </summary>
        private void TransUpgradeFile()
        {
            Task.Run(() =>
            {
                List<byte> data = new List<byte>();
                int fileLen = (int)new FileInfo(DataModel.OtaFilePath).Length;
                data.AddRange(Function.Int2ByteArray(otaTransNo));
                // The last packet is cut to what remains. With a 1000-byte file, offset 0 and
                // packet size 256, packet 3 would end at 1024, so its length is 1000 - 3 * 256 - 0
                // = 232 and it starts at byte 768.
                int len = otaFileOffset + (otaTransNo + 1) * DataModel.OtaTransEveryLen > fileLen ?
                    fileLen - otaTransNo * DataModel.OtaTransEveryLen - otaFileOffset : DataModel.OtaTransEveryLen;
                data.AddRange(Function.Int2ByteArray(len));

                byte[] transData;
                using (FileStream fileStream = new FileStream(DataModel.OtaFilePath, FileMode.Open, FileAccess.Read))
                {
                    transData = new byte[len];
                    fileStream.Seek(otaFileOffset + otaTransNo * DataModel.OtaTransEveryLen, SeekOrigin.Begin);
                    fileStream.Read(transData, 0, transData.Length);
                    fileStream.Close();
                }

                ushort transDataCrc16 = Function.GetCrc16Value(transData);
                byte[] transDataCrc16Buff = BitConverter.GetBytes(transDataCrc16);
                // The CRC16 bytes are reversed from BitConverter's order, so on a little-endian
                // host the high byte goes first.
                transDataCrc16Buff = transDataCrc16Buff.Reverse().ToArray();
                data.AddRange(transDataCrc16Buff);
                data.AddRange(transData);
                PortSever.SendData(0xED, data.ToArray(), PortVer);
            });
        }

        /// <summary>
        /// 发送数据点
        /// </summary>
        public bool SendDpInfo(object obj, string devId)
        {
            if (obj is DPCmdInfo)
            {
                var cmd = obj as DPCmdInfo;
                return PortSever.SendData(0x06, cmd.DpCmdBytes, PortVer, cmd);
            }
            else
            {
                return PortSever.SendData(0x06, obj as byte[], PortVer);
            }
        }

        #endregion
    }
}
