/*
 * Acts as the MCU end of a serial protocol with a low-power WiFi module: it registers for frames
 * with header 0x55 0xAA, decodes each incoming command, shows it in the UI and, for some commands,
 * sends a reply. Incoming frames go from Start's registered handler to DataReceived, then
 * DataAnalysis, which picks one Recv* handler by the first command byte. The public methods send
 * requests and data-point reports out through PortSever. DataModel and otaSavedFilePath are shared
 * between handlers. Command 13 must arrive before the command 14 chunks that are saved to the file
 * it names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Debugging.Common.Sever;
using Calrebex.Debugging.WiFi.Model;
using Calrebex.Module;
using Calrebex.Util;

namespace Calrebex.Debugging.WiFi.BLL
{
    /// <summary>
    /// Simulated low-power MCU logic; the port, protocol version, display and formatting helpers
    /// all come from BaseBLL.
    /// </summary>
    public class LowPowerMCUBLL : BaseBLL
    {
        /// <summary>
        /// Supplies PID and ProVer for the command 1 reply and receives the network status and
        /// upgraded version. It must be assigned before frames arrive, or handlers throw and
        /// DataReceived reports the exception.
        /// </summary>
        public LowPowerMCUModel DataModel;

        public void Start()
        {
            // Frames whose header and version match this pattern are routed to DataReceived once
            // registered below.
            framePattern = new ComFrameModel
            {
                Header = new byte[] { 0x55, 0xAA },
                Version = PortVer
            };
            isFirstStart = true;
            // The handler is registered only when the port exists and is already open, so Start
            // has to be called after opening the port. Otherwise no frames are ever processed.
            if (PortSever != null && PortSever.ConnectEntity.IsOpen)
            {
                // Requires PortSever to be a CommunicationServer so its FrameHandler can be
                // reached.
                Calrebex.Module.CommunicationServer portSever = (Calrebex.Module.CommunicationServer)(PortSever as CommonSever);
                portSever.FrameHandler.RegisterFrameReceivedHandler(framePattern, new TyEventHandler<ComFrameModel>(DataReceived));
            }
        }

        /// <summary>
        /// Any exception from decoding or replying, such as a payload shorter than a handler reads
        /// or a missing resource key, is logged and shown through Messenger. Replies not yet sent
        /// for that frame are then skipped.
        /// </summary>
        private void DataReceived(object sender, ComFrameModel frame)
        {
            try
            {
                // Rebuilds the frame's bytes only so the received frame can be logged as hex.
                byte[] toArray = CommunicationHelper.ConvertFrameToBytes(frame, (FrameFieldType)15).ToArray();
                GlobalParas.Log.Info(GlobalParas.DebugMCUName + "-接收的串口数据为：" + Function.ByteToHexStr(toArray));
                DataAnalysis(frame);
            }
            catch (Exception ex)
            {
                GlobalParas.Log.Error(GlobalParas.DebugMCUName + "-接收串口数据异常：" + ex);
                Messenger.Default.Send(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
            }
        }

        private void DataAnalysis(ComFrameModel frame)
        {
            // In manual-reply mode every frame is ignored here, including display and DefaultSend.
            if (testReplyType == TestReplyType.ManualReply) return;
            // Only the first CMD byte selects the handler. Values 1–14 and 16 have handlers; 0, 15
            // and anything above 16 go to DefaultSend.
            switch (frame.CMD[0])
            {
                case 1:
                    RecvQueryPrdInfo(frame);
                    break;
                case 2:
                    RecvReportDevNetStatus(frame);
                    break;
                case 3:
                    RecvResetWiFi(frame);
                    break;
                case 4:
                    RecvSetConfMode(frame);
                    break;
                case 5:
                    RecvReportRealTimeStatus(frame);
                    break;
                case 6:
                    RecvQueryLocalTime(frame);
                    break;
                case 7:
                    RecvFuncTest(frame);
                    break;
                case 8:
                    RecvReportRecordType(frame);
                    break;
                case 9:
                    RecvCmdDown(frame);
                    break;
                case 10:
                    RecvWifiFirmwareUpgradeReq(frame);
                    break;
                case 11:
                    RecvQueryRssi(frame);
                    break;
                case 12:
                    RecvFirmwareUpgradeReq(frame);
                    break;
                case 13:
                    RecvNotifyUpgradePackageSize(frame);
                    break;
                case 14:
                    RecvUpgradePackageTrans(frame);
                    break;
                case 16:
                    RecvGetDpCache(frame);
                    break;
                default:
                    DefaultSend(frame, DebugHelperType.WiFi);
                    break;
            }
        }

        /// <summary>
        /// Answers the product-info query with a JSON body of PID and product version, sent back
        /// under command 1.
        /// </summary>
        private void RecvQueryPrdInfo(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_QueryProductInfoReq"].ToString()
            };
            SendToShowControl(msg);
            PrdInfoModel prdInfoModel = new PrdInfoModel
            {
                Pid = DataModel.PID,
                Ver = DataModel.ProVer
            };
            PortSever.SendData(1, GetRemoveNullJsonStr(prdInfoModel), PortVer);
        }

        /// <summary>
        /// Maps status byte 0–4 to EZ, AP, NotConnectedRoute, ConnectedRoute or ConnectedCloud. For
        /// example, Data[0]=3 shows Dict_ConnectedRoute and stores ConnectedRoute. Any other value
        /// stores None and is marked as an error.
        /// </summary>
        private void RecvReportDevNetStatus(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModuleSendDevNetStatus"].ToString()
            };
            // The payload must hold at least one byte; an empty one throws and is handled in
            // DataReceived.
            if (frame.Data[0] == 0)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_EZ");
                DataModel.CurrentNetworkStatus = DevNetStatus.EZ;
            }
            else if (frame.Data[0] == 1)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_AP");
                DataModel.CurrentNetworkStatus = DevNetStatus.AP;
            }
            else if (frame.Data[0] == 2)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_NotConnectedRoute");
                DataModel.CurrentNetworkStatus = DevNetStatus.NotConnectedRoute;
            }
            else if (frame.Data[0] == 3)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_ConnectedRoute");
                DataModel.CurrentNetworkStatus = DevNetStatus.ConnectedRoute;
            }
            else if (frame.Data[0] == 4)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_ConnectedCloud");
                DataModel.CurrentNetworkStatus = DevNetStatus.ConnectedCloud;
            }
            else
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_Unknown");
                DataModel.CurrentNetworkStatus = DevNetStatus.None;
                msg.MsgType = MsgType.Error;
            }

            SendToShowControl(msg);
            // The empty command 2 acknowledgement is sent for every status value, including
            // unknown ones.
            PortSever.SendData<byte[]>(2, null, PortVer);
        }

        /// <summary>
        /// Display only; no reply is sent.
        /// </summary>
        private void RecvResetWiFi(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModuleResetRsp"].ToString()
            };
            SendToShowControl(msg);
        }

        /// <summary>
        /// Display only; no reply is sent.
        /// </summary>
        private void RecvSetConfMode(ComFrameModel frame)
        {
            ComFrameMsgModel comFrameMsgModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendConfMode"].ToString()
            };
            SendToShowControl(comFrameMsgModel);
        }

        /// <summary>
        /// Here 0 means success and any nonzero byte is shown as an error.
        /// </summary>
        private void RecvReportRealTimeStatus(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendRealTimeReport"].ToString()
            };
            if (frame.Data[0] == 0)
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_Success");
            }
            else
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_Fail");
                msg.MsgType = MsgType.Error;
            }

            SendToShowControl(msg);
        }

        /// <summary>
        /// Here success is 1, unlike command 5 where success is 0.
        /// </summary>
        private void RecvQueryLocalTime(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendLocalTime"].ToString()
            };
            if (frame.Data[0] != 1)
            {
                msg.Details = GetResultString(frame.Data[0], "Cmd_GetLocalTimeFail");
                msg.MsgType = MsgType.Error;
            }
            else
            {
                // Bytes 1 to 7 are formatted by GetDateStr; a shorter payload passes fewer bytes
                // rather than throwing here.
                msg.Details = "LocalTime: " + GetDateStr(frame.Data.Skip(1).Take(7).ToArray());
            }

            SendToShowControl(msg);
        }

        /// <summary>
        /// Byte 1 holds the RSSI on success, shown as an unsigned byte, or the failure reason on
        /// failure (0 no SSID, 1 no key, others unknown).
        /// </summary>
        private void RecvFuncTest(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendFuncTest"].ToString()
            };
            if (frame.Data[0] == 1)
            {
                msg.Details = string.Format("{0}, RSSI: {1}",
                    GetResultString(frame.Data[0], "Dict_Success"), frame.Data[1]);
            }
            else
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_Fail");
                msg.MsgType = MsgType.Error;
                // Both branches read Data[1], so a one-byte payload throws and ends in
                // DataReceived's catch.
                if (frame.Data[1] == 0)
                    msg.Details = msg.Details + ", " + GetErrorString(frame.Data[1], "Dict_NoSsid");
                else if (frame.Data[1] == 1)
                    msg.Details = msg.Details + ", " + GetErrorString(frame.Data[1], "Dict_NoKey");
                else
                    msg.Details = msg.Details + ", " + GetErrorString(frame.Data[1], "Dict_Unknown");
            }

            SendToShowControl(msg);
        }

        /// <summary>
        /// Codes 0 (success) and 1 (detention, needs report) are normal. Code 2 and any unknown
        /// value are flagged as errors.
        /// </summary>
        private void RecvReportRecordType(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendRecordReport"].ToString()
            };
            if (frame.Data[0] == 0)
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_Success");
            }
            else if (frame.Data[0] == 1)
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_DetentionNeedReport");
            }
            else if (frame.Data[0] == 2)
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_Fail");
                msg.MsgType = MsgType.Error;
            }
            else
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_Unknown");
                msg.MsgType = MsgType.Error;
            }

            SendToShowControl(msg);
        }

        /// <summary>
        /// GetDpShowText decodes the data-point payload against DpInfo and reports through success
        /// whether decoding worked.
        /// </summary>
        private void RecvCmdDown(ComFrameModel frame)
        {
            ComFrameMsgModel comFrameMsgModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_DownDpInfo"].ToString(),
                Details = dataPointBLL.GetDpShowText(frame.Data, DpInfo, out bool success)
            };
            if (!success)
            {
                comFrameMsgModel.MsgType = MsgType.Error;
            }

            SendToShowControl(comFrameMsgModel);
            // Only a decodable command is acknowledged. The empty command 9 reply goes first, then
            // the same data is echoed back as a command 5 status report, so the module sees the
            // new state.
            if (success)
            {
                PortSever.SendData<byte[]>(9, null, PortVer);
                PortSever.SendData<byte[]>(5, frame.Data, PortVer);
            }
        }

        /// <summary>
        /// Module upgrade progress codes 0–4 are informational; only unknown codes are marked as
        /// errors. No reply is sent.
        /// </summary>
        private void RecvWifiFirmwareUpgradeReq(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendModUpgrade"].ToString()
            };
            switch (frame.Data[0])
            {
                case 0:
                    msg.Details = GetResultString(frame.Data[0], "Dict_NoPowerOffWhenStartCheck");
                    break;
                case 1:
                    msg.Details = GetResultString(frame.Data[0], "Dict_PowerOffWhenNewest");
                    break;
                case 2:
                    msg.Details = GetResultString(frame.Data[0], "Dict_NoPowerOffWhenUpgrading");
                    break;
                case 3:
                    msg.Details = GetResultString(frame.Data[0], "Dict_PowerOffWhenUpgradeSuccess");
                    break;
                case 4:
                    msg.Details = GetResultString(frame.Data[0], "Dict_PowerOffWhenUpgradeFail");
                    break;
                default:
                    msg.Details = GetResultString(frame.Data[0], "Dict_Unknown");
                    msg.MsgType = MsgType.Error;
                    break;
            }

            SendToShowControl(msg);
        }

        /// <summary>
        /// On success byte 1 is the RSSI; on failure byte 1, if present, is the reason.
        /// </summary>
        private void RecvQueryRssi(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendQueryRssi"].ToString()
            };
            if (frame.Data[0] == 1)
            {
                msg.Details = string.Format("{0}, RSSI: {1}",
                    GetResultString(frame.Data[0], "Dict_Success"), frame.Data[1]);
            }
            else
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_Fail");
                msg.MsgType = MsgType.Error;
                // The length check lets a one-byte failure payload show an unknown error instead
                // of throwing. The success branch still requires two bytes.
                if (frame.Data.Length <= 1)
                    msg.Details = msg.Details + ", Error: " + SingletonInfo.GetInstance().globalresdic["Dict_Unknown"].ToString();
                else if (frame.Data[1] == 0)
                    msg.Details = msg.Details + ", " + GetErrorString(frame.Data[1], "Dict_DevNoConnectedRoute");
                else
                    msg.Details = msg.Details + ", " + GetErrorString(frame.Data[1], "Dict_Unknown");
            }

            SendToShowControl(msg);
        }

        /// <summary>
        /// Same code mapping as the module upgrade status, but for the MCU firmware upgrade command
        /// 12.
        /// </summary>
        private void RecvFirmwareUpgradeReq(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendMcuUpgrade"].ToString()
            };
            switch (frame.Data[0])
            {
                case 0:
                    msg.Details = GetResultString(frame.Data[0], "Dict_NoPowerOffWhenStartCheck");
                    break;
                case 1:
                    msg.Details = GetResultString(frame.Data[0], "Dict_PowerOffWhenNewest");
                    break;
                case 2:
                    msg.Details = GetResultString(frame.Data[0], "Dict_NoPowerOffWhenUpgrading");
                    break;
                case 3:
                    msg.Details = GetResultString(frame.Data[0], "Dict_PowerOffWhenUpgradeSuccess");
                    break;
                case 4:
                    msg.Details = GetResultString(frame.Data[0], "Dict_PowerOffWhenUpgradeFail");
                    break;
                default:
                    msg.Details = GetResultString(frame.Data[0], "Dict_Unknown");
                    msg.MsgType = MsgType.Error;
                    break;
            }

            SendToShowControl(msg);
        }

        /// <summary>
        /// Announces the size of the incoming upgrade package and prepares a new file for the
        /// chunks that follow.
        /// </summary>
        private void RecvNotifyUpgradePackageSize(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendMcuFileSize"].ToString()
            };
            // The first four payload bytes are turned into an Int32 by Function.BytetoIn32, which
            // decides the byte order.
            msg.Details = string.Format("UpgradePackageSize: {0} Byte",
                Function.BytetoIn32(frame.Data.Take(4).ToArray()));
            SendToShowControl(msg);
            PortSever.SendData<byte[]>(13, null, PortVer);
            // Each size notice starts a new file under specifyProtocolDir, named with a
            // millisecond timestamp (yyyyMMddHHmmssfff). Later command 14 chunks are written
            // there.
            otaSavedFilePath = Path.Combine(specifyProtocolDir, "ota_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".bin");
        }

        /// <summary>
        /// Handles one upgrade chunk: a four-byte offset followed by the data. A payload of exactly
        /// four bytes marks the end of the transfer.
        /// </summary>
        private void RecvUpgradePackageTrans(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendMcuFileInfo"].ToString()
            };
            // The offset is only displayed; it is not passed to SaveFile.
            msg.Details = string.Format("Offset: {0}", Function.BytetoIn32(frame.Data.Take(4).ToArray()));
            SendToShowControl(msg);
            // Everything after the offset is the chunk. A 260-byte payload gives 256 data bytes
            // with the end flag false; a 4-byte payload gives an empty chunk with the flag true. A
            // payload under four bytes gives an empty chunk with the flag false, since Take with a
            // negative count yields nothing.
            byte[] array = frame.Data.Skip(4).Take(frame.Data.Length - 4).ToArray();
            // Relies on otaSavedFilePath having been set by an earlier command 13.
            SaveFile(otaSavedFilePath, array, frame.Data.Length == 4);
            // Every chunk, including the final empty one, is acknowledged with an empty command
            // 14.
            PortSever.SendData<byte[]>(14, null, PortVer);
            if (frame.Data.Length == 4)
            {
                // After the final chunk, later product-info replies report the upgraded version.
                DataModel.ProVer = DataModel.ProUpgradedVer;
            }
        }

        /// <summary>
        /// Byte 0 is the result (1 means success), byte 1 the data-point count, and the rest the
        /// cached data points.
        /// </summary>
        private void RecvGetDpCache(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendGetDpCache"].ToString()
            };
            if (frame.Data[0] != 1)
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_Fail");
                msg.MsgType = MsgType.Error;
            }
            else
            {
                msg.Details = string.Format("{0}, DPNum: {1}", GetResultString(frame.Data[0], "Dict_Success"),
                    frame.Data[1]);
                // The data points from byte 2 onward are decoded only when the count is above
                // zero. The count is not checked against what is decoded.
                if (frame.Data[1] > 0)
                {
                    msg.Details += "\r\n\r\n";
                    msg.Details += dataPointBLL.GetDpShowText(
                        frame.Data.Skip(2).Take(frame.Data.Length - 2).ToArray(), DpInfo,
                        out bool success);
                    if (!success)
                        msg.MsgType = MsgType.Error;
                }
            }

            SendToShowControl(msg);
        }

        /// <summary>
        /// The public requests below send a command number with an empty or one-byte payload; the
        /// answers arrive through DataAnalysis.
        /// </summary>
        public void ResetWiFi()
        {
            PortSever.SendData<byte[]>(3, null, PortVer);
        }

        /// <summary>
        /// Command 4 with payload 1 requests AP configuration mode.
        /// </summary>
        public void SetAPModel()
        {
            PortSever.SendData<byte>(4, 1, PortVer);
        }

        /// <summary>
        /// Command 4 with payload 0 requests EZ configuration mode.
        /// </summary>
        public void SetEZModel()
        {
            PortSever.SendData<byte>(4, 0, PortVer);
        }

        public void GetlocalTime()
        {
            PortSever.SendData<byte[]>(6, null, PortVer);
        }

        public void FuncTest()
        {
            PortSever.SendData<byte[]>(7, null, PortVer);
        }

        public void QueryRssi()
        {
            PortSever.SendData<byte[]>(11, null, PortVer);
        }

        /// <summary>
        /// A single byte 0 asks the module for all cached data points.
        /// </summary>
        public void GetAllDpCache()
        {
            PortSever.SendData<byte>(16, 0, PortVer);
        }

        /// <summary>
        /// Builds the payload as a count followed by each key. Keys 101 and 102 give [2, 101, 102].
        /// The casts keep only the low 8 bits, so counts or keys above 255 wrap. An empty list
        /// gives a payload of just [0], the same value GetAllDpCache sends.
        /// </summary>
        public void GetDpCache(List<CommonCheckModel<int>> list)
        {
            List<byte> data = new List<byte>();
            data.Add((byte)list.Count);
            list.ForEach(p => data.Add((byte)p.Key));
            PortSever.SendData<byte[]>(16, data.ToArray(), PortVer);
        }

        public void UpgradeFirmwareModule()
        {
            PortSever.SendData<byte[]>(10, null, PortVer);
        }

        public void UpgradeMcuFirmware()
        {
            PortSever.SendData<byte[]>(12, null, PortVer);
        }

        /// <summary>
        /// Normal data points go out as command 5 and anything else as command 8, with the payload
        /// built by GetReportByte. A DPCmdInfo is unwrapped and also passed to SendData. Any other
        /// object is cast with as byte[], which gives null for non-arrays. The result is whatever
        /// SendData returns.
        /// </summary>
        public bool ReportCmd(object data, DpDataType dType, int tType, string devId)
        {
            byte cmdType = (byte)((dType == DpDataType.NormalDp) ? 5 : 8);

            if (data is DPCmdInfo)
            {
                DPCmdInfo cmdInfo = data as DPCmdInfo;
                return PortSever.SendData(cmdType, GetReportByte(cmdInfo.DpCmdBytes, dType, (WiFiLowPowerDpTimeType)tType), PortVer, cmdInfo);
            }
            else
            {
                return PortSever.SendData(cmdType, GetReportByte(data as byte[], dType, (WiFiLowPowerDpTimeType)tType), PortVer);
            }
        }

        /// <summary>
        /// Normal data points are sent unchanged. Other reports are prefixed with a flag byte (1
        /// for WithLocalTime, otherwise 0) and the bytes GetTimeByte returns for the current time
        /// with argument 2000. The clock is read once per call.
        /// </summary>
        private byte[] GetReportByte(byte[] bytes, DpDataType dType, WiFiLowPowerDpTimeType tType)
        {
            if (dType == DpDataType.NormalDp)
            {
                return bytes;
            }

            List<byte> list = new List<byte>();
            DateTime time = DateTime.Now;
            if (tType == WiFiLowPowerDpTimeType.WithLocalTime)
            {
                list.Add((byte)1);
            }
            else
            {
                list.Add((byte)0);
            }

            list.AddRange(GetTimeByte(time, 2000));
            list.AddRange(bytes);
            return list.ToArray();
        }
    }
}
