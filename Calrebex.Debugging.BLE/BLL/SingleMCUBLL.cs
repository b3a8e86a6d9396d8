/*
 * Simulates the MCU side of a BLE module's serial protocol so the module can be debugged against
 * it. Start registers DataReceived for frames matching a 0x55 0xaa header and the current PortVer.
 * DataReceived logs each frame and hands it to DataAnalysis, which dispatches on the first command
 * byte to a Recv handler. Each handler builds a ComFrameMsgModel for display and, for some
 * commands, answers through PortSever.SendData. The OTA handlers share the ota* fields and expect
 * a set order: request, file info, offset, data packets, end. The public methods send commands on
 * the user's request.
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

using Calrebex.Debugging.BLE.Model;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Debugging.Common.Sever;
using Calrebex.Module;
using Calrebex.Util;

namespace Calrebex.Debugging.BLE.BLL
{
    /// <summary>
    /// Members used here but not declared in this class, such as PortSever, PortVer, framePattern,
    /// isFirstStart, testReplyType, DpInfo, dataPointBLL and specifyProtocolDir, come from BaseBLL.
    /// </summary>
    public class SingleMCUBLL : BaseBLL
    {
        /// <summary>
        /// Holds the values the simulated MCU reports and checks against, such as PID, versions,
        /// work mode and OTA limits. The handlers dereference it, so it must be assigned before
        /// frames arrive.
        /// </summary>
        public SingleMCUModel DataModel;

        /// <summary>
        /// Set in Start under specifyProtocolDir. Verified OTA images are moved here under
        /// timestamped names.
        /// </summary>
        private string otaHistoryFileDir;
        /// <summary>
        /// Packets are written into this file at their offsets. A file left here from an earlier
        /// run is reported to the module as resume data.
        /// </summary>
        private string otaTempFilePath;

        /// <summary>
        /// Index of the next part to write. A part's file position is currentFilePartNo *
        /// OtaTransEveryLen. The offset request sets it, and each accepted packet increments it.
        /// </summary>
        private int currentFilePartNo;
        /// <summary>
        /// Package number the next data packet must carry. The offset request resets it to 0.
        /// </summary>
        private int recvPackageNo;
        /// <summary>
        /// Expected image length, taken from the file-info frame and compared with the temp file's
        /// size at OTA end.
        /// </summary>
        private int otaFileLen;
        /// <summary>
        /// CRC32 taken from the file-info frame and compared with the temp file's CRC32 at OTA end.
        /// </summary>
        private UInt32 otaCrc32;
        /// <summary>
        /// Version text such as "1.2.3" built from the file-info frame. It becomes DataModel.ProVer
        /// when the OTA ends successfully.
        /// </summary>
        private string otaFileVer;
        /// <summary>
        /// The paths are only assigned when empty, so repeated calls keep them. The frame handler
        /// is registered and the version is sent only if the port is already open; otherwise no
        /// frame is handled.
        /// </summary>
        public void Start()
        {
            if (string.IsNullOrEmpty(otaHistoryFileDir))
                otaHistoryFileDir = Path.Combine(specifyProtocolDir, "OtaHistory");

            if (string.IsNullOrEmpty(otaTempFilePath))
                otaTempFilePath = Path.Combine(specifyProtocolDir, "OtaUpdateFile.bin");

            if (!Directory.Exists(otaHistoryFileDir))
                Directory.CreateDirectory(otaHistoryFileDir);

            // Frames are routed to DataReceived only if they match this header and version. A
            // later change of PortVer needs another Start.
            framePattern = new ComFrameModel()
            {
                Header = new byte[] { 0x55, 0xaa },
                Version = PortVer,
            };

            // Makes the next heartbeat after Start be answered with 0 instead of 1.
            isFirstStart = true;

            if (PortSever != null && PortSever.ConnectEntity.IsOpen)
            {
                (PortSever as CommonSever).FrameHandler.RegisterFrameReceivedHandler<ComFrameModel>(framePattern, DataReceived);
                // Sends the MCU version with command 0xe9 without being asked. The module's answer
                // is shown by RecvAutoMcuVersion.
                SendMcuVer();
            }
        }

        #region 接受 10进制
        /// <summary>
        /// 接收串口数据事件
        /// </summary>
        /// <param name="sender">发送者</param>
        /// <param name="frame">7层数据</param>
        void DataReceived(object sender, ComFrameModel frame)
        {
            try
            {
                // The selected fields are OR'd flags. The bytes rebuilt from them are used only
                // for the log line below.
                byte[] check = CommunicationHelper.ConvertFrameToBytes(frame, FrameFieldType.Header
                    | FrameFieldType.Version | FrameFieldType.Cmd
                    | FrameFieldType.Length | FrameFieldType.Data).ToArray();

                GlobalParas.Log.Info($"{GlobalParas.DebugMCUName}-接收的串口数据为：{Function.ByteToHexStr(check)}");

                // A handler that throws stops at that point, so any reply it would have sent after
                // the throw is not sent.
                DataAnalysis(frame);
            }
            catch (Exception ex)
            {
                GlobalParas.Log.Error($"{GlobalParas.DebugMCUName}-接收串口数据异常：" + ex);
                // Covers failures in every handler, such as a Data array too short for the indexes
                // read or malformed JSON. They are logged and shown to the user instead of
                // breaking the receive path.
                Messenger.Default.Send(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
            }

        }
        #endregion

        #region 帧数据解析
        /// <summary>
        /// 解析详细的包数据
        /// </summary>
        /// <param name="frame"></param>
        void DataAnalysis(ComFrameModel frame)
        {
            // In manual reply mode nothing is shown or answered automatically. The frame has
            // already been logged by DataReceived.
            switch (testReplyType)
            {
                case TestReplyType.ManualReply:
                    return;
            }

            // Only the first CMD byte selects the handler.
            switch (frame.CMD[0])
            {
                #region 解析心跳
                case 0x00:
                    RecvHeartbeat(frame); break;
                #endregion

                #region 解析查询产品信息
                case 0x01:
                    RecvQryPrdInfo(frame); break;
                #endregion

                #region 解析模组工作模式上报
                case 0x02:
                    RecvModuleWorkMode(frame); break;
                #endregion

                #region 解析模组工作状态查询
                case 0x03:
                    RecvModuleWorkStatus(frame); break;
                #endregion

                #region 解析重置模组上报
                case 0x04:
                    RecvResetModule(frame); break;
                #endregion

                #region 解析重置模组上报-3.1
                case 0x05:
                    RecvResetModuleNew(frame); break;
                #endregion

                #region 解析命令下发
                case 0x06:
                    RecvCmdDown(frame); break;
                #endregion

                #region 解析状态上报
                case 0x07:
                    RecvReportStatus(frame); break;
                #endregion

                #region 解析状态查询
                case 0x08:
                    RecvQueryStatus(frame); break;
                #endregion

                #region 解析模组解绑上报
                case 0x09:
                    RecvModuleUnbound(frame); break;
                #endregion
                #region 解析射频测试
                case 0x0E:
                    RecvRfTest(frame); break;
                #endregion
                #region 解析离线flash上报
                case 0xe0:
                    RecvOffLineFlash(frame); break;
                #endregion

                #region 解析实时时间上报
                case 0xe1:
                    RecvRealTime(frame); break;
                #endregion
                #region 解析修改广播间隔时间
                case 0xe2:
                    RecvModifyBroadcastInterval(frame); break;
                #endregion

                #region 解析关闭时间计时
                case 0xe4:
                    RecvCloseCalcTime(frame); break;
                #endregion

                #region 解析使能低功耗
                case 0xe5:
                    RecvEnableLowPower(frame); break;
                #endregion

                #region 解析蓝牙断开连接
                case 0xe7:
                    RecvDisconnectBluetooth(frame); break;
                #endregion

                #region 解析MCU固件版本
                case 0xe8:
                    RecvMcuVersion(frame); break;
                #endregion
                #region 解析自动查询MCU版本
                case 0xe9:
                    RecvAutoMcuVersion(frame); break;
                #endregion

                #region OTA请求
                case 0xea:
                    RecvOtaUpgradeReq(frame); break;
                #endregion

                #region OTA文件信息
                case 0xeb:
                    RecvOtaUpgradeFileInfo(frame); break;
                #endregion

                #region OTA数据指针请求
                case 0xec:
                    RecvOtaUpgradeOffsetReq(frame); break;
                #endregion

                #region OTA数据包
                case 0xed:
                    RecvOtaUpgradeData(frame); break;
                #endregion

                #region OTA升级状态
                case 0xee:
                    RecvOtaUpgradeEnd(frame); break;
                #endregion

                default:
                    // Commands with no case here, including 0x0a sent by QueryConnectStatus, go to
                    // the shared default handling.
                    DefaultSend(frame, DebugHelperType.Ble); break;
            }
        }

        /// <summary>
        /// Shows the frame under the same resource text as RecvResetModule. No reply is sent.
        /// </summary>
        void RecvResetModuleNew(ComFrameModel frame)
        {
            ComFrameMsgModel show = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModuleResetRsp"].ToString(),
            };

            SendToShowControl(show);
        }

        /// <summary>
        /// 解析心跳
        /// </summary>
        /// <param name="frame">数据帧</param>
        void RecvHeartbeat(ComFrameModel frame)
        {
            ComFrameMsgModel show = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_HeartbeatInfoReq"].ToString(),
            };

            SendToShowControl(show);

            byte status;
            // The first heartbeat after Start is answered with 0 and later ones with 1. For
            // example, Start, heartbeat gives 0, heartbeat gives 1, and calling Start again gives
            // 0 on the next heartbeat.
            if (isFirstStart)
            {
                status = 0;
                isFirstStart = false;
            }
            else
            {
                status = 1;
            }
            // The reply uses command 0, the heartbeat code.
            PortSever.SendData<byte>(0, status, PortVer);
        }

        /// <summary>
        /// 解析产品信息
        /// </summary>
        /// <param name="frame">数据帧</param>
        void RecvQryPrdInfo(ComFrameModel frame)
        {
            ComFrameMsgModel show = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_QueryProductInfoReq"].ToString(),
            };

            SendToShowControl(show);

            List<byte> data = new List<byte>();
            // PID and ProVer are sent as UTF-8 text joined with no separator. For example, an
            // 8-character PID and "1.0.0" give 13 bytes.
            data.AddRange(Encoding.UTF8.GetBytes(DataModel.PID));
            data.AddRange(Encoding.UTF8.GetBytes(DataModel.ProVer));

            PortSever.SendData<byte[]>(0x01, data.ToArray(), PortVer);
        }

        /// <summary>
        /// 解析模组工作模式上报
        /// </summary>
        /// <param name="frame">数据帧</param>
        void RecvModuleWorkMode(ComFrameModel frame)
        {
            ComFrameMsgModel show = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSenWorkMode"].ToString(),
            };

            // Only the MCUandModule mode is supported. Any other mode is shown as an error, and
            // the check below then skips the reply.
            if (DataModel.WorkModel != ModuleWorkModel.MCUandModule)
            {
                show.Details = SingletonInfo.GetInstance().globalresdic["Cmd_ModeNoSupport"].ToString();
                show.MsgType = MsgType.Error;
            }

            SendToShowControl(show);

            if (DataModel.WorkModel == ModuleWorkModel.MCUandModule)
                PortSever.SendData<byte[]>(0x02, null, PortVer);
        }

        /// <summary>
        /// 解析模组工作状态查询
        /// </summary>
        /// <param name="frame">数据帧</param>
        void RecvModuleWorkStatus(ComFrameModel frame)
        {
            ComFrameMsgModel show = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModuleWorkStatusReq"].ToString(),
            };

            // Data[0] 0, 1 and 2 map to unbound, bound but not connected, and bound and connected.
            // Any other value is shown as unknown. The 0x03 reply below is sent in every one of
            // these cases.
            if (frame.Data[0] == 0x00)
            {
                show.Details = GetStatusString(frame.Data[0], "Dict_Unbound");
            }
            else if (frame.Data[0] == 0x01)
            {
                show.Details = GetStatusString(frame.Data[0], "Dict_BindUnconnect");
            }
            else if (frame.Data[0] == 0x02)
            {
                show.Details = GetStatusString(frame.Data[0], "Dict_BindedConnected");
            }
            else
            {
                show.Details = SingletonInfo.GetInstance().globalresdic["Dict_Unknown"].ToString();
                show.MsgType = MsgType.Error;
            }

            SendToShowControl(show);
            PortSever.SendData<byte[]>(0x03, null, PortVer);
        }

        /// <summary>
        /// 解析重置模组上报
        /// </summary>
        /// <param name="frame">数据帧</param>
        void RecvResetModule(ComFrameModel frame)
        {
            ComFrameMsgModel show = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModuleResetRsp"].ToString(),
            };

            SendToShowControl(show);
        }

        /// <summary>
        /// 解析命令下发（only debug）
        /// </summary>
        /// <param name="frame">数据帧</param>
        void RecvCmdDown(ComFrameModel frame)
        {
            ComFrameMsgModel show = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_DownDpInfo"].ToString(),
            };

            bool isRecord;
            // Decodes the data points against DpInfo. isRecord comes back false when they cannot
            // be matched.
            show.Details = dataPointBLL.GetDpShowText(frame.Data, DpInfo, out isRecord);

            if (!isRecord)
                show.MsgType = MsgType.Error;

            SendToShowControl(show);

            // Unmatched commands are only shown. Matched ones are sent back unchanged as a 0x07
            // status report, acting as an MCU that applied them.
            if (!isRecord)
                return;

            PortSever.SendData<byte[]>(0x07, frame.Data, PortVer);
        }

        /// <summary>
        /// 解析状态上报
        /// </summary>
        /// <param name="frame">数据帧</param>
        void RecvReportStatus(ComFrameModel frame)
        {
            ComFrameMsgModel show = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendStatusReport"].ToString()
            };

            // Data[0] is the module's result code: 0 is success and any other value is failure.
            if (frame.Data[0] == 0x00)
            {
                show.Details = GetResultString(frame.Data[0], "Dict_Success");
            }
            else
            {
                show.Details = GetResultString(frame.Data[0], "Dict_Fail");
                show.MsgType = MsgType.Error;
            }

            SendToShowControl(show);
        }

        /// <summary>
        /// 解析状态查询
        /// </summary>
        /// <param name="frame">数据帧</param>
        void RecvQueryStatus(ComFrameModel frame)
        {
            ComFrameMsgModel show = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModuleQueryStatusReq"].ToString(),
            };

            // The display message is sent first. The data point reports below run on a background
            // task, so this handler returns before they are sent.
            SendToShowControl(show);

            Task.Run(() =>
            {
                // With no data point definitions loaded, the query gets no answer.
                if (DpInfo == null || DpInfo.Dp_Data == null || DpInfo.Dp_Data.Count <= 0)
                    return;

                DpInfo.Dp_Data.ForEach(p =>
                {
                    // Only "obj" data points that are not down-only are reported, each as its own
                    // 0x07 frame in list order.
                    if (p.Type == "obj" && p.Mode != GlobalParas.DpOnlyDown)
                    {
                        byte[] bytes = dataPointBLL.GetObjDpValue(p);

                        if (bytes != null)
                        {
                            PortSever.SendData<byte[]>(0x07, bytes, PortVer);
                        }
                        else
                        {
                            GlobalParas.Log.Info($"{GlobalParas.DebugMCUName}-" + string.Format("状态上报时，DP数据为空，dp_id：{0},dp_name：{1}", p.Id, p.Name));
                        }
                    }
                });
            });
        }

        /// <summary>
        /// 解析模组解绑上报
        /// </summary>
        /// <param name="frame">数据帧</param>
        void RecvModuleUnbound(ComFrameModel frame)
        {
            ComFrameMsgModel show = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendUnbound"].ToString(),
            };

            if (frame.Data[0] == 0x00)
            {
                show.Details = GetResultString(frame.Data[0], "Dict_Success");
            }
            else
            {
                show.Details = GetResultString(frame.Data[0], "Dict_Fail");
                show.MsgType = MsgType.Error;
            }

            SendToShowControl(show);
        }

        /// <summary>
        /// 解析射频测试
        /// </summary>
        /// <param name="frame">数据帧</param>
        void RecvRfTest(ComFrameModel frame)
        {
            ComFrameMsgModel show = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendRFTest"].ToString(),
            };

            // The payload is UTF-8 JSON. A literal null or Ret false is shown as failure. Text
            // that is not valid JSON throws and lands in the catch of DataReceived.
            string msgStr = Encoding.UTF8.GetString(frame.Data);

            GlobalParas.Log.Info($"{GlobalParas.DebugMCUName}-RF射频测试收到信息：{msgStr}");

            RfTestInfo rfTestInfo = JsonConvert.DeserializeObject<RfTestInfo>(msgStr);
            if (rfTestInfo == null || !rfTestInfo.Ret)
            {
                show.Details = "Result: " + SingletonInfo.GetInstance().globalresdic["Dict_Fail"].ToString();
                show.MsgType = MsgType.Error;
            }
            else
            {
                show.Details = "Result: " + SingletonInfo.GetInstance().globalresdic["Dict_Success"].ToString() + ", RSSI: " + rfTestInfo.Rssi;
            }

            SendToShowControl(show);
        }

        /// <summary>
        /// 解析离线flash上报
        /// </summary>
        /// <param name="frame">数据帧</param>
        void RecvOffLineFlash(ComFrameModel frame)
        {
            ComFrameMsgModel show = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendFlash"].ToString(),
            };

            if (frame.Data[0] == 0x00)
            {
                show.Details = GetResultString(frame.Data[0], "Dict_Success");
            }
            else
            {
                show.Details = GetResultString(frame.Data[0], "Dict_Fail");
                show.MsgType = MsgType.Error;
            }

            SendToShowControl(show);
        }

        /// <summary>
        /// 解析实时时间上报
        /// </summary>
        /// <param name="frame">数据帧</param>
        void RecvRealTime(ComFrameModel frame)
        {
            ComFrameMsgModel show = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendRealTime"].ToString(),
            };

            // A non-zero result byte is shown as failure, and the time bytes after it are not
            // read.
            if (frame.Data[0] != 0x00)
            {
                show.MsgType = MsgType.Error;
                show.Details = GetResultString((int)frame.Data[0], "Dict_Fail");

                SendToShowControl(show);
            }
            else
            {
                show.Details = GetResultString((int)frame.Data[0], "Dict_Success");

                var timeStr = new StringBuilder();
                // Time type 0: bytes 2 to 7 hold six time fields, byte 8 the weekday, and bytes 9
                // to 10 the time zone, so 11 bytes are read.
                if (frame.Data[1] == 0x00)
                {
                    timeStr.Append("CustomTime: ");
                    timeStr.Append(GetTimeStrByOldMethod(frame.Data.Skip(2).Take(6).ToArray()) + " ");
                    // A weekday byte of 0 is shown as day 7.
                    timeStr.Append(GetWeekStr(frame.Data[8] == 0x00 ? (byte)7 : frame.Data[8]) + " ");
                    timeStr.Append(GetTimeZoneStr(frame.Data.Skip(9).Take(2).ToArray()));
                }
                else if (frame.Data[1] == 0x01)
                {
                    timeStr.Append("UnixTime: ");
                    // Time type 1: bytes 2 to 14 hold 13 ASCII digits of milliseconds since the
                    // Unix epoch.
                    var msStr = Encoding.UTF8.GetString(frame.Data, 2, 13);
                    // The epoch is converted to local time, so the printed time is local.
                    var Time = System.TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
                    // Milliseconds times 10000 gives 100 ns ticks for TimeSpan. For example,
                    // "0000000060000" gives 600,000,000 ticks, which is 60 seconds after the
                    // epoch.
                    var lTime = long.Parse(msStr) * 10000;
                    TimeSpan toNow = new TimeSpan(lTime);
                    timeStr.Append(Time.Add(toNow).ToString("yyyy-MM-dd HH:mm:ss") + " ");
                    // The time zone follows the 13 digits, at bytes 15 to 16.
                    timeStr.Append(GetTimeZoneStr(frame.Data.Skip(15).Take(2).ToArray()));
                }
                else if (frame.Data[1] == 0x02)
                {
                    // Time type 2 uses the same 11-byte layout as type 0 but formats the six
                    // fields with GetTimeStr.
                    timeStr.Append("CustomTime(recommended): ");
                    timeStr.Append(GetTimeStr(frame.Data.Skip(2).Take(6).ToArray()) + " ");
                    timeStr.Append(GetWeekStr(frame.Data[8] == 0x00 ? (byte)7 : frame.Data[8]) + " ");
                    timeStr.Append(GetTimeZoneStr(frame.Data.Skip(9).Take(2).ToArray()));
                }
                else
                {
                    // An unknown time type is flagged as an error, while the success result text
                    // stays in Details.
                    timeStr.Append($"TimeType: {frame.Data[1]}({SingletonInfo.GetInstance().globalresdic["Cmd_UnknownTimeType"].ToString()})");
                    show.MsgType = MsgType.Error;
                }

                // Details ends up as "result, time text".
                show.Details += ", " + timeStr.ToString();

                SendToShowControl(show);
            }
        }

        /// <summary>
        /// 解析修改广播间隔时间
        /// </summary>
        /// <param name="frame">数据帧</param>
        void RecvModifyBroadcastInterval(ComFrameModel frame)
        {
            ComFrameMsgModel show = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendBroadcastInterval"].ToString(),
            };

            // Same result-byte display as the other module reports. No reply is sent.
            if (frame.Data[0] != 0x00)
            {
                show.Details = GetResultString(frame.Data[0], "Dict_Fail");
                show.MsgType = MsgType.Error;
            }
            else
            {
                show.Details = GetResultString(frame.Data[0], "Dict_Success");
            }

            SendToShowControl(show);
        }

        /// <summary>
        /// Shows the module's result for the close-time-counting command sent by EnabledSystemCalc.
        /// Data[0] of 0 is success.
        /// </summary>
        void RecvCloseCalcTime(ComFrameModel frame)
        {
            ComFrameMsgModel show = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendCloseCalcTime"].ToString(),
            };

            if (frame.Data[0] != 0x00)
            {
                show.Details = GetResultString(frame.Data[0], "Dict_Fail");
                show.MsgType = MsgType.Error;
            }
            else
            {
                show.Details = GetResultString(frame.Data[0], "Dict_Success");
            }

            SendToShowControl(show);
        }

        /// <summary>
        /// Shows the module's result for the low-power command sent by EnabledLowPower. Data[0] of
        /// 0 is success.
        /// </summary>
        void RecvEnableLowPower(ComFrameModel frame)
        {
            ComFrameMsgModel show = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendEnableLowPower"].ToString(),
            };

            if (frame.Data[0] != 0x00)
            {
                show.Details = GetResultString(frame.Data[0], "Dict_Fail");
                show.MsgType = MsgType.Error;
            }
            else
            {
                show.Details = GetResultString(frame.Data[0], "Dict_Success");
            }

            SendToShowControl(show);
        }

        /// <summary>
        /// Display only. No reply is sent.
        /// </summary>
        void RecvDisconnectBluetooth(ComFrameModel frame)
        {
            ComFrameMsgModel show = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendDisconnectBluetooth"].ToString(),
            };

            SendToShowControl(show);
        }

        /// <summary>
        /// Answers the version query with firmware and hardware versions under command 0xe8.
        /// </summary>
        void RecvMcuVersion(ComFrameModel frame)
        {
            ComFrameMsgModel show = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendQueryMCUVersion"].ToString()
            };

            SendToShowControl(show);
            SendMcuVerInfo(0xe8);
        }

        /// <summary>
        /// Shows the module's result for the unsolicited 0xe9 version frame sent by SendMcuVer.
        /// </summary>
        void RecvAutoMcuVersion(ComFrameModel frame)
        {
            ComFrameMsgModel show = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendAutoMcuVersion"].ToString()
            };

            if (frame.Data[0] == 0x00)
            {
                show.Details = GetResultString(frame.Data[0], "Dict_Success");
            }
            else
            {
                show.Details = GetResultString(frame.Data[0], "Dict_Fail");
                show.MsgType = MsgType.Error;
            }

            SendToShowControl(show);
        }

        void RecvOtaUpgradeReq(ComFrameModel frame)
        {
            ComFrameMsgModel show = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendOta"].ToString()
            };

            // The request must carry exactly two bytes, the packet length the module asks for. Any
            // other length is shown as an error and gets no reply.
            if (frame.Data == null || frame.Data.Length != 2)
            {
                show.MsgType = MsgType.Error;
                show.Details = SingletonInfo.GetInstance().globalresdic["Cmd_DataLenError"].ToString();
                SendToShowControl(show);

                return;
            }
            else
            {
                SendToShowControl(show);
            }

            // The reply is the OTA support byte, one byte per ProVer part, then the packet length
            // chosen below.
            var data = new List<byte>();
            data.Add((byte)DataModel.OtaSupport.Key);
            // Each dotted part becomes one byte. For example, "1.2.3" gives 01 02 03.
            DataModel.ProVer.Split('.').ToList().ForEach(p => data.Add((byte)int.Parse(p)));
            var bandLen = Function.Byte2int(frame.Data.Take(2).ToArray());
            var maxSinglePackageLen = DataModel.MaxSinglePackageLen;
            // The chosen length is the smaller of the requested length and MaxSinglePackageLen.
            // For example, a request for 512 with a maximum of 256 gives 256.
            var everyLen = bandLen > maxSinglePackageLen ? maxSinglePackageLen : bandLen;
            data.AddRange(Function.Int2ByteArray(everyLen));

            // The offset and data handlers read this value. The request must therefore come before
            // them, or they divide and seek with an earlier value.
            DataModel.OtaTransEveryLen = everyLen;

            PortSever.SendData<byte[]>(0xea, data.ToArray(), PortVer);
        }

        void RecvOtaUpgradeFileInfo(ComFrameModel frame)
        {
            ComFrameMsgModel show = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendOtaFileInfo"].ToString()
            };

            // Layout: 8-byte PID, 3 version bytes, 16-byte MD5, 4-byte length and 4-byte CRC32, 35
            // bytes in all.
            var pId = Encoding.Default.GetString(frame.Data.Take(8).ToArray());
            otaFileVer = frame.Data[8].ToString("d") + "." + frame.Data[9].ToString("d") + "." + frame.Data[10].ToString("d");
            // The MD5 is only displayed. The check at OTA end uses the length and CRC32.
            var md5 = Function.ByteToHexStr(frame.Data.Skip(11).Take(16).ToArray()).Trim().Replace(" ", "").ToUpper();
            otaFileLen = Function.BytetoIn32(frame.Data.Skip(27).Take(4).ToArray());
            otaCrc32 = Function.ByteToUint(frame.Data.Skip(31).Take(4).ToArray());

            show.Details = $"PID: {pId}, Version: V{otaFileVer}, MD5: {md5}, FileLen: {otaFileLen}, CRC32: {otaCrc32}";
            SendToShowControl(show);

            var data = new List<byte>();
            // The first failing check sets the status: 1 means a PID mismatch, which also shows
            // the expected PID, 2 means the version is not newer, 3 means the file is too large,
            // and 0 means accepted.
            if (pId != DataModel.PID)
            {
                Messenger.Default.Send("\nMCU PID:" + DataModel.PID, GlobalMessageCmd.ShowCorrectDataCmd);
                data.Add(1);
            }
            else if (new Version(DataModel.ProVer) >= new Version(otaFileVer))
            {
                data.Add(2);
            }
            else if (otaFileLen > DataModel.OtaMaxLen * 1024)
            {
                data.Add(3);
            }
            else
            {
                data.Add(0);
            }

            // 检查本地是否已经有文件续传的功能
            if (File.Exists(otaTempFilePath))
            {
                data.AddRange(Function.Int32toByte((int)new FileInfo(otaTempFilePath).Length));
                data.AddRange(Function.UintToByte(Function.GetFileCrc32Value(otaTempFilePath)));
                data.AddRange(Function.HexStringToBytes(Function.GetFileMd5(otaTempFilePath).Trim()));
            }
            else
            {
                data.AddRange(Function.Int32toByte(0));
                data.AddRange(Function.Int32toByte(0));
                data.AddRange(new byte[16]);
            }

            PortSever.SendData<byte[]>(0xeb, data.ToArray(), PortVer);
        }

        void RecvOtaUpgradeOffsetReq(ComFrameModel frame)
        {
            ComFrameMsgModel show = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendOtaFileOffset"].ToString()
            };

            // The first four bytes are the file offset the module wants to continue from.
            var offset = Function.BytetoIn32(frame.Data.Take(4).ToArray());
            show.Details = $"Offset: {offset}";

            SendToShowControl(show);
            var everyLen = DataModel.OtaTransEveryLen;
            // Integer division turns the offset into a part index. For example, with 256-byte
            // parts, offset 1000 gives part 3.
            currentFilePartNo = offset / everyLen;
            // Packet numbering restarts at 0 after every offset request, whatever the offset.
            recvPackageNo = 0;

            // Offsets are rounded down to a part boundary. For example, 1000 becomes 768, while
            // 1024 stays 1024 as part 4.
            if ((offset % everyLen) != 0)
            {
                offset = currentFilePartNo * everyLen;
            }

            // The reply echoes the offset actually used, so the module resends from that point.
            PortSever.SendData<byte[]>(0xec, Function.Int32toByte(offset), PortVer);
        }

        void RecvOtaUpgradeData(ComFrameModel frame)
        {
            ComFrameMsgModel show = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendOtaData"].ToString()
            };

            // At least 6 header bytes plus one data byte are needed. Shorter frames are answered
            // with status 4.
            if (frame.Data == null || frame.Data.Length < 7)
            {
                show.Details = SingletonInfo.GetInstance().globalresdic["Cmd_DataLenError"].ToString();
                show.MsgType = MsgType.Error;
                SendToShowControl(show);

                PortSever.SendData<byte>(0xed, 4, PortVer);
                return;
            }

            // Layout: 2-byte package number, 2-byte declared length, 2-byte CRC16, then the
            // payload.
            var packageNo = Function.Byte2int(frame.Data.Take(2).ToArray());
            var packageLen = Function.Byte2int(frame.Data.Skip(2).Take(2).ToArray());
            var bytes = frame.Data.Skip(4).Take(2).ToArray();
            // The CRC bytes are reversed before BitConverter, so on a little-endian host the first
            // byte is read as the high byte.
            bytes = bytes.Reverse().ToArray();
            var crc16 = BitConverter.ToUInt16(bytes, 0);
            var data = frame.Data.Skip(6).Take(frame.Data.Length - 6).ToArray();

            show.Details = $"PackageNo: {packageNo}, PackageLen: {packageLen}, CRC16: {crc16}";
            SendToShowControl(show);

            // Status codes: 1 is an out-of-sequence number, 2 a length mismatch, 3 a CRC16
            // mismatch and 4 a packet larger than the agreed length. The first failing check in
            // this order is used.
            Byte status = 0;
            if (packageNo != recvPackageNo)
            {
                status = 1;
            }
            else if (packageLen != frame.Data.Length - 6)
            {
                status = 2;
            }
            else if (crc16 != Function.GetCrc16Value(data))
            {
                status = 3;
            }
            else if (packageLen > DataModel.OtaTransEveryLen)
            {
                status = 4;
            }

            if (status == 0)
            {
                try
                {
                    // Part 0 starts a new image, so the old temp file is deleted first.
                    // OpenOrCreate does not truncate, and a shorter new image would otherwise keep
                    // stale bytes at its end.
                    if (currentFilePartNo == 0)
                    {
                        if (File.Exists(otaTempFilePath))
                            File.Delete(otaTempFilePath);
                    }

                    using (var fs = new FileStream(otaTempFilePath, FileMode.OpenOrCreate))
                    {
                        // Each part is written at its own position. For example, part 3 with
                        // 256-byte parts is written at byte 768.
                        fs.Seek(currentFilePartNo * DataModel.OtaTransEveryLen, SeekOrigin.Begin);
                        fs.Write(data, 0, data.Length);
                        fs.Flush();
                        fs.Close();
                    }

                    // Both counters advance only after a successful write, so a rejected packet
                    // must be resent with the same number.
                    currentFilePartNo++;
                    recvPackageNo++;
                }
                catch (Exception ex)
                {
                    GlobalParas.Log.Error($"{GlobalParas.DebugMCUName}-将OTA数据保存为文件失败：" + ex);
                    // A failed write is reported to the module as status 4, the same code as an
                    // oversize packet.
                    status = 4;
                }

            }
            // Every acknowledgement, accepted or not, is sent 5 ms after processing.
            Thread.Sleep(5);
            PortSever.SendData<byte>(0xed, status, PortVer);
        }

        /// <summary>
        /// Checks the assembled file. Status 3 means no temp file, 1 a length different from the
        /// file-info length, 2 a CRC32 mismatch, and 0 success.
        /// </summary>
        void RecvOtaUpgradeEnd(ComFrameModel frame)
        {
            ComFrameMsgModel show = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendOtaEnd"].ToString()
            };

            SendToShowControl(show);

            byte status = 0;

            if (!File.Exists(otaTempFilePath))
            {
                status = 3;
            }
            else if (new FileInfo(otaTempFilePath).Length != otaFileLen)
            {
                status = 1;
            }
            else if (otaCrc32 != Function.GetFileCrc32Value(otaTempFilePath))
            {
                status = 2;
            }

            // The status goes out before the file is archived.
            PortSever.SendData<byte>(0xee, status, PortVer);

            if (status == 0)
            {
                // After success the new version is reported by later version replies and used by
                // the next OTA version check. Moving the temp file away means the next file-info
                // reply sends zeroed resume data.
                DataModel.ProVer = otaFileVer;
                File.Move(otaTempFilePath, Path.Combine(otaHistoryFileDir, "OtaUpdateFile_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".bin"));
            }
        }

        #endregion

        #region 发送
        /// <summary>
        /// 重置模组
        /// </summary>
        public void ResetModule()
        {
            PortSever.SendData<byte[]>(0x04, null, PortVer);
        }

        /// <summary>
        /// 主动查询MCU获取时间
        /// </summary>
        public void GetRealTime()
        {
            // Sends the selected time type's key as a single byte. The module's answer is shown by
            // RecvRealTime.
            PortSever.SendData<byte>(0xe1, (byte)DataModel.RealTime.Key, PortVer);
        }

        /// <summary>
        /// 射频测试
        /// </summary>
        public void RfTest()
        {
            PortSever.SendData<byte[]>(0x0e, null, PortVer);
        }

        /// <summary>
        /// 使能低功耗
        /// </summary>
        public void EnabledLowPower()
        {
            // Sends the low-power setting's key as one byte. The module's result is shown by
            // RecvEnableLowPower.
            PortSever.SendData<byte>(0xe5, (byte)DataModel.EnabledLowPower.Key, PortVer);
        }

        /// <summary>
        /// 修改广播间隔
        /// </summary>
        public void ModifyBroadcastInterval()
        {
            // The interval is cast to a single byte before sending.
            PortSever.SendData<byte>(0xe2, (byte)DataModel.BroadcastInterval, PortVer);
        }

        /// <summary>
        /// 关闭系统计时
        /// </summary>
        public void EnabledSystemCalc()
        {
            // Sends the time-counting setting's key as one byte. The answer is shown by
            // RecvCloseCalcTime.
            PortSever.SendData<byte>(0xe4, (byte)DataModel.EnabledSystemCalc.Key, PortVer);
        }

        /// <summary>
        /// 模块解绑
        /// </summary>
        public void ModuleUnbound()
        {
            PortSever.SendData<byte[]>(0x09, null, PortVer);
        }

        /// <summary>
        /// 主动断开蓝牙连接
        /// </summary>
        public void DisconnectBluetooth()
        {
            PortSever.SendData<byte[]>(0xe7, null, PortVer);
        }

        /// <summary>
        /// 查询连接状态
        /// </summary>
        public void QueryConnectStatus()
        {
            // 0x0a has no case in DataAnalysis, so the answer is handled by DefaultSend.
            PortSever.SendData<byte[]>(0x0a, null, PortVer);
        }

        /// <summary>
        /// Sends the version frame with the unsolicited code 0xe9, the same send Start makes.
        /// </summary>
        public void SendMcuVer()
        {
            SendMcuVerInfo(0xe9);
        }

        /// <summary>
        /// 清空历史文件
        /// </summary>
        public void ClearHistoryFile()
        {
            try
            {
                // A missing folder is only created, and no message is shown.
                if (!Directory.Exists(otaHistoryFileDir))
                {
                    Directory.CreateDirectory(otaHistoryFileDir);
                }
                else if (Directory.GetFiles(otaHistoryFileDir).Length > 0)
                {
                    // The folder is deleted with its contents and recreated empty.
                    Directory.Delete(otaHistoryFileDir, true);
                    Directory.CreateDirectory(otaHistoryFileDir);

                    Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_ClearHistorySuccess"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                }
            }
            catch (Exception ex)
            {
                GlobalParas.Log.Error($"{GlobalParas.DebugMCUName}-清空OTA升级历史文件失败：" + ex);
                Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_ClearHistoryFail"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
            }
        }

        /// <summary>
        /// 上报DP
        /// </summary>
        /// <param name="data">dp数据或dp命令</param>
        /// <param name="dType">上报类型</param>
        /// <param name="tType">时间类型</param>
        /// <returns></returns>
        public bool ReportCmd(object data, DpDataType dType, int tType, string devId)
        {
            // Normal data points go out as 0x07 status reports, and any other type as 0xe0 offline
            // reports.
            byte cmd = dType == DpDataType.NormalDp ? (byte)0x07 : (byte)0xe0;

            if (data is DPCmdInfo)
            {
                var dpCmd = data as DPCmdInfo;
                // A DPCmdInfo is also passed to SendData with its bytes.
                return PortSever.SendData(cmd, GetReportByte(dpCmd.DpCmdBytes, dType, (BleDoorLockDpTimeType)tType), PortVer, dpCmd);
            }
            else
            {
                // Other objects are converted with "as", so anything that is not a byte array
                // arrives as null.
                return PortSever.SendData(cmd, GetReportByte(data as byte[], dType, (BleDoorLockDpTimeType)tType), PortVer);
            }
        }

        /// <summary>
        /// Normal data points pass through unchanged. Offline reports get a time-type prefix byte:
        /// 0x01 for module time, 0x03 followed by a timestamp for MCU time, and 0x02 otherwise.
        /// </summary>
        private byte[] GetReportByte(byte[] bytes, DpDataType dType, BleDoorLockDpTimeType tType)
        {
            if (dType == DpDataType.NormalDp)
            {
                return bytes;
            }
            else
            {
                var data = new List<byte>();
                if (tType == BleDoorLockDpTimeType.ModuleSelfTime)
                {
                    data.Add(0x01);
                }
                else if (tType == BleDoorLockDpTimeType.McuSelfTime)
                {
                    data.Add(0x03);
                    // Milliseconds since the local-time epoch, sent as decimal digit text. This
                    // matches the 13-digit form that RecvRealTime parses for time type 1.
                    long time = (long)(DateTime.Now - TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1))).TotalMilliseconds;
                    data.AddRange(Encoding.Default.GetBytes(time.ToString()));
                }
                else
                {
                    data.Add(0x02);
                }

                data.AddRange(bytes);
                return data.ToArray();
            }
        }

        /// <summary>
        /// Firmware parts come first, then hardware parts, one byte each. For example, "1.2.3" and
        /// "2.0.1" give 01 02 03 02 00 01. Empty versions fall back to "1.0.0". The 0xe8 reply and
        /// the 0xe9 send both use it.
        /// </summary>
        private void SendMcuVerInfo(Byte cmd)
        {
            string ver1 = DataModel.ProVer;
            if (string.IsNullOrEmpty(ver1))
            {
                ver1 = "1.0.0";
                GlobalParas.Log.Info($"{GlobalParas.DebugMCUName}-" + "发送查询MCU版本号信息时，固件版本号为空，采用默认值：1.0.0");
            }

            string ver2 = DataModel.HardwareVer;
            if (string.IsNullOrEmpty(ver2))
            {
                ver2 = "1.0.0";
                GlobalParas.Log.Info($"{GlobalParas.DebugMCUName}-" + "发送查询MCU版本号信息时，硬件版本号为空，采用默认值：1.0.0");
            }

            var data = new List<byte>();
            ver1.Split('.').ToList().ForEach(p => data.Add((byte)int.Parse(p)));
            ver2.Split('.').ToList().ForEach(p => data.Add((byte)int.Parse(p)));

            PortSever.SendData<byte[]>(cmd, data.ToArray(), PortVer);
        }

        /// <summary>
        /// 重置模组（新）
        /// </summary>
        public void ResetModuleNew()
        {
            // The module's answer under 0x05 is shown by RecvResetModuleNew.
            PortSever.SendData<byte[]>(0x05, null, PortVer);
        }
        #endregion
    }
}
