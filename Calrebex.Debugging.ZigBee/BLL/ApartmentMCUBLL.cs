/*
 * Emulates the MCU side of a serial ZigBee door-lock link for debugging. It decodes frames from
 * the module, shows them in the UI, sends the MCU's automatic replies, and builds the commands a
 * user triggers. Start registers DataReceived for frames that match a header and version pattern.
 * DataAnalysis then routes each frame by its first command byte to a Recv handler. Each handler
 * fills a ZigBeeFrameMsgModel for SendToShowControl and may answer through PortSever. DataModel is
 * the shared state: product settings, network status, OTA fields, and the observable password and
 * card lists. The OTA exchange is a loop: an accepted upgrade notice seeds otaCurrentOffset and
 * otaCurrentEverySize, and each content reply advances them until the firmware size is reached.
 * Most user commands send a wake frame first; several then pause 20 ms before the real command.
 */
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Enum.ZigBee;
using ModuleNetStatus = Calrebex.Debugging.Common.Enum.ZigBee.ModuleNetStatus;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Debugging.Common.Sever;
using Calrebex.Debugging.ZigBee.Model;
using Calrebex.Module;
using Calrebex.Util;

namespace Calrebex.Debugging.ZigBee.BLL
{
    /// <summary>
    /// Members used here but not declared here, such as PortSever, PortVer, testReplyType,
    /// isFirstStart, SendToShowControl, DefaultSend, GetStatusString and GetResultString, come from
    /// the base class.
    /// </summary>
    public class ApartmentMCUBLL : BaseBLL
    {
        /// <summary>
        /// Shared model behind the UI. It must be assigned before frames arrive or user commands
        /// run, because almost every handler reads or writes it without a null check.
        /// </summary>
        public ApartmentMCUModel DataModel;
        /// <summary>
        /// Byte offset of the next firmware chunk to request. It is seeded from DataModel.OTAOffset
        /// when a notice is accepted, then moved to offset plus received length after each content
        /// reply. It is written from thread-pool tasks.
        /// </summary>
        int otaCurrentOffset;
        /// <summary>
        /// Chunk length asked for in each content request. It is sent as a single byte, so it is
        /// kept at 255 or less. It is shrunk for the final chunk so the request does not run past
        /// the firmware size.
        /// </summary>
        int otaCurrentEverySize;

        /// <summary>
        /// Must run after the port is opened. If PortSever is null or its connection is closed,
        /// nothing is registered and no frame from the module reaches DataReceived.
        /// </summary>
        public void Start()
        {
            // Pattern handed to the frame handler: two header bytes plus the current port version.
            // Only frames matching it are delivered to DataReceived.
            zigBeeFramePattern = new ZigBeeFrameModel()
            {
                Header = new byte[] { 0x55, 0xAA },
                Version = PortVer
            };

            isFirstStart = true;

            // Casting to ZigBeeSever means PortSever must be that type here. The handler is the
            // only entry point for received data in this class.
            if (PortSever != null && PortSever.ConnectEntity.IsOpen)
            {
                (PortSever as ZigBeeSever).FrameHandler.RegisterFrameReceivedHandler<ZigBeeFrameModel>(zigBeeFramePattern, DataReceived);
            }
        }

        #region 数据接收
        /// <summary>
        /// Entry point for matched frames. The try block catches any exception thrown while
        /// decoding or replying on this call path, logs it, and shows its message. Work started
        /// with Task.Run or the thread pool inside handlers is outside this try.
        /// </summary>
        private void DataReceived(object sender, ZigBeeFrameModel frame)
        {
            try
            {
                // The log line covers the serial number, command, data and length fields only;
                // header and version bytes are left out of the hex dump.
                byte[] tempBytes = CommunicationHelper.ConvertFrameToBytes(frame, FrameFieldType.SN | FrameFieldType.Cmd | FrameFieldType.Data | FrameFieldType.Length).ToArray();
                GlobalParas.Log.Info(GlobalParas.DebugMCUName + "-接收的串口数据为：" + Function.ByteToHexStr(tempBytes));
                DataAnalysis(frame);
            }
            catch (Exception ex)
            {
                GlobalParas.Log.Error(string.Format("{0}-接收串口数据异常：{1}", GlobalParas.DebugMCUName, ex.ToString()));
                Messenger.Default.Send(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
            }
        }

        private void DataAnalysis(ZigBeeFrameModel frame)
        {
            // In manual-reply mode every frame is dropped here. Nothing is displayed and no
            // automatic reply is sent, leaving answers to the user.
            if (testReplyType == TestReplyType.ManualReply) return;
            // Routing uses only the first byte of CMD. Any value not listed falls to DefaultSend
            // with the ZigBee helper type.
            switch ((ZigBeeCMD)frame.CMD[0])
            {
                case ZigBeeCMD.WakeUp:
                    RecvWakeUp(frame);
                    break;

                case ZigBeeCMD.QueryProductInfo:
                    RecvGetProductInfo(frame);
                    break;

                case ZigBeeCMD.QueryModuleNetworkStatus:
                    RecvGetModuleNetwork(frame);
                    break;

                case ZigBeeCMD.ConfigModule:
                    RecvConfigModuleInfo(frame);
                    break;

                case ZigBeeCMD.Normal:
                    RecvCmd(frame);
                    break;

                case ZigBeeCMD.AutoReport:
                    RecvAutoReport(frame);
                    break;

                case ZigBeeCMD.ZigbeeTranOrder:
                    RecvZigbeeTransactionNotice(frame);
                    break;

                case ZigBeeCMD.DynamicPasswordUnlock:
                    RecvDynamicPasswordUnlock(frame);
                    break;

                case ZigBeeCMD.OffLinePasswordUnlock:
                    RecvOpenByOutLinePwd(frame);
                    break;

                case ZigBeeCMD.FunctionTest:
                    RecvFuncTest(frame);
                    break;

                case ZigBeeCMD.QueryMcuVersion:
                    RecvQueryMcuVersion(frame);
                    break;

                case ZigBeeCMD.OtaUpgradeNotice:
                    RecvOTAUpgradeNotice(frame);
                    break;

                case ZigBeeCMD.OtaContentReq:
                    RecvOTAContentReq(frame);
                    break;

                case ZigBeeCMD.OtaResultReport:
                    RecvOTAResultReport(frame);
                    break;

                case ZigBeeCMD.StateReport:
                    RecvZigBeeState(frame);
                    break;

                case ZigBeeCMD.QueryTime:
                    RecvSyncTime(frame);
                    break;

                default:
                    DefaultSend(frame, DebugHelperType.ZigBee);
                    break;
            }
        }

        /// <summary>
        /// Classifies a wake frame by its two serial-number bytes. 55 AA is a wake started by the
        /// module and gets a wake reply. 00 00 is the answer to our own wake. Anything else is
        /// shown as an error.
        /// </summary>
        private void RecvWakeUp(ZigBeeFrameModel frame)
        {
            ZigBeeFrameMsgModel frameMsg = new ZigBeeFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendWakeUp"].ToString()
            };
            //Tuya协议,主动对串口的唤醒
            if (frame.SerialNumber[0] == 0x55 && frame.SerialNumber[1] == 0xAA)
            {
                frameMsg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendWakeUp"].ToString();
                // Prepends seven zero bytes to the header before display, so a two-byte header
                // becomes nine bytes. This changes the received frame itself, because
                // frameMsg.Data refers to the same object.
                List<byte> Header = new List<byte>();
                Header.AddRange(new byte[7]);
                Header.AddRange(frameMsg.Data.Header);
                frameMsg.Data.Header = Header.ToArray();
                // Only this branch sends a reply: a WakeUp command with no data, using 55 AA as
                // the serial number.
                SendToShowControl(frameMsg);

                //通知模块唤醒成功
                PortSever.SendData<byte[]>((int)ZigBeeCMD.WakeUp, null, PortVer, new byte[] { 0x55, 0xAA });
            }
            // 主控的唤醒回复
            else if (frame.SerialNumber[0] == 0x00 && frame.SerialNumber[1] == 0x00)
            {
                frameMsg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendWakeUpRsp"].ToString();
                SendToShowControl(frameMsg);
            }
            else
            {
                frameMsg.MsgType = MsgType.Error;
                frameMsg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_WakeUpError"].ToString();
                SendToShowControl(frameMsg);
            }
        }

        /// <summary>
        /// Answers a product-info query by echoing the request's serial number so the module can
        /// pair the reply with its request.
        /// </summary>
        private void RecvGetProductInfo(ZigBeeFrameModel frame)
        {
            ZigBeeFrameMsgModel frameMsg = new ZigBeeFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_QueryProductInfoReq"].ToString()
            };


            SendToShowControl(frameMsg);

            List<byte> data = new List<byte>();
            // The reply payload starts with UTF-8 JSON holding PID and version, with null members
            // dropped by GetRemoveNullJsonStr.
            data.AddRange(Encoding.UTF8.GetBytes(GetRemoveNullJsonStr(new PrdInfoModel() { Pid = DataModel.PID, Ver = DataModel.ProVer })));
            // One trailing byte follows the JSON: 0x01 when SupportOta is Yes, otherwise 0x00. For
            // example, Yes produces JSON bytes followed by 01.
            data.Add((byte)(DataModel.SupportOta.Key == BoolType.Yes ? 0x01 : 0x00));

            PortSever.SendData<byte[]>((int)ZigBeeCMD.QueryProductInfo, data.ToArray(), PortVer, frame.SerialNumber);
        }

        /// <summary>
        /// Display-only handler that also records the reported status in
        /// DataModel.CurrentNetworkStatus; no reply is sent.
        /// </summary>
        private void RecvGetModuleNetwork(ZigBeeFrameModel frame)
        {
            ZigBeeFrameMsgModel frameMsg = new ZigBeeFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendQueryNetStatus"].ToString()
            };
            // Reads only the first data byte. An empty Data array throws here, and DataReceived
            // catches it.
            switch (frame.Data[0])
            {
                case (int)ModuleNetStatus.GatewayNotConnected:
                    frameMsg.Details = GetStatusString(frame.Data[0], "Dict_GatewayNotConnected");
                    DataModel.CurrentNetworkStatus = ModuleNetStatus.GatewayNotConnected;
                    break;

                case (int)ModuleNetStatus.GatewayConnected:
                    frameMsg.Details = GetStatusString(frame.Data[0], "Dict_GatewayConnected");
                    DataModel.CurrentNetworkStatus = ModuleNetStatus.GatewayConnected;
                    break;

                case (int)ModuleNetStatus.ServerEntered:
                    frameMsg.Details = GetStatusString(frame.Data[0], "Dict_ServerEntered");
                    DataModel.CurrentNetworkStatus = ModuleNetStatus.ServerEntered;
                    break;

                case (int)ModuleNetStatus.GatewayAndServerConnected:
                    frameMsg.Details = GetStatusString(frame.Data[0], "Dict_GatewayAndServerConnected");
                    DataModel.CurrentNetworkStatus = ModuleNetStatus.GatewayAndServerConnected;
                    break;

                case (int)ModuleNetStatus.ServerNotConnected:
                    frameMsg.Details = GetStatusString(frame.Data[0], "Dict_ServerNotConnected");
                    DataModel.CurrentNetworkStatus = ModuleNetStatus.ServerNotConnected;
                    break;

                case (int)ModuleNetStatus.GatewayConnectedNoServer:
                    frameMsg.Details = GetStatusString(frame.Data[0], "Dict_GatewayConnectedNoServer");
                    DataModel.CurrentNetworkStatus = ModuleNetStatus.GatewayConnectedNoServer;
                    break;

                case (int)ModuleNetStatus.TransReportSucceeded:
                    frameMsg.Details = GetStatusString(frame.Data[0], "Dict_TransReportSucceeded");
                    DataModel.CurrentNetworkStatus = ModuleNetStatus.TransReportSucceeded;
                    break;

                case (int)ModuleNetStatus.TransReportFailed:
                    frameMsg.Details = GetStatusString(frame.Data[0], "Dict_TransReportFailed");
                    DataModel.CurrentNetworkStatus = ModuleNetStatus.TransReportFailed;
                    break;

                case (int)ModuleNetStatus.TransReportTimeOut:
                    frameMsg.Details = GetStatusString(frame.Data[0], "Dict_TransReportTimeOut");
                    DataModel.CurrentNetworkStatus = ModuleNetStatus.TransReportTimeOut;
                    break;

                case (int)ModuleNetStatus.TransReportBusy:
                    frameMsg.Details = GetStatusString(frame.Data[0], "Dict_TransReportBusy");
                    DataModel.CurrentNetworkStatus = ModuleNetStatus.TransReportBusy;
                    break;

                // An unknown status resets CurrentNetworkStatus to None and marks the message as
                // an error, so a stale status is not kept.
                default:
                    frameMsg.Details = GetStatusString(frame.Data[0], "Dict_Unknown");
                    DataModel.CurrentNetworkStatus = ModuleNetStatus.None;
                    frameMsg.MsgType = MsgType.Error;
                    break;
            }
            SendToShowControl(frameMsg);
        }

        /// <summary>
        /// Result byte 0x00 is success and 0x01 is failure; any other value is shown as unknown.
        /// Both non-zero cases are flagged as errors. No reply is sent.
        /// </summary>
        private void RecvConfigModuleInfo(ZigBeeFrameModel frame)
        {
            ZigBeeFrameMsgModel frameMsg = new ZigBeeFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendConfModule"].ToString()
            };
            if (frame.Data[0] == 0x00)
            {
                frameMsg.Details = GetResultString(frame.Data[0], "Dict_Success");
            }
            else if (frame.Data[0] == 0x01)
            {
                frameMsg.Details = GetResultString(frame.Data[0], "Dict_Fail");
                frameMsg.MsgType = MsgType.Error;
            }
            else
            {
                frameMsg.Details = GetResultString(frame.Data[0], "Dict_Unknown");
                frameMsg.MsgType = MsgType.Error;
            }
            SendToShowControl(frameMsg);
        }

        /// <summary>
        /// Handles a data-point command from the module in three steps: display it, acknowledge at
        /// once with the single byte 0x00 under the same serial number, then process it on a
        /// background task.
        /// </summary>
        private void RecvCmd(ZigBeeFrameModel frame)
        {
            ZigBeeFrameMsgModel frameMsg = new ZigBeeFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_DownDpInfo"].ToString()
            };
            SendToShowControl(frameMsg);

            PortSever.SendData((int)ZigBeeCMD.Normal, (byte)0x00, PortVer, frame.SerialNumber);

            // TransactionReport runs on a separate task, so the acknowledgement above is queued
            // first. Exceptions inside the task do not reach DataReceived's catch.
            Task.Run(() => TransactionReport(frame));
        }

        /// <summary>
        /// Uses the same status labels as the network query. Unlike RecvGetModuleNetwork and
        /// RecvZigbeeTransactionNotice, it leaves CurrentNetworkStatus unchanged and sends nothing
        /// back.
        /// </summary>
        private void RecvAutoReport(ZigBeeFrameModel frame)
        {
            ZigBeeFrameMsgModel frameMsg = new ZigBeeFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendDataThing"].ToString()
            };
            switch (frame.Data[0])
            {
                case (int)ModuleNetStatus.GatewayNotConnected:
                    frameMsg.Details = GetStatusString(frame.Data[0], "Dict_GatewayNotConnected");
                    break;

                case (int)ModuleNetStatus.GatewayConnected:
                    frameMsg.Details = GetStatusString(frame.Data[0], "Dict_GatewayConnected");
                    break;

                case (int)ModuleNetStatus.ServerEntered:
                    frameMsg.Details = GetStatusString(frame.Data[0], "Dict_ServerEntered");
                    break;

                case (int)ModuleNetStatus.GatewayAndServerConnected:
                    frameMsg.Details = GetStatusString(frame.Data[0], "Dict_GatewayAndServerConnected");
                    break;

                case (int)ModuleNetStatus.ServerNotConnected:
                    frameMsg.Details = GetStatusString(frame.Data[0], "Dict_ServerNotConnected");
                    break;

                case (int)ModuleNetStatus.GatewayConnectedNoServer:
                    frameMsg.Details = GetStatusString(frame.Data[0], "Dict_GatewayConnectedNoServer");
                    break;

                case (int)ModuleNetStatus.TransReportSucceeded:
                    frameMsg.Details = GetStatusString(frame.Data[0], "Dict_TransReportSucceeded");
                    break;

                case (int)ModuleNetStatus.TransReportFailed:
                    frameMsg.Details = GetStatusString(frame.Data[0], "Dict_TransReportFailed");
                    break;

                case (int)ModuleNetStatus.TransReportTimeOut:
                    frameMsg.Details = GetStatusString(frame.Data[0], "Dict_TransReportTimeOut");
                    break;

                case (int)ModuleNetStatus.TransReportBusy:
                    frameMsg.Details = GetStatusString(frame.Data[0], "Dict_TransReportBusy");
                    break;

                default:
                    frameMsg.Details = GetStatusString(frame.Data[0], "Dict_Unknown");
                    frameMsg.MsgType = MsgType.Error;
                    break;
            }

            SendToShowControl(frameMsg);
        }

        /// <summary>
        /// Records the status like RecvGetModuleNetwork, then always echoes the status byte back
        /// under the same serial number.
        /// </summary>
        private void RecvZigbeeTransactionNotice(ZigBeeFrameModel frame)
        {
            ZigBeeFrameMsgModel frameMsg = new ZigBeeFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendThingNotification"].ToString()
            };
            switch (frame.Data[0])
            {
                case (int)ModuleNetStatus.GatewayNotConnected:
                    frameMsg.Details = GetStatusString(frame.Data[0], "Dict_GatewayNotConnected");
                    DataModel.CurrentNetworkStatus = ModuleNetStatus.GatewayNotConnected;
                    break;

                case (int)ModuleNetStatus.GatewayConnected:
                    frameMsg.Details = GetStatusString(frame.Data[0], "Dict_GatewayConnected");
                    DataModel.CurrentNetworkStatus = ModuleNetStatus.GatewayConnected;
                    break;

                case (int)ModuleNetStatus.ServerEntered:
                    frameMsg.Details = GetStatusString(frame.Data[0], "Dict_ServerEntered");
                    DataModel.CurrentNetworkStatus = ModuleNetStatus.ServerEntered;
                    break;

                case (int)ModuleNetStatus.GatewayAndServerConnected:
                    frameMsg.Details = GetStatusString(frame.Data[0], "Dict_GatewayAndServerConnected");
                    DataModel.CurrentNetworkStatus = ModuleNetStatus.GatewayAndServerConnected;
                    break;

                case (int)ModuleNetStatus.ServerNotConnected:
                    frameMsg.Details = GetStatusString(frame.Data[0], "Dict_ServerNotConnected");
                    DataModel.CurrentNetworkStatus = ModuleNetStatus.ServerNotConnected;
                    break;

                case (int)ModuleNetStatus.GatewayConnectedNoServer:
                    frameMsg.Details = GetStatusString(frame.Data[0], "Dict_GatewayConnectedNoServer");
                    DataModel.CurrentNetworkStatus = ModuleNetStatus.GatewayConnectedNoServer;
                    break;

                case (int)ModuleNetStatus.TransReportSucceeded:
                    frameMsg.Details = GetStatusString(frame.Data[0], "Dict_TransReportSucceeded");
                    DataModel.CurrentNetworkStatus = ModuleNetStatus.TransReportSucceeded;
                    break;

                case (int)ModuleNetStatus.TransReportFailed:
                    frameMsg.Details = GetStatusString(frame.Data[0], "Dict_TransReportFailed");
                    DataModel.CurrentNetworkStatus = ModuleNetStatus.TransReportFailed;
                    break;

                case (int)ModuleNetStatus.TransReportTimeOut:
                    frameMsg.Details = GetStatusString(frame.Data[0], "Dict_TransReportTimeOut");
                    DataModel.CurrentNetworkStatus = ModuleNetStatus.TransReportTimeOut;
                    break;

                case (int)ModuleNetStatus.TransReportBusy:
                    frameMsg.Details = GetStatusString(frame.Data[0], "Dict_TransReportBusy");
                    DataModel.CurrentNetworkStatus = ModuleNetStatus.TransReportBusy;
                    break;

                default:
                    frameMsg.Details = GetStatusString(frame.Data[0], "Dict_Unknown");
                    DataModel.CurrentNetworkStatus = ModuleNetStatus.None;
                    frameMsg.MsgType = MsgType.Error;
                    break;
            }
            SendToShowControl(frameMsg);

            PortSever.SendData((int)ZigBeeCMD.ZigbeeTranOrder, frame.Data[0], PortVer, frame.SerialNumber);
            // Only when the status byte is 0x03 is a second reply sent, carrying the MCU version
            // packed into one byte from DataModel.ProVer.
            if (frame.Data[0] == 0x03)
            {
                PortSever.SendData((int)ZigBeeCMD.QueryMcuVersion, Function.GetVersionByStr(DataModel.ProVer), PortVer, frame.SerialNumber);
            }
        }

        /// <summary>
        /// Shows the module's verdict on a dynamic password. On success it also emulates the lock
        /// opening.
        /// </summary>
        private void RecvDynamicPasswordUnlock(ZigBeeFrameModel frame)
        {
            ZigBeeFrameMsgModel frameMsg = new ZigBeeFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendReqDynamicPassword"].ToString()
            };
            // Error is the default, and only code 0x00 clears it. Every other code, including
            // values outside 0x00–0x03, is therefore shown as an error.
            frameMsg.MsgType = MsgType.Error;
            switch (frame.Data[0])
            {
                case 0x00:
                    frameMsg.Details = GetResultString(frame.Data[0], "Dict_PassCodeVerification");
                    frameMsg.MsgType = MsgType.Default;
                    break;

                case 0x01:
                    frameMsg.Details = GetResultString(frame.Data[0], "Dict_PasswordVerificationFailed");
                    break;

                case 0x02:
                    frameMsg.Details = GetResultString(frame.Data[0], "Dict_NoSeckey");
                    break;

                case 0x03:
                    frameMsg.Details = GetResultString(frame.Data[0], "Dict_DataLengthError");
                    break;

                default:
                    frameMsg.Details = GetResultString(frame.Data[0], "Dict_Unknown");
                    break;
            }
            SendToShowControl(frameMsg);

            // On a pass, a background task sends a wake frame, waits 20 ms, then sends a state
            // report with a fresh sequence number instead of the request's serial.
            if (frame.Data[0] == 0x00)
            {
                Task.Run(() =>
                {
                    PortSever.SendData<byte[]>((int)ZigBeeCMD.WakeUp, null, PortVer, new byte[2], null, true);
                    System.Threading.Thread.Sleep(20);
                    List<byte> listInfo = new List<byte>();
                    // Payload order: flag byte 0x01, the time bytes from CalculateUTC, the fixed
                    // bytes 0x04 and 0x02, the bytes from Int2ByteArray(4), then the unlock status
                    // value.
                    listInfo.Add(0x01);
                    //UTC时间
                    listInfo.AddRange(Function.CalculateUTC(DateTime.UtcNow));
                    listInfo.Add(0x04);
                    //DataId
                    listInfo.Add(0x02);
                    //DataLength
                    listInfo.AddRange(Function.Int2ByteArray(4) as byte[]);
                    //锁状态：开门
                    byte[] tempUn = BitConverter.GetBytes((int)LockStatus.Unlock);
                    // BitConverter yields the machine's byte order, which is low byte first on
                    // little-endian hosts. Reversing sends the int high byte first: a value of 1
                    // becomes 00 00 00 01.
                    Array.Reverse(tempUn);
                    listInfo.AddRange(tempUn);

                    PortSever.SendData((int)ZigBeeCMD.StateReport, listInfo.ToArray(), PortVer, Function.GetSeq());
                });
            }
        }

        /// <summary>
        /// Display-only. Codes 0x00 and 0x04 are shown as normal messages; every other code,
        /// including unknown ones, keeps the Error type set before the switch.
        /// </summary>
        private void RecvOpenByOutLinePwd(ZigBeeFrameModel frame)
        {
            ZigBeeFrameMsgModel frameMsg = new ZigBeeFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendOfflinePwdReport"].ToString()
            };
            frameMsg.MsgType = MsgType.Error;
            switch (frame.Data[0])
            {
                case 0x00:
                    frameMsg.Details = GetResultString(frame.Data[0], "Dict_PassCodeVerification");
                    frameMsg.MsgType = MsgType.Default;
                    break;

                case 0x01:
                    frameMsg.Details = GetResultString(frame.Data[0], "Dict_PasswordVerificationFailed");
                    break;

                case 0x02:
                    frameMsg.Details = GetResultString(frame.Data[0], "Dict_NoSeckey");
                    break;

                case 0x03:
                    frameMsg.Details = GetResultString(frame.Data[0], "Dict_DataLengthError");
                    break;

                case 0x04:
                    frameMsg.Details = GetResultString(frame.Data[0], "Dict_OfflineClearOk");
                    frameMsg.MsgType = MsgType.Default;
                    //清除临时密码成功
                    break;

                case 0x05:
                    frameMsg.Details = GetResultString(frame.Data[0], "Dict_OfflineClearFail");
                    //清除临时密码失败
                    break;

                default:
                    frameMsg.Details = GetResultString(frame.Data[0], "Dict_Unknown");
                    break;
            }
            SendToShowControl(frameMsg);
        }

        /// <summary>
        /// Display-only. The first two data bytes are turned into one number by Function.Byte2int
        /// and shown as the RF value; any remaining bytes are ignored.
        /// </summary>
        private void RecvFuncTest(ZigBeeFrameModel frame)
        {
            ZigBeeFrameMsgModel frameMsg = new ZigBeeFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendFuncTest"].ToString()
            };
            frameMsg.Details = string.Format("RFAcceptanceValue: {0}", Function.Byte2int(frame.Data.Take(2).ToArray()));
            SendToShowControl(frameMsg);
        }

        /// <summary>
        /// Answers with the current version string, packed into one byte by GetVersionByStr,
        /// echoing the request's serial number.
        /// </summary>
        private void RecvQueryMcuVersion(ZigBeeFrameModel frame)
        {
            ZigBeeFrameMsgModel frameMsg = new ZigBeeFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendQueryMCUVersion"].ToString()
            };
            SendToShowControl(frameMsg);

            PortSever.SendData((int)ZigBeeCMD.QueryMcuVersion, Function.GetVersionByStr(DataModel.ProVer), PortVer, frame.SerialNumber);
        }

        private void RecvOTAUpgradeNotice(ZigBeeFrameModel frame)
        {
            ZigBeeFrameMsgModel frameMsg = new ZigBeeFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendOta"].ToString()
            };
            // Notice layout: bytes 0–7 are the PID read with Encoding.Default, and byte 8 is the
            // packed version. Bytes 9–12 are the firmware size and bytes 13–16 the checksum, each
            // read by BytetoIn32. The checksum is only displayed.
            string pid = Encoding.Default.GetString(frame.Data.Take(8).ToArray());
            string upgradedVersion = Function.GetVersionByByte(frame.Data[8]);
            int firmwareSize = Function.BytetoIn32(frame.Data.Skip(0x9).Take(4).ToArray());
            int checkSum = Function.BytetoIn32(frame.Data.Skip(13).Take(4).ToArray());
            frameMsg.Details = string.Format("PID: {0}, UpgradeVersion: {1}, FirmwareSize: {2}, CheckSum: {3}", pid, upgradedVersion, firmwareSize, checkSum);
            SendToShowControl(frameMsg);

            // These values are kept for the rest of the upgrade: ReqOtaFirmwareContent and
            // ReportOtaResult resend PID and version, and RecvOTAContentReq parses the size back
            // from the string.
            DataModel.OTAPid = pid;
            DataModel.OTAUpgradedVersion = upgradedVersion;
            DataModel.OTAFirmwareSize = firmwareSize.ToString();
            // The MCU accepts (0x00) only when the offered version is strictly newer and the PID
            // matches. For example, ProVer 1.0.0 against offered 1.0.1 with an equal PID gives
            // 0x00, while an equal version gives 0x01. System.Version throws on a malformed
            // string, which DataReceived catches before any reply is sent.
            byte result = new Version(DataModel.ProVer) < new Version(upgradedVersion) && DataModel.PID == pid ? (byte)0x00 : (byte)0x01;
            PortSever.SendData((int)ZigBeeCMD.OtaUpgradeNotice, result, PortVer, frame.SerialNumber);

            // After accepting, the MCU starts pulling firmware chunks itself, on a background task
            // so this frame handler returns first.
            if (result == 0x00)
            {
                Task.Run(() =>
                {
                    // Settings are checked before the first request. A negative start offset or a
                    // chunk length of zero or less reports failure at once, and no content is
                    // requested.
                    if (DataModel.OTAOffset < 0)
                    {
                        ReportOtaResult((int)OtaReport.Fail);
                    }
                    else if (DataModel.OtaTransEveryLen <= 0)
                    {
                        ReportOtaResult((int)OtaReport.Fail);
                    }
                    else
                    {
                        otaCurrentOffset = DataModel.OTAOffset;
                        otaCurrentEverySize = DataModel.OtaTransEveryLen;
                        //FedUtil升级包选择的最新版单片机或WiFi的bin，不支持ota的每包内容大小大于255。若是大于255，设置为10.
                        if (otaCurrentEverySize > 255)
                        {
                            otaCurrentEverySize = 10;
                            GlobalParas.Log.Info(GlobalParas.DebugMCUName + string.Format("-OTA内容请求时，包大小为：{0}，不符合要求，启用默认值{1}", DataModel.OtaTransEveryLen, otaCurrentEverySize));
                        }

                        ReqOtaFirmwareContent();
                    }
                });
            }
        }

        /// <summary>
        /// Content reply layout: byte 0 is the status, bytes 1–8 the PID, byte 9 the version, and
        /// bytes 10–13 the offset. Everything from byte 14 is firmware data, so a 24-byte Data
        /// array carries 10 data bytes.
        /// </summary>
        private void RecvOTAContentReq(ZigBeeFrameModel frame)
        {
            ZigBeeFrameMsgModel frameMsg = new ZigBeeFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendOtaContentReq"].ToString()
            };
            int offset = 0, len = 0;
            if (frame.Data[0] == 0x00)
            {
                frameMsg.Details = GetResultString(frame.Data[0], "Dict_Success");
                offset = Function.BytetoIn32(frame.Data.Skip(10).Take(4).ToArray());
                len = frame.Data.Length - 14;
                frameMsg.Details += string.Format(", PID: {0}, UpgradeVersion: {1}, Offset: {2}, DataLen: {3}",
                    Encoding.UTF8.GetString(frame.Data.Skip(1).Take(8).ToArray()),
                    Function.GetVersionByByte(frame.Data[9]),
                    offset,
                    len
                    );
            }
            else
            {
                frameMsg.MsgType = MsgType.Error;
                frameMsg.Details = GetResultString(frame.Data[0], "Dict_Fail");
            }

            SendToShowControl(frameMsg);
            // A non-zero status ends the transfer with a failure report, and no further chunk is
            // requested.
            if (frame.Data[0] != 0x00)
            {
                ReportOtaResult((int)OtaReport.Fail);
                return;
            }

            Task.Run(() =>
            {
                // The next offset is the offset the module echoed plus the bytes actually
                // received, not the previously requested value. For example, offset 100 with 10
                // bytes gives 110.
                otaCurrentOffset = offset + len;
                int totalLen = int.Parse(DataModel.OTAFirmwareSize);
                // Completion is reached when the offset hits or passes the size, e.g. size 1000
                // and offset 1000. It reports success, adopts the new version as ProVer, and
                // announces it with a fresh sequence number.
                if (otaCurrentOffset >= totalLen)
                {
                    ReportOtaResult((int)OtaReport.Success);
                    DataModel.ProVer = DataModel.OTAUpgradedVersion;
                    PortSever.SendData((int)ZigBeeCMD.QueryMcuVersion, Function.GetVersionByStr(DataModel.ProVer), PortVer, Function.GetSeq());
                }
                else
                {
                    // The final request is trimmed. With size 1000, offset 995 and chunk 10, the
                    // chunk becomes 5. The trimmed value stays until the next accepted notice
                    // resets it from DataModel.
                    if (otaCurrentOffset + otaCurrentEverySize >= totalLen)
                    {
                        otaCurrentEverySize = totalLen - otaCurrentOffset;
                    }
                    ReqOtaFirmwareContent();
                }
            });
        }

        /// <summary>
        /// Display-only. Status 0x00 is success; any other value is shown as a failure and an
        /// error.
        /// </summary>
        public void RecvOTAResultReport(ZigBeeFrameModel frame)
        {
            ZigBeeFrameMsgModel frameMsg = new ZigBeeFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendOtaResultReport"].ToString()
            };
            if (frame.Data[0] == 0x00)
            {
                frameMsg.Details = GetResultString(frame.Data[0], "Dict_Success");
            }
            else
            {
                frameMsg.Details = GetResultString(frame.Data[0], "Dict_Fail");
                frameMsg.MsgType = MsgType.Error;
            }
            SendToShowControl(frameMsg);
        }

        /// <summary>
        /// 模块上报上网状态。
        /// </summary>
        /// <param name="frame"></param>
        private void RecvZigBeeState(ZigBeeFrameModel frame)
        {
            // Labels the status byte the same way as RecvAutoReport. It neither changes
            // CurrentNetworkStatus nor replies.
            ZigBeeFrameMsgModel frameMsg = new ZigBeeFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendRecordReport"].ToString()
            };
            switch (frame.Data[0])
            {
                case (int)ModuleNetStatus.GatewayNotConnected:
                    frameMsg.Details = GetStatusString(frame.Data[0], "Dict_GatewayNotConnected");
                    break;

                case (int)ModuleNetStatus.GatewayConnected:
                    frameMsg.Details = GetStatusString(frame.Data[0], "Dict_GatewayConnected");
                    break;

                case (int)ModuleNetStatus.ServerEntered:
                    frameMsg.Details = GetStatusString(frame.Data[0], "Dict_ServerEntered");
                    break;

                case (int)ModuleNetStatus.GatewayAndServerConnected:
                    frameMsg.Details = GetStatusString(frame.Data[0], "Dict_GatewayAndServerConnected");
                    break;

                case (int)ModuleNetStatus.ServerNotConnected:
                    frameMsg.Details = GetStatusString(frame.Data[0], "Dict_ServerNotConnected");
                    break;

                case (int)ModuleNetStatus.GatewayConnectedNoServer:
                    frameMsg.Details = GetStatusString(frame.Data[0], "Dict_GatewayConnectedNoServer");
                    break;

                case (int)ModuleNetStatus.TransReportSucceeded:
                    frameMsg.Details = GetStatusString(frame.Data[0], "Dict_TransReportSucceeded");
                    break;

                case (int)ModuleNetStatus.TransReportFailed:
                    frameMsg.Details = GetStatusString(frame.Data[0], "Dict_TransReportFailed");
                    break;

                case (int)ModuleNetStatus.TransReportTimeOut:
                    frameMsg.Details = GetStatusString(frame.Data[0], "Dict_TransReportTimeOut");
                    break;

                case (int)ModuleNetStatus.TransReportBusy:
                    frameMsg.Details = GetStatusString(frame.Data[0], "Dict_TransReportBusy");
                    break;

                default:
                    frameMsg.Details = GetStatusString(frame.Data[0], "Dict_Unknown");
                    frameMsg.MsgType = MsgType.Error;
                    break;
            }

            SendToShowControl(frameMsg);
        }

        private void RecvSyncTime(ZigBeeFrameModel frame)
        {
            ZigBeeFrameMsgModel frameMsg = new ZigBeeFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendTimeSync"].ToString()
            };
            // Display-only. Data bytes 0–3 and 4–7 are two time values formatted by
            // ByteToDateTimeStr; no time is sent back from here.
            frameMsg.Details = "StandardTime: " + Function.ByteToDateTimeStr(frame.Data.Take(4).ToArray());
            frameMsg.Details += ", LocalTime: " + Function.ByteToDateTimeStr(frame.Data.Skip(4).Take(4).ToArray());
            SendToShowControl(frameMsg);
        }

        #endregion 数据接收

        #region 特有指令

        /// <summary>
        /// Builds the firmware request: PID bytes in Encoding.Default, one packed version byte, the
        /// offset bytes from Int32toByte, and one length byte. It is sent with a serial of two zero
        /// bytes.
        /// </summary>
        private void ReqOtaFirmwareContent()
        {
            var data = new List<byte>();
            data.AddRange(Encoding.Default.GetBytes(DataModel.OTAPid));
            data.Add(Function.GetVersionByStr(DataModel.OTAUpgradedVersion));
            data.AddRange(Function.Int32toByte(otaCurrentOffset));
            // The cast keeps only the low byte: 300 would go out as 44. This is why
            // RecvOTAUpgradeNotice caps the chunk length at 255.
            data.Add((byte)otaCurrentEverySize);
            PortSever.SendData((int)ZigBeeCMD.OtaContentReq, data.ToArray(), PortVer, new byte[2]);
        }

        /// <summary>
        /// Sends the OTA outcome with a fresh sequence number. The payload is the result code, the
        /// PID in UTF-8, and the packed upgraded version. The PID is encoded with UTF-8 here but
        /// with Encoding.Default in ReqOtaFirmwareContent; the two give the same bytes for ASCII
        /// PIDs.
        /// </summary>
        private void ReportOtaResult(int ret)
        {
            var data = new List<byte>();
            data.Add(((byte)ret));
            data.AddRange(Encoding.UTF8.GetBytes(DataModel.OTAPid));
            data.Add(Function.GetVersionByStr(DataModel.OTAUpgradedVersion));
            PortSever.SendData((int)ZigBeeCMD.OtaResultReport, data.ToArray(), PortVer, Function.GetSeq());
        }

        /// <summary>
        /// Second stage of RecvCmd, run on a background task. The first data byte selects the
        /// handler, which fills the password, room-card or lock-state views or answers directly.
        /// </summary>
        private void TransactionReport(ZigBeeFrameModel frame)
        {
            switch (frame.Data[0])
            {
                case (int)TSLCmd.PwdManagement:
                    InitPwdManageData(frame);
                    break;

                case (int)TSLCmd.TempPsswordAdd:
                case (int)TSLCmd.TempPsswordModify:
                    //添加、修改临时密码
                    CreateAndModifyTempPssword(frame);
                    break;

                case (int)TSLCmd.TempPsswordDelete:
                case (int)TSLCmd.TempPsswordFreeze:
                case (int)TSLCmd.TempPsswordUnfreeze:
                case (int)TSLCmd.TempPsswordEmpty:
                    //删除、冻结、解冻临时密码
                    OtherOptTempPssword(frame);
                    break;

                case (int)TSLCmd.RoomCardAdd:
                    CreateCard(frame);
                    break;

                case (int)TSLCmd.RoomCardDelete:
                case (int)TSLCmd.RoomCardFreeze:
                case (int)TSLCmd.RoomCardUnfreeze:
                    OtherOptCard(frame);
                    break;

                case (int)TSLCmd.RoomCardModify:
                    ModifyCard(frame);
                    break;

                case (int)TSLCmd.LockStateQuery:
                    //查询门锁状态
                    ReportLockState(frame);
                    break;

                default:
                    // For any other command, the data is echoed back unchanged as an auto report
                    // with a fresh sequence number, but only when the second data byte is
                    // non-zero; otherwise nothing is sent.
                    if (frame.Data[1] != 0)
                        PortSever.SendData((int)ZigBeeCMD.AutoReport, frame.Data, PortVer, Function.GetSeq());
                    break;
            }
        }

        #region 超级管理员上报

        /// <summary>
        /// Decodes an administrator password operation. Byte 4 is the operation, byte 5 the member
        /// type, and bytes 6–7 the password number. For Modify, byte 8 is a length followed by that
        /// many UTF-8 password bytes.
        /// </summary>
        private void InitPwdManageData(ZigBeeFrameModel frame)
        {
            PasswordManagementModel pwdMng = new PasswordManagementModel();
            pwdMng.OperationType = frame.Data[4];
            pwdMng.MemberType = frame.Data[5];
            pwdMng.PasswordNo = frame.Data.Skip(6).Take(2).ToArray();

            if (pwdMng.OperationType == (int)Command44.Modify)
            {
                pwdMng.Password = Encoding.UTF8.GetString(frame.Data.Skip(9).Take(frame.Data[8]).ToArray());
            }
            else if (pwdMng.OperationType == (int)Command44.Reset)
            {
                // Reset fills in a fixed default password chosen by member type, with separate
                // values for administrator, housekeeper and any other type. Other operations leave
                // Password null.
                if (pwdMng.MemberType == (int)Command44MemberType.Administrator)
                {
                    pwdMng.Password = "66668888";
                }
                else if (pwdMng.MemberType == (int)Command44MemberType.Housekeeper)
                {
                    pwdMng.Password = "12345678";
                }
                else
                {
                    pwdMng.Password = "01234567";
                }
            }

            // The list is bound to the UI, so the change is posted to the WPF dispatcher from a
            // thread-pool item. This requires Application.Current to exist.
            System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(s =>
            {
                //使线程同步
                System.Threading.SynchronizationContext.SetSynchronizationContext(new System.Windows.Threading.DispatcherSynchronizationContext(System.Windows.Application.Current.Dispatcher));
                // 执行UI操作
                System.Threading.SynchronizationContext.Current.Post(new System.Threading.SendOrPostCallback(o =>
                {
                    if (DataModel.PwdManagementList == null) DataModel.PwdManagementList = new System.Collections.ObjectModel.ObservableCollection<PasswordManagementModel>();
                    // Keeps at most one row per operation and member-type pair. A second Modify
                    // for the same member only replaces the stored password and leaves the row's
                    // other settings unchanged.
                    PasswordManagementModel pwd = DataModel.PwdManagementList.FirstOrDefault(o1 => o1.OperationType == pwdMng.OperationType && o1.MemberType == pwdMng.MemberType);
                    if (pwd != null)
                    {
                        pwd.Password = pwdMng.Password;
                    }
                    else
                    {
                        // New rows get their display texts, result choices and a 1-based Index
                        // from their position at append time. Only non-Modify rows allow the
                        // password to be edited.
                        pwdMng.IsCanChangePassword = (pwdMng.OperationType == (int)Command44.Modify ? false : true);
                        pwdMng.OperationTypeShow = GetOperationName(pwdMng.OperationType);
                        pwdMng.MemberTypeShow = GetMemberTypeName(pwdMng.MemberType);
                        pwdMng.PasswordManagementResultList = Function.CommonGetEnumShowList<PasswordManagementResult>(null);
                        pwdMng.PasswordManagementResult = pwdMng.PasswordManagementResultList[0];
                        pwdMng.Index = DataModel.PwdManagementList.Count + 1;
                        DataModel.PwdManagementList.Add(pwdMng);
                    }
                }), null);
            }));
        }

        /// <summary>
        /// Maps a password-management operation code to its resource label; unlisted codes get the
        /// Unknown label.
        /// </summary>
        public string GetOperationName(int id)
        {
            switch (id)
            {
                case (int)Command44.Modify:
                    return SingletonInfo.GetInstance().globalresdic["Dict_Modify"].ToString();

                case (int)Command44.Freeze:
                    return SingletonInfo.GetInstance().globalresdic["Dict_Freeze"].ToString();

                case (int)Command44.Unfreeze:
                    return SingletonInfo.GetInstance().globalresdic["Dict_Unfreeze"].ToString();

                case (int)Command44.Reset:
                    return SingletonInfo.GetInstance().globalresdic["Dict_Reset"].ToString();

                default:
                    return SingletonInfo.GetInstance().globalresdic["Dict_Unknown"].ToString();
            }
        }

        /// <summary>
        /// Any member type other than administrator or housekeeper is shown as the tenant label
        /// plus (id - 9). For example, id 10 shows as tenant label followed by "1".
        /// </summary>
        public string GetMemberTypeName(int id)
        {
            switch (id)
            {
                case (int)Command44MemberType.Administrator:
                    return SingletonInfo.GetInstance().globalresdic["Dict_Administrator"].ToString();

                case (int)Command44MemberType.Housekeeper:
                    return SingletonInfo.GetInstance().globalresdic["Dict_Housekeeper"].ToString();

                default:
                    return SingletonInfo.GetInstance().globalresdic["Dict_Tenant"].ToString() + (id - 9).ToString();
            }
        }

        /// <summary>
        /// 生成临时密码(添加：4，修改：2)
        /// </summary>
        /// <param name="frame"></param>
        private void CreateAndModifyTempPssword(ZigBeeFrameModel frame)
        {
            // Add and modify share one layout. Byte 0 is the operation; bytes 4–5, 6–7 and 8–9 are
            // three serial numbers; 10–13 and 14–17 are the start and end times; byte 18 is the
            // one-time flag (1 means yes); everything from byte 19 is the password.
            TemporaryPasswordModel temp = new TemporaryPasswordModel();
            temp.OperationType = frame.Data[0];//操作类型
            temp.OperationTypeShow = GetTempPsswordOptName(temp.OperationType);
            temp.CalrebexNo = Function.Byte2int(frame.Data.Skip(4).Take(2).ToArray()).ToString();//序号
            temp.ServerNo = Function.Byte2int(frame.Data.Skip(6).Take(2).ToArray()).ToString();//服务密码序号
            temp.ClockFactoryNo = Function.Byte2int(frame.Data.Skip(8).Take(2).ToArray()).ToString();//时钟工厂序号
            temp.StartTime = Function.ByteToDateTimeStr(frame.Data.Skip(10).Take(4).ToArray());//有效开始时间
            temp.EndTime = Function.ByteToDateTimeStr(frame.Data.Skip(14).Take(4).ToArray());//有效结束时间
            temp.IsDisposable = frame.Data.Skip(18).Take(1).ToArray()[0] == 1;//是否一次性
            temp.IsDisposableShow = temp.IsDisposable == true ? SingletonInfo.GetInstance().globalresdic["Dict_Yes"].ToString() : SingletonInfo.GetInstance().globalresdic["Dict_No"].ToString();
            // The password is every byte after index 18. For example, 25 data bytes give a 6-byte
            // password.
            temp.Password = Encoding.UTF8.GetString(frame.Data.Skip(19).Take(frame.Data.Length - 19).ToArray());//临时密码
            temp.TemporaryPasswordResultList = Function.CommonGetEnumShowList<TemporaryPasswordResult>(TemporaryPasswordResult.PasswordFull.ToString());
            temp.TemporaryPasswordResult = temp.TemporaryPasswordResultList[0];
            AddTempPssword(temp);
        }

        /// <summary>
        ///  其他操作
        /// </summary>
        /// <param name="frame"></param>
        private void OtherOptTempPssword(ZigBeeFrameModel frame)
        {
            // Delete, freeze, unfreeze and empty carry only the three serial numbers, so times and
            // password stay unset.
            TemporaryPasswordModel temp = new TemporaryPasswordModel();
            temp.OperationType = frame.Data[0];//操作类型
            temp.OperationTypeShow = GetTempPsswordOptName(temp.OperationType);
            temp.CalrebexNo = Function.Byte2int(frame.Data.Skip(4).Take(2).ToArray()).ToString();//序号
            temp.ServerNo = Function.Byte2int(frame.Data.Skip(6).Take(2).ToArray()).ToString();//服务密码序号
            temp.ClockFactoryNo = Function.Byte2int(frame.Data.Skip(8).Take(2).ToArray()).ToString();//时钟工厂序号
            temp.TemporaryPasswordResultList = Function.CommonGetEnumShowList<TemporaryPasswordResult>(TemporaryPasswordResult.InvalidTime.ToString(), TemporaryPasswordResult.PasswordNoExist.ToString());
            temp.TemporaryPasswordResult = temp.TemporaryPasswordResultList[0];
            AddTempPssword(temp);
        }

        /// <summary>
        /// 明细数据填充到临时密码列表
        /// </summary>
        /// <param name="pwd"></param>
        private void AddTempPssword(TemporaryPasswordModel pwd)
        {
            // The row is inserted at the top on the UI thread, then every row is renumbered. With
            // two existing rows, the new one gets Index 1 and the old ones 2 and 3.
            System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(s =>
            {
                //使线程同步
                System.Threading.SynchronizationContext.SetSynchronizationContext(new System.Windows.Threading.DispatcherSynchronizationContext(System.Windows.Application.Current.Dispatcher));
                // 执行UI操作
                System.Threading.SynchronizationContext.Current.Post(new System.Threading.SendOrPostCallback(o =>
                {
                    if (DataModel.TemporaryPasswordList == null) DataModel.TemporaryPasswordList = new System.Collections.ObjectModel.ObservableCollection<TemporaryPasswordModel>();
                    DataModel.TemporaryPasswordList.Insert(0, pwd);
                    int index = 1;
                    // ToList takes a copy so the renumbering loop does not iterate the
                    // ObservableCollection directly.
                    DataModel.TemporaryPasswordList.ToList().ForEach(o => o.Index = index++);
                }), null);
            }));
        }

        /// <summary>
        /// 获取临时密码操作名称
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public string GetTempPsswordOptName(int type)
        {
            // Starts from the Unknown label. An unlisted type keeps it and is also logged.
            string res = SingletonInfo.GetInstance().globalresdic["Dict_Unknown"].ToString();
            if (type == (int)TSLCmd.TempPsswordAdd)
            {
                res = SingletonInfo.GetInstance().globalresdic["Dict_Add"].ToString();
            }
            else if (type == (int)TSLCmd.TempPsswordDelete)
            {
                res = SingletonInfo.GetInstance().globalresdic["Dict_Delete"].ToString();
            }
            else if (type == (int)TSLCmd.TempPsswordModify)
            {
                res = SingletonInfo.GetInstance().globalresdic["Dict_Modify"].ToString();
            }
            else if (type == (int)TSLCmd.TempPsswordFreeze)
            {
                res = SingletonInfo.GetInstance().globalresdic["Dict_Freeze"].ToString();
            }
            else if (type == (int)TSLCmd.TempPsswordUnfreeze)
            {
                res = SingletonInfo.GetInstance().globalresdic["Dict_Unfreeze"].ToString();
            }
            else if (type == (int)TSLCmd.TempPsswordEmpty)
            {
                res = SingletonInfo.GetInstance().globalresdic["Dict_Empty"].ToString();
            }
            else
            {
                GlobalParas.Log.Info(GlobalParas.DebugMCUName + "-临时密码操作时，操作类型不正确：" + type.ToString());
            }
            return res;
        }

        /// <summary>
        /// 生成门锁房卡数据
        /// </summary>
        /// <param name="frame"></param>
        private void CreateCard(ZigBeeFrameModel frame)
        {
            // Card-add layout: bytes 4–5 are the card number, byte 6 the card type, and 7–10 and
            // 11–14 the start and end times. Bytes 15–16 hold a length, and everything from byte
            // 17 is card data.
            RoomCardModel card = new RoomCardModel();
            card.OperationType = frame.Data[0];
            card.OperationTypeShow = GetRoomCardOptName(card.OperationType);
            card.CardNo = Function.Byte2int(frame.Data.Skip(4).Take(2).ToArray()).ToString();//卡序号
            card.CardType = frame.Data.Skip(6).Take(1).ToArray()[0];//卡类型
            card.CardTypeShow = GetCardTypeName(card.CardType);
            card.StartTime = Function.ByteToDateTimeStr(frame.Data.Skip(7).Take(4).ToArray());//有效开始时间
            card.EndTime = Function.ByteToDateTimeStr(frame.Data.Skip(11).Take(4).ToArray());//有效结束时间
            card.Len = Function.Byte2int(frame.Data.Skip(15).Take(2).ToArray());//卡片数据长度
            // CardData takes every byte after index 16. The Len value read above is stored but
            // does not limit this slice.
            card.CardData = Encoding.UTF8.GetString(frame.Data.Skip(17).Take(frame.Data.Length - 17).ToArray());//卡片数据
            card.RoomCardResultList = Function.CommonGetEnumShowList<RoomCardResult>(RoomCardResult.Full.ToString());
            card.RoomCardResult = card.RoomCardResultList[0];
            AddRoomCard(card);
        }

        /// <summary>
        ///  其他操作
        /// </summary>
        /// <param name="frame"></param>
        private void OtherOptCard(ZigBeeFrameModel frame)
        {
            // Delete, freeze and unfreeze carry only the card number; other fields stay unset.
            RoomCardModel card = new RoomCardModel();
            card.OperationType = frame.Data[0];//操作类型
            card.OperationTypeShow = GetRoomCardOptName(card.OperationType);
            card.CardNo = Function.Byte2int(frame.Data.Skip(4).Take(2).ToArray()).ToString();//卡序号
            card.RoomCardResultList = Function.CommonGetEnumShowList<RoomCardResult>(RoomCardResult.InvalidTime.ToString(), RoomCardResult.NoExist.ToString());
            card.RoomCardResult = card.RoomCardResultList[0];
            AddRoomCard(card);
        }

        /// <summary>
        /// 修改门锁房卡
        /// </summary>
        /// <param name="frame"></param>
        private void ModifyCard(ZigBeeFrameModel frame)
        {
            // Modify carries the number, type and validity period but no card data.
            RoomCardModel card = new RoomCardModel();
            card.OperationType = frame.Data[0];
            card.OperationTypeShow = GetRoomCardOptName(card.OperationType);
            card.CardNo = Function.Byte2int(frame.Data.Skip(4).Take(2).ToArray()).ToString();//卡序号
            card.CardType = frame.Data.Skip(6).Take(1).ToArray()[0];//卡类型
            card.CardTypeShow = GetCardTypeName(card.CardType);
            card.StartTime = Function.ByteToDateTimeStr(frame.Data.Skip(7).Take(4).ToArray());//有效开始时间
            card.EndTime = Function.ByteToDateTimeStr(frame.Data.Skip(11).Take(4).ToArray());//有效结束时间
            card.RoomCardResultList = Function.CommonGetEnumShowList<RoomCardResult>(RoomCardResult.InvalidTime.ToString(), RoomCardResult.NoExist.ToString());
            card.RoomCardResult = card.RoomCardResultList[0];
            AddRoomCard(card);
        }

        /// <summary>
        /// 明细数据填充到房卡列表
        /// </summary>
        /// <param name="roomCard"></param>
        private void AddRoomCard(RoomCardModel roomCard)
        {
            // Same UI-thread pattern as AddTempPssword: newest card inserted first, then Index
            // renumbered 1 to n.
            System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(s =>
            {
                //使线程同步
                System.Threading.SynchronizationContext.SetSynchronizationContext(new System.Windows.Threading.DispatcherSynchronizationContext(System.Windows.Application.Current.Dispatcher));
                // 执行UI操作
                System.Threading.SynchronizationContext.Current.Post(new System.Threading.SendOrPostCallback(o =>
                {
                    if (DataModel.RoomCardList == null) DataModel.RoomCardList = new System.Collections.ObjectModel.ObservableCollection<RoomCardModel>();
                    DataModel.RoomCardList.Insert(0, roomCard);
                    int index = 1;
                    DataModel.RoomCardList.ToList().ForEach(o => o.Index = index++);
                }), null);
            }));
        }

        /// <summary>
        /// 获取房卡操作名称
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public string GetRoomCardOptName(int type)
        {
            // Unlisted operation codes are logged and shown with the Unknown label.
            string res = SingletonInfo.GetInstance().globalresdic["Dict_Unknown"].ToString();
            if (type == (int)TSLCmd.RoomCardAdd)
            {
                res = SingletonInfo.GetInstance().globalresdic["Dict_Add"].ToString();
            }
            else if (type == (int)TSLCmd.RoomCardDelete)
            {
                res = SingletonInfo.GetInstance().globalresdic["Dict_Delete"].ToString();
            }
            else if (type == (int)TSLCmd.RoomCardModify)
            {
                res = SingletonInfo.GetInstance().globalresdic["Dict_Modify"].ToString();
            }
            else if (type == (int)TSLCmd.RoomCardFreeze)
            {
                res = SingletonInfo.GetInstance().globalresdic["Dict_Freeze"].ToString();
            }
            else if (type == (int)TSLCmd.RoomCardUnfreeze)
            {
                res = SingletonInfo.GetInstance().globalresdic["Dict_Unfreeze"].ToString();
            }
            else
            {
                GlobalParas.Log.Info(GlobalParas.DebugMCUName + "-房卡操作时，操作类型不正确：" + type.ToString());
            }
            return res;
        }

        /// <summary>
        /// 获取卡类型名称
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public string GetCardTypeName(int type)
        {
            // Only card types 1 and 2 have labels; any other value is logged and shown as Unknown.
            string res = SingletonInfo.GetInstance().globalresdic["Dict_Unknown"].ToString();
            if (type == 1)
            {
                res = SingletonInfo.GetInstance().globalresdic["Dict_ICCard"].ToString();
            }
            else if (type == 2)
            {
                res = SingletonInfo.GetInstance().globalresdic["Dict_IDCard"].ToString();
            }
            else
            {
                GlobalParas.Log.Info(GlobalParas.DebugMCUName + "-房卡操作时，卡类型不正确：" + type.ToString());
            }
            return res;
        }

        /// <summary>
        /// 模块查询门锁状态
        /// </summary>
        /// <param name="frame"></param>
        private void ReportLockState(ZigBeeFrameModel frame)
        {
            // Byte 4 of the request selects one status type to report. Zero means report every
            // type.
            if (frame.Data[4] != 0)
            {
                ReportDoorLockState(frame.Data[4]);
            }
            else//上报门锁所有状态
            {
                // Walks every integer from DoorStatus to DefenseStatus inclusive, with 5 ms
                // between reports. An integer in that range that matches none of the four branches
                // is still sent, carrying only the time header.
                for (int i = (int)DoorLockStatusType.DoorStatus; i < (int)DoorLockStatusType.DefenseStatus + 1; i++)
                {
                    ReportDoorLockState((byte)i);
                    System.Threading.Thread.Sleep(5);
                }
            }
        }

        /// <summary>
        /// 上报门锁状态
        /// </summary>
        private void ReportDoorLockState(byte type)
        {
            // Every report starts with flag 0x01 and time bytes. These are computed from local
            // DateTime.Now, unlike the unlock report, which uses UtcNow.
            List<byte> bytes = new List<byte>();
            bytes.Add(0x01);  //UTC时间标志
            bytes.AddRange(Function.CalculateUTC(DateTime.Now));//UTC时间
            if (type == (byte)DoorLockStatusType.DoorStatus)
            {
                //门锁状态
                bytes.Add(0x1A);
                bytes.Add(0x02);
                bytes.Add(0x00);
                bytes.Add(0x04);
                bytes.AddRange(Function.Int32toByte(50));
            }
            else if (type == (byte)DoorLockStatusType.Mute)
            {
                //静音
                bytes.Add(0x1C);
                bytes.Add(0x01);
                bytes.Add(0x00);
                bytes.Add(0x01);
                bytes.Add(0x00);
            }
            else if (type == (byte)DoorLockStatusType.Volume)
            {
                //音量
                bytes.Add(0x1B);
                bytes.Add(0x04);
                bytes.Add(0x00);
                bytes.Add(0x01);
                bytes.Add(0x00);
            }
            else if (type == (byte)DoorLockStatusType.DefenseStatus)
            {
                //布防
                bytes.Add(0x1D);
                bytes.Add(0x01);
                bytes.Add(0x00);
                bytes.Add(0x01);
                bytes.Add(0x00);
            }
            else
            {
                GlobalParas.Log.Info(GlobalParas.DebugMCUName + "-获取门锁状态值错误：" + type.ToString());
            }

            // The frame is sent even for an unrecognised type. In that case it holds only the flag
            // and time bytes, and the error is merely logged.
            PortSever.SendData((int)ZigBeeCMD.StateReport, bytes.ToArray(), PortVer, Function.GetSeq());
        }

        #endregion 超级管理员上报

        #endregion 特有指令

        #region 公共指令

        /// <summary>
        /// 功能指令下发
        /// </summary>
        /// <returns></returns>
        public bool ReportCmd(object data, DpDataType dType = DpDataType.NormalDp, int tType = (int)DpTimeType.MCUReportTime, string devId = "")
        {
            // Wakes the module with serial 55 AA first. Then command byte 0x05 is used for normal
            // data points and 0x23 for the other data type.
            PortSever.SendData<byte[]>((int)ZigBeeCMD.WakeUp, null, PortVer, new byte[] { 0x55, 0xAA }, null, true);
            byte cmd = (dType == DpDataType.NormalDp) ? (byte)0x05 : (byte)0x23;
            // A DPCmdInfo sends its DpCmdBytes and also passes the object itself to SendData. Any
            // other object is cast with as, so a non-byte[] value reaches GetReportByte as null.
            // The method returns SendData's result.
            if (data is DPCmdInfo)
            {
                DPCmdInfo dpInfo = data as DPCmdInfo;
                return PortSever.SendData(cmd, GetReportByte(dpInfo.DpCmdBytes, dType, (DpTimeType)tType), PortVer, Function.GetSeq(), dpInfo);
            }
            else
            {
                return PortSever.SendData(cmd, GetReportByte(data as byte[], dType, (DpTimeType)tType), PortVer, Function.GetSeq());
            }
        }

        /// <summary>
        /// Normal data points pass through unchanged. Other types get a prefix: 0x00 for gateway
        /// time or 0x01 for MCU time, then the time bytes from CalculateUTC(DateTime.Now), then the
        /// original bytes.
        /// </summary>
        private byte[] GetReportByte(byte[] bytes, DpDataType dType, DpTimeType tType)
        {
            if (dType == DpDataType.NormalDp)
                return bytes;

            List<byte> tempBytes = new List<byte>();

            tempBytes.Add((byte)(tType == DpTimeType.GetWayTime ? 0x00 : 0x01));
            //UTC时间
            tempBytes.AddRange(Function.CalculateUTC(DateTime.Now));
            tempBytes.AddRange(bytes);
            return tempBytes.ToArray();
        }

        /// <summary>
        /// 唤醒模块
        /// </summary>
        public void WakeUpModule()
        {
            // Wake frame with a serial of two zero bytes. RecvWakeUp treats a 00 00 serial as our
            // wake being answered.
            PortSever.SendData<byte[]>((int)ZigBeeCMD.WakeUp, null, PortVer, new byte[2], null, true);
        }

        /// <summary>
        /// Reset, config and restore all send a ConfigModule command, with data 0x00, 0x01 and 0x02
        /// respectively. They do not pause after the wake frame, unlike the query methods below.
        /// </summary>
        public void ResetModule()
        {
            WakeUpModule();
            PortSever.SendData<byte>((int)ZigBeeCMD.ConfigModule, 0x00, PortVer, Function.GetSeq());
        }

        public void ConfigModule()
        {
            WakeUpModule();
            PortSever.SendData<byte>((int)ZigBeeCMD.ConfigModule, 0x01, PortVer, Function.GetSeq());
        }

        public void RestoreModule()
        {
            WakeUpModule();
            PortSever.SendData<byte>((int)ZigBeeCMD.ConfigModule, 0x02, PortVer, Function.GetSeq());
        }

        /// <summary>
        /// Waits 20 ms after waking before querying. The module's answer is routed to
        /// RecvGetModuleNetwork, which updates CurrentNetworkStatus.
        /// </summary>
        public void QueryNetworkStatus()
        {
            WakeUpModule();
            System.Threading.Thread.Sleep(20);
            PortSever.SendData<byte[]>((int)ZigBeeCMD.QueryModuleNetworkStatus, null, PortVer, Function.GetSeq());
        }


        /// <summary>
        /// 请求时间同步指令。
        /// </summary>
        public void SyncTime()
        {
            // A QueryTime frame coming back from the module is displayed by RecvSyncTime.
            WakeUpModule();
            System.Threading.Thread.Sleep(20);
            PortSever.SendData<byte[]>((int)ZigBeeCMD.QueryTime, null, PortVer, Function.GetSeq());
        }

        public void FunctionTest()
        {
            WakeUpModule();
            System.Threading.Thread.Sleep(20);
            // ChannelValue is cast to a single byte, so values above 255 keep only their low byte.
            // The module's answer is displayed by RecvFuncTest.
            PortSever.SendData<byte>((int)ZigBeeCMD.FunctionTest, (byte)DataModel.ChannelValue, PortVer, Function.GetSeq());
        }

        public void OpenDoorByOutLinePwd()
        {
            // An empty offline password only prompts the user; no wake frame or command is sent.
            if (string.IsNullOrEmpty(DataModel.OfflinePassword))
            {
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_EnterPwd"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
            }
            else
            {
                WakeUpModule();
                System.Threading.Thread.Sleep(20);
                List<byte> data = new List<byte>();
                // Payload is the current UTC time bytes followed by the UTF-8 password. The
                // outcome arrives as an OffLinePasswordUnlock frame handled by
                // RecvOpenByOutLinePwd.
                data.AddRange(Function.CalculateUTC(DateTime.UtcNow));
                data.AddRange(Encoding.UTF8.GetBytes(DataModel.OfflinePassword));
                PortSever.SendData((int)ZigBeeCMD.OffLinePasswordUnlock, data.ToArray(), PortVer, Function.GetSeq());
            }
        }

        public void OpenByDynamicPassword(DynamicPasswordModel model)
        {
            WakeUpModule();
            System.Threading.Thread.Sleep(20);
            List<byte> data = new List<byte>();
            data.AddRange(Function.CalculateUTC(DateTime.UtcNow));
            data.AddRange(Encoding.UTF8.GetBytes(model.InputDynamicPassword));
            // After the time and input password comes an administrator count byte, then each
            // administrator password prefixed by its byte length. Two passwords "1234" and
            // "567890" give 02 04 '1234' 06 '567890'.
            data.Add((byte)model.AdminList.Count);
            model.AdminList.ToList().ForEach(p =>
            {
                byte[] password = Encoding.UTF8.GetBytes(p.Password);
                data.Add((byte)password.Length);
                data.AddRange(password);
            });
            // With no administrators, the count byte 0 is followed by one more zero byte.
            if (model.AdminList.Count <= 0)
            {
                data.Add((byte)(0));
            }
            PortSever.SendData((int)ZigBeeCMD.DynamicPasswordUnlock, data.ToArray(), PortVer, Function.GetSeq());
        }

        #endregion 公共指令

        #region 调试指令

        public void SendPwdManageInfo()
        {
            // Only checked rows are sent. An empty or missing selection, or a checked Modify row
            // without a password, shows a message and sends nothing.
            var list = DataModel.PwdManagementList?.Where(p => p.IsChecked).ToList();
            if (list == null || list.Count <= 0)
            {
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_ReportNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }
            if (list.Exists(p => p.OperationType == (int)Command44.Modify && string.IsNullOrEmpty(p.Password)))
            {
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_EnterPwd"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }
            WakeUpModule();
            System.Threading.Thread.Sleep(20);
            Task.Run(() =>
            {
                try
                {
                    list.ForEach(p =>
                    {
                        // Row layout: command byte, transfer result 0x00, then the two-byte length
                        // inserted below. After that come operation, chosen result code, member
                        // type and password number; Modify and Reset rows add a length-prefixed
                        // UTF-8 password.
                        List<byte> data = new List<byte>();
                        //超级管理员密码操作
                        data.Add((byte)TSLCmd.PwdManagement);
                        //传输结果
                        data.Add(0x00);
                        data.Add((byte)p.OperationType);
                        data.Add((byte)p.PasswordManagementResult.Key);
                        data.Add((byte)p.MemberType);
                        data.AddRange(p.PasswordNo);
                        if (p.OperationType == (int)Command44.Modify || p.OperationType == (int)Command44.Reset)
                        {

                            byte[] password = Encoding.UTF8.GetBytes(p.Password);
                            data.Add((byte)password.Length);
                            data.AddRange(password);
                        }
                        // The length counts everything after the first two bytes and is inserted
                        // as two big-endian bytes at index 2. For example, 12 bytes of data give
                        // length 10 and insert 00 0A, so values above 65535 would be cut to their
                        // low 16 bits.
                        byte[] txByte = BitConverter.GetBytes(data.Count - 2);
                        Array.Reverse(txByte);
                        data.InsertRange(2, txByte.Skip(2).Take(2));

                        PortSever.SendData<byte[]>((int)ZigBeeCMD.AutoReport, data.ToArray(), PortVer, new byte[2]);
                        // Rows are spaced 10 ms apart. Any exception stops the remaining rows and
                        // is logged and shown by the catch below.
                        System.Threading.Thread.Sleep(10);
                    });
                }
                catch (Exception ex)
                {
                    GlobalParas.Log.Error(GlobalParas.DebugMCUName + "-上报超级管理员修改内容失败，原因：" + ex);
                    Messenger.Default.Send<string>(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
                }
            });
        }

        public void ChangeLocalPassword()
        {
            WakeUpModule();
            System.Threading.Thread.Sleep(20);
            // Builds one local password change report, framed with the same two-byte length as the
            // other reports. It has no try block, so int.Parse on a non-numeric LocalPasswordNo
            // throws to the caller after the wake frame has gone out.
            List<byte> data = new List<byte>();
            //临时密码操作
            data.Add((byte)TSLCmd.TempPsswordResultReport);
            //传输结果(本地固定传：成功)
            data.Add((byte)0);
            //操作类型
            data.Add((byte)DataModel.OperationAuthority.Key);
            //成员类型
            data.Add((byte)DataModel.MemberType.Key);
            //时钟工厂序号
            data.AddRange(Function.Int2ByteArray(int.Parse(DataModel.LocalPasswordNo)));
            switch (DataModel.OperationAuthority.Key)
            {
                case OperationAuthority.Add:
                //界面所选的开锁权限（单次、多次等）：随有效期及密码上报
                case OperationAuthority.Once:
                case OperationAuthority.Times:
                case OperationAuthority.Duress:
                case OperationAuthority.Forbidden:
                case OperationAuthority.CancelProhibited:
                case OperationAuthority.AlwaysOpeningStart:
                // Granting operations send the start and end times, then the password encoded with
                // Encoding.Default and prefixed by its byte length.
                case OperationAuthority.AlwaysOpeningStop:
                    //有效开始时间
                    data.AddRange(Function.CalculateUTC(DataModel.LocalPasswordStartTime));
                    //有效结束时间
                    data.AddRange(Function.CalculateUTC(DataModel.LocalPasswordEndTime));
                    byte[] txLen = Encoding.Default.GetBytes(DataModel.LocalPassword);
                    data.Add((byte)txLen.Length);//密码长度
                    data.AddRange(txLen);//密码
                    break;

                case OperationAuthority.Modify:
                case OperationAuthority.Freeze:
                case OperationAuthority.Unfreeze:
                case OperationAuthority.Delete:
                case OperationAuthority.Empty:
                    // These operations carry no period or password, so fixed zero fields are sent
                    // instead: 4 + 4 time bytes, a zero length and 8 zero bytes.
                    data.AddRange(new byte[4]);
                    data.AddRange(new byte[4]);
                    data.Add(0x00);
                    data.AddRange(new byte[8]);
                    break;

                case OperationAuthority.SuperAdminModifyPassword:
                    // A super-admin change sends zeroed times, then the new password in UTF-8 with
                    // its length byte.
                    data.AddRange(new byte[4]);
                    data.AddRange(new byte[4]);
                    byte[] superPwd = Encoding.UTF8.GetBytes(DataModel.LocalPassword);
                    data.Add((byte)superPwd.Length);
                    data.AddRange(superPwd);
                    break;

                default:
                    // An unhandled operation is logged, and the report is still sent with only its
                    // header fields.
                    GlobalParas.Log.Info(GlobalParas.DebugMCUName + "-本地密码变更时，操作类型不正确：" + DataModel.OperationAuthority.Key.ToString());
                    break;
            }
            byte[] txByte = BitConverter.GetBytes(data.Count - 2);
            Array.Reverse(txByte);
            data.InsertRange(2, txByte.Skip(2).Take(2));

            PortSever.SendData<byte[]>((int)ZigBeeCMD.AutoReport, data.ToArray(), PortVer, new byte[2]);
        }

        public void SendTemporaryPassword()
        {
            // Sends one auto report per checked temporary-password row. The rows are sent back to
            // back, with no pause between them, unlike SendPwdManageInfo.
            var pwd = DataModel.TemporaryPasswordList?.Where(p => p.IsChecked)?.ToList();
            if (pwd == null || pwd.Count <= 0)
            {
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_ReportNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }
            WakeUpModule();
            System.Threading.Thread.Sleep(20);
            Task.Run(() =>
            {
                try
                {
                    pwd.ForEach(p =>
                    {
                        // Row layout: operation, transfer result 0x00, then the two-byte length
                        // inserted later. After that come the three serial numbers and the result
                        // code chosen in the UI.
                        List<byte> data = new List<byte>();
                        //操作类型
                        data.Add((byte)p.OperationType);
                        //传输结果(临时密码管理总是成功)
                        data.Add(0x00);
                        //序号
                        data.AddRange(Function.Int2ByteArray(Convert.ToInt32(p.CalrebexNo)));
                        //服务器序号
                        data.AddRange(Function.Int2ByteArray(Convert.ToInt32(p.ServerNo)));
                        //时钟工厂序号
                        data.AddRange(Function.Int2ByteArray(Convert.ToInt32(p.ClockFactoryNo)));
                        //操作失败时，显示码
                        data.Add((byte)GetTemporaryPasswordResultKey(p));

                        byte[] txByte = BitConverter.GetBytes(data.Count - 2);
                        Array.Reverse(txByte);
                        data.InsertRange(2, txByte.Skip(2).Take(2));

                        PortSever.SendData<byte[]>((int)ZigBeeCMD.AutoReport, data.ToArray(), PortVer, new byte[2]);
                    });
                }
                catch (Exception ex)
                {
                    GlobalParas.Log.Error(GlobalParas.DebugMCUName + "-上报临时密码数据失败，原因：" + ex);
                    Messenger.Default.Send<string>(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
                }
            });
        }

        public void SendRoomCard()
        {
            // Same scheme as SendTemporaryPassword for checked room cards: operation, 0x00,
            // inserted length, card number, result code.
            var card = DataModel.RoomCardList?.Where(p => p.IsChecked)?.ToList();
            if (card == null || card.Count <= 0)
            {
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_ReportNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }
            WakeUpModule();
            System.Threading.Thread.Sleep(20);
            Task.Run(() =>
            {
                try
                {
                    card.ForEach(p =>
                    {
                        List<byte> data = new List<byte>();
                        //操作类型
                        data.Add((byte)p.OperationType);
                        //传输结果(门锁房卡管理总是成功)
                        data.Add(0x00);
                        //卡序号
                        data.AddRange(Function.Int2ByteArray(Convert.ToInt32(p.CardNo)));
                        //操作失败时，显示码
                        data.Add((byte)GetRoomCardResultKey(p));

                        byte[] txByte = BitConverter.GetBytes(data.Count - 2);
                        Array.Reverse(txByte);
                        data.InsertRange(2, txByte.Skip(2).Take(2));

                        PortSever.SendData<byte[]>((int)ZigBeeCMD.AutoReport, data.ToArray(), PortVer, new byte[2]);
                    });
                }
                catch (Exception ex)
                {
                    GlobalParas.Log.Error(GlobalParas.DebugMCUName + "-上报房卡管理数据失败，原因：" + ex);
                    Messenger.Default.Send<string>(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
                }
            });
        }

        /// <summary>
        /// Turns the chosen temporary-password result into its wire code. PasswordFull is sent as
        /// 2, the same code as InvalidTime. The -1 fallback becomes 0xFF when the caller casts it
        /// to byte.
        /// </summary>
        private int GetTemporaryPasswordResultKey(TemporaryPasswordModel model)
        {
            switch (model.TemporaryPasswordResult.Key)
            {
                case TemporaryPasswordResult.Success:
                    return 0;

                case TemporaryPasswordResult.DuplicatePassword:
                    return 1;

                case TemporaryPasswordResult.InvalidTime:
                    return 2;

                case TemporaryPasswordResult.PasswordNoExist:
                    return 3;

                case TemporaryPasswordResult.PasswordFull:
                    return 2;

                default:
                    return -1;
            }
        }

        /// <summary>
        /// Same mapping for room cards: Full is sent as 2, like InvalidTime, and -1 becomes 0xFF
        /// after the byte cast.
        /// </summary>
        private int GetRoomCardResultKey(RoomCardModel model)
        {
            switch (model.RoomCardResult.Key)
            {
                case RoomCardResult.Success:
                    return 0;

                case RoomCardResult.Duplicate:
                    return 1;

                case RoomCardResult.InvalidTime:
                    return 2;

                case RoomCardResult.NoExist:
                    return 3;

                case RoomCardResult.Full:
                    return 2;

                default:
                    return -1;
            }
        }

        #endregion 调试指令
    }
}
