/*
 * Decodes serial frames that a ZigBee module sends to an emulated MCU, shows each one in the UI
 * and answers some of them. Start builds a frame pattern from the 0x55 0xAA header and the port
 * version and registers DataReceived with the server's frame handler. DataReceived logs the raw
 * bytes and passes the frame to DataAnalysis, which chooses a handler from the first command byte.
 * Each handler wraps the frame in a message model with a description from the resource dictionary,
 * sorts the first data byte or the serial number into a known or warning case, and sends it to the
 * display. ArouseMCU and SelectProInfo also write replies through PortSever.
 */
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Debugging.ZigBee.Model;
using Calrebex.Module;
using Calrebex.Util;

namespace Calrebex.Debugging.ZigBee.BLL
{
    public partial class DoorLockMCUBLL : BaseBLL
    {

        /// <summary>
        /// Supplies the PID, product version and OTA-support flag for the product-info reply. It
        /// must be assigned before a 0x01 frame arrives, or SelectProInfo throws, and DataReceived
        /// catches and reports the exception.
        /// </summary>
        public DoorLockMCUModel DataModel;

        private int otaCurrentOffset;

        private int otaCurrentEverySize;

        /// <summary>
        /// 开始工作
        /// </summary>
        public void Start()
        {
            // The handler registration below uses this pattern, which pairs the fixed two-byte
            // header with the current port version.
            zigBeeFramePattern = new ZigBeeFrameModel() { Header = new byte[] { 0x55, 0xAA }, Version = PortVer };
            // 写入标记为第一次
            isFirstStart = true;

            // Registration happens only when a server exists and its port is already open. If
            // Start runs before the port opens, it still sets the pattern and the flag, but no
            // frames reach DataReceived.
            if (PortSever != null && PortSever.ConnectEntity.IsOpen)
            {
                (PortSever as Calrebex.Debugging.Common.Sever.ZigBeeSever).FrameHandler.RegisterFrameReceivedHandler<ZigBeeFrameModel>(zigBeeFramePattern, DataReceived);
            }
        }

        /// <summary>
        /// 数据接收处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="frame"></param>
        private void DataReceived(object sender, ZigBeeFrameModel frame)
        {
            try
            {
                // The frame object is turned back into bytes here only for the log line. Parsing
                // below works on the frame object itself.
                byte[] data = CommunicationHelper.ConvertFrameToBytes(frame, (FrameFieldType)15).ToArray<byte>();
                GlobalParas.Log.Info(GlobalParas.DebugMCUName + "-接收的串口数据为：" + Function.ByteToHexStr(data));
                // Parsing runs inside the try, so a short Data or SerialNumber array or a missing
                // resource key in any handler is caught below instead of escaping the receive
                // callback.
                DataAnalysis(frame);
            }
            catch (Exception ex)
            {
                // The log gets the full exception text, including the stack trace. The UI gets
                // only the message, through the messenger.
                GlobalParas.Log.Error(string.Format("{0}-接收串口数据异常：{1}", GlobalParas.DebugMCUName, ex.ToString()));
                Messenger.Default.Send<string>(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
            }
        }

        /// <summary>
        /// 数据分析
        /// </summary>
        /// <param name="frame"></param>
        public void DataAnalysis(ZigBeeFrameModel frame)
        {
            //auto上传的数据直接进行解析
            if (testReplyType != TestReplyType.ManualReply)
            {
                // 进行解析
                switch (frame.CMD[0])
                {
                    // Dispatch looks only at CMD[0]. Frames are parsed only when the reply type is
                    // not ManualReply; in manual mode they are neither parsed nor shown here.
                    case 0x00:
                        ArouseMCU(frame);
                        break;
                    case 0x01:
                        SelectProInfo(frame);
                        break;
                    case 0x02:
                        ReportModuleNetwork(frame);
                        break;
                    case 0x03:
                        RecvConfigModuleInfo(frame);
                        break;
                    case 0x04:
                        CmdLower(frame);
                        break;
                    case 0x05:
                        RecvAutoReport(frame);
                        break;
                    case 0x06:
                        ZigbeeTransactionNotice(frame);
                        break;
                    case 0x07:
                        DynamicPasswordUnlockResponse(frame);
                        break;
                    case 0x08:
                        RecvOffLineDynamicPwdCheck(frame);
                        break;
                    case 0x09:
                        RecvFuncTest(frame);
                        break;
                    case 0x0A:
                        OTAVersionRequest(frame);
                        break;
                    case 0x0B:
                        OTAUpdateNotification(frame);
                        break;
                    case 0x0C:
                        OTAFirmwareContentRequest(frame);
                        break;
                    case 0x0D:
                        UpgradeResultresponse(frame);
                        break;
                    case 0x23:
                        ZigbeeState(frame);
                        break;
                    case 0x24:
                        SynchronizationTime(frame);
                        break;
                    default:
                        // Command bytes with no case here, such as 0x0E or 0x22, are handed to the
                        // shared DefaultSend path with the ZigBee helper type.
                        DefaultSend<ZigBeeFrameModel>(frame, DebugHelperType.ZigBee);
                        break;
                }
            }
        }
        /// <summary>
        /// 接收离线动态密码校验CMD
        /// </summary>
        /// <param name="frame"></param>
        private void RecvOffLineDynamicPwdCheck(ZigBeeFrameModel frame)
        {
            ZigBeeFrameMsgModel frameMsg = new ZigBeeFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendOfflineDynamicPwd"].ToString()
            };
            // Data[0] is the check result. Only 0, 1, 2, 4 and 6 have names. For example, 3 or 5
            // falls through to the final branch and is shown as an unknown warning.
            if (frame.Data[0] == 0)
            {
                // Details is appended to with += rather than assigned, so any initial text in
                // Details is kept in front.
                frameMsg.Details += GetResultString((int)frame.Data[0], "Dict_PwdCheckPass");
            }
            else if (frame.Data[0] == 1)
            {
                frameMsg.Details += GetResultString((int)frame.Data[0], "Dict_PwdCheckFailed");
            }
            else if (frame.Data[0] == 2)
            {
                frameMsg.Details += GetResultString((int)frame.Data[0], "Dict_NotGetSeckey");
            }
            else if (frame.Data[0] == 4)
            {
                frameMsg.Details += GetResultString((int)frame.Data[0], "Dict_CleanAllCode");
            }
            else if (frame.Data[0] == 6)
            {
                frameMsg.Details += GetResultString((int)frame.Data[0], "Dict_CleanSingleCode");
            }
            else
            {
                frameMsg.MsgType = (MsgType.Waring);
                frameMsg.Details += GetResultString((int)frame.Data[0], "Dict_Unknown");
            }
            SendToShowControl<ZigBeeFrameMsgModel>(frameMsg);
        }
        /// <summary>
        /// MCU唤醒
        /// </summary>
        /// <param name="frame"></param>
        private void ArouseMCU(ZigBeeFrameModel frame)
        {
            ZigBeeFrameMsgModel frameMsg = new ZigBeeFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendWakeUp"].ToString()
            };
            // The serial-number field tells the two directions apart. The value 0x55 0xAA marks a
            // wake-up request that needs an answer.
            if (frame.SerialNumber[0] == 0x55 && frame.SerialNumber[1] == 0xAA)
            {
                frameMsg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendWakeUp"].ToString();
                List<byte> tempSend = new List<byte>();
                // Seven zero bytes are placed before the header of the frame being displayed, so
                // the shown header grows from 2 to 9 bytes. This changes the Header of
                // frameMsg.Data, not a separate buffer.
                tempSend.AddRange(new byte[7]);
                tempSend.AddRange(frameMsg.Data.Header);
                frameMsg.Data.Header = tempSend.ToArray();
                SendToShowControl<ZigBeeFrameMsgModel>(frameMsg);
                // The reply is command 0 with no payload, and it carries 0x55 0xAA as its serial
                // number.
                PortSever.SendData<byte[]>(0, null, PortVer, new byte[] { 0x55, 0xAA });
            }
            else if (frame.SerialNumber[0] == 0x00 && frame.SerialNumber[1] == 0x00)
            {
                frameMsg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendWakeUpRsp"].ToString();
                SendToShowControl<ZigBeeFrameMsgModel>(frameMsg);
            }
            else
            {
                // Any other serial number gets a warning and no reply.
                frameMsg.MsgType = (MsgType.Waring);
                frameMsg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_WakeUpError"].ToString();
                SendToShowControl<ZigBeeFrameMsgModel>(frameMsg);
            }
        }

        #region 产品信息查询和模块状态主动上报
        /// <summary>
        /// 产品信息查询
        /// </summary>
        /// <param name="frame"></param>
        private void SelectProInfo(ZigBeeFrameModel frame)
        {
            ZigBeeFrameMsgModel frameMsg = new ZigBeeFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_QueryProductInfoReq"].ToString()
            };
            // The request is displayed before the reply is built, so it appears even if building
            // the reply throws on a null DataModel.
            SendToShowControl<ZigBeeFrameMsgModel>(frameMsg);

            // The payload is the UTF-8 JSON text for PID and version followed by one flag byte.
            // For example, JSON of 40 bytes gives a 41-byte payload whose last byte is 0x01 when
            // OTA is supported, else 0x00.
            List<byte> tempdata = new List<byte>();
            tempdata.AddRange(Encoding.UTF8.GetBytes(GetRemoveNullJsonStr<PrdInfoModel>(new PrdInfoModel() { Pid = DataModel.PID, Ver = DataModel.ProVer })));
            tempdata.Add((DataModel.SupportOta.Key == BoolType.Yes) ? (byte)0x01 : (byte)0x00);
            // The reply reuses the request's serial number, so the module can match the answer to
            // its query.
            PortSever.SendData(0x01, tempdata.ToArray(), PortVer, frame.SerialNumber);//发送产品信息查询指令
        }

        /// <summary>
        ///  模块状态主动上报
        /// </summary>
        /// <param name="frame"></param>
        private void ReportModuleNetwork(ZigBeeFrameModel frame)
        {
            ZigBeeFrameMsgModel frameMsg = new ZigBeeFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendQueryNetStatus"].ToString()
            };
            // Values 0x00 to 0x05 are network states, and 0x10, 0x20, 0x40 and 0x80 are
            // pass-through report results. Each one is matched exactly, so a combined value such
            // as 0x11 or 0x30 lands in default as an unknown warning.
            switch (frame.Data[0])
            {
                case 0x00:
                    // Unlike the password check, these cases assign Details with =, replacing any
                    // earlier text.
                    frameMsg.Details = GetStatusString((int)frame.Data[0], "Dict_GatewayNotConnected");//设置返回为未入网
                    break;
                case 0x01:
                    frameMsg.Details = GetStatusString((int)frame.Data[0], "Dict_GatewayConnected");//设置状态为已经连接
                    break;
                case 0x02:
                    frameMsg.Details = GetStatusString((int)frame.Data[0], "Dict_ServerEntered");//设置返回为服务器注册
                    break;
                case 0x03:
                    frameMsg.Details = GetStatusString((int)frame.Data[0], "Dict_GatewayAndServerConnected");//设置返回为入网并且已经注册
                    break;
                case 0x04:
                    frameMsg.Details = GetStatusString((int)frame.Data[0], "Dict_ServerNotConnected");//模块与云端断开连接
                    break;
                case 0x05:
                    frameMsg.Details = GetStatusString((int)frame.Data[0], "Dict_GatewayConnectedNoServer");//模块已入网但未注册到云
                    break;
                case 0x10:
                    frameMsg.Details = GetStatusString((int)frame.Data[0], "Dict_TransReportSucceeded");//透传传输上报成功
                    break;
                case 0x20:
                    frameMsg.Details = GetStatusString((int)frame.Data[0], "Dict_TransReportFailed");//透传传输上报失败
                    break;
                case 0x40:
                    frameMsg.Details = GetStatusString((int)frame.Data[0], "Dict_TransReportTimeOut");//透传传输上报超时
                    break;
                case 0x80:
                    frameMsg.Details = GetStatusString((int)frame.Data[0], "Dict_TransReportBusy");//透传传输上报忙
                    break;
                default:
                    frameMsg.Details = GetStatusString((int)frame.Data[0], "Dict_Unknown");
                    frameMsg.MsgType = (MsgType.Waring);
                    break;
            }
            // Status reports are only displayed. No acknowledgement is sent back to the module.
            SendToShowControl<ZigBeeFrameMsgModel>(frameMsg);
        }
        #endregion

        /// <summary>
        /// 收到配置模块信息
        /// </summary>
        /// <param name="frame"></param>
        private void RecvConfigModuleInfo(ZigBeeFrameModel frame)
        {
            ZigBeeFrameMsgModel frameMsg = new ZigBeeFrameMsgModel()
            {

                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendConfModule"].ToString()
            };
            // Data[0] is the configuration result. 0 is success; 1 and any other value are flagged
            // as warnings, so they stand out in the display.
            if (frame.Data[0] == 0x00)
            {
                frameMsg.Details = GetResultString((int)frame.Data[0], "Dict_Success");
            }
            else if (frame.Data[0] == 0x01)
            {
                frameMsg.Details = GetResultString((int)frame.Data[0], "Dict_Fail");
                frameMsg.MsgType = (MsgType.Waring);
            }
            else
            {
                frameMsg.Details = GetResultString((int)frame.Data[0], "Dict_Unknown");
                frameMsg.MsgType = (MsgType.Waring);
            }
            // As with the status report, the configuration result is shown only and no reply frame
            // is written.
            SendToShowControl<ZigBeeFrameMsgModel>(frameMsg);
        }
    }
}
