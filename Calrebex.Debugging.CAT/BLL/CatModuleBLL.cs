/*
 * Acts as the module end of a serial link. It answers command frames that start with 0x55 0xAA,
 * builds most replies from the values held in DataModel, and passes every handled frame to
 * SendToShowControl for display. Start registers DataReceived, starts a 15-second heartbeat timer,
 * and at once sends a heartbeat and a product-info query. The first heartbeat reply then triggers
 * QueryStatus, and the first product-info reply triggers SendDevNetStatus, gated by isFirstStart
 * and isSendStatus. Firmware upgrade runs as a chain: StartUpgrade announces the length,
 * RecvUpgradeStart sends chunk zero, and each RecvTransFile reply sends the next chunk until the
 * file is done.
 */
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Calrebex.Debugging.CAT.Model;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Debugging.Common.Sever;
using Calrebex.Module;
using Calrebex.Util;
using Help = Calrebex.Debugging.Common.Help;

namespace Calrebex.Debugging.CAT.BLL
{
    /// <summary>
    /// framePattern, PortSever, PortVer, heartbeatTimer, isFirstStart, isSendStatus, dataPointBLL
    /// and DpInfo are used here but declared in BaseBLL. mcuFileOffset and repeatTime are shared
    /// only by RecvUpgradeStart and RecvTransFile. otaVer is compared with each transfer reply's
    /// version byte to decide whether that reply carries a status byte and takes part in retry
    /// counting.
    /// </summary>
    public class CatModuleBLL : BaseBLL
    {
        /// <summary>
        /// 升级文件发送偏移
        /// </summary>
        private int mcuFileOffset = 0;

        /// <summary>
        /// 升级失败重试次数
        /// </summary>
        private int repeatTime = 0;

        /// <summary>
        /// 设备OTA协议版本
        /// </summary>
        private byte otaVer = 0x04;

        /// <summary>
        /// CAT数据模型
        /// </summary>
        public CatModuleModel DataModel;

        /// <summary>
        /// 模组升级文件
        /// </summary>
        public byte[] UpgradeFileBytes;

        /// <summary>
        /// Call only after the port is connected: when the port is closed, nothing is registered
        /// and no timer starts.
        /// </summary>
        public void Start()
        {
            // Only frames whose header matches these two bytes are delivered to DataReceived by
            // the registration below.
            framePattern = new ComFrameModel
            {
                Header = new byte[] { 0x55, 0xAA }
            };

            if (PortSever != null && PortSever.ConnectEntity.IsOpen)
            {
                StartCheckProInfoTimer(DataModel);
                // The handler registration goes through CommonSever's FrameHandler, so PortSever
                // must be a CommonSever instance here.
                CommonSever PortServer = PortSever as CommonSever;
                PortServer.FrameHandler.RegisterFrameReceivedHandler<ComFrameModel>(framePattern, DataReceived);

                Thread.Sleep(10);
                // The timer is created once and reused across Start and Stop cycles, so the Tick
                // handler is attached only once even when Start is called repeatedly.
                if (heartbeatTimer == null)
                {
                    heartbeatTimer = new DispatcherTimer();
                    heartbeatTimer.Tick += HeartbeatTimerTick;
                    // DispatcherTimer ticks on the dispatcher thread that created it; a heartbeat
                    // goes out every 15 seconds while the timer runs.
                    heartbeatTimer.Interval = new TimeSpan(0, 0, 15);
                }
                heartbeatTimer.Start();
                // Both flags are re-armed on each Start, so the first heartbeat reply and the
                // first product-info reply after a restart trigger their follow-up sends again.
                isFirstStart = true;
                isSendStatus = true;
                // Sends a heartbeat at once, because the timer's first tick comes only after a
                // full 15-second interval.
                HeartbeatTimerTick(null, null);
                QueryProInfo();
            }
        }

        /// <summary>
        /// Stops both timers; DataReceived stays registered with the frame handler.
        /// </summary>
        public void Stop()
        {
            StopCheckProdInfoTimer();
            heartbeatTimer?.Stop();
        }

        /// <summary>
        /// Entry point for every matched frame. Any exception thrown while parsing or replying,
        /// such as indexing past the end of a short Data array, is caught here.
        /// </summary>
        private void DataReceived(object sender, ComFrameModel frame)
        {
            try
            {
                // Rebuilds the raw bytes from the frame, using the given field flags, only for the
                // hex dump in the log line.
                byte[] recvedDataArray = CommunicationHelper.ConvertFrameToBytes(frame, FrameFieldType.Header | FrameFieldType.Version | FrameFieldType.Cmd | FrameFieldType.Length).ToArray();
                GlobalParas.Log.Info(GlobalParas.DebugModuleName + "-接收的串口数据为：" + Help.Function.ByteToHexStr(recvedDataArray));
                DataAnalysis(frame);
            }
            catch (Exception ex)
            {
                GlobalParas.Log.Error(GlobalParas.DebugModuleName + "-接收串口数据异常：" + ex?.ToString());
                // Shows the exception message to the user through the messenger channel. The
                // exception is not rethrown, so later frames are still processed.
                Messenger.Default.Send<string>(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
            }
        }

        private void DataAnalysis(ComFrameModel frame)
        {
            // Only the first command byte selects the handler. Codes not listed here fall through
            // to DefaultSend with the Cat helper type.
            switch (frame.CMD[0])
            {
                case CatCmdCommon.HeartbeatInfoReq:
                    RecvHeartbeat(frame);
                    break;

                case CatCmdCommon.QueryStatusReq:
                    RecvQueryProInfo(frame);
                    break;

                case CatCmdCommon.CatWorkModeReq:
                    RecvQueryWorkMode(frame);
                    break;

                case CatCmdCommon.DevNetStatusReq:
                    RecvDevNetStatus(frame);
                    break;

                case CatCmdCommon.ModuleResetReq:
                    RecvReset(frame);
                    break;

                case CatCmdCommon.SetModeReq:
                    RecvSetWorkMode(frame);
                    break;

                case CatCmdCommon.McuReportRealTimeReq:
                    RecvReportStatus(frame);
                    break;

                case CatCmdCommon.StartUpgradeReq:
                    RecvUpgradeStart(frame);
                    break;

                case CatCmdCommon.TransOtaFileReq:
                    RecvTransFile(frame);
                    break;

                case CatCmdCommon.GreenTimeReq:
                    RecvQueryGreenTime(frame);
                    break;

                case CatCmdCommon.CheckModuleFunReq:
                    RecvCheckModuleFunc(frame);
                    break;

                case CatCmdCommon.MemoryReq:
                    RecvQueryMemory(frame);
                    break;

                case CatCmdCommon.LocalTimeReq:
                    RecvQueryLocalTime(frame);
                    break;

                case CatCmdCommon.OpenWeatherReq:
                    RecvOpenWeatherFunc(frame);
                    break;

                case CatCmdCommon.SendWeatherReq:
                    RecvSendWeatherData(frame);
                    break;

                case CatCmdCommon.SyncReportStatusReq:
                    RecvSyncReportStatus(frame);
                    break;

                case CatCmdCommon.RssiReq:
                    RecvGetSignalStrength(frame);
                    break;

                case CatCmdCommon.StopHeartbeatReq:
                    RecvStopHeartbeat(frame);
                    break;

                case CatCmdCommon.CurrentNetStatusReq:
                    RecvNetStatus(frame);
                    break;

                case CatCmdCommon.ModuleMacReq:
                    RecvGetMac(frame);
                    break;

                case CatCmdCommon.SubCmd:
                    RecvSubCmd(frame);
                    break;

                case CatCmdCommon.SpecialSubCmd:
                    RecvSpecialSubCmd(frame);
                    break;

                default:
                    DefaultSend(frame, DebugHelperType.Cat);
                    break;
            }
        }

        /// <summary>
        /// Replies with four bytes: the SIM-detect, auth and calibrate keys, then the function
        /// signal strength. Each value is cast to byte, so only its low eight bits are sent.
        /// </summary>
        private void RecvCheckModuleFunc(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendCheckModuleFunc"].ToString()
            };
            SendToShowControl(msg);

            List<byte> data = new List<byte>();
            data.Add((byte)DataModel.SIMDetect.Key);
            data.Add((byte)DataModel.Auth.Key);
            data.Add((byte)DataModel.Calibrate.Key);
            data.Add((byte)DataModel.ModuleFuncSignalStrength);

            PortSever.SendData(CatCmdCommon.CheckModuleFunReq, data.ToArray(), PortVer);
        }

        /// <summary>
        /// The reply always starts by echoing the subcommand byte, and the matching branch appends
        /// its status bytes. For an unmatched subcommand, Description stays unset and the reply is
        /// that single byte. Example: request [GNSS-position sub, ctrl, type] yields reply [sub,
        /// GpsFuncStatus, GpsFuncType], while ctrl and type are only shown in Details.
        /// </summary>
        private void RecvSpecialSubCmd(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame
            };
            msg.Details = "SubCmd: 0x" + frame.Data[0].ToString("x2").ToUpper();

            List<byte> data = new List<byte>();
            data.Add(frame.Data[0]);
            if (frame.Data[0] == CatCmdCommon.McuSendGNSSPositionReq)
            {
                msg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendGNSSPosition"].ToString();
                msg.Details += string.Format(", Control Command: {0}, Position Type: {1}", frame.Data[1], frame.Data[2]);
                data.Add((byte)DataModel.GpsFuncStatus.Key);
                data.Add((byte)DataModel.GpsFuncType.Key);
            }
            else if (frame.Data[0] == CatCmdCommon.McuSendWiFiPositionReq)
            {
                msg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendWiFiPosition"].ToString();
                data.Add((byte)DataModel.WifiFuncStatus.Key);
            }
            else if (frame.Data[0] == CatCmdCommon.McuSendResetGNSSReq)
            {
                msg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendResetGNSS"].ToString();
                msg.Details += string.Format(", GPIO: {0}, Level: {1}", frame.Data[1], frame.Data[2]);
                data.Add((byte)DataModel.GPSResetStatus.Key);
            }
            else if (frame.Data[0] == CatCmdCommon.McuSendMainPowerReq)
            {
                msg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendMainPower"].ToString();
                // Only 0 and 1 add text to Details; any other power value adds nothing and raises
                // no warning, and the reply is sent anyway.
                if (frame.Data[1] == 0)
                    msg.Details += ", " + GetStatusString(frame.Data[1], "Dict_CloseMains");
                else if (frame.Data[1] == 1)
                    msg.Details += ", " + GetStatusString(frame.Data[1], "Dict_OpenMains");
                data.Add((byte)DataModel.GnssMainPowerState.Key);
            }
            else if (frame.Data[0] == CatCmdCommon.McuSendGnssSwitchReq)
            {
                msg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendGnssSwitch"].ToString();
                if (frame.Data[1] == 0)
                    msg.Details += ", " + GetStatusString(frame.Data[1], "Dict_Closed");
                else if (frame.Data[1] == 1)
                    msg.Details += ", " + GetStatusString(frame.Data[1], "Dict_Opened");
                data.Add((byte)DataModel.GnssSwitch.Key);
            }
            else if (frame.Data[0] == CatCmdCommon.McuSendVolumeSetReq)
            {
                msg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendVolumeSet"].ToString();
                // An unknown volume type only marks the message as a warning; the reply still
                // carries the configured VolumeType and VolumeSetResult.
                if (frame.Data[1] == 1)
                    msg.Details += ", " + GetTypeString(frame.Data[1], "Dict_LocalVolume");
                else if (frame.Data[1] == 2)
                    msg.Details += ", " + GetTypeString(frame.Data[1], "Dict_ConverseVolume");
                else
                {
                    msg.Details += ", " + GetTypeString(frame.Data[1], "Dict_Unknown");
                    msg.MsgType = MsgType.Waring;
                }
                msg.Details += string.Format(", Volume:{0}", frame.Data[2]);
                data.Add((byte)DataModel.VolumeType.Key);
                data.Add((byte)DataModel.VolumeSetResult.Key);
            }

            SendToShowControl(msg);

            PortSever.SendData(CatCmdCommon.SpecialSubCmd, data.ToArray(), PortVer);
        }

        /// <summary>
        /// Replies with a status byte followed by a MAC address. It sends 0x00 plus the address
        /// bytes on success, or 0x01 plus six zero bytes when no address was read.
        /// </summary>
        private void RecvGetMac(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendGetModuleMac"].ToString()
            };
            SendToShowControl(msg);

            List<byte> mData = new List<byte>();

            try
            {
                NetworkInterface[] nis = NetworkInterface.GetAllNetworkInterfaces();

                // The break means only the first interface returned is used, whatever its type. If
                // that interface has an empty physical address, the count stays 0 and the failure
                // reply is sent.
                foreach (NetworkInterface ni in nis)
                {
                    mData.AddRange(ni.GetPhysicalAddress().GetAddressBytes());
                    break;
                }
            }
            catch (Exception ex)
            {
                // Discards any partial bytes so that an exception always leads to the failure
                // reply.
                mData.Clear();
                GlobalParas.Log.Error(GlobalParas.DebugModuleName + "-获取MAC错误：" + ex);
            }
            
            if (mData.Count > 0)
            {
                // Prefixes the success status so the address follows it, for example [00, a1..a6]
                // for a six-byte address.
                mData.Insert(0, 0x00);
            } 
            else
            {
                mData.Add(0x01);
                mData.AddRange(new byte[6]);
            }

            PortSever.SendData(CatCmdCommon.ModuleMacReq, mData.ToArray(), PortVer);
        }

        /// <summary>
        /// Handles the general subcommand family, with the subcommand in Data[0]. Description
        /// starts null, so the += lines simply set it. Most branches append status to the echoed
        /// subcommand byte, and the shared reply at the end sends it. The call and SMS-notify
        /// branches instead send their own replies, or none, and return early.
        /// </summary>
        private void RecvSubCmd(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame
            };
            msg.Details = "SubCmd: 0x" + frame.Data[0].ToString("x2").ToUpper();

            List<byte> data = new List<byte>();
            data.Add(frame.Data[0]);
            if (frame.Data[0] == CatCmdCommon.McuSendCatWorkModeReq)
            {
                msg.Description += SingletonInfo.GetInstance().globalresdic["Cmd_McuSendCatWorkMode"].ToString();
                data.Add((byte)DataModel.CatWorkModel.Key);
            }
            else if (frame.Data[0] == CatCmdCommon.McuSendIMSIReq)
            {
                msg.Description += SingletonInfo.GetInstance().globalresdic["Cmd_McuSendIMSI"].ToString();
                // The IMSI, IMCI and IMEI branches append the configured text as UTF-8 only when
                // it is non-empty. Otherwise the reply is just the echoed subcommand byte.
                if (!string.IsNullOrEmpty(DataModel.InputIMSI))
                    data.AddRange(Encoding.UTF8.GetBytes(DataModel.InputIMSI));
            }
            else if (frame.Data[0] == CatCmdCommon.McuSendIMCIReq)
            {
                msg.Description += SingletonInfo.GetInstance().globalresdic["Cmd_McuSendIMCI"].ToString();
                if (!string.IsNullOrEmpty(DataModel.InputIMCI))
                    data.AddRange(Encoding.UTF8.GetBytes(DataModel.InputIMCI));
            }
            else if (frame.Data[0] == CatCmdCommon.McuSendGetIMEIReq)
            {
                msg.Description += SingletonInfo.GetInstance().globalresdic["Cmd_McuSendGetIMEI"].ToString();
                if (!string.IsNullOrEmpty(DataModel.InputIMEI))
                    data.AddRange(Encoding.UTF8.GetBytes(DataModel.InputIMEI));
            }
            else if (frame.Data[0] == CatCmdCommon.McuSendGNSSInfoReq)
            {
                msg.Description += SingletonInfo.GetInstance().globalresdic["Cmd_McuSendGNSSInfo"].ToString();
                data.Add((byte)DataModel.GpsInfoStatus.Key);
                if (!string.IsNullOrEmpty(DataModel.GpsPositionInfo))
                    data.AddRange(Encoding.UTF8.GetBytes(DataModel.GpsPositionInfo));
            }
            else if (frame.Data[0] == CatCmdCommon.McuSendGNSSSignalReq)
            {
                msg.Description += SingletonInfo.GetInstance().globalresdic["Cmd_McuSendGNSSSignal"].ToString();
                data.Add((byte)DataModel.SignalStrenStatus.Key);
                data.Add((byte)DataModel.GpsSignalStrength);
            }
            else if (frame.Data[0] == CatCmdCommon.McuSendGNSSSpeedReq)
            {
                msg.Description += SingletonInfo.GetInstance().globalresdic["Cmd_McuSendGNSSSpeed"].ToString();
                data.Add((byte)DataModel.GpsSpeedStatus.Key);
                // The speed bytes come from Help.Function.Int2ByteArray, so their count and byte
                // order follow that helper.
                data.AddRange(Help.Function.Int2ByteArray(DataModel.GpsSpeed));
            }
            else if (frame.Data[0] == CatCmdCommon.McuSendWiFiInfoReq)
            {
                msg.Description += SingletonInfo.GetInstance().globalresdic["Cmd_McuSendWiFiInfo"].ToString();
                data.Add((byte)DataModel.ApInfoNum);
                if (!string.IsNullOrEmpty(DataModel.WiFiPositionInfo))
                    data.AddRange(Encoding.UTF8.GetBytes(DataModel.WiFiPositionInfo));
            }
            else if (frame.Data[0] == CatCmdCommon.McuSendLBSPositionReq)
            {
                msg.Description += SingletonInfo.GetInstance().globalresdic["Cmd_McuSendLBSPosition"].ToString();
                data.Add((byte)DataModel.LBSPositionStatus.Key);
                data.AddRange(Encoding.UTF8.GetBytes(DataModel.LBSPositionInfo));
            }
            else if (frame.Data[0] == CatCmdCommon.McuSendMainsStateReq)
            {
                msg.Description += SingletonInfo.GetInstance().globalresdic["Cmd_McuSendMainsState"].ToString();
                data.Add((byte)DataModel.GetMainsState.Key);
            }
            else if (frame.Data[0] == CatCmdCommon.McuSendCallRelaReq)
            {
                // Data[1] selects the call action. Values 1 to 4 each get their own three-byte
                // reply [call sub, action, result]. Value 0, an incoming-call reminder, is display
                // only. Any other value changes neither the description nor the reply, and nothing
                // is sent.
                if (frame.Data[1] == 0)
                {
                    msg.Description += SingletonInfo.GetInstance().globalresdic["Cmd_McuSendIncomingCallReminder"].ToString();
                } else if (frame.Data[1] == 1)
                {
                    msg.Description += SingletonInfo.GetInstance().globalresdic["Cmd_McuSendCallOut"].ToString();
                    // The phone number is the UTF-8 text after the two header bytes.
                    msg.Details += ", Phone Number:" + Encoding.UTF8.GetString(frame.Data.Skip(2).ToArray());
                    PortSever.SendData(CatCmdCommon.SubCmd, new byte[] { CatCmdCommon.McuSendCallRelaReq, 0x01, (byte)DataModel.ExhaleResult.Key }, PortVer);
                }
                else if (frame.Data[1] == 2)
                {
                    msg.Description += SingletonInfo.GetInstance().globalresdic["Cmd_McuSendPhoneAnswer"].ToString();
                    PortSever.SendData(CatCmdCommon.SubCmd, new byte[] { CatCmdCommon.McuSendCallRelaReq, 0x02, (byte)DataModel.PhoneAnswerRes.Key }, PortVer);
                }
                else if (frame.Data[1] == 3)
                {
                    msg.Description += SingletonInfo.GetInstance().globalresdic["Cmd_McuSendPhoneHangUp"].ToString();
                    PortSever.SendData(CatCmdCommon.SubCmd, new byte[] { CatCmdCommon.McuSendCallRelaReq, 0x03, (byte)DataModel.HangUpResult.Key }, PortVer);
                }
                else if (frame.Data[1] == 4)
                {
                    msg.Description += SingletonInfo.GetInstance().globalresdic["Cmd_McuSendPhoneStateQuery"].ToString();
                    PortSever.SendData(CatCmdCommon.SubCmd, new byte[] { CatCmdCommon.McuSendCallRelaReq, 0x04, (byte)DataModel.StateQueryResult.Key }, PortVer);
                }

                SendToShowControl(msg);
                // Returns early so the shared reply at the end, which holds only the echoed
                // subcommand byte, is not sent in addition.
                return;
            }
            else if (frame.Data[0] == CatCmdCommon.McuSendMessageReq)
            {
                // Data[1] 0 is a send-result notification: Data[2] is shown as success (1), fail
                // (0) or unknown, and no reply is sent. Data[1] 1 carries an outgoing message. Any
                // other value falls through to the shared reply, which holds only the subcommand
                // byte.
                if (frame.Data[1] == 0)
                {
                    msg.Description += SingletonInfo.GetInstance().globalresdic["Cmd_McuSendSMSNotify"].ToString();
                    if (frame.Data[2] == 1)
                        msg.Details += ", " + GetResultString(frame.Data[2], "Dict_Success");
                    else if (frame.Data[2] == 0)
                        msg.Details += ", " + GetResultString(frame.Data[2], "Dict_Fail");
                    else
                    {
                        msg.Details += ", " + GetResultString(frame.Data[2], "Dict_Unknown");
                        msg.MsgType = MsgType.Waring;
                    }
                    SendToShowControl(msg);
                    return;
                }
                else if (frame.Data[1] == 1)
                {
                    msg.Description += SingletonInfo.GetInstance().globalresdic["Cmd_McuSendMessage"].ToString();
                    // The payload after the two header bytes is GB2312-encoded JSON. If
                    // deserialization returns null, the ?. operators leave the number and text
                    // blank in Details.
                    SendMessageModel sendMessageModel = JsonConvert.DeserializeObject<SendMessageModel>(Encoding.GetEncoding("gb2312").GetString(frame.Data.Skip(2).ToArray()));
                    msg.Details += ", n:" + sendMessageModel?.PhoneNumber + ", c:" + sendMessageModel?.Message;

                    // The reply becomes [message sub, 0x01, SendSMSResult] and goes out through
                    // the shared send below.
                    data.AddRange(new byte[] { 0x01, (byte)DataModel.SendSMSResult.Key });
                }
            }
            else if (frame.Data[0] == CatCmdCommon.McuSendPowerQueryReq)
            {
                msg.Description += SingletonInfo.GetInstance().globalresdic["Cmd_McuSendPowerQuery"].ToString();
                data.Add((byte)DataModel.BatteryPower);
            }
            else if (frame.Data[0] == CatCmdCommon.McuSendChargeStateQueryReq)
            {
                msg.Description += SingletonInfo.GetInstance().globalresdic["Cmd_McuSendChargeStateQuery"].ToString();
                data.Add((byte)DataModel.ChargeStatus.Key);
            }
            else if (frame.Data[0] == CatCmdCommon.McuSendSDKAudioPlayReq)
            {
                // Request layout: Data[1] is the port (0 or 1), Data[2] the control word (0 to 3),
                // Data[3] the file format (1 to 5), and the remaining bytes the UTF-8 path. Any
                // out-of-range field marks a warning but does not change the reply.
                msg.Description += SingletonInfo.GetInstance().globalresdic["Cmd_McuSendSDKAudioPlay"].ToString();
                if (frame.Data[1] == 0)
                    msg.Details += ", " + GetDataString("port", frame.Data[1], "Dict_LocalTrumpt");
                else if (frame.Data[1] == 1)
                    msg.Details += ", " + GetDataString("port", frame.Data[1], "Dict_UplinkPlay");
                else
                {
                    msg.Details += ", " + GetDataString("port", frame.Data[1], "Dict_Unknown");
                    msg.MsgType = MsgType.Waring;
                }

                if (frame.Data[2] == 0)
                    msg.Details += ", " + GetDataString("control word", frame.Data[2], "Dict_Stop");
                else if (frame.Data[2] == 1)
                    msg.Details += ", " + GetDataString("control word", frame.Data[2], "Dict_Play");
                else if (frame.Data[2] == 2)
                    msg.Details += ", " + GetDataString("control word", frame.Data[2], "Dict_Pause");
                else if (frame.Data[2] == 3)
                    msg.Details += ", " + GetDataString("control word", frame.Data[2], "Dict_Restore");
                else
                {
                    msg.Details += ", " + GetDataString("control word", frame.Data[2], "Dict_Unknown");
                    msg.MsgType = MsgType.Waring;
                }

                // Formats 1 to 5 are shown with the SDKAudioFileFormatType entry at the same
                // index, so that collection must have entries up to index 5.
                if (frame.Data[3] == 1)
                    msg.Details += string.Format(", file format:{0}({1})", frame.Data[3], DataModel.SDKAudioFileFormatType[1]);
                else if (frame.Data[3] == 2)
                    msg.Details += string.Format(", file format:{0}({1})", frame.Data[3], DataModel.SDKAudioFileFormatType[2]);
                else if (frame.Data[3] == 3)
                    msg.Details += string.Format(", file format:{0}({1})", frame.Data[3], DataModel.SDKAudioFileFormatType[3]);
                else if (frame.Data[3] == 4)
                    msg.Details += string.Format(", file format:{0}({1})", frame.Data[3], DataModel.SDKAudioFileFormatType[4]);
                else if (frame.Data[3] == 5)
                    msg.Details += string.Format(", file format:{0}({1})", frame.Data[3], DataModel.SDKAudioFileFormatType[5]);
                else
                {
                    msg.Details += ", " + GetDataString("file format", frame.Data[3], "Dict_Unknown");
                    msg.MsgType = MsgType.Waring;
                }
                msg.Details += ", Path:" + Encoding.UTF8.GetString(frame.Data.Skip(4).ToArray());

                // The reply holds the four configured values, whatever the request contained.
                data.AddRange(new byte[] { (byte)DataModel.Port.Key, (byte)DataModel.ControlWord.Key, (byte)DataModel.FileFormat.Key, (byte)DataModel.AudioStatus.Key });
            }
            else if (frame.Data[0] == CatCmdCommon.McuSendAudioStateQueryReq)
            {
                msg.Description += SingletonInfo.GetInstance().globalresdic["Cmd_McuSendAudioStateQuery"].ToString();
                data.AddRange(new byte[] { (byte)DataModel.PlayStatus.Key, (byte)DataModel.PlayResult.Key });
            }

            SendToShowControl(msg);

            PortSever.SendData(CatCmdCommon.SubCmd, data.ToArray(), PortVer);
        }

        /// <summary>
        /// Display only; no reply is sent for this command.
        /// </summary>
        private void RecvSendWeatherData(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame
            };
            msg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendWeatherInfo"].ToString();

            SendToShowControl(msg);
        }

        /// <summary>
        /// Data is a run of length-prefixed names. For example, [6 'c.city' 7 't.local'] gives
        /// "c.city" then "t.local", with i going 0, 7, 15. Each name is decoded with the system
        /// default encoding.
        /// </summary>
        private void RecvOpenWeatherFunc(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame
            };
            msg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendOpenWeatherFunc"].ToString();

            msg.Details = "WeatherData: ";
            List<string> para = new List<string>();
            // i jumps over one length byte plus that many text bytes. A length that runs past the
            // end only makes Take return fewer bytes.
            for (int i = 0; i < frame.Data.Length;)
            {
                para.Add(Encoding.Default.GetString(frame.Data.Skip(i + 1).Take(frame.Data[i]).ToArray()));
                i += (frame.Data[i] + 1);
            }

            msg.Details += string.Join(", ", para.ToArray());

            SendToShowControl(msg);

            // Reply is [result, error]. The error byte is 0 on success and the configured
            // OpenWeatherErr otherwise.
            byte[] mData = new byte[2];
            mData[0] = (byte)DataModel.OpenWeatherResult.Key;
            mData[1] = DataModel.OpenWeatherResult.Key == ResultType.Success ? (byte)0x00 : (byte)DataModel.OpenWeatherErr.Key;

            PortSever.SendData(CatCmdCommon.OpenWeatherReq, mData, PortVer);

            // After a successful open reply, the weather data for the requested names is built and
            // sent on a background task. The task is not awaited, so this handler returns first.
            if (DataModel.OpenWeatherResult.Key == ResultType.Success)
            {
                Task.Run(() =>
                {
                    return PortSever.SendData(CatCmdCommon.SendWeatherReq, GetWeatherBytes(para), PortVer);
                });

            }
        }

        /// <summary>
        /// Returns [0, SendWeatherErr] on any error, or [1] followed by one record per requested
        /// value. Records come from GetStringWeatherInfo and GetIntegerWeatherInfo. Each name's
        /// type and day count are looked up in Config\Weather.json under the application base
        /// folder.
        /// </summary>
        private byte[] GetWeatherBytes(List<string> weather)
        {
            List<byte> weatherBytes = new List<byte>();

            if (DataModel.SendWeatherResult.Key == ResultType.Fail)
            {
                weatherBytes.Add((byte)0);
                weatherBytes.Add((byte)DataModel.SendWeatherErr.Key);
                // A configured send failure short-circuits before the config file is read.
                return weatherBytes.ToArray();
            }

            WeatherModel config = null;
            string configPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Config\Weather.json");
            if (File.Exists(configPath))
            {
                config = Help.Function.JsonDiserialData<WeatherModel>(configPath);
            }

            // A missing file, a null result from deserialization or an empty Data list all give
            // the error reply.
            if (config == null || config.Data == null || config.Data.Count <= 0)
            {
                weatherBytes.Add((byte)0);
                weatherBytes.Add((byte)DataModel.SendWeatherErr.Key);
                return weatherBytes.ToArray();
            }

            // Sunrise and sunset default to UTC now and UTC now plus 8 hours. When "t.local" was
            // requested, local now and local now plus 8 hours are used instead.
            string sunRise = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm");
            string sunSet = DateTime.UtcNow.AddHours(8).ToString("yyyy-MM-dd HH:mm");
            var res = weather.FindAll(new Predicate<string>(delegate (string p) { return p == "t.local"; }));
            if (res.Any())
            {
                sunRise = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                sunSet = DateTime.Now.AddHours(8).ToString("yyyy-MM-dd HH:mm");
            }

            // The day count comes from the last dot-separated part of a name containing "w.date",
            // for example "w.date.3" gives 3. Without such a name, or with a value of 0 or less,
            // it is 1.
            int ForecastDaysCount = 1;
            string mform = weather.FirstOrDefault(p => p.Contains("w.date"));
            if(mform != null)
                ForecastDaysCount = int.Parse(mform.Split('.')[mform.Split('.').Length - 1]);
            if (ForecastDaysCount <= 0)
                ForecastDaysCount = 1;

            weatherBytes.Add((byte)1);
            int ForecastDays = 0;
            foreach (string p in weather)
            {
                // Date and time-type names only steer the values above and produce no record of
                // their own.
                if (p.Contains("w.date") || p == "t.unix" || p == "t.local")
                    continue;
                // Matches the part after the first dot against the config Key, so "w.k" looks up
                // key "k".
                WeatherDetailModel item = config.Data.FirstOrDefault(delegate (WeatherDetailModel t) { return p.Split('.')[1] == t.Key; });
                if (item == null)
                {
                    // Clears records already built so an unknown name yields only the two-byte
                    // error reply.
                    weatherBytes.Clear();
                    weatherBytes.Add((byte)0);
                    weatherBytes.Add((byte)DataModel.SendWeatherErr.Key);
                    return weatherBytes.ToArray();
                }

                // An empty ForecastDays in the config means 1.
                ForecastDays = string.IsNullOrEmpty(item.ForecastDays) ? 1 : int.Parse(item.ForecastDays);

                // Area, city and province always give one string record from DataModel, with null
                // sent as an empty string. The day count is not applied to them.
                if (p == "c.area")
                {
                    weatherBytes.AddRange(GetStringWeatherInfo(p, DataModel.DistrictAndCounty == null ? "" : DataModel.DistrictAndCounty));
                }
                else if (p == "c.city")
                {
                    weatherBytes.AddRange(GetStringWeatherInfo(p, DataModel.City == null ? "" : DataModel.City));
                }
                else if (p == "c.province")
                {
                    weatherBytes.AddRange(GetStringWeatherInfo(p, DataModel.Province == null ? "" : DataModel.Province));
                }
                else if (item.Value == "0")
                {
                    // The config day count is capped by the requested count and raised to at least
                    // 1. Example: config "7" with "w.date.3" gives 3 records, named w.k.0, w.k.1
                    // and w.k.2; a day count of 1 gives one record named w.k.
                    if (ForecastDaysCount < ForecastDays)
                        ForecastDays = ForecastDaysCount;
                    if (ForecastDays < 1)
                        ForecastDays = 1;
                    if (ForecastDays == 1)
                        weatherBytes.AddRange(GetIntegerWeatherInfo(p));
                    else
                    {
                        for (int i = 0; i < ForecastDays; i++)
                        {
                            weatherBytes.AddRange(GetIntegerWeatherInfo(p + "." + i));
                        }
                    }
                }
                else if (item.Value == "1")
                {
                    if (ForecastDaysCount < ForecastDays)
                        ForecastDays = ForecastDaysCount;
                    if (ForecastDays < 1)
                        ForecastDays = 1;
                    // String fields other than sunrise and sunset all carry this fixed text.
                    string stringVal = "晴";
                    if (p == "w.sunSet")
                        stringVal = sunSet;
                    else if (p == "w.sunRise")
                        stringVal = sunRise;
                    if (ForecastDays == 1)
                        weatherBytes.AddRange(GetStringWeatherInfo(p, stringVal));
                    else
                    {
                        for (int i = 0; i < ForecastDays; i++)
                        {
                            weatherBytes.AddRange(GetStringWeatherInfo(p + "." + i, stringVal));
                        }
                    }
                }
                else
                {
                    weatherBytes.Clear();
                    weatherBytes.Add((byte)0);
                    weatherBytes.Add((byte)DataModel.SendWeatherErr.Key);
                    return weatherBytes.ToArray();
                }
            }

            return weatherBytes.ToArray();
        }

        /// <summary>
        /// Builds one string record: [name length][UTF-8 name][1][value length][UTF-8 value].
        /// Example: ("c.city", "X") gives 06 'c.city' 01 01 'X'. Each length is cast to byte, so
        /// text longer than 255 bytes gets a wrapped length.
        /// </summary>
        private byte[] GetStringWeatherInfo(string name, string val)
        {
            List<byte> weatherBytes = new List<byte>();
            byte[] byteName = Encoding.UTF8.GetBytes(name);
            weatherBytes.Add((byte)byteName.Length);
            weatherBytes.AddRange(byteName);
            weatherBytes.Add(1); // string type
            byte[] byteVal = Encoding.UTF8.GetBytes(val);
            weatherBytes.Add((byte)byteVal.Length);
            weatherBytes.AddRange(byteVal);
            return weatherBytes.ToArray();
        }

        /// <summary>
        /// Builds one integer record: [name length][UTF-8 name][0][4] followed by four value bytes.
        /// </summary>
        private byte[] GetIntegerWeatherInfo(string name)
        {
            List<byte> weatherBytes = new List<byte>();
            byte[] byteName = Encoding.UTF8.GetBytes(name);
            weatherBytes.Add((byte)byteName.Length);
            weatherBytes.AddRange(byteName);
            weatherBytes.Add(0); // int type
            weatherBytes.Add(4); // int length
            // Only the exact name "w.conditionNum" gets these bytes. Per-day names such as
            // "w.conditionNum.0" get four zero bytes.
            if (name == "w.conditionNum")
                weatherBytes.AddRange(new byte[] { 0, 0, 0, 120 });
            else
                weatherBytes.AddRange(new byte[4]);
            return weatherBytes.ToArray();
        }

        /// <summary>
        /// Each transfer reply triggers the next chunk. A chunk is a 4-byte offset followed by up
        /// to OtaTransEveryLen file bytes. The offset is advanced before the status check so a
        /// success moves on. For replies whose version byte equals otaVer, Data[0] is a status: a
        /// failure rolls the offset back to resend the same chunk. Once repeatTime has reached 3 on
        /// a failure, no further chunk is sent.
        /// </summary>
        private void RecvTransFile(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendMcuFileInfo"].ToString()
            };

            if (frame.Version[0] == otaVer && frame.Data[0] != 0x00)
            {
                msg.MsgType = MsgType.Waring;
                msg.Details = GetResultString(frame.Data[0], "Dict_Fail");
            }

            SendToShowControl(msg);

            // Example with a 600-byte file and 256-byte chunks. RecvUpgradeStart sends bytes 0 to
            // 255. The replies then move the offset to 256 (full chunk), 512 (the last 88 bytes),
            // 768 (length only) and 1024 (finished).
            mcuFileOffset += DataModel.OtaTransEveryLen;

            if (frame.Version[0] == otaVer)
            {
                // repeatTime counts sends since the last success. A send at 1 then two failed
                // resends reach 3, and the third failure stops the transfer here.
                if (repeatTime >= 3 && frame.Data[0] != 0x00)
                {
                    return;
                }

                if (frame.Data[0] == 0x00)
                {
                    repeatTime = 0;
                }
                else
                {
                    mcuFileOffset -= DataModel.OtaTransEveryLen;
                }
            }

            Task.Run(() =>
             {
                 var data = new List<byte>();
                 // Finished once the offset has passed the file length by a whole chunk, meaning
                 // the length-only packet was already sent. The product info is then queried
                 // again.
                 if (mcuFileOffset - DataModel.OtaTransEveryLen >= UpgradeFileBytes.Length)
                 {
                //升级完成，接下来查询协议版本
                QueryProInfo();
                     return;
                 }
                 else if (mcuFileOffset >= UpgradeFileBytes.Length)
                 {
                     // When the offset is past the end, the packet holds only the file length and
                     // no data, and it marks the end of the file.
                     data.AddRange(Help.Function.Int32toByte(UpgradeFileBytes.Length));
                 }
                 else if (mcuFileOffset + DataModel.OtaTransEveryLen >= UpgradeFileBytes.Length)
                 {
                     data.AddRange(Help.Function.Int32toByte(mcuFileOffset));
                     // The last partial chunk sends whatever bytes remain from the offset.
                     data.AddRange(UpgradeFileBytes.Skip(mcuFileOffset).Take(UpgradeFileBytes.Length - mcuFileOffset).ToArray());
                 }
                 else
                 {
                     data.AddRange(Help.Function.Int32toByte(mcuFileOffset));
                     data.AddRange(UpgradeFileBytes.Skip(mcuFileOffset).Take(DataModel.OtaTransEveryLen).ToArray());
                 }

                 PortSever.SendData(CatCmdCommon.TransOtaFileReq, data.ToArray(), PortVer);

                 // Retry counting applies only to replies using otaVer. Replies with other
                 // versions advance the offset on every reply.
                 if (frame.Version[0] == otaVer)
                     repeatTime++;

             });
        }

        /// <summary>
        /// Data[0] selects the chunk size: 0 gives 256 bytes, 1 gives 512 and 2 gives 1024. Any
        /// other value shows a warning and sends no chunk, so the transfer does not start.
        /// </summary>
        private void RecvUpgradeStart(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendStartUpgrade"].ToString()
            };

            if (frame.Data[0] == 0x00)
            {
                DataModel.OtaTransEveryLen = 256;
            }
            else if (frame.Data[0] == 0x01)
            {
                DataModel.OtaTransEveryLen = 512;
            }
            else if (frame.Data[0] == 0x02)
            {
                DataModel.OtaTransEveryLen = 1024;
            }
            else
            {
                msg.Details = SingletonInfo.GetInstance().globalresdic["Cmd_PackSizeError"].ToString();
                msg.MsgType = MsgType.Waring;
                SendToShowControl(msg);
                return;
            }

            msg.Details = string.Format("PackSize: {0} Byte", DataModel.OtaTransEveryLen);
            SendToShowControl(msg);

            // Both counters are reset so a new upgrade starts from offset 0 with a fresh retry
            // count.
            mcuFileOffset = 0;
            repeatTime = 0;

            // Sends the first chunk at offset 0, or the whole file if it fits in one chunk.
            // UpgradeFileBytes must already be set, as StartUpgrade checks before announcing.
            Task.Run(() =>
            {
                var data = new List<byte>();
                data.AddRange(Help.Function.Int32toByte(0));

                if (DataModel.OtaTransEveryLen >= UpgradeFileBytes.Length)
                {
                    data.AddRange(UpgradeFileBytes);
                }
                else
                {
                    data.AddRange(UpgradeFileBytes.Take(DataModel.OtaTransEveryLen).ToArray());
                }

                PortSever.SendData(CatCmdCommon.TransOtaFileReq, data.ToArray(), PortVer);

                repeatTime++;
            });
        }

        /// <summary>
        /// Decodes the reported data points with dataPointBLL against DpInfo. The reply is 0x01
        /// when decoding succeeded and 0x00 when it failed, which also marks the message as a
        /// warning.
        /// </summary>
        private void RecvSyncReportStatus(ComFrameModel frame)
        {
            var msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendSynchronizedReport"].ToString()
            };

            bool dpResult;
            msg.Details = dataPointBLL.GetDpShowText(frame.Data, DpInfo, out dpResult);
            var res = 0x01;
            if (!dpResult)
            {
                msg.MsgType = MsgType.Waring;
                res = 0x00;
            }
            SendToShowControl(msg);

            PortSever.SendData(0x23, (byte)res, PortVer);
        }

        /// <summary>
        /// Same decoding as the synchronized report, but display only, with no reply.
        /// </summary>
        private void RecvReportStatus(ComFrameModel frame)
        {
            var msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendRealTimeReport"].ToString()
            };

            bool dpResult;
            msg.Details = dataPointBLL.GetDpShowText(frame.Data, DpInfo, out dpResult);
            if (!dpResult)
                msg.MsgType = MsgType.Waring;

            SendToShowControl(msg);
        }

        private void RecvQueryMemory(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendGetMemory"].ToString()
            };
            SendToShowControl(msg);

            // A negative memory size is sent as 0; the value goes out as four bytes from
            // Int32toByte.
            PortSever.SendData(CatCmdCommon.MemoryReq, Help.Function.Int32toByte(DataModel.MemorySize < 0 ? 0 : DataModel.MemorySize), PortVer);
        }

        private void RecvNetStatus(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendCurrentNetStatus"].ToString()
            };
            SendToShowControl(msg);

            PortSever.SendData(CatCmdCommon.CurrentNetStatusReq, (byte)DataModel.GetNetStatus.Key, PortVer);
        }

        /// <summary>
        /// Answers with an empty frame, then stops the heartbeat timer. The next Start restarts it.
        /// </summary>
        private void RecvStopHeartbeat(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendCloseHeartbeat"].ToString()
            };
            SendToShowControl(msg);

            PortSever.SendData(CatCmdCommon.StopHeartbeatReq, null, PortVer);

            heartbeatTimer?.Stop();
        }

        private void RecvGetSignalStrength(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendCurrentRSSI"].ToString()
            };
            SendToShowControl(msg);

            // The strength is sent only when the result is Success and the value lies in 1 to 31.
            // Anything else, for example 32 or 0, is sent as 0x00.
            byte signalStrength = (DataModel.SignalStrengthResult.Key == ResultType.Success 
                && (DataModel.SignalStrength >= 1 && DataModel.SignalStrength <= 31)) ? (byte)DataModel.SignalStrength : (byte)0x00;
            PortSever.SendData(CatCmdCommon.RssiReq, signalStrength, PortVer);
        }

        /// <summary>
        /// Reply is a leading 1 followed by the local date bytes from GetDateByte.
        /// </summary>
        private void RecvQueryLocalTime(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendLocalTime"].ToString()
            };
            SendToShowControl(msg);

            List<byte> data = new List<byte>();
            data.Add(1);
            data.AddRange(GetDateByte(DateTime.Now));

            PortSever.SendData(CatCmdCommon.LocalTimeReq, data.ToArray(), PortVer);
        }

        /// <summary>
        /// Reply is a leading 1 followed by the bytes GetTimeByte builds from UTC now with the
        /// argument 2000.
        /// </summary>
        private void RecvQueryGreenTime(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendGreenTime"].ToString()
            };
            SendToShowControl(msg);

            List<byte> data = new List<byte>();
            data.Add(1);
            data.AddRange(GetTimeByte(DateTime.UtcNow, 2000));
            PortSever.SendData(CatCmdCommon.GreenTimeReq, data.ToArray(), PortVer);
        }

        private void RecvSetWorkMode(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendSetWorkMode"].ToString()
            };

            // Only modes 0, 1 and 4 are named. Any other value marks a warning, but the reply is
            // still sent.
            if (frame.Data[0] == 0x00)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_SmallestMode");
            }
            else if (frame.Data[0] == 0x01)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_FullFunctionMode");
            }
            else if (frame.Data[0] == 0x04)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_FlightMode");
            }
            else
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_Unknown");
                msg.MsgType = MsgType.Waring;
            }

            SendToShowControl(msg);

            // The reply is 0x01 on failure and 0x00 otherwise. This is the reverse of the
            // synchronized report reply, where 0x01 means success.
            PortSever.SendData(CatCmdCommon.SetModeReq, (byte)(DataModel.SetResult.Key == ResultType.Fail ? 0x01 : 0x00), PortVer);
        }

        private void RecvReset(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModuleResetReq"].ToString()
            };
            SendToShowControl(msg);

            // Acknowledges the reset with an empty frame.
            PortSever.SendData(CatCmdCommon.ModuleResetReq, null, PortVer);
        }

        /// <summary>
        /// The mode is told apart by data length, taken from the first two DataLength bytes. A
        /// length of 0 and a length of 2 are the two accepted forms; with length 2, Data[0] and
        /// Data[1] are shown as GPIO numbers. Any other length is a warning. No reply is sent.
        /// </summary>
        private void RecvQueryWorkMode(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSenWorkMode"].ToString()
            };
            int dataLen = Help.Function.Byte2int(frame.DataLength.Take(2).ToArray());
            if (dataLen == 0)
            {
                msg.Details = SingletonInfo.GetInstance().globalresdic["Dict_MCUandModule"].ToString();
            }
            else if (dataLen == 2)
            {
                msg.Details = SingletonInfo.GetInstance().globalresdic["Dict_ModuleSigle"].ToString();
                msg.Details += string.Format(", LedGPIO: {0}, ResetGPIO: {1}", frame.Data[0], frame.Data[1]);
            }
            else
            {
                msg.Details = SingletonInfo.GetInstance().globalresdic["Cmd_DataLenError"].ToString();
                msg.MsgType = MsgType.Waring;
            }

            SendToShowControl(msg);
        }

        private void RecvDevNetStatus(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendDevNetStatus"].ToString()
            };
            SendToShowControl(msg);
        }

        /// <summary>
        /// OpenFunction runs on DataModel before the payload is parsed. The payload is UTF-8 JSON
        /// for CatPrdInfoModel, and a null result still displays with blank fields.
        /// </summary>
        private void RecvQueryProInfo(ComFrameModel frame)
        {
            OpenFunction(DataModel);
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_QueryStatusRsp"].ToString()
            };
            CatPrdInfoModel tmpCatPrdInfoModel = JsonConvert.DeserializeObject<CatPrdInfoModel>(System.Text.Encoding.UTF8.GetString(frame.Data));
            msg.Details = string.Format("PID: {0}, Version: {1}, Power: {2}", tmpCatPrdInfoModel?.Pid, tmpCatPrdInfoModel?.Ver, tmpCatPrdInfoModel?.Power);
            if (!string.IsNullOrEmpty(tmpCatPrdInfoModel?.Apn))
                msg.Details += ", APN: " + tmpCatPrdInfoModel?.Apn;

            SendToShowControl(msg);

            // Only the first product-info reply after Start sends the device network status, and
            // the flag is cleared so later replies do not.
            if (isSendStatus)
            {
                SendDevNetStatus();
                isSendStatus = false;
            }
        }

        /// <summary>
        /// Only the first heartbeat reply after Start changes the description and sends the status
        /// query. Later replies from the timer are only displayed.
        /// </summary>
        private void RecvHeartbeat(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_HeartbeatInfoRsp"].ToString()
            };
            //发送状态类查询指令和开始循环心跳
            if (isFirstStart)
            {
                msg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendHeartBeatReply"].ToString();
                QueryStatus();
                isFirstStart = false;
            }

            SendToShowControl(msg);
        }

        #region SendMsg

        /// <summary>
        /// Does nothing when no upgrade file is loaded. The chunk size is reset to 0 so it is set
        /// only by the device's start reply, and the file length goes out as four bytes.
        /// </summary>
        public void StartUpgrade()
        {
            if (UpgradeFileBytes == null
                || UpgradeFileBytes.Length == 0)
                return;
            //重置
            DataModel.OtaTransEveryLen = 0;
            PortSever.SendData(CatCmdCommon.StartUpgradeReq, Help.Function.Int32toByte(UpgradeFileBytes.Length), PortVer);
        }

        /// <summary>
        /// Sends data-point commands with command 0x06. A DPCmdInfo passes its bytes plus the info
        /// object itself. Anything else is sent as a byte array, and a value that is not a byte
        /// array is sent as null data.
        /// </summary>
        public bool SendDpInfo(object obj, string devId)
        {
            if (obj is DPCmdInfo)
            {
                DPCmdInfo DpInfo = obj as DPCmdInfo;
                return PortSever.SendData(0x06, DpInfo.DpCmdBytes, PortVer, DpInfo);
            }
            else
            {
                return PortSever.SendData(0x06, obj as byte[], PortVer);
            }
        }

        public void QueryWorkMode()
        {
            PortSever.SendData(CatCmdCommon.CatWorkModeReq, null, PortVer);
        }

        public void SendDevNetStatus()
        {
            PortSever.SendData(CatCmdCommon.DevNetStatusReq, (byte)DataModel.NetStatus.Key, PortVer);
        }

        public void QueryProInfo()
        {
            PortSever.SendData(CatCmdCommon.QueryStatusReq, null, PortVer);
        }

        /// <summary>
        /// Sent once, after the first heartbeat reply following Start.
        /// </summary>
        public void QueryStatus()
        {
            PortSever.SendData(0x08, null, PortVer);
        }

        /// <summary>
        /// Called by the timer and also directly from Start with null arguments; the arguments are
        /// not read.
        /// </summary>
        private void HeartbeatTimerTick(object sender, EventArgs e)
        {
            PortSever.SendData(CatCmdCommon.HeartbeatInfoReq, null, PortVer);
        }

        #region Test

        /// <summary>
        /// 来电提醒上行
        /// </summary>
        public void ComingReminder()
        {
            // The frame is [call sub, 0x00] followed by the UTF-8 phone number, the same layout
            // RecvSubCmd accepts as an incoming-call reminder.
            List<byte> data = new List<byte>();
            data.AddRange(new byte[] { CatCmdCommon.McuSendCallRelaReq, 0x00 });
            data.AddRange(Encoding.UTF8.GetBytes(DataModel.IncomingPhoneNum));
            PortSever.SendData(CatCmdCommon.SubCmd, data.ToArray(), PortVer);
        }

        /// <summary>
        /// 短信通知上行
        /// </summary>
        public void SMSNotify()
        {
            // The frame is [message sub, 0x00] followed by GB2312-encoded JSON for the number,
            // time and text. This matches the encoding RecvSubCmd uses to read message frames.
            List<byte> data = new List<byte>();
            data.AddRange(new byte[] { CatCmdCommon.McuSendMessageReq, 0x00 });
            SMSNotifyModel mm = new SMSNotifyModel
            {
                PhoneNumber = DataModel.PhoneNumber,
                Time = DataModel.SMSTime.ToString(),
                Message = DataModel.Message
            };
            data.AddRange(Encoding.GetEncoding("gb2312").GetBytes(JsonConvert.SerializeObject(mm)));
            PortSever.SendData(CatCmdCommon.SubCmd, data.ToArray(), PortVer);
        }

        #endregion

        #endregion
    }
}
