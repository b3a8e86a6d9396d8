/*
 * Acts as the MCU side of a serial protocol. Start registers DataReceived for frames whose header
 * is 0x55 0xAA. DataReceived logs each frame as hex and passes it to DataAnalysis, which picks a
 * handler by the first command byte. Handlers build a ComFrameMsgModel for display and, where a
 * reply is expected, answer through PortSever.SendData using settings held in DataModel. Start
 * must run while the port is open, and nothing is dispatched while testReplyType is ManualReply.
 */
using GalaSoft.MvvmLight.Messaging;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Debugging.Common.Sever;
using Calrebex.Debugging.WiFi.Model;
using Calrebex.Module;
using Calrebex.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Calrebex.Debugging.WiFi.BLL
{
    public partial class WiFiMCUBLL : BaseBLL
    {
        /// <summary>
        /// Settings that the automatic replies read, for example RfControllStates and RfAckStates
        /// in the 0x33 reply.
        /// </summary>
        public WiFiMCUModel DataModel = new WiFiMCUModel();

        private string downPath;
        private int fileIndex;
        private byte[] fileBytes;
        private string filePath;
        private byte[] fileByte;
        private int packSize;

        public void Start()
        {
            // Frame pattern used as the registration key, so frames that start with 0x55 0xAA are
            // routed to DataReceived.
            framePattern = new ComFrameModel() {
                Header = new Byte[] { 0x55, 0xAA },
            };
            // Resets the start and close flags, so calling Start after Stop clears isClosePort
            // again.
            isFirstStart = true;
            isClosePort = false;
            // Registration happens only when the port exists and is already open; if Start runs
            // before the port opens, no frames reach DataReceived until Start is called again.
            if (PortSever != null && PortSever.ConnectEntity.IsOpen)
            {
                (PortSever as CommonSever).FrameHandler.RegisterFrameReceivedHandler<ComFrameModel>(framePattern, DataReceived);
            }
        }

        public void Stop()
        {
            // Only raises the flag; the handler registered in Start is left as it is.
            isClosePort = true;
        }

        private void DataReceived(Object sender, ComFrameModel frame)
        {
            try
            {
                // Re-serialises the parsed frame only to produce the hex log line.
                Byte[] recData = Calrebex.Util.CommunicationHelper.ConvertFrameToBytes<ComFrameModel>(frame).ToArray();
                GlobalParas.Log.Info(GlobalParas.DebugMCUName + "-接收的串口数据为：" + Function.ByteToHexStr(recData));
                DataAnalysis(frame);
            }
            catch (Exception ex)
            {
                // Any exception from a handler stops here, such as an index past the end of a Data
                // array shorter than two bytes. It is logged and its message is broadcast on
                // SendCommonMessageShow, so it does not propagate out of DataReceived.
                GlobalParas.Log.Error(GlobalParas.DebugMCUName + "-接收串口数据异常：" + ex);
                Messenger.Default.Send(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
            }
        }

        private void DataAnalysis(ComFrameModel frame)
        {
            // In ManualReply mode every frame is ignored, so there is neither display nor an
            // automatic answer.
            if (testReplyType == TestReplyType.ManualReply) return;
            // Dispatches on CMD[0]. Codes without a case, such as 0x07 or 0x09, fall to
            // DefaultSend. The case for 0x1c sits out of numeric order but is matched like the
            // others.
            switch (frame.CMD[0])
            {
                case 0x00:
                    BeatsTest(frame);
                    break;
                case 0x01:
                    GetProductInfo(frame);
                    break;
                case 0x02:
                    GetMCUWorkModel(frame);
                    break;
                case 0x03:
                    ReportDevConnectStatus(frame);
                    break;
                case 0x04:
                    ResetWiFi(frame);
                    break;
                case 0x05:
                    ResetWiFiConfModel(frame);
                    break;
                case 0x06:
                    SendCmd(frame);
                    break;
                case 0x08:
                    QueryStatus(frame);
                    break;
                case 0x0a:
                    StartUpdate(frame);
                    break;
                case 0x0b:
                    TransferUpdateFile(frame);
                    break;
                case 0x0c:
                    GetSystemTime(frame);
                    break;
                case 0x1c:
                    GetLocalTime(frame);
                    break;
                case 0x0d:
                    EnterTest(frame);
                    break;
                case 0x0e:
                    WiFiFunctionTest(frame);
                    break;
                case 0x0f:
                    GetModuleMemory(frame);
                    break;
                case 0x20:
                    OpenWeatherFunction(frame);
                    break;
                case 0x21:
                    SendWeatherData(frame);
                    break;
                case 0x23:
                    SyncStatus(frame);
                    break;
                case 0x24:
                    GetSignalStrength(frame);
                    break;
                case 0x25:
                    ReportCloseHeart(frame);
                    break;
                case 0x26:
                    OpenStreamServer(frame);
                    break;
                case 0x27:
                    OpenStreamTransfer(frame);
                    break;
                case 0x28:
                    TransferStreamData(frame);
                    break;
                case 0x29:
                    EndTransferStreamData(frame);
                    break;
                case 0x2a:
                    RecvConfNet(frame);
                    break;
                case 0x2b:
                    RecvNetStatus(frame);
                    break;
                case 0x2c:
                    RecvFuncTestEx(frame);
                    break;
                case 0x2d:
                    RecvModuleMac(frame);
                    break;
                case 0x2e:
                    ReportInfraredStatus(frame);
                    break;
                case 0x2f:
                    StartInfraredTest(frame);
                    break;
                case 0x30:
                    RecvMultiMapTrans(frame);
                    break;
                case 0x31:
                    RecvPackageSizeNotify(frame);
                    break;
                case 0x32:
                    RecvFileTrans(frame);
                    break;
                case 0x33:
                    RecvModuleRfRelatedAgreements(frame);
                    break;
                case 0x34:
                    RecvModuleExpandingServices(frame);
                    break;
                case 0x35:
                    RecvBleFuncTest(frame);
                    break;
                case 0x36:
                    RecvAttachDpTypeService(frame);
                    break;
                case 0x37:
                    RecvFileTransfer(frame);
                    break;
                case 0x60:
                    RecvStatusCode(frame);
                    break;
                case 0x61:
                    RecvMicMuteSettings(frame);
                    break;
                case 0x62:
                    RecvSpeakerVolume(frame);
                    break;
                case 0x63:
                    RecvAudioTest(frame);
                    break;
                case 0x64:
                    RecvWakeUpTest(frame);
                    break;
                case 0x65:
                    RecvMcuFuncSet(frame);
                    break;
                case 0x70:
                    RecvCnIotService(frame);
                    break;
                default:
                    DefaultSend(frame);
                    break;
            }
        }

        /// <summary>
        /// Handles command 0x33: Data[0] selects the sub-command, and the reply payload begins with
        /// that same sub-command byte.
        /// </summary>
        private void RecvModuleRfRelatedAgreements(ComFrameModel frame)
        {
            var mdl = new ComFrameMsgModel{Data = frame};
            var data = new List<byte>();
            // Sub-command 0x01 echoes the learning state and the acknowledgement flag taken from
            // DataModel.
            if (frame.Data[0] == 0x01)//主控发送学码指令 		主控->模组
            {
                mdl.Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendStudyStatesControllService"].ToString();

                data.Add(0x01);
                // Example: with RfControllStates Into and RfAckStates other than Fail, the payload
                // becomes 01 01 01; with a state other than Into and Fail, it becomes 01 02 00.
                data.AddRange(new[] { DataModel.RfControllStates.Key == RfControllStates.Into ? (byte)0x01 : (byte)0x02 });
                data.AddRange(new[] { DataModel.RfAckStates.Key == RfAckStates.Fail ? (byte)0x00 : (byte)0x01 });       //是否应答
            }
            else if (frame.Data[0] == 0x02) //主控发送射频数据指令 MCU->模组
            {
                // Data[1] of 0x00 or 0x01 appends a result text; any other value adds nothing to
                // Details.
                if (frame.Data[1] == 0x00) mdl.Details += ", "+GetResultString(0, "Dict_codeIssue");
                else if (frame.Data[1] == 0x01) mdl.Details += ", "+GetResultString(1, "Dict_StudycodeIssue");
                mdl.Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendDataSendService"].ToString();

                // Payload is 02 followed by 00 when the acknowledgement state is Fail, otherwise
                // 01.
                data.Add(0x02);
                data.AddRange(new[] { DataModel.RfAckStates.Key == RfAckStates.Fail ? (byte)0x00 : (byte)0x01 });       //是否应答
            }
            else if (frame.Data[0] == 0x03)//主控信息模块上报 					模组->主控
            {
                // Sub-command 0x03 only records the result in Details and builds no payload.
                if (frame.Data[1] == 0x00) mdl.Details += ", " + GetResultString(0, "Dict_Success");
                else if (frame.Data[1] == 0x01) mdl.Details += ", " + GetResultString(1, "Dict_Fail");
            }

            SendToShowControl(mdl);

            // The reply is sent for every sub-command. For 0x03 and for unknown sub-commands the
            // payload is empty, and for unknown ones Description is also left unset.
            PortSever.SendData<byte[]>(0x33, data.ToArray(), PortVer);
        }

        /// <summary>
        /// Display only: this handler sends no reply to the module.
        /// </summary>
        private void RecvCnIotService(ComFrameModel frame)
        {
            var mdl = new ComFrameMsgModel {
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendStudyStatesControllService"].ToString(),
                Data = frame
            };
            // Example: Data[0] of 0x0a gives "SubCmd: 0x0A", because ToString("x2") pads to two
            // hex digits and ToUpper capitalises them.
            mdl.Details = "SubCmd: 0x" + frame.Data[0].ToString("x2").ToUpper();

            // Needs at least two data bytes. 0x00 and 0x01 map to success and failure texts.
            if (frame.Data[1] == 0x00) mdl.Details += ", " + GetResultString(0, "Dict_Success");
            else if (frame.Data[1] == 0x01) mdl.Details += ", " + GetResultString(1, "Dict_Fail");
            else mdl.Details += ", "+GetResultString(frame.Data[1], "Dict_Unknown");

            SendToShowControl(mdl);
        }
    }
}
