/*
 * Handles frames the ZigBee module sends to the door-lock MCU. Each handler wraps the frame in a
 * display message, looks up its localized description by key in the shared resource dictionary,
 * and passes it to SendToShowControl. Some handlers also reply through SendData. Replies to a
 * request reuse the frame's serial number so the module can pair them, while new reports take a
 * fresh sequence from Function.GetSeq. The three status handlers decode the first data byte into a
 * localized status text and flag unrecognized codes as errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.CSharp.RuntimeBinder;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.ZigBee.Model;
using Newtonsoft.Json;
namespace Calrebex.Debugging.ZigBee.BLL
{
    public partial class DoorLockMCUBLL : BaseBLL
    {
        /// <summary>
        /// 接收下行数据
        /// </summary>
        private void CmdLower(ZigBeeFrameModel frame)
        {
            // Both the frame and its localized description go into one message, so the display
            // shows the raw frame next to readable text.
            ZigBeeFrameMsgModel msg = new ZigBeeFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_DownDpInfo"].ToString()
            };
            SendToShowControl(msg);
            // The downlink data is shown first and then acknowledged with command 0x0004 and
            // status byte 0x00. The incoming serial number is reused so the acknowledgement
            // matches this downlink.
            SendData(PortSever, 0x0004, (byte)0x00, PortVer, frame.SerialNumber);
            // TransactionReport runs on a thread-pool task, so this handler returns right after
            // acknowledging and does not wait for the report.
            Task.Run(() => TransactionReport(frame, frame.SerialNumber));
        }

        /// <summary>
        /// 接收主动汇报
        /// </summary>
        private void RecvAutoReport(ZigBeeFrameModel frame)
        {
            ZigBeeFrameMsgModel msg = new ZigBeeFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendDataThing"].ToString()
            };
            // The first payload byte is the status code. An empty payload throws here, before
            // anything is shown.
            switch (frame.Data[0])
            {
                // Codes 0x00 to 0x05 describe the gateway and server connection state.
                case 0x00:
                    msg.Details = GetStatusString(frame.Data[0], "Dict_GatewayNotConnected");
                    break;

                case 0x01:
                    msg.Details = GetStatusString(frame.Data[0], "Dict_GatewayConnected");
                    break;

                case 0x02:
                    msg.Details = GetStatusString(frame.Data[0], "Dict_ServerEntered");
                    break;

                case 0x03:
                    msg.Details = GetStatusString(frame.Data[0], "Dict_GatewayAndServerConnected");
                    break;

                case 0x04:
                    msg.Details = GetStatusString(frame.Data[0], "Dict_ServerNotConnected");
                    break;

                case 0x05:
                    msg.Details = GetStatusString(frame.Data[0], "Dict_GatewayConnectedNoServer");
                    break;

                // Codes 0x10, 0x20, 0x40 and 0x80 each set a single bit and give the result of a
                // transaction report. For example, 0x10 is shown as Dict_TransReportSucceeded.
                case 0x10:
                    msg.Details = GetStatusString(frame.Data[0], "Dict_TransReportSucceeded");
                    break;

                case 0x20:
                    msg.Details = GetStatusString(frame.Data[0], "Dict_TransReportFailed");
                    break;

                case 0x40:
                    msg.Details = GetStatusString(frame.Data[0], "Dict_TransReportTimeOut");
                    break;

                case 0x80:
                    msg.Details = GetStatusString(frame.Data[0], "Dict_TransReportBusy");
                    break;

                // Any other value, such as 0x11 or 0x06, is labelled unknown and is the only case
                // that changes MsgType, marking the message as an error.
                default:
                    msg.Details = GetStatusString(frame.Data[0], "Dict_Unknown");
                    msg.MsgType = MsgType.Error;
                    break;
            }
            SendToShowControl(msg);
        }

        /// <summary>
        /// 发送主动上报的应答
        /// </summary>
        private void ZigbeeTransactionNotice(ZigBeeFrameModel frame)
        {
            ZigBeeFrameMsgModel msg = new ZigBeeFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendThingNotification"].ToString()
            };
            // Uses the same status-code mapping as RecvAutoReport, including error marking for
            // unknown codes.
            switch (frame.Data[0])
            {
                case 0x00:
                    msg.Details = GetStatusString(frame.Data[0], "Dict_GatewayNotConnected");
                    break;

                case 0x01:
                    msg.Details = GetStatusString(frame.Data[0], "Dict_GatewayConnected");
                    break;

                case 0x02:
                    msg.Details = GetStatusString(frame.Data[0], "Dict_ServerEntered");
                    break;

                case 0x03:
                    msg.Details = GetStatusString(frame.Data[0], "Dict_GatewayAndServerConnected");
                    break;

                case 0x04:
                    msg.Details = GetStatusString(frame.Data[0], "Dict_ServerNotConnected");
                    break;

                case 0x05:
                    msg.Details = GetStatusString(frame.Data[0], "Dict_GatewayConnectedNoServer");
                    break;

                case 0x10:
                    msg.Details = GetStatusString(frame.Data[0], "Dict_TransReportSucceeded");
                    break;

                case 0x20:
                    msg.Details = GetStatusString(frame.Data[0], "Dict_TransReportFailed");
                    break;

                case 0x40:
                    msg.Details = GetStatusString(frame.Data[0], "Dict_TransReportTimeOut");
                    break;

                case 0x80:
                    msg.Details = GetStatusString(frame.Data[0], "Dict_TransReportBusy");
                    break;

                default:
                    msg.Details = GetStatusString(frame.Data[0], "Dict_Unknown");
                    msg.MsgType = MsgType.Error;
                    break;
            }
            SendToShowControl(msg);
            // The acknowledgement uses command 0x0006 and byte 0x10 and echoes the frame's serial
            // number. It is sent for every status code, unknown ones included, after the message
            // is shown.
            SendData(PortSever, 0x0006, (byte)0x10, PortVer, frame.SerialNumber);
        }

        /// <summary>
        /// 通知动态密码开锁接口
        /// </summary>
        private void DynamicPasswordUnlockResponse(ZigBeeFrameModel frame)
        {
            // MsgType starts as Error so that every result except 0x00 stays an error without
            // setting it in each case.
            ZigBeeFrameMsgModel msg = new ZigBeeFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendReqDynamicPassword"].ToString(),
                MsgType = MsgType.Error
            };
            switch (frame.Data[0])
            {
                // Only result 0x00 resets the message to Default.
                case 0x00:
                    msg.Details = GetResultString(frame.Data[0], "Dict_PassCodeVerification");
                    msg.MsgType = MsgType.Default;
                    break;

                case 0x01:
                    msg.Details = GetResultString(frame.Data[0], "Dict_PasswordVerificationFailed");
                    break;

                case 0x02:
                    msg.Details = GetResultString(frame.Data[0], "Dict_NoSeckey");
                    break;

                case 0x03:
                    msg.Details = GetResultString(frame.Data[0], "Dict_DataLengthError");
                    break;

                default:
                    msg.Details = GetResultString(frame.Data[0], "Dict_Unknown");
                    break;
            }
            SendToShowControl(msg);
            // The follow-up report is sent only when the result is 0x00. Failed or unknown results
            // are only shown.
            if (frame.Data[0] == 0x00)
            {
                // The report is built and sent on a background task, so this handler does not wait
                // for WakeUp or the send.
                Task.Run(() =>
                {
                    // WakeUp is called before the payload is built and sent.
                    WakeUp();
                    List<byte> infodata = new List<byte>();
                    // The payload is assembled in this order: byte 0x01, the current UTC time
                    // bytes from CalculateUTC, bytes 0x04 and 0x02, the length 4 from
                    // Int2ByteArray, and the value 1 from Int32toByte.
                    infodata.Add(0x01);
                    infodata.AddRange(Function.CalculateUTC(DateTime.UtcNow));
                    infodata.Add(0x04);
                    infodata.Add(0x02);
                    infodata.AddRange(Function.Int2ByteArray(4));//dp长度4
                    infodata.AddRange(Function.Int32toByte(1));

                    // This is sent as command 0x23 with a new sequence number from GetSeq, because
                    // it is a new report and not a reply to the module's frame.
                    SendData(PortSever, 0x23, infodata.ToArray(), PortVer, Function.GetSeq());
                });
            }
        }

        /// <summary>
        /// 接收网关/模组/mcu/之间的被动请求
        /// </summary>
        private void RecvPassiveReport(ZigBeeFrameModel frame)
        {
            ZigBeeFrameMsgModel msg = new ZigBeeFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendPassiveStatusReport"].ToString()
            };
            // Same status-code mapping as the other status handlers. Unlike
            // ZigbeeTransactionNotice, this handler only displays the status and sends no reply.
            switch (frame.Data[0])
            {
                case 0x00:
                    msg.Details = GetStatusString(frame.Data[0], "Dict_GatewayNotConnected");
                    break;

                case 0x01:
                    msg.Details = GetStatusString(frame.Data[0], "Dict_GatewayConnected");
                    break;

                case 0x02:
                    msg.Details = GetStatusString(frame.Data[0], "Dict_ServerEntered");
                    break;

                case 0x03:
                    msg.Details = GetStatusString(frame.Data[0], "Dict_GatewayAndServerConnected");
                    break;

                case 0x04:
                    msg.Details = GetStatusString(frame.Data[0], "Dict_ServerNotConnected");
                    break;

                case 0x05:
                    msg.Details = GetStatusString(frame.Data[0], "Dict_GatewayConnectedNoServer");
                    break;

                case 0x10:
                    msg.Details = GetStatusString(frame.Data[0], "Dict_TransReportSucceeded");
                    break;

                case 0x20:
                    msg.Details = GetStatusString(frame.Data[0], "Dict_TransReportFailed");
                    break;

                case 0x40:
                    msg.Details = GetStatusString(frame.Data[0], "Dict_TransReportTimeOut");
                    break;

                case 0x80:
                    msg.Details = GetStatusString(frame.Data[0], "Dict_TransReportBusy");
                    break;

                default:
                    msg.Details = GetStatusString(frame.Data[0], "Dict_Unknown");
                    msg.MsgType = MsgType.Error;
                    break;
            }
            SendToShowControl(msg);
        }

        /// <summary>
        /// 功能测试接口
        /// </summary>
        private void RecvFuncTest(ZigBeeFrameModel frame)
        {
            // The RF acceptance value is taken from the first two payload bytes, which Byte2int
            // converts to an integer. Any bytes after the first two are ignored.
            ZigBeeFrameMsgModel msg = new ZigBeeFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendFuncTest"].ToString(),
                Details = $"RFAcceptanceValue: {Function.Byte2int(frame.Data.Take(2).ToArray())}",//两字节
            };

            SendToShowControl(msg);
        }

        /// <summary>
        /// Answers the module's query for the MCU version. It shows the frame, then replies with
        /// command 0x000A whose payload is DataModel.ProVer converted to bytes by GetVersionByStr,
        /// reusing the frame's serial number.
        /// </summary>
        private void OTAVersionRequest(ZigBeeFrameModel frame)
        {
            ZigBeeFrameMsgModel msg = new ZigBeeFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendQueryMCUVersion"].ToString()
            };
            SendToShowControl(msg);
            SendData(PortSever, 0x000A, Function.GetVersionByStr(DataModel.ProVer), PortVer, frame.SerialNumber);
        }
    }
}
