/*
 * Turns reply frames from a Wi-Fi module into display messages for stream-server, pass-through,
 * network configuration, network status, function test, MAC, infrared and multi-map commands. Each
 * handler reads the first byte of frame.Data as a result or status code. It picks a localized
 * description from the global resource dictionary, builds the details through GetResultString or
 * GetStatusString, and passes the message to SendToShowControl. Some handlers also write shared
 * state: TransferStreamData clears isAtTransFlow and may set isTransFlowOk, RecvMultiMapTrans sets
 * isTransMultiOk, and RecvNetStatus updates DataModel.CurrentNetworkStatus. ReportInfraredStatus
 * is the only handler here that also sends a reply back through the port after displaying.
 */
using System;
using System.Linq;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Debugging.WiFi.Model;
namespace Calrebex.Debugging.WiFi.BLL
{
    /// <summary>
    /// Wifi网关模块类
    /// </summary>
    public partial class WiFiMCUBLL : BaseBLL
    {
        /// <summary>
        /// 开启流服务器
        /// </summary>
        /// <param name="frame"></param>
        private void OpenStreamServer(ComFrameModel frame)
        {

            // The message keeps the whole frame as Data, so the display side gets the raw bytes
            // alongside the text, and Description comes from this command's resource key. Every
            // handler in this file reads frame.Data[0], so frame.Data must hold at least one byte
            // or the index throws.
            ComFrameMsgModel msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendOpenStreamService"].ToString()
            };
            // Code 0 means success and leaves MsgType at whatever ComFrameMsgModel starts with.
            // Code 1 and any other value are both marked as errors and differ only in the Fail
            // versus Unknown text.
            if (frame.Data[0] == 0)
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_Success");
            }
            else if (frame.Data[0] == 1)
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_Fail");
                msg.MsgType = MsgType.Error;
            }
            else
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_Unknown");
                msg.MsgType = MsgType.Error;
            }
            // The message is sent once, at the end, after Details and MsgType have their final
            // values.
            this.SendToShowControl<ComFrameMsgModel>(msg);
        }

        /// <summary>
        /// 开启透传
        /// </summary>
        /// <param name="frame"></param>
        private void OpenStreamTransfer(ComFrameModel frame)
        {

            ComFrameMsgModel msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendStartTransStreamingData"].ToString()
            };
            // MsgType is set to Error first, so every non-success branch, including default, keeps
            // it and only case 0 switches back to Default. A new failure case added to the switch
            // needs no MsgType line of its own.
            msg.MsgType = MsgType.Error;
            // Codes 1 to 3 name the stream-server failure: disabled, disconnected, or push
            // timeout, and any other value falls to the Unknown text. For example, a byte of 7
            // gives the Unknown details with MsgType Error.
            switch (frame.Data[0])
            {
                case 0:
                    msg.Details = GetResultString(frame.Data[0], "Dict_Success");
                    msg.MsgType = MsgType.Default;
                    break;
                case 1:
                    msg.Details = GetResultString(frame.Data[0], "Dict_StreamServerDisabled");
                    break;
                case 2:
                    msg.Details = GetResultString(frame.Data[0], "Dict_StreamServerDisConnected");
                    break;
                case 3:
                    msg.Details = GetResultString(frame.Data[0], "Dict_DataPushTimeout");
                    break;
                default:
                    msg.Details = GetResultString(frame.Data[0], "Dict_Unknown");
                    break;
            }
            this.SendToShowControl<ComFrameMsgModel>(msg);
        }

        /// <summary>
        /// 透传数据流
        /// </summary>
        /// <param name="frame"></param>
        private void TransferStreamData(ComFrameModel frame)
        {
            // isAtTransFlow is cleared before the code is inspected, so any reply leaves the flag
            // false, whatever its code.
            isAtTransFlow = false;
            ComFrameMsgModel msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendTransStreamingData"].ToString()
            };
            msg.MsgType = MsgType.Error;
            switch (frame.Data[0])
            {
                case 0:
                    msg.Details = GetResultString(frame.Data[0], "Dict_Success");
                    // isTransFlowOk is only raised here. This method never sets it to false, so a
                    // failed reply leaves its earlier value unchanged.
                    isTransFlowOk = true;
                    msg.MsgType = MsgType.Default;

                    break;
                case 1:
                    msg.Details = GetResultString(frame.Data[0], "Dict_StreamServerDisabled");
                    break;
                case 2:
                    msg.Details = GetResultString(frame.Data[0], "Dict_StreamServerDisConnected");
                    break;
                case 3:
                    msg.Details = GetResultString(frame.Data[0], "Dict_DataPushTimeout");
                    break;
                // Code 4, a data-length error, is handled only for this streaming-data reply and
                // not for the start or end commands.
                case 4:
                    msg.Details = GetResultString(frame.Data[0], "Dict_DataLengthError");
                    break;
                default:
                    // Unlike the other branches, the default case takes the plain Unknown resource
                    // text without passing the code through GetResultString, so the received byte
                    // is not given to the formatter here.
                    msg.Details = SingletonInfo.GetInstance().globalresdic["Dict_Unknown"].ToString();
                    break;
            }
            this.SendToShowControl<ComFrameMsgModel>(msg);
        }

        /// <summary>
        /// 结束透传数据流
        /// </summary>
        /// <param name="frame"></param>
        private void EndTransferStreamData(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendEndTransStreamingData"].ToString()
            };
            // Follows the same pattern as the start command: Error by default, Default only for
            // code 0, and the same three named failure codes.
            msg.MsgType = MsgType.Error;
            switch (frame.Data[0])
            {
                case 0:
                    msg.Details = GetResultString(frame.Data[0], "Dict_Success");
                    msg.MsgType = MsgType.Default;
                    break;
                case 1:
                    msg.Details = GetResultString(frame.Data[0], "Dict_StreamServerDisabled");
                    break;
                case 2:
                    msg.Details = GetResultString(frame.Data[0], "Dict_StreamServerDisConnected");
                    break;
                case 3:
                    msg.Details = GetResultString(frame.Data[0], "Dict_DataPushTimeout");
                    break;
                default:
                    msg.Details = GetResultString(frame.Data[0], "Dict_Unknown");
                    break;
            }
            this.SendToShowControl<ComFrameMsgModel>(msg);
        }

        /// <summary>
        /// 接收联网配置
        /// </summary>
        /// <param name="frame"></param>
        private void RecvConfNet(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendSerialPortConfNet"].ToString()
            };
            // For the serial network configuration reply, 0 means the data was received, 1 that
            // the module is not in its distribution state, 2 invalid JSON, and 3 another error.
            // Every code except 0 stays Error.
            msg.MsgType = MsgType.Error;
            switch (frame.Data[0])
            {
                case 0:
                    msg.Details = GetResultString(frame.Data[0], "Dict_DataReceivedSuccess");
                    msg.MsgType = MsgType.Default;
                    break;
                case 1:
                    msg.Details = GetResultString(frame.Data[0], "Dict_NotInDistributionState");
                    break;
                case 2:
                    msg.Details = GetResultString(frame.Data[0], "Dict_IllegaljsonData");
                    break;
                case 3:
                    msg.Details = GetResultString(frame.Data[0], "Dict_OtherErr");
                    break;
                default:
                    msg.Details = GetResultString(frame.Data[0], "Dict_Unknown");
                    break;
            }
            this.SendToShowControl<ComFrameMsgModel>(msg);
        }

        /// <summary>
        /// 接收当前联网状态
        /// </summary>
        /// <param name="frame"></param>
        private void RecvNetStatus(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendCurrentWiFiNetStatus"].ToString()
            };
            // Each status code from 0 to 6 maps to one DevNetStatus value and one resource key,
            // and the chosen value is both shown and stored in DataModel.CurrentNetworkStatus. For
            // example, a byte of 4 yields the ConnectedCloud text, and CurrentNetworkStatus
            // becomes ConnectedCloud.
            if (frame.Data[0] == 0)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_EZ");
                this.DataModel.CurrentNetworkStatus = DevNetStatus.EZ;
            }
            else if (frame.Data[0] == 1)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_AP");
                this.DataModel.CurrentNetworkStatus = DevNetStatus.AP;
            }
            else if (frame.Data[0] == 2)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_NotConnectedRoute");
                this.DataModel.CurrentNetworkStatus = DevNetStatus.NotConnectedRoute;
            }
            else if (frame.Data[0] == 3)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_ConnectedRoute");
                this.DataModel.CurrentNetworkStatus = DevNetStatus.ConnectedRoute;
            }
            else if (frame.Data[0] == 4)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_ConnectedCloud");
                this.DataModel.CurrentNetworkStatus = DevNetStatus.ConnectedCloud;
            }
            else if (frame.Data[0] == 5)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_LowPowerMode");
                this.DataModel.CurrentNetworkStatus = DevNetStatus.LowPowerMode;
            }
            else if (frame.Data[0] == 6)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_SmartconfigAndAPMode");
                this.DataModel.CurrentNetworkStatus = DevNetStatus.SmartconfigAndAPMode;
            }
            else
            {
                // Any code above 6 resets the stored status to DevNetStatus.None and is the only
                // case in this method marked as an error. The seven known states keep the model's
                // initial message type.
                msg.Details = GetStatusString(frame.Data[0], "Dict_Unknown");
                this.DataModel.CurrentNetworkStatus = DevNetStatus.None;
                msg.MsgType = MsgType.Error;
            }
            this.SendToShowControl<ComFrameMsgModel>(msg);
        }

        /// <summary>
        /// 接收指定Wifi功能测试
        /// </summary>
        /// <param name="frame"></param>
        private void RecvFuncTestEx(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendSpecifiedWiFiFuncTest"].ToString()
            };
            // This reply uses the opposite coding from most handlers here: 1 is success and 0 is
            // failure. Error is set first, so both 0 and unknown values keep it.
            msg.MsgType = MsgType.Error;
            if (frame.Data[0] == 0)
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_Fail");
            }
            else if (frame.Data[0] == 1)
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_Success");
                msg.MsgType = MsgType.Default;
            }
            else
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_Unknown");
            }
            this.SendToShowControl<ComFrameMsgModel>(msg);
        }

        /// <summary>
        /// 接收模组Mac
        /// </summary>
        /// <param name="frame"></param>
        private void RecvModuleMac(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendGetModuleMac"].ToString()
            };
            // Any nonzero code is treated as failure and no MAC is read, so only code 0 appends
            // the address.
            if (frame.Data[0] != 0)
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_Fail");
                msg.MsgType = MsgType.Error;
            }
            else
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_Success");
                // Takes the six bytes after the status byte as the MAC, and Take returns fewer
                // bytes without throwing if the frame is shorter. The hex text is trimmed and its
                // spaces are replaced by hyphens, so space-separated bytes become a
                // hyphen-separated MAC string.
                msg.Details += ", ModuleMAC: " + Function.ByteToHexStr(frame.Data.Skip(1).Take(6).ToArray()).Trim().Replace(" ", "-");
            }
            this.SendToShowControl<ComFrameMsgModel>(msg);
        }

        /// <summary>
        /// 红外状态上报
        /// </summary>
        /// <param name="frame"></param>
        private void ReportInfraredStatus(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendInfraredStatus"].ToString()
            };
            // Codes 0 to 3 report infrared sending, sending ended, learning started and learning
            // ended. This handler never sets MsgType, so even an unknown code is shown with the
            // model's initial type.
            if (frame.Data[0] == 0)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_InfraredSending");
            }
            else if (frame.Data[0] == 1)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_InfraredEnd");
            }
            else if (frame.Data[0] == 2)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_InfraredStartLearn");
            }
            else if (frame.Data[0] == 3)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_InfraredEndLearn");
            }
            else
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_Unknown");
            }
            // The status is shown first, and then an acknowledgement with a null payload is sent
            // through PortSever using PortVer. The reply goes out whatever status code arrived.
            this.SendToShowControl<ComFrameMsgModel>(msg);

            //回应
            PortSever.SendData<byte[]>(46, null, PortVer);
        }



        /// <summary>
        /// 红外测试开始
        /// </summary>
        /// <param name="frame"></param>
        private void StartInfraredTest(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendInfraredTest"].ToString()
            };
            // Same three-way outcome as opening the stream server: 0 is success, 1 is failure and
            // anything else is unknown, with the last two marked Error.
            if (frame.Data[0] == 0)
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_Success");
            }
            else if (frame.Data[0] == 1)
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_Fail");
                msg.MsgType = MsgType.Error;
            }
            else
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_Unknown");
                msg.MsgType = MsgType.Error;
            }
            this.SendToShowControl<ComFrameMsgModel>(msg);
        }

        /// <summary>
        /// 多地图接收透传应答
        /// </summary>
        /// <param name="frame"></param>
        private void RecvMultiMapTrans(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendTransMultipleMap"].ToString()
            };
            // Only 0 counts as success, and every other byte is shown as Fail with no separate
            // Unknown case.
            if (frame.Data[0] == 0)
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_Success");
                // isTransMultiOk is written on both branches, so after each reply it matches the
                // latest result code.
                isTransMultiOk = true;
            }
            else
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_Fail");
                msg.MsgType = MsgType.Error;
                isTransMultiOk = false;
            }
            this.SendToShowControl<ComFrameMsgModel>(msg);
        }
    }
}
