/*
 * Handles frames arriving on a serial port link and answers them as the device end of that link.
 * Start registers DataReceived for frames that begin with 0x55 0xAA. DataAnalysis then sends each
 * frame, by its command byte, to a handler that builds a display message and, for many commands,
 * sends a reply through PortSever. The public methods send requests whose answers come back
 * through the same dispatch. Service configuration is a chain of replies: startNum, count and
 * nCurrCount carry its progress between RecvServiceConfig and RecvFeatureConfig until no checked
 * entry in DataModel.ServiceInfoList remains; FeatureValueConfig and StopServiceConfig then close
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.IO;

using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json;

using Calrebex.Module;
using Calrebex.Util;

using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Enum.HomeKit;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Debugging.Common.Sever;

using Calrebex.Debugging.WiFi.Model;
using Calrebex.Debugging.WiFi.ViewModel;

namespace Calrebex.Debugging.WiFi.BLL
{
    /// <summary>
    /// 调测判断类
    /// </summary>
    public class HomeKitMCUBLL : BaseBLL
    {
        #region 变量
        /// <summary>
        /// 是否停止发送数据
        /// </summary>
        private bool isClosePort = false;

        /// <summary>
        /// HK命令VM
        /// </summary>
        public HomeKitCmdViewModel HKCmdVM = new HomeKitCmdViewModel();

        /// <summary>
        /// Parses and formats the payload of command-down frames for RecvHKCmdDown; one instance is
        /// kept for the object's lifetime.
        /// </summary>
        HomeKitBLL HKBLL = new HomeKitBLL();

        /// <summary>
        /// HomeKit model
        /// </summary>
        public HomeKitMCUModel DataModel;

        /// <summary>
        /// 服务配置起始位
        /// </summary>
        public int startNum = 0;

        /// <summary>
        /// 服务配置个数
        /// </summary>
        public int count = 0;

        /// <summary>
        /// 服务配置当前个数
        /// </summary>
        public int nCurrCount = 0;
        #endregion

        #region Public方法
        /// <summary>
        /// 开始测试
        /// </summary>
        public void Start()
        {
            // The pattern object is passed to RegisterFrameReceivedHandler below, so it must be
            // built before registration; only frames whose header is 0x55 0xAA are matched.
            framePattern = new ComFrameModel() { Header = new byte[] { 0x55, 0xAA } };

            #region 其他信息初始化

            // isFirstStart makes the next heartbeat reply carry 0x00 instead of 0x01 (see
            // BeatsTest); resetting the three counters discards any service configuration left
            // half-done by an earlier run.
            this.isFirstStart = true;
            this.isClosePort = false;
            startNum = 0;
            count = 0;
            nCurrCount = 0;
            #endregion

            #region 测试界面关注数据信息
            // Registration happens only when the port is already open; calling Start on a closed
            // port leaves no handler, so no frame reaches DataAnalysis until Start is called
            // again. The cast to CommonSever throws InvalidCastException for any other server
            // type.
            if (PortSever != null && PortSever.ConnectEntity.IsOpen)
            {
                ((CommonSever)PortSever).FrameHandler.RegisterFrameReceivedHandler(this.framePattern, this.DataReceived);
            }
            #endregion
        }

        /// <summary>
        /// 接收数据处理
        /// </summary>
        /// <param name="sender">接收的串口</param>
        /// <param name="frame">帧</param>
        private void DataReceived(object sender, ComFrameModel frame)
        {
            // Every synchronous handler reached through DataAnalysis runs inside this try. An
            // exception such as IndexOutOfRangeException, from a frame shorter than a handler
            // reads, is therefore logged and shown as a message here. Work inside QueryStatus's
            // Task.Run runs outside this block.
            try
            {
                // The whole frame is flattened to bytes only for the hex log line; the handlers
                // receive the parsed frame object.
                byte[] data = CommunicationHelper.ConvertFrameToBytes(frame, (FrameFieldType)15).ToArray();
                GlobalParas.Log.Info(GlobalParas.DebugMCUName + "-接收的串口数据为：" + Function.ByteToHexStr(data));
                this.DataAnalysis(frame);
            }
            catch (Exception e)
            {
                GlobalParas.Log.Error(GlobalParas.DebugMCUName + "-接收串口数据异常：" + e);
                Messenger.Default.Send(e.Message, GlobalMessageCmd.SendCommonMessageShow);
            }
        }

        /// <summary>
        /// 分析接收过来的数据
        /// </summary>
        /// <param name="frame">接收的数据</param>
        private void DataAnalysis(ComFrameModel frame)
        {
            // The first command byte picks the handler; any command not listed falls to
            // base.DefaultSend with the WiFi helper type.
            switch (frame.CMD[0])
            {
                case (byte)FrameCmd.cHeartbeatInfoReq:
                    this.BeatsTest(frame);
                    break;
                case (byte)FrameCmd.cQueryProductInfoReq:
                    this.GetProductInfo(frame);
                    break;
                case (byte)FrameCmd.cModuleSenWorkMode:
                    this.GetMCUWorkModel(frame);
                    break;
                case (byte)FrameCmd.cModuleSendDevNetStatus:
                    this.ReportDevConnectStatus(frame);
                    break;
                case (byte)FrameCmd.cModuleResetRsp:
                    this.ResetWiFi(frame);
                    break;
                case (byte)FrameCmd.cDownDpInfo:
                    this.SendCmd(frame);
                    break;
                case (byte)FrameCmd.cModuleQueryStatusReq:
                    this.QueryStatus(frame);
                    break;
                case (byte)FrameCmd.cModSendStartUpgrade:
                    this.StartUpdate(frame);
                    break;
                case (byte)FrameCmd.cModSendMcuFileInfo:
                    this.TransferUpdateFile(frame);
                    break;
                case (byte)FrameCmd.cModSendGreenTime:
                    this.GetSystemTime(frame);
                    break;
                case (byte)FrameCmd.cModSendWiFiFuncTest:
                    this.WiFiFunctionTest(frame);
                    break;
                case (byte)FrameCmd.cModSendGetMemory:
                    this.GetModuleMemory(frame);
                    break;
                case (byte)FrameCmd.cModSendLocalTime:
                    this.GetLocalTime(frame);
                    break;
                case (byte)FrameCmd.cModSendCurrentWiFiRSSI:
                    this.GetSignalStrength(frame);
                    break;
                case (byte)FrameCmd.cModSendCloseHeartbeat:
                    this.ReportCloseHeart(frame);
                    break;
                case (byte)FrameCmd.cModSendCurrentWiFiNetStatus:
                    this.RecvNetStatus(frame);
                    break;
                case (byte)FrameCmd.cModSendGetModuleMac:
                    this.RecvModuleMac(frame);
                    break;
                case (byte)FrameCmd.cModSendGetModuleData:
                    this.RecvWifiModuleData(frame);
                    break;
                case (byte)FrameCmd.cModSendServiceConfigCmd:
                    // This command carries a sub-command in Data[0]; an unrecognized sub-command
                    // is dropped without a display message or a reply.
                    if (frame.Data[0] == (byte)FrameCmdValue.ServiceConfigQuery)
                    {
                        this.RecvServiceConfigQuery(frame);
                        break;
                    }
                    else if (frame.Data[0] == (byte)FrameCmdValue.ServiceConfig)
                    {
                        this.RecvServiceConfig(frame);
                        break;
                    }
                    else if (frame.Data[0] == (byte)FrameCmdValue.HomeKitCmdDown)
                    {
                        this.RecvHKCmdDown(frame);
                        break;
                    }
                    else if (frame.Data[0] == (byte)FrameCmdValue.FeaturesConfig)
                    {
                        this.RecvFeatureConfig(frame);
                        break;
                    }
                    else if (frame.Data[0] == (byte)FrameCmdValue.FeatureValueConfig)
                    {
                        this.RecvFeatureValueConfig(frame);
                        break;
                    }
                    else
                    {
                        break;
                    }

                case (byte)FrameCmd.cModSendNewFuncSetNotify:
                    this.RecvNewFuncSet(frame);
                    break;
                default:
                    base.DefaultSend(frame, DebugHelperType.WiFi);
                    break;
            }
        }

        /// <summary>
        /// 接收功能值配置
        /// </summary>
        /// <param name="frame">Frame</param>
        private void RecvFeatureValueConfig(ComFrameModel frame)
        {
            // Data[0] is the sub-command, shown in hex, and Data[1] is the result code. For
            // example, a result byte of 0x04 gives details of the sub-command hex followed by the
            // Dict_ValueWrong text.
            ComFrameMsgModel sendMsgModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendFeatureValueConfig"].ToString(),
            };

            sendMsgModel.Details = "SubCmd: 0x" + frame.Data[0].ToString("x2").ToUpper();

            // Codes 0x00 through 0x07 each map to their own resource key; any higher code shows
            // the generic Dict_Fail text, and MsgType keeps its default value rather than Error.
            if (frame.Data[1] == 0x00)
                sendMsgModel.Details += ", " + base.GetResultString(frame.Data[1], "Dict_Success");
            else if (frame.Data[1] == 0x01)
                sendMsgModel.Details += ", " + base.GetResultString(frame.Data[1], "Dict_NotFindSerial");
            else if (frame.Data[1] == 0x02)
                sendMsgModel.Details += ", " + base.GetResultString(frame.Data[1], "Dict_NotFindMark");
            else if (frame.Data[1] == 0x03)
                sendMsgModel.Details += ", " + base.GetResultString(frame.Data[1], "Dict_NotSupportType");
            else if (frame.Data[1] == 0x04)
                sendMsgModel.Details += ", " + base.GetResultString(frame.Data[1], "Dict_ValueWrong");
            else if (frame.Data[1] == 0x05)
                sendMsgModel.Details += ", " + base.GetResultString(frame.Data[1], "Dict_ParasError");
            else if (frame.Data[1] == 0x06)
                sendMsgModel.Details += ", " + base.GetResultString(frame.Data[1], "Dict_NotConfig");
            else if (frame.Data[1] == 0x07)
                sendMsgModel.Details += ", " + base.GetResultString(frame.Data[1], "Dict_DealDataFailed");
            else
                sendMsgModel.Details += ", " + base.GetResultString(frame.Data[1], "Dict_Fail");

            base.SendToShowControl(sendMsgModel);
        }

        /// <summary>
        /// 接收模组传入的WiFi模组 基础信息 
        /// </summary>
        /// <param name="frame">Frame</param>
        private void RecvWifiModuleData(ComFrameModel frame)
        {
            // Data[1] equal to 0x00 marks success; the bytes after the first two are then UTF-8
            // JSON describing the module.
            ComFrameMsgModel sendMsgModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_RecvModuleSendData"].ToString(),
            };

            sendMsgModel.Details = "SubCmd: 0x" + frame.Data[0].ToString("x2").ToUpper();
            // Replaces the description set in the initializer, so the display shows the
            // Cmd_ModSendGetModuleData text.
            sendMsgModel.Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendGetModuleData"].ToString();
            if (frame.Data[1] == 0x00)
            {
                // The JSON starts after the sub-command and result bytes, and Take stops at the
                // end of the array, so it runs to the last payload byte. A body that is not valid
                // JSON throws here and is caught in DataReceived.
                var hkModuleData = JsonConvert.DeserializeObject<GetHomeKitWiFiModuleDataModel>(Encoding.UTF8.GetString(frame.Data.Skip(2).Take(frame.Data.Length - 1).ToArray()));
                sendMsgModel.Details += ", cc: " + hkModuleData.CountryCode + ", sn: " + hkModuleData.ModuleSN;
            }
            else
            {
                sendMsgModel.Details += ", " + base.GetResultString(frame.Data[1], "Dict_Fail");
                sendMsgModel.MsgType = MsgType.Error;
            }

            base.SendToShowControl(sendMsgModel);
        }

        /// <summary>
        ///  新功能集设置命令
        /// </summary>
        private void RecvNewFuncSet(ComFrameModel frame)
        {
            ComFrameMsgModel sendMsgModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendNewFuncSetNotify"].ToString(),
            };

            // The result is read from Data[1]; Data[0] is not checked. Codes 0 to 2 pass 0 as the
            // value to GetResultString, while any other code passes the received byte so that it
            // appears in the text.
            if (frame.Data[1] == 0x00)
                sendMsgModel.Details = base.GetResultString(0, "Dict_Success");
            else if (frame.Data[1] == 0x01) //数据非法
                sendMsgModel.Details = base.GetResultString(0, "Dict_IllegalData");
            else if (frame.Data[1] == 0x02) //设置失败
                sendMsgModel.Details = base.GetResultString(0, "Dict_SetFailed");
            else
                sendMsgModel.Details = base.GetResultString(frame.Data[1], "Dict_UnKnown");

            base.SendToShowControl(sendMsgModel);
        }

        /// <summary>
        /// 下发子设备HomeKit信息
        /// </summary>
        /// <param name="frame">Frame</param>
        private void RecvHKCmdDown(ComFrameModel frame)
        {
            // Byte 0 is the sub-command, so only Data[1..] goes to HKBLL; detailState tells
            // whether that payload could be parsed.
            ComFrameMsgModel sendMsgModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_DownHkInfo"].ToString(),
            };

            bool detailState;
            sendMsgModel.Details = HKBLL.GetHkShowText(frame.Data.Skip(1).ToArray(), out detailState);
            if (!detailState)
                sendMsgModel.MsgType = MsgType.Error;
            base.SendToShowControl(sendMsgModel);

            // Only a parsable payload is sent back. The same bytes go out under the HomeKitCmdUp
            // sub-command on the service-config command, the same framing that ReportHKCmd builds.
            if (detailState)
            {
                List<byte> dpList = new List<byte>();
                dpList.Add((byte)FrameCmdValue.HomeKitCmdUp);
                dpList.AddRange(frame.Data.Skip(1).ToArray());
                PortSever.SendData<byte[]>((int)FrameCmd.cModSendServiceConfigCmd, dpList.ToArray(), PortVer);
            }
        }

        /// <summary>
        /// 接收的服务特征配置
        /// </summary>
        /// <param name="frame">Frame</param>
        private void RecvFeatureConfig(ComFrameModel frame)
        {
            // Success means the features of the service at startNum are configured. The scan then
            // moves past that service to the next checked entry and sends its service config,
            // leaving that entry's features to RecvServiceConfig. A failure only shows an error
            // and sends nothing, so the chain stops with the counters unchanged.
            ComFrameMsgModel sendMsgModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendFeatureConfig"].ToString(),
            };

            if (frame.Data[1] == 0x00)
            {
                sendMsgModel.Details = base.GetResultString(frame.Data[1], "Dict_Success");
                base.SendToShowControl(sendMsgModel);
                //处理下一条功能配置命令
                int nFeatureIndex = 0;
                // startNum is advanced before the scan so the finished service is not picked
                // again. It is then set to the index actually sent, so the next RecvServiceConfig
                // knows which service its reply belongs to.
                startNum = startNum + 1;
                nFeatureIndex = startNum;
                for (; nFeatureIndex < DataModel.ServiceInfoList.Count(); nFeatureIndex++)
                {
                    if (DataModel.ServiceInfoList[nFeatureIndex].IsChecked)
                    {
                        byte[] nSendByte = new byte[0];
                        nSendByte = DataModel.ServiceInfoList[nFeatureIndex].SerConfigBytes;
                        startNum = nFeatureIndex;
                        ServiceConfigCmd(nSendByte);
                        break;
                    }
                }

                // The index reaches Count only when no checked entry remains after startNum.
                // Finishing also requires nCurrCount to equal count; otherwise the chain ends here
                // with no further frame and the counters unreset.
                if ((nFeatureIndex == DataModel.ServiceInfoList.Count()) && (nCurrCount == count))
                {
                    FeatureValueConfig();
                    StopServiceConfig();
                    nCurrCount = 0;
                    count = 0;
                    startNum = 0;
                }
            }
            else
            {
                sendMsgModel.Details = base.GetResultString(frame.Data[1], "Dict_Fail");
                sendMsgModel.MsgType = MsgType.Error;
                base.SendToShowControl(sendMsgModel);
            }
        }

        /// <summary>
        /// 接收的服务配置
        /// </summary>
        /// <param name="frame">Frame</param>
        private void RecvServiceConfig(ComFrameModel frame)
        {
            // Each successful reply counts one configured service in nCurrCount. Trace with count
            // = 2, where entry 0 is checked with Features, entry 1 is unchecked and entry 2 is
            // checked without Features. The reply for 0 sends features for 0; the feature reply
            // sends service 2; the reply for 2 finds nothing further, nCurrCount reaches 2 and the
            // chain closes.
            ComFrameMsgModel sendMsgModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendServiceConfig"].ToString(),
            };

            if (frame.Data[1] == 0x00)
            {
                sendMsgModel.Details = base.GetResultString(frame.Data[1], "Dict_Success");
                base.SendToShowControl(sendMsgModel);
                //处理下一条服务配置命令
                int nSerIndex = 0;

                nCurrCount = nCurrCount + 1;
                // The scan starts at startNum, the service this reply confirms, so the reply must
                // arrive for the service that startNum names.
                nSerIndex = startNum;
                for (; nSerIndex < DataModel.ServiceInfoList.Count(); nSerIndex++)
                {
                    if (DataModel.ServiceInfoList[nSerIndex].IsChecked)
                    {
                        // A checked index past startNum is a new service to configure, and
                        // startNum moves to it before the send.
                        if (nSerIndex != startNum)
                        {
                            byte[] nSendByte = new byte[0];
                            nSendByte = DataModel.ServiceInfoList[nSerIndex].SerConfigBytes;
                            startNum = nSerIndex;
                            ServiceConfigCmd(nSendByte);
                            break;
                        }
                        else
                        {
                            // If the confirmed service has Features, they are sent as its Index
                            // byte followed by FeatureConfigBytes, and RecvFeatureConfig continues
                            // the chain. A confirmed service without Features falls through, so
                            // the loop goes on to the next index.
                            if (!string.IsNullOrEmpty(DataModel.ServiceInfoList[nSerIndex].Features))
                            {
                                List<byte> data = new List<byte>();

                                data.Add((byte)DataModel.ServiceInfoList[nSerIndex].Index);
                                data.AddRange(DataModel.ServiceInfoList[nSerIndex].FeatureConfigBytes);
                                FeaturesConfigCmd(data.ToArray());
                                break;
                            }
                        }
                    }
                }
                // The scan ran past the last entry without sending anything. If the confirmed
                // count matches count, the feature values are sent, StopServiceConfig queries the
                // module and the counters are cleared for the next run.
                if (nSerIndex >= DataModel.ServiceInfoList.Count())
                {
                    if (nCurrCount == count)
                    {
                        FeatureValueConfig();
                        startNum = 0;
                        StopServiceConfig();
                        nCurrCount = 0;
                        count = 0;
                    }
                }
            }
            else
            {
                sendMsgModel.Details = base.GetResultString(frame.Data[1], "Dict_Fail");
                sendMsgModel.MsgType = MsgType.Error;
                base.SendToShowControl(sendMsgModel);
            }
        }

        /// <summary>
        /// 停止 服务配置
        /// </summary>
        public void StopServiceConfig()
        {
            // Sends the ServiceConfigQuery sub-command as the single data byte; the module's
            // answer arrives in RecvServiceConfigQuery.
            PortSever.SendData<byte>((int)FrameCmd.cModSendServiceConfigCmd, (int)FrameCmdValue.ServiceConfigQuery, PortVer);
        }

        /// <summary>
        /// 接收的服务配置查询
        /// </summary>
        /// <param name="frame">Frame</param>
        private void RecvServiceConfigQuery(ComFrameModel frame)
        {
            ComFrameMsgModel sendMsgModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendServiceConfigQuery"].ToString(),
            };

            base.SendToShowControl(sendMsgModel);
            // Broadcast on the default Messenger without a token, so only recipients registered
            // for plain string messages without a token receive it.
            Messenger.Default.Send("Service Config");
        }

        /// <summary>
        /// 接收的模块Mac
        /// </summary>
        /// <param name="frame">Frame</param>
        private void RecvModuleMac(ComFrameModel frame)
        {
            ComFrameMsgModel sendMsgModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendGetModuleMac"].ToString(),
            };

            // Here the status sits in Data[0], with 0x00 meaning success, followed by six MAC
            // bytes.
            if (frame.Data[0] != 0x00)
            {
                sendMsgModel.Details = base.GetResultString(frame.Data[0], "Dict_Fail");
                sendMsgModel.MsgType = MsgType.Error;
            }
            else
            {
                sendMsgModel.Details = base.GetResultString(frame.Data[0], "Dict_Success");
                // Spaces become dashes, so if ByteToHexStr separates bytes with spaces, the bytes
                // 12 34 56 78 9A BC show as 12-34-56-78-9A-BC.
                sendMsgModel.Details += ", ModuleMAC: " + Function.ByteToHexStr(frame.Data.Skip(1).Take(6).ToArray()).Trim().Replace(" ", "-");
            }

            base.SendToShowControl(sendMsgModel);
        }

        /// <summary>
        ///  接收网络状态
        /// </summary>
        private void RecvNetStatus(ComFrameModel frame)
        {
            // Data[0] selects which network Data[1] reports on, and the matching DataModel status
            // field is updated along with the text. A status byte not listed leaves Details unset
            // and DataModel unchanged. An unknown network type resets both fields to None and
            // marks the message as an error.
            ComFrameMsgModel sendMsgModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendCurrentWiFiNetStatus"].ToString(),
            };

            if (frame.Data[0] == (byte)NetworkType.Calrebex)
            {
                switch (frame.Data[1])
                {
                    case (byte)CalrebexNetStatus.ConfigNetwork:
                        sendMsgModel.Details = base.GetStatusString(frame.Data[1], "Dict_ConfigNetwork");
                        DataModel.CurrentNetworkStatus = CurrNetStatus.ConfigNetwork;
                        break;
                    case (byte)CalrebexNetStatus.ModuleNotConnectedRoute:
                        sendMsgModel.Details = base.GetStatusString(frame.Data[1], "Dict_ModuleNotConnectedRoute");
                        DataModel.CurrentNetworkStatus = CurrNetStatus.ModuleNotConnectedRoute;
                        break;
                    case (byte)CalrebexNetStatus.NotConnectedCloud:
                        sendMsgModel.Details = base.GetStatusString(frame.Data[1], "Dict_NotConnectedCloud");
                        DataModel.CurrentNetworkStatus = CurrNetStatus.NotConnectedCloud;
                        break;
                    case (byte)CalrebexNetStatus.HKConnectedCloud:
                        sendMsgModel.Details = base.GetStatusString(frame.Data[1], "Dict_HKConnectedCloud");
                        DataModel.CurrentNetworkStatus = CurrNetStatus.HKConnectedCloud;
                        break;
                    default:
                        break;
                }
            }
            else if (frame.Data[0] == (byte)NetworkType.HomeKit)
            {
                switch (frame.Data[1])
                {
                    case (byte)HomeKitNetStatus.Bind:
                        sendMsgModel.Details = base.GetStatusString(frame.Data[1], "Dict_Bind");
                        DataModel.HkCurrentNetworkStatus = CurrNetStatus.Bind;
                        break;
                    case (byte)HomeKitNetStatus.NotConnect:
                        sendMsgModel.Details = base.GetStatusString(frame.Data[1], "Dict_NotConnect");
                        DataModel.HkCurrentNetworkStatus = CurrNetStatus.NotConnect;
                        break;
                    case (byte)HomeKitNetStatus.Connect:
                        sendMsgModel.Details = base.GetStatusString(frame.Data[1], "Dict_Connect");
                        DataModel.HkCurrentNetworkStatus = CurrNetStatus.Connect;
                        break;
                    case (byte)HomeKitNetStatus.AccessoriesTips:
                        sendMsgModel.Details = base.GetStatusString(frame.Data[1], "Dict_AccessoriesTips");
                        DataModel.HkCurrentNetworkStatus = CurrNetStatus.AccessoriesTips;
                        break;

                    default:
                        break;
                }
            }
            else
            {
                sendMsgModel.Details = base.GetStatusString(frame.Data[0], "Dict_Unknown");
                DataModel.CurrentNetworkStatus = CurrNetStatus.None;
                DataModel.HkCurrentNetworkStatus = CurrNetStatus.None;
                sendMsgModel.MsgType = MsgType.Error;
            }

            base.SendToShowControl(sendMsgModel);
        }

        /// <summary>
        ///  上报关闭心跳
        /// </summary>
        /// <param name="frame">接收的数据</param>
        private void ReportCloseHeart(ComFrameModel frame)
        {
            // Displayed only; no reply frame is sent.
            ComFrameMsgModel sendMsgModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendCloseHeartbeat"].ToString(),
            };

            base.SendToShowControl(sendMsgModel);
        }

        /// <summary>
        /// 接收信号强度
        /// </summary>
        /// <param name="frame">接收的数据</param>
        private void GetSignalStrength(ComFrameModel frame)
        {
            ComFrameMsgModel sendMsgModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendCurrentWiFiRSSI"].ToString(),
            };

            // A first byte of 0 means failure. Any other byte is read as a negative RSSI by
            // subtracting 256, so 0xC4 (196) shows as "RSSI: -60".
            if (frame.Data[0] == 0)
            {
                sendMsgModel.Details = base.GetResultString(frame.Data[0], "Dict_Fail");
                sendMsgModel.MsgType = MsgType.Error;
            }
            else
            {
                sendMsgModel.Details = string.Format("RSSI: {0}", frame.Data[0] - 256);
            }

            base.SendToShowControl(sendMsgModel);
        }

        /// <summary>
        /// 获取模块内存
        /// </summary>
        /// <param name="frame">接收的数据</param>
        private void GetModuleMemory(ComFrameModel frame)
        {
            // Data is left out of the initializer because the frame is changed below before it is
            // attached.
            ComFrameMsgModel sendMsgModel = new ComFrameMsgModel()
            {
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendGetMemory"].ToString(),
            };

            // The size is computed from the bytes in the order they were received, before the
            // reversal below.
            sendMsgModel.Details = string.Format("MemorySize: {0} Byte", Function.BytetoIn32(frame.Data));

            // The reversal replaces frame.Data on the received frame object itself, so the display
            // shows the bytes in reverse of the received order.
            frame.Data = frame.Data.Reverse().ToArray();

            sendMsgModel.Data = frame;
            base.SendToShowControl(sendMsgModel);
        }

        /// <summary>
        /// WiFi功能测试
        /// </summary>
        /// <param name="frame">接收的数据</param>
        private void WiFiFunctionTest(ComFrameModel frame)
        {
            // Success is Data[0] == 1, and Data[1] is then shown as the value. Otherwise Data[1]
            // is an error code: 0 and 1 have their own texts, and any other value is shown as
            // unknown.
            ComFrameMsgModel sendMsgModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendWiFiFuncTest"].ToString(),
            };

            if (frame.Data[0] == 1)
            {
                sendMsgModel.Details = base.GetResultString(frame.Data[0], "Dict_Success");
                sendMsgModel.Details += string.Format(", Vaule: {0}", frame.Data[1]);
                base.SendToShowControl(sendMsgModel);
            }
            else
            {
                sendMsgModel.Details = base.GetResultString(frame.Data[0], "Dict_Fail");
                sendMsgModel.MsgType = MsgType.Error;
                switch (frame.Data[1])
                {
                    case 0:
                        sendMsgModel.Details += ", " + base.GetErrorString(frame.Data[1], "Dict_NoSsid");
                        break;
                    case 1:
                        sendMsgModel.Details += ", " + base.GetErrorString(frame.Data[1], "Dict_NoKey");
                        break;
                    default:
                        sendMsgModel.Details += ", " + base.GetErrorString(frame.Data[1], "Dict_Unknown");
                        break;
                }

                base.SendToShowControl(sendMsgModel);
            }
        }

        /// <summary>
        /// 获取模块当前时间
        /// </summary>
        /// <param name="frame">接收的数据</param>
        private void GetLocalTime(ComFrameModel frame)
        {
            ComFrameMsgModel sendMsgModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendLocalTime"].ToString(),
            };


            // A status of 0x01 means success, and the next seven bytes are formatted by
            // base.GetDateStr; any other status is shown as an error.
            if (frame.Data[0] != 0x01)
            {
                sendMsgModel.Details = base.GetResultString((int)frame.Data[0], "Cmd_GetLocalTimeFail");
                sendMsgModel.MsgType = MsgType.Error;
            }
            else
            {
                sendMsgModel.Details = base.GetResultString((int)frame.Data[0], "Dict_Success");
                sendMsgModel.Details += ", LocalTime: " + base.GetDateStr(frame.Data.Skip(1).Take(7).ToArray());
            }

            base.SendToShowControl(sendMsgModel);
        }

        /// <summary>
        /// 获取系统绿色时间
        /// </summary>
        /// <param name="frame">接收的数据</param>
        private void GetSystemTime(ComFrameModel frame)
        {
            ComFrameMsgModel sendMsgModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendGreenTime"].ToString(),
            };


            // A status of 0x01 means success, and the next six bytes are formatted by
            // base.GetTimeStr; any other status is shown as an error.
            if (frame.Data[0] != 0x01)
            {
                sendMsgModel.Details = base.GetResultString((int)frame.Data[0], "Cmd_GetGreenTimeFail");
                sendMsgModel.MsgType = MsgType.Error;
            }
            else
            {
                sendMsgModel.Details = base.GetResultString((int)frame.Data[0], "Dict_Success");
                sendMsgModel.Details += ", GreenTime: " + base.GetTimeStr(frame.Data.Skip(1).Take(6).ToArray());
            }

            base.SendToShowControl(sendMsgModel);
        }

        /// <summary>
        /// 传输文件
        /// </summary>
        /// <param name="frame">接收的数据</param>
        private void TransferUpdateFile(ComFrameModel frame)
        {
            // The first four data bytes of each packet are not written; the rest is payload
            // appended to otaSavedFilePath. The first packet after StartUpdate creates the file
            // and the cache buffer. Later packets are buffered in fileCacheBytes until one would
            // reach FileCacheLen, and then the buffer and that packet are written together. A
            // packet whose DataLength bytes are 0x00 0x04 carries no payload and marks the end.
            // Every packet gets a reply.
            ComFrameMsgModel sendMsgModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendMcuFileInfo"].ToString(),
            };

            base.SendToShowControl(sendMsgModel);

            //保存数据
            if (File.Exists(otaSavedFilePath))
            {
                //(已缓存数据+剩余数据) >= 缓存大小， 就进行写文件
                if (((this.fileCacheBytesIndex + frame.Data.Length - 4) >= BaseBLL.FileCacheLen) || ((frame.DataLength[0] == 0) && (frame.DataLength[1] == 4)))
                {
                    // Reached when the cached bytes plus this payload reach FileCacheLen, or on
                    // the final packet so any remainder is flushed. For example, with the index at
                    // FileCacheLen − 100, a 260-byte packet brings 256 payload bytes that would
                    // overflow the buffer, so both parts are written now and the index returns to
                    // 0.
                    using (BinaryWriter writer = new BinaryWriter(File.Open(otaSavedFilePath, FileMode.Append)))
                    {
                        //写入前面的缓存到文件
                        if (this.fileCacheBytesIndex > 0)
                        {
                            // Cached bytes go out before this packet's payload so the file keeps
                            // packet order.
                            writer.Write(this.fileCacheBytes, 0, this.fileCacheBytesIndex);
                        }
                        //写入剩余数据
                        writer.Write(frame.Data, 4, frame.Data.Length - 4);
                        writer.Flush();
                        writer.Close();
                    }

                    //清除目前已处理的缓存数据
                    this.fileCacheBytesIndex = 0;
                }
                //写入到目前的缓存
                else
                {
                    // The write branch above is taken whenever the payload would reach
                    // FileCacheLen, so here it always fits after fileCacheBytesIndex.
                    Array.Copy(frame.Data, 4, this.fileCacheBytes, fileCacheBytesIndex, frame.Data.Length - 4);
                    this.fileCacheBytesIndex += (frame.Data.Length - 4);
                }
            }
            else
            {
                // First packet of a transfer: the file is created with this payload directly, and
                // a fresh cache buffer is allocated with its index at zero.
                using (BinaryWriter writer = new BinaryWriter(File.Open(otaSavedFilePath, FileMode.Create)))
                {
                    writer.Write(frame.Data, 4, frame.Data.Length - 4);
                    writer.Flush();
                    writer.Close();
                }

                fileCacheBytes = null;
                fileCacheBytes = new byte[FileCacheLen];
                fileCacheBytesIndex = 0;
            }

            //如果为最后一个数据包
            if ((frame.DataLength[0] == 0) && (frame.DataLength[1] == 4))
            {
                // On the final packet the product version becomes the upgraded version, so later
                // GetProductInfo replies carry it; the cache is then released.
                DataModel.ProVer = DataModel.ProUpgradedVer;
                fileCacheBytes = null;
            }

            byte[] data = null;
            byte[] version = null;
            // Protocol version 4 replies with one result byte, 0x00 when TransmissionResult is
            // Success and 0x01 otherwise, under version byte 0x04. Other versions reply with no
            // data under PortVer.
            if (DataModel.TransmissionProtocol.Key == ProtocolVersionType.ProtocolVer4)
            {
                data = new byte[] { ((DataModel.TransmissionResult.Key == ResultType.Success) ? (byte)0x00 : (byte)0x01) };
                version = new byte[] { (byte)0x04 };
            }
            else
            {
                version = PortVer;
            }

            PortSever.SendData<byte[]>((int)FrameCmd.cModSendMcuFileInfo, data, version);
        }

        /// <summary>
        /// 进入升级模式
        /// </summary>
        /// <param name="frame">接收的数据</param>
        private void StartUpdate(ComFrameModel frame)
        {
            // Clears the file cache and builds a new file name in specifyProtocolDir from the
            // current time down to milliseconds. Each upgrade therefore writes a new file, and the
            // first TransferUpdateFile packet takes its create branch.
            ComFrameMsgModel sendMsgModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendStartUpgrade"].ToString(),
            };

            base.SendToShowControl(sendMsgModel);
            fileCacheBytesIndex = 0;
            fileCacheBytes = null;
            otaSavedFilePath = Path.Combine(specifyProtocolDir, "update_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".bin");
            byte[] nUpgradeData = new byte[1];
            // The reply byte encodes the chosen OTA packet size: 512 → 0x01, 1024 → 0x02, and any
            // other size → 0x00.
            if (DataModel.McuOtaPackSize.Key == 512)
            {
                nUpgradeData[0] = 0x01;
            }
            else if (DataModel.McuOtaPackSize.Key == 1024)
            {
                nUpgradeData[0] = 0x02;
            }
            else
            {
                nUpgradeData[0] = 0x00;
            }

            PortSever.SendData<byte[]>((int)FrameCmd.cModSendStartUpgrade, nUpgradeData, PortVer);
        }

        /// <summary>
        /// 连续查询 DP 状态
        /// </summary>
        private void QueryStatus(ComFrameModel frame)
        {
            // Unless Close has been called, reports a state for each DP on a background task, one
            // cUpDpInfo frame per DP with 20 ms between frames. InitHKReportCmd runs right away on
            // the calling thread, without waiting for those reports.
            ComFrameMsgModel sendMsgModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModuleQueryStatusReq"].ToString(),
            };

            base.SendToShowControl(sendMsgModel);
            if (this.isClosePort)
                return;
            Task.Run(() =>
            {
                List<byte> dpList = new List<byte>();

                //dp点
                if ((this.DpInfo != null) && (this.DpInfo.Dp_Data != null) && (this.DpInfo.Dp_Data.Count > 0))
                {
                    foreach (DpDataItem item in this.DpInfo.Dp_Data)
                    {
                        // DPs in DpOnlyDown mode get no report.
                        if (item.Mode == GlobalParas.DpOnlyDown)
                            continue;
                        dpList.Clear();
                        // The first element of BitConverter.GetBytes is the low byte on
                        // little-endian machines, so only the low byte of the id goes into the
                        // frame.
                        dpList.Add(BitConverter.GetBytes(item.Id)[0]);
                        // A type byte, a two-byte length and the value follow, as in SetObjDpInfo;
                        // raw sends type 0x00 with the one-byte value 0x01. A DP of any other Type
                        // is sent with only its id byte.
                        switch (item.Type)
                        {
                            case "raw":
                                dpList.Add(0x00);
                                dpList.Add(0x00);
                                dpList.Add(0x01);
                                dpList.Add(0x01);
                                break;

                            case "obj":
                                this.SetObjDpInfo(item, dpList);
                                break;

                            default:
                                break;
                        }
                        //发送
                        PortSever.SendData<byte[]>((int)FrameCmd.cUpDpInfo, dpList.ToArray(), PortVer);
                        Thread.Sleep(20);
                    }
                }
            });

            //查询 Homekit 状态
            this.HKCmdVM.InitHKReportCmd();
        }

        /// <summary>
        /// 设置Obj类型DP点信息
        /// </summary>
        /// <param name="item">DP点信息</param>
        /// <param name="dpList">发送的列表数据</param>
        private void SetObjDpInfo(DpDataItem item, List<byte> dpList)
        {
            // Appends a type byte, a big-endian two-byte length and the value bytes for an obj DP;
            // a property type not listed appends nothing.
            int dpvalue;
            switch (item.Property.Type)
            {
                case "bool":
                    dpList.Add(0x01);
                    dpList.Add(0x00);
                    dpList.Add(0x01);
                    dpList.Add(0x01);
                    break;

                case "value":
                    // The value is the property's Min, written big-endian over four bytes, so Min
                    // = 300 gives 00 00 01 2C. int.Parse throws on a non-integer Min, and inside
                    // the task that exception is not caught by DataReceived.
                    dpvalue = int.Parse(item.Property.Min.ToString());
                    dpList.Add(0x02);
                    dpList.Add(0x00);
                    dpList.Add(0x04);
                    dpList.Add((byte)(dpvalue >> 24));
                    dpList.Add((byte)((dpvalue >> 16) & 0xFF));
                    dpList.Add((byte)((dpvalue >> 8) & 0xFF));
                    dpList.Add((byte)(dpvalue & 0xFF));
                    break;

                case "string":
                    dpList.Add(0x03);
                    dpList.Add(0x00);
                    dpList.Add(0x01);
                    dpList.Add(0x61);
                    break;

                case "enum":
                    dpList.Add(0x04);
                    dpList.Add(0x00);
                    dpList.Add(0x01);
                    dpList.Add(0x00);
                    break;

                case "bitmap":
                    dpList.Add(0x05);
                    dpList.Add(0x00);
                    // One value byte per eight labels, rounded up: 10 labels give n = 2, so the
                    // entry is 05 00 02 01 01.
                    int n = (item.Property.Label.Count + 7) / 8;
                    dpList.Add((byte)n);
                    for (int j = 0; j < n; ++j)
                    {
                        dpList.Add(0x01);
                    }

                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// 下发DP命令
        /// </summary>
        /// <param name="frame">接收的数据</param>
        private void SendCmd(ComFrameModel frame)
        {
            // The down payload is parsed against DpInfo. When it is valid, the same bytes are sent
            // back as an up report; otherwise only an error is shown.
            ComFrameMsgModel sendMsgModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_DownDpInfo"].ToString(),
            };

            bool detailState;
            sendMsgModel.Details = dataPointBLL.GetDpShowText(frame.Data, this.DpInfo, out detailState);
            if (!detailState)
                sendMsgModel.MsgType = MsgType.Error;
            base.SendToShowControl(sendMsgModel);

            if (detailState)
                PortSever.SendData<byte[]>((int)FrameCmd.cUpDpInfo, frame.Data, PortVer);
        }

        /// <summary>
        /// WiFi 复位
        /// </summary>
        /// <param name="frame">接收的数据</param>
        private void ResetWiFi(ComFrameModel frame)
        {
            // Displayed only; no reply frame is sent.
            ComFrameMsgModel sendMsgModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModuleResetRsp"].ToString(),
            };

            base.SendToShowControl(sendMsgModel);
        }

        /// <summary>
        /// 获取MCU工作模式
        /// </summary>
        /// <param name="frame">接收的数据</param>
        private void GetMCUWorkModel(ComFrameModel frame)
        {
            // In MCUandModule mode the reply carries no data. Otherwise each of the three port
            // numbers must be set and within 0 to 255; the first invalid one shows a message, and
            // no reply is sent.
            ComFrameMsgModel sendMsgModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSenWorkMode"].ToString(),
            };

            base.SendToShowControl(sendMsgModel);

            //MCU与模块配合处理模式
            if (DataModel.ModWorkModel.Key == ModuleWorkModel.MCUandModule)
            {
                PortSever.SendData<byte[]>((int)FrameCmd.cModSenWorkMode, null, PortVer);
            }
            else
            {
                if ((!DataModel.HomeKitLightNum.HasValue) ||
                    DataModel.HomeKitLightNum < 0 || DataModel.HomeKitLightNum > 255)
                {
                    Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_LEDPortError"].ToString(),
                        GlobalMessageCmd.SendCommonMessageShow);
                }
                else if ((!DataModel.CalrebexLightNum.HasValue) ||
                    DataModel.CalrebexLightNum < 0 || DataModel.CalrebexLightNum > 255)
                {
                    Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_LEDPortError"].ToString(),
                        GlobalMessageCmd.SendCommonMessageShow);
                }
                else if (!DataModel.ResetPort.HasValue || DataModel.ResetPort < 0 || DataModel.ResetPort > 255)
                {
                    Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_ResetPortError"].ToString(),
                       GlobalMessageCmd.SendCommonMessageShow);
                }
                else
                {
                    byte[] nSendByte = null;
                    // The byte order is the light number checked second, then HomeKitLightNum,
                    // then ResetPort, which differs from the order of the checks above.
                    nSendByte = new byte[3] { (byte)DataModel.CalrebexLightNum, (byte)DataModel.HomeKitLightNum, (byte)DataModel.ResetPort };
                    PortSever.SendData<byte[]>((int)FrameCmd.cModSenWorkMode, nSendByte, PortVer);
                }
            }
        }

        /// <summary>
        /// 上报设备配网状态
        /// </summary>
        /// <param name="frame">接收的数据</param>
        private void ReportDevConnectStatus(ComFrameModel frame)
        {
            // Handled only in MCUandModule mode; in any other mode an error is shown and no reply
            // goes out. In that mode Data[0] and Data[1] are read exactly as in RecvNetStatus.
            ComFrameMsgModel sendMsgModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModuleSendDevNetStatus"].ToString(),
            };


            if (DataModel.ModWorkModel.Key != ModuleWorkModel.MCUandModule)
            {
                sendMsgModel.Details = SingletonInfo.GetInstance().globalresdic["Cmd_NoSupportNotInMCUandModule"].ToString();
                sendMsgModel.MsgType = MsgType.Error;
                base.SendToShowControl(sendMsgModel);
            }
            else
            {
                if (frame.Data[0] == (byte)NetworkType.Calrebex)
                {
                    switch (frame.Data[1])
                    {
                        case (byte)CalrebexNetStatus.ConfigNetwork:
                            sendMsgModel.Details = base.GetStatusString(frame.Data[1], "Dict_ConfigNetwork");
                            DataModel.CurrentNetworkStatus = CurrNetStatus.ConfigNetwork;
                            break;
                        case (byte)CalrebexNetStatus.ModuleNotConnectedRoute:
                            sendMsgModel.Details = base.GetStatusString(frame.Data[1], "Dict_ModuleNotConnectedRoute");
                            DataModel.CurrentNetworkStatus = CurrNetStatus.ModuleNotConnectedRoute;
                            break;
                        case (byte)CalrebexNetStatus.NotConnectedCloud:
                            sendMsgModel.Details = base.GetStatusString(frame.Data[1], "Dict_NotConnectedCloud");
                            DataModel.CurrentNetworkStatus = CurrNetStatus.NotConnectedCloud;
                            break;
                        case (byte)CalrebexNetStatus.HKConnectedCloud:
                            sendMsgModel.Details = base.GetStatusString(frame.Data[1], "Dict_HKConnectedCloud");
                            DataModel.CurrentNetworkStatus = CurrNetStatus.HKConnectedCloud;
                            break;
                        default:
                            break;
                    }
                }
                else if (frame.Data[0] == (byte)NetworkType.HomeKit)
                {
                    switch (frame.Data[1])
                    {
                        case (byte)HomeKitNetStatus.Bind:
                            sendMsgModel.Details = base.GetStatusString(frame.Data[1], "Dict_Bind");
                            DataModel.HkCurrentNetworkStatus = CurrNetStatus.Bind;
                            break;
                        case (byte)HomeKitNetStatus.NotConnect:
                            sendMsgModel.Details = base.GetStatusString(frame.Data[1], "Dict_NotConnect");
                            DataModel.HkCurrentNetworkStatus = CurrNetStatus.NotConnect;
                            break;
                        case (byte)HomeKitNetStatus.Connect:
                            sendMsgModel.Details = base.GetStatusString(frame.Data[1], "Dict_Connect");
                            DataModel.HkCurrentNetworkStatus = CurrNetStatus.Connect;
                            break;
                        case (byte)HomeKitNetStatus.AccessoriesTips:
                            sendMsgModel.Details = base.GetStatusString(frame.Data[1], "Dict_AccessoriesTips");
                            DataModel.HkCurrentNetworkStatus = CurrNetStatus.AccessoriesTips;
                            break;

                        default:
                            break;
                    }
                }
                else
                {
                    sendMsgModel.Details = base.GetStatusString(frame.Data[0], "Dict_Unknown");
                    DataModel.CurrentNetworkStatus = CurrNetStatus.None;
                    DataModel.HkCurrentNetworkStatus = CurrNetStatus.None;
                    sendMsgModel.MsgType = MsgType.Error;
                }
                base.SendToShowControl(sendMsgModel);
                // The empty reply goes out after every status in this mode, including an unknown
                // network type.
                PortSever.SendData<byte[]>((int)FrameCmd.cModuleSendDevNetStatus, null, PortVer);
            }
        }

        /// <summary>
        /// 获取产品信息
        /// </summary>
        /// <param name="frame">接收的数据</param>
        private void GetProductInfo(ComFrameModel frame)
        {
            // Replies with the PID, the current product version and the product type, sent as a
            // string.
            ComFrameMsgModel sendMsgModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_QueryProductInfoReq"].ToString(),
            };
            base.SendToShowControl(sendMsgModel);

            HomeKitPrdInfoModel info = new HomeKitPrdInfoModel();
            info.Pid = DataModel.PID;
            info.Ver = DataModel.ProVer;
            // Convert.ToInt32 of a null object returns 0, so with no product type selected the
            // value 0 is sent.
            info.HomeKitPrd = Convert.ToInt32(DataModel.HomeKitProType?.Key);
            PortSever.SendData<string>((int)FrameCmd.cQueryProductInfoReq, base.GetRemoveNullJsonStr(info), PortVer);
        }

        /// <summary>
        /// 检查心跳
        /// </summary>
        /// <param name="frame">接收的数据</param>
        private void BeatsTest(ComFrameModel frame)
        {
            ComFrameMsgModel sendMsgModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_HeartbeatInfoReq"].ToString(),
            };

            // The request is shown before the reply is sent.
            base.SendToShowControl(sendMsgModel);

            //第一次发送0x00
            if (isFirstStart)
            {
                // The first heartbeat after Start is answered with 0x00 and every later one with
                // 0x01; only Start sets isFirstStart back.
                PortSever.SendData<byte[]>((int)FrameCmd.cHeartbeatInfoReq, new byte[] { 0x00 }, PortVer);
                isFirstStart = false;
            }
            else
            {
                PortSever.SendData<byte[]>((int)FrameCmd.cHeartbeatInfoReq, new byte[] { 0x01 }, PortVer);
            }
        }

        /// <summary>
        /// 发送指令并执行停止串口
        /// </summary>
        public void Close()
        {
            // Only sets the flag that QueryStatus checks; the frame handler stays registered, and
            // the other handlers keep replying.
            isClosePort = true;
        }

        /// <summary>
        /// 上传DP命令
        /// </summary>
        /// <param name="dpCmdBytes">指令</param>
        public void ReportCmd(byte[] dpCmdBytes)
        {
            // The bytes are sent unchanged as an up DP report.
            PortSever.SendData((int)FrameCmd.cUpDpInfo, dpCmdBytes, PortVer);
        }

        public void ReportCmd(DPCmdInfo cmdInfo)
        {
            // Sends the command's stored DpCmdBytes unchanged as an up DP report.
            PortSever.SendData((int)FrameCmd.cUpDpInfo, cmdInfo.DpCmdBytes, PortVer);
        }
        /// <summary>
        /// 功能特征值配置
        /// </summary>
        public void FeatureValueConfig()
        {
            // Sends nothing unless both FeatureMark and CharacteristicValue are filled in.
            if (string.IsNullOrEmpty(DataModel.InitDataModel.FeatureMark) || string.IsNullOrEmpty(DataModel.InitDataModel.CharacteristicValue))
                return;

            List<byte> data = new List<byte>();
            data.Add((byte)FrameCmdValue.FeatureValueConfig);

            // Values are comma-separated, so "10,20,30" gives FeatureValue [10, 20, 30];
            // Convert.ToInt32 throws FormatException on a part that is not numeric.
            string[] valueList = DataModel.InitDataModel.CharacteristicValue?.Split(',');
            int n = valueList?.Length ?? 0;

            var valuesModel = new FeatureValueModel()
            {
                ServiceSerial = DataModel.InitDataModel.ServiceSerial,
                FeatureMark = DataModel.InitDataModel.FeatureMark,
                FeatureValueType = DataModel.InitDataModel.FeatureValueType,
                FeatureValue = new int[n]
            };
            for (int nIndex = 0; nIndex < n; nIndex++)
            {
                valuesModel.FeatureValue[nIndex] = Convert.ToInt32(valueList[nIndex]);
            }

            // The payload is the sub-command byte followed by the UTF-8 JSON of the model.
            data.AddRange(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(valuesModel)));

            PortSever.SendData((int)FrameCmd.cModSendServiceConfigCmd, data.ToArray(), PortVer);
        }

        public void ReportHKCmd(byte[] cmdBytes)
        {
            // Prefixes the HomeKitCmdUp sub-command, the same framing RecvHKCmdDown uses when it
            // sends a parsed payload back.
            List<byte> data = new List<byte>();
            data.Add((byte)FrameCmdValue.HomeKitCmdUp);
            data.AddRange(cmdBytes);

            PortSever.SendData((int)FrameCmd.cModSendServiceConfigCmd, data.ToArray(), PortVer);
        }
        /// <summary>
        /// 功能特征配置
        /// </summary>
        public void FeaturesConfigCmd(byte[] cmdBytes)
        {
            // RecvServiceConfig passes the service Index byte followed by its FeatureConfigBytes;
            // the answer is handled in RecvFeatureConfig.
            List<byte> data = new List<byte>();
            data.Add((byte)FrameCmdValue.FeaturesConfig);
            data.AddRange(cmdBytes);

            PortSever.SendData((int)FrameCmd.cModSendServiceConfigCmd, data.ToArray(), PortVer);
        }

        /// <summary>
        /// 服务配置
        /// </summary>
        public void ServiceConfigCmd(byte[] cmdBytes)
        {
            // The answer is handled in RecvServiceConfig, which expects startNum to name this
            // service.
            List<byte> data = new List<byte>();
            data.Add((byte)FrameCmdValue.ServiceConfig);
            data.AddRange(cmdBytes);

            PortSever.SendData((int)FrameCmd.cModSendServiceConfigCmd, data.ToArray(), PortVer);
        }

        /// <summary>
        /// 重启模块
        /// </summary>
        public void ResetModule()
        {
            // Both network statuses are cleared right after sending, without waiting for the
            // module's answer, which is displayed by ResetWiFi.
            PortSever.SendData<byte[]>((int)FrameCmd.cModuleResetRsp, null, PortVer);
            DataModel.CurrentNetworkStatus = CurrNetStatus.None;
            DataModel.HkCurrentNetworkStatus = CurrNetStatus.None;
        }

        /// <summary>
        /// 查询内存
        /// </summary>
        public void QueryMemory()
        {
            // The answer is shown by the frame handler GetModuleMemory.
            PortSever.SendData<byte[]>((int)FrameCmd.cModSendGetMemory, null, PortVer);
        }

        /// <summary>
        /// 命令-Rssi
        /// </summary>
        public void QueryRssi()
        {
            // The answer is shown by GetSignalStrength.
            PortSever.SendData<byte[]>((int)FrameCmd.cModSendCurrentWiFiRSSI, null, PortVer);
        }

        /// <summary>
        /// 获取系统绿色时间
        /// </summary>
        public void GetSystemTime()
        {
            // The answer is shown by the frame overload GetSystemTime(ComFrameModel).
            PortSever.SendData<byte[]>((int)FrameCmd.cModSendGreenTime, null, PortVer);
        }

        /// <summary>
        /// 获取系统当前时间
        /// </summary>
        public void GetLocalTime()
        {
            // The answer is shown by the frame overload GetLocalTime(ComFrameModel).
            PortSever.SendData<byte[]>((int)FrameCmd.cModSendLocalTime, null, PortVer);
        }

        /// <summary>
        /// 停止心跳
        /// </summary>
        public void StopHeart()
        {
            // The answer is shown by ReportCloseHeart.
            PortSever.SendData<byte[]>((int)FrameCmd.cModSendCloseHeartbeat, null, PortVer);
        }

        /// <summary>
        /// 查询网络状态
        /// </summary>
        public void GetNetStatus()
        {
            // The answer is shown by RecvNetStatus, which also updates DataModel.
            PortSever.SendData<byte[]>((int)FrameCmd.cModSendCurrentWiFiNetStatus, null, PortVer);
        }

        /// <summary>
        /// 查询模块MAC
        /// </summary>
        public void GetModuleMac()
        {
            // The answer is shown by RecvModuleMac.
            PortSever.SendData<byte[]>((int)FrameCmd.cModSendGetModuleMac, null, PortVer);
        }

        /// <summary>
        /// WiFi 功能测试
        /// </summary>
        public void FuncTest()
        {
            // The scan test sends an empty cModSendWiFiFuncTest frame. The connect test requires
            // an SSID and then a password; each missing value shows a message and sends nothing,
            // and the filled model goes out under cModSendWiFiConnectTest.
            if (DataModel.FuncTestType.Key == FuncTestType.ScanSpecifiedRoutes)
            {
                PortSever.SendData<byte[]>((int)FrameCmd.cModSendWiFiFuncTest, null, PortVer);
            }
            else if (string.IsNullOrEmpty(DataModel.FuncTestSSID))
            {
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_EnterSSID"].ToString(),
                    GlobalMessageCmd.SendCommonMessageShow);
            }
            else if (string.IsNullOrEmpty(DataModel.FuncTestPwd))
            {
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_EnterPwd"].ToString(),
                    GlobalMessageCmd.SendCommonMessageShow);
            }
            else
            {
                FunctionalTestModel model = new FunctionalTestModel
                {
                    SSID = DataModel.FuncTestSSID,
                    Password = DataModel.FuncTestPwd,
                };

                PortSever.SendData((int)FrameCmd.cModSendWiFiConnectTest, model, PortVer);
            }
        }

        /// <summary>
        /// 新功能集设置命令
        /// </summary>
        public void NewFuncSetCmd()
        {
            // McuOta takes the numeric value of the selected NewFuncSetCmd key.
            var model = new HomeKitNewFuncSetModel()
            {
                McuOta = (int)DataModel.NewFuncSetCmd.Key,
            };

            List<byte> data = new List<byte>();
            // The payload is a 0x00 byte followed by the UTF-8 JSON of the model; the answer's
            // result byte is read in RecvNewFuncSet.
            data.Add((byte)0x00);
            data.AddRange(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(model)));

            PortSever.SendData<byte[]>((int)FrameCmd.cModSendNewFuncSetNotify, data.ToArray(), PortVer);

        }

        /// <summary>
        /// 读取模块PID
        /// </summary>
        public void GetModuleData()
        {
            // At least one checked function is needed; with none, a message is shown and nothing
            // is sent.
            var model = DataModel.ModuleFuncList.FirstOrDefault((p) => p.IsChecked);
            if (model == null)
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_ModuleFuncCmdNull"].ToString(),
                    GlobalMessageCmd.SendCommonMessageShow);
            else
            {
                List<byte> data = new List<byte>();
                data.Add((byte)ServerCmdType.SetGetWifiModuleData);

                // GetAllInfo is inserted right after the command byte, so it comes first whatever
                // its list position: checked [A, GetAllInfo, B] gives [cmd, GetAllInfo, A, B].
                DataModel.ModuleFuncList.ToList().ForEach((p) =>
                 {
                     if (p.IsChecked)
                     {
                         if (p.Key == HomeKitModuleFunctionsEnum.GetAllInfo)
                             data.Insert(1, (byte)HomeKitModuleFunctionsEnum.GetAllInfo);
                         else
                             data.Add((byte)p.Key);
                     }
                 });

                PortSever.SendData<byte[]>((int)FrameCmd.cModSendGetModuleData, data.ToArray(), PortVer);
            }
        }
        #endregion
    }
}
