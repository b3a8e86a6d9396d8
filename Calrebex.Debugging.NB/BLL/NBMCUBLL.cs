/*
 * Plays the MCU side of a serial link to an NB module in a debugging tool. Start registers
 * DataReceived for frames with header 0x55 0xAA and the port version. Each received frame is
 * logged and, unless manual reply mode is on, dispatched on its first command byte to a Recv
 * handler. Each handler builds a display message from a localized resource string plus decoded
 * payload, and a few also send a reply frame. The public methods send commands to the module, some
 * carrying values from DataModel, and the module's answers come back through the same handler
 * path. PortSever, PortVer, framePattern and testReplyType are base-class members shared by all of
 * these.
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
using Calrebex.Debugging.Common.Sever;
using Calrebex.Debugging.NB.Model;
using Calrebex.Module;
using Calrebex.Util;
using Calrebex.Debugging.Common.Enum.NB;

namespace Calrebex.Debugging.NB.BLL
{
    /// <summary>
    /// Mcu类型为terminal时， 调用该里面的方法
    /// </summary>
    public class NBMCUBLL : BaseBLL
    {
        /// <summary>
        /// Supplies the values put into outgoing frames: product info for 0x01, the electricity
        /// result for 0xBC, and the sleep lock, heartbeat, T3324 and RTC settings. It is not
        /// assigned in this class, so a caller must set it before any of those paths run, or
        /// reading its members throws.
        /// </summary>
        public NBMCUModel DataModel;

        /// <summary>
        /// Must run after the port is opened; until it does, no handler is registered and every
        /// incoming frame is ignored.
        /// </summary>
        public void Start()
        {
            // The header bytes and version form the filter the frame handler matches. The same
            // object is passed to the registration below.
            framePattern = new ComFrameModel()
            {
                Header = new byte[] { 0x55, 0xAA },
                Version = PortVer
            };
            isFirstStart = true;
            // Registration is skipped when the port is missing or closed, and nothing retries it,
            // so Start has to be called again after opening. The 'as' cast gives null for a server
            // that is not a CommonSever, and reading FrameHandler would then throw.
            if (PortSever != null && PortSever.ConnectEntity.IsOpen)
            {
                (PortSever as CommonSever).FrameHandler.RegisterFrameReceivedHandler<ComFrameModel>
                    (framePattern, DataReceived);
            }
        }

        /// <summary>
        /// 接收到指令结果 并返回结果信息
        /// </summary>
        /// <param name="sender">事件调用者对象</param>
        /// <param name="frame">帧类型</param>
        private void DataReceived(object sender, ComFrameModel frame)
        {
            // Any exception from logging or parsing is caught here, logged and sent to the UI
            // through the messenger, so it never escapes into the receive callback. For example, a
            // short payload read by index in a handler ends up here.
            try
            {
                // The frame is turned back into bytes only so the log can show it as hex.
                var str = frame.ConvertFrameToBytes().ToArray();
                GlobalParas.Log.Info(GlobalParas.DebugMCUName + "-接收的串口数据为：" + Function.ByteToHexStr(str));
                DataAnalysis(frame);
            }
            catch (Exception e)
            {
                GlobalParas.Log.Error(GlobalParas.DebugMCUName + "-接收串口数据异常：" + e);
                Messenger.Default.Send(e.Message, GlobalMessageCmd.SendCommonMessageShow);
            }
        }

        /// <summary>
        /// 设备发送或响应指令解析，并发往上层显示
        /// </summary>
        private void DataAnalysis(ComFrameModel frame)
        {
            // In manual reply mode received frames are only logged by DataReceived; nothing is
            // displayed or answered automatically.
            if (testReplyType == TestReplyType.ManualReply)
            {
                return;
            }
            // Only the first command byte chooses the handler. Codes with no case, for example
            // 0x04, go to the shared DefaultSend path tagged as NB.
            switch (frame.CMD[0])
            {
                //请求产品信息，收到此命令应回复产品信息
                case 0x01:
                    RecvQryPrdInfo(frame);
                    break;
                //MCU设置设备网络状态
                case 0x02:
                    RecvReportNetStatus(frame);
                    break;
                //模组重置
                case 0x03:
                    RecvReset(frame);
                    break;
                //模组上报模块的实时工作数据
                case 0x05:
                    RecvRealTimeReport(frame);
                    break;
                //获取模块本地时间
                case 0x06:
                    RecvLocalTime(frame);
                    break;
                //模块上报记录数据
                case 0x08:
                    RecvRecoredReport(frame);
                    break;
                //模块下发命令
                case 0x09:
                    RecvCmdDown(frame);
                    break;
                //获取NB网络信号强度
                case 0x0B:
                    RecvNetStrength(frame);
                    break;
                //获取绿色时间
                case 0x10:
                    RecvGreenTime(frame);
                    break;
                //睡眠锁心跳
                case 0xB2:
                    RecvSleepLock(frame);
                    break;
                //心跳间隔
                case 0xB3:
                    RecvHeartBeats(frame);
                    break;
                //获取IMSI
                case 0xB5:
                    RecvGetIMSI(frame);
                    break;
                //获取ICCID
                case 0xB6:
                    RecvGetICCID(frame);
                    break;
                //获取CESQ
                case 0xB7:
                    RecvGetCESQ(frame);
                    break;
                //设置超时等待时间
                case 0xB9:
                    RecvSetT3324(frame);
                    break;
                //查询绑定
                case 0xBB:
                    RecvBindingInfo(frame);
                    break;
                //电量检测
                case 0xBC:
                    RecvElectricQuantityDetection(frame);
                    break;
                //获取IMEI
                case 0xBD:
                    RecvGetIMEI(frame);
                    break;
                //配置RTC控制时间下发
                case 0xC1:
                    RecvSetRTCTime(frame);
                    break;
                //公共解析
                default:
                    DefaultSend(frame, DebugHelperType.NB);
                    break;
            }
        }

        /// <summary>
        /// 接收处理 产品信息查询(0x01)
        /// </summary>
        /// <param name="frame"></param>
        private void RecvQryPrdInfo(ComFrameModel frame)
        {
            // The request is shown before the reply is sent, so the display lists them in wire
            // order.
            SendToShowControl(new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_QueryProductInfoReq"].ToString(),
            });
            // Each mode comes from the Key of an optional selection. An unset selection leaves
            // that property null instead of throwing.
            var prd = new PrdInfoModel
            {
                Pid = DataModel.PID,
                Ver = DataModel.ProVer,
                PowerConsumptionMode = DataModel.PowerConsumpMode?.Key.ToString(),
                ConnCloudMode = DataModel.ConnCloudMode?.Key.ToString(),
            };
            // The product info goes back as a JSON string under command 1, built by
            // GetRemoveNullJsonStr.
            SendData(PortSever, 1, GetRemoveNullJsonStr(prd), PortVer);
        }

        /// <summary>
        /// 接收处理 MCU设置模块网络状态（0x02）
        /// </summary>
        /// <param name="frame"></param>
        private void RecvReportNetStatus(ComFrameModel frame)
        {
            var com = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModuleSendDevNetStatus"].ToString()
            };
            // Status bytes 1 to 4 map to four network stages. Any other value, including 0, is
            // shown as unknown and raised to a warning.
            if (frame.Data[0] == 0x01)
            {
                com.Details = GetStatusString(frame.Data[0], "Dict_SearchingNBNet");
            }
            else if (frame.Data[0] == 0x02)
            {
                com.Details = GetStatusString(frame.Data[0], "Dict_SearchedNBNet");
            }
            else if (frame.Data[0] == 0x03)
            {
                com.Details = GetStatusString(frame.Data[0], "Dict_ConnectedNotBinding");
            }
            else if (frame.Data[0] == 0x04)
            {
                com.Details = GetStatusString(frame.Data[0], "Dict_BindingAndConnectedCalrebex");
            }
            else
            {
                com.Details = GetStatusString(frame.Data[0], "Dict_Unknown");
                com.MsgType = MsgType.Waring;
            }
            SendToShowControl(com);

            // The empty acknowledgement on 0x02 is sent whatever status was reported, even an
            // unknown one.
            SendData<byte[]>(PortSever, 0x02, null, PortVer);
        }

        /// <summary>
        /// 接收处理 模块重置(0x03)
        /// </summary>
        /// <param name="frame"></param>
        private void RecvReset(ComFrameModel frame)
        {
            // A reset frame is only displayed, and no reply is sent. ResetModule's request is
            // answered through this same handler.
            var com = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModuleResetRsp"].ToString()
            };
            SendToShowControl(com);
        }

        /// <summary>
        /// 接收处理 模块发送实时工作数据(0x05)
        /// </summary>
        /// <param name="frame"></param>
        private void RecvRealTimeReport(ComFrameModel frame)
        {
            var com = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendRealTimeReport"].ToString()
            };
            // Here 0 means success and any nonzero byte is failure. Other handlers such as 0x06
            // and 0x0B treat 0x01 as success, so each result code has to be read per command.
            if (frame.Data[0] == 0)
            {
                com.Details = GetResultString(frame.Data[0], "Dict_Success");
            }
            else
            {
                com.Details = GetResultString(frame.Data[0], "Dict_Fail");
                com.MsgType = MsgType.Waring;
            }
            SendToShowControl(com);
        }

        /// <summary>
        /// 接收处理 获取本地时间(0x06)
        /// </summary>
        /// <param name="frame"></param>
        private void RecvLocalTime(ComFrameModel frame)
        {
            var com = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendLocalTime"].ToString()
            };
            // For 0x06 only 0x01 counts as success. Every other value, 0 included, is shown as a
            // failure warning.
            if (frame.Data[0] != 0x01)
            {
                com.Details = GetResultString(frame.Data[0], "Cmd_GetLocalTimeFail");
                com.MsgType = MsgType.Waring;
            }
            else
            {
                com.Details = GetResultString(frame.Data[0], "Dict_Success");
                // The time is bytes 1 to 8 after the result byte. Take(8) quietly returns fewer
                // bytes when the payload is shorter, so GetDateStr may get an array of less than
                // eight bytes.
                com.Details += ", LocalTime: " + GetDateStr(frame.Data.Skip(1).Take(8).ToArray());
            }
            SendToShowControl(com);
        }

        /// <summary>
        /// 接收处理 模块发送记录数据(0x08)
        /// </summary>
        /// <param name="frame"></param>
        private void RecvRecoredReport(ComFrameModel frame)
        {
            var com = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendRecordReport"].ToString()
            };
            // This handler knows three result codes: 0 for success, 1 for data held back that
            // still needs reporting, and 2 for failure. Any fourth value is shown as unknown.
            if (frame.Data[0] == 0x00)
            {
                com.Details = GetResultString(frame.Data[0], "Dict_Success");
            }
            else if (frame.Data[0] == 0x01)
            {
                com.Details = GetResultString(frame.Data[0], "Dict_DetentionNeedReport");
            }
            else if (frame.Data[0] == 0x02)
            {
                com.Details = GetResultString(frame.Data[0], "Dict_Fail");
                com.MsgType = MsgType.Waring;
            }
            else
            {
                com.Details = GetResultString(frame.Data[0], "Dict_Unknown");
                com.MsgType = MsgType.Waring;
            }
            SendToShowControl(com);
        }

        /// <summary>
        /// 接收处理 模块下发命令(0x09)
        /// </summary>
        /// <param name="frame"></param>
        private void RecvCmdDown(ComFrameModel frame)
        {
            var com = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_DownDpInfo"].ToString()
            };
            bool result;
            // GetDpShowText decodes the payload against the configured DpInfo and sets result to
            // false when it cannot. The text is shown either way.
            com.Details = dataPointBLL.GetDpShowText(frame.Data, DpInfo, out result);
            if (!result)
                com.MsgType = MsgType.Waring;
            SendToShowControl(com);

            // The 0x09 acknowledgement is sent only for a payload that decoded. A failed decode is
            // shown as a warning and gets no answer.
            if (!result) return;
            SendData<byte[]>(PortSever, 0x09, null, PortVer);
        }

        /// <summary>
        /// 接收处理 获取NB网络信号强度（0x0B）
        /// </summary>
        /// <param name="frame"></param>
        private void RecvNetStrength(ComFrameModel frame)
        {
            var com = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendNBNetStrength"].ToString()
            };
            // On success the payload needs at least two bytes; a one-byte success frame throws at
            // Data[1] and is caught by DataReceived.
            if (frame.Data[0] != 0x01)
            {
                com.Details = GetResultString(frame.Data[0], "Cmd_QryNBNetStrengthFail");
                com.MsgType = MsgType.Waring;
            }
            else
            {
                com.Details = GetResultString(frame.Data[0], "Dict_Success");
                // The strength is the raw byte shown in decimal, so 0x1F appears as 31.
                com.Details += string.Format(", Value: {0}", frame.Data[1]);
            }
            SendToShowControl(com);
        }

        /// <summary>
        /// 接收处理 获取绿色时间（0x10）
        /// </summary>
        /// <param name="frame"></param>
        private void RecvGreenTime(ComFrameModel frame)
        {
            var com = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendGreenTime"].ToString()
            };
            // Uses the same layout as 0x06: 0x01 then eight time bytes for success, anything else
            // is a failure.
            if (frame.Data[0] != 0x01)
            {
                com.Details = GetResultString(frame.Data[0], "Cmd_GetGreenTimeFail");
                com.MsgType = MsgType.Waring;
            }
            else
            {
                com.Details = GetResultString(frame.Data[0], "Dict_Success");
                com.Details += ", GreenTime: " + GetDateStr(frame.Data.Skip(1).Take(8).ToArray());
            }
            SendToShowControl(com);
        }

        /// <summary>
        /// 接收处理 设置睡眠锁心跳（0xB2）
        /// </summary>
        /// <param name="frame"></param>
        private void RecvSleepLock(ComFrameModel frame)
        {
            var com = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendSleepLock"].ToString()
            };
            // The sleep lock answer is shown without decoding its payload.
            SendToShowControl(com);
        }

        /// <summary>
        /// 接收处理 设置心跳间隔（0xB3）
        /// </summary>
        /// <param name="frame"></param>
        private void RecvHeartBeats(ComFrameModel frame)
        {
            var com = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendHeartbeatInterval"].ToString()
            };
            // 0x01 is success; every other value is shown as failure.
            if (frame.Data[0] == 0x01)
            {
                com.Details = GetResultString(frame.Data[0], "Dict_Success");
            }
            else
            {
                com.Details = GetResultString(frame.Data[0], "Cmd_SetHeartbeatIntervalFail");
                com.MsgType = MsgType.Waring;
            }
            SendToShowControl(com);
        }

        /// <summary>
        /// 接收处理 获取IMSI（0xB5）
        /// </summary>
        /// <param name="frame"></param>
        private void RecvGetIMSI(ComFrameModel frame)
        {
            var com = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendIMSI"].ToString()
            };
            // Unlike the result-code handlers, this one checks for a null or empty payload first,
            // so an empty IMSI frame is shown as a warning instead of throwing.
            if (frame.Data == null || frame.Data.Length == 0)
            {
                com.Details = SingletonInfo.GetInstance().globalresdic["Cmd_IMSIIsNull"].ToString();
                com.MsgType = MsgType.Waring;
            }
            else
            {
                // The whole payload is decoded as UTF-8 text, with no length or digit check.
                com.Details = "IMSI: " + Encoding.UTF8.GetString(frame.Data);
            }
            SendToShowControl(com);
        }

        /// <summary>
        /// 接收处理 获取ICCID（0xB6）
        /// </summary>
        /// <param name="frame"></param>
        private void RecvGetICCID(ComFrameModel frame)
        {
            var com = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendICCID"].ToString()
            };
            if (frame.Data == null || frame.Data.Length == 0)
            {
                com.Details = SingletonInfo.GetInstance().globalresdic["Cmd_ICCIDIsNull"].ToString();
                com.MsgType = MsgType.Waring;
            }
            else
            {
                com.Details = "ICCID: " + Encoding.UTF8.GetString(frame.Data);
            }
            SendToShowControl(com);
        }

        /// <summary>
        /// 接收处理 获取CESQ（0xB7）
        /// </summary>
        /// <param name="frame"></param>
        private void RecvGetCESQ(ComFrameModel frame)
        {
            var com = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendCESQ"].ToString()
            };
            // The CESQ answer is displayed as a raw frame; its payload is not decoded.
            SendToShowControl(com);
        }

        /// <summary>
        /// 接收处理 设置超时等待时间（0xB9）
        /// </summary>
        /// <param name="frame"></param>
        private void RecvSetT3324(ComFrameModel frame)
        {
            var com = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendT3324"].ToString()
            };
            // For T3324, 0 means failure and 1 success. Values of 2 and above are unknown
            // warnings.
            if (frame.Data[0] == 0)
            {
                com.Details = GetResultString(frame.Data[0], "Cmd_SetT3324Fail");
                com.MsgType = MsgType.Waring;
            }
            else if (frame.Data[0] == 1)
            {
                com.Details = GetResultString(frame.Data[0], "Dict_Success");
            }
            else
            {
                com.MsgType = MsgType.Waring;
                com.Details = GetResultString(frame.Data[0], "Dict_Unknown");
            }
            SendToShowControl(com);
        }

        /// <summary>
        /// 接收处理 配置RTC控制时间下发
        /// </summary>
        /// <param name="frame"></param>
        private void RecvSetRTCTime(ComFrameModel frame)
        {
            var com = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendSetRTCTime"].ToString()
            };
            // 0x01 is success; any other value is shown with the failure resource text.
            if (frame.Data[0] == 0x01)
            {
                com.Details = GetResultString(frame.Data[0], "Dict_Success");
            }
            else
            {
                com.Details = GetResultString(frame.Data[0], "Cmd_SetRecordedDataIntervalFail");
                com.MsgType = MsgType.Waring;
            }
            SendToShowControl(com);
        }

        /// <summary>
        /// 接收处理 查询绑定（0xBB）
        /// </summary>
        /// <param name="frame"></param>
        private void RecvBindingInfo(ComFrameModel frame)
        {
            var com = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendQryBindingState"].ToString()
            };
            // Binding state is 0 for unbound and 1 for bound. Anything else is an unknown warning.
            if (frame.Data[0] == 0x00)
            {
                com.Details = GetStatusString(frame.Data[0], "Dict_Unbound");
            }
            else if (frame.Data[0] == 0x01)
            {
                com.Details = GetStatusString(frame.Data[0], "Dict_Bound");
            }
            else
            {
                com.Details = GetStatusString(frame.Data[0], "Dict_Unknown");
                com.MsgType = MsgType.Waring;
            }
            SendToShowControl(com);
        }

        /// <summary>
        /// 接收处理 电量检测（0xBC）
        /// </summary>
        /// <param name="frame"></param>
        private void RecvElectricQuantityDetection(ComFrameModel frame)
        {
            var com = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendElectricQuantityDetection"].ToString()
            };
            // The request is shown first. The reply then carries one byte: the Key of the
            // electricity result chosen in DataModel, cast to byte.
            SendToShowControl(com);
            //发送回复
            SendData(PortSever, 0xBC, (byte)DataModel.ElectricityDetectionResult.Key, PortVer);
        }

        /// <summary>
        /// 接收处理 获取IMEI（0xBD）
        /// </summary>
        /// <param name="frame"></param>
        private void RecvGetIMEI(ComFrameModel frame)
        {
            var com = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendGetIMEI"].ToString()
            };
            // Same empty-payload guard as IMSI and ICCID, decoding the payload as UTF-8 text when
            // present.
            if (frame.Data == null || frame.Data.Length == 0)
            {
                com.MsgType = MsgType.Waring;
                com.Details = SingletonInfo.GetInstance().globalresdic["Cmd_IMEIIsNull"].ToString();
            }
            else
            {
                com.Details = "IMEI: " + Encoding.UTF8.GetString(frame.Data);
            }
            SendToShowControl(com);
        }

        /// <summary>
        /// 重置模组
        /// </summary>
        public void ResetModule()
        {
            // Sends 0x03 with no payload; the module's answer is routed by DataAnalysis to
            // RecvReset.
            SendData<byte[]>(PortSever, 0x03, null, PortVer);
        }

        /// <summary>
        /// 获取本地时间
        /// </summary>
        public void GetLocalTime()
        {
            // The answer comes back as a 0x06 frame and is decoded by RecvLocalTime.
            SendData<byte[]>(PortSever, 0x06, null, PortVer);
        }

        /// <summary>
        /// 获取绿色时间
        /// </summary>
        public void GetGreenTime()
        {
            // Answered by a 0x10 frame handled in RecvGreenTime.
            SendData<byte[]>(PortSever, 0x10, null, PortVer);
        }

        /// <summary>
        /// 获取NB网络信号强度（0x0B）
        /// </summary>
        public void QueryNetStrength()
        {
            // Answered by a 0x0B frame, whose second byte RecvNetStrength shows as the value.
            SendData<byte[]>(PortSever, 0x0B, null, PortVer);
        }

        /// <summary>
        /// 查询绑定（0xBB）
        /// </summary>
        public void QueryBindingStatus()
        {
            // Answered by a 0xBB frame interpreted by RecvBindingInfo.
            SendData<byte[]>(PortSever, 0xBB, null, PortVer);
        }

        /// <summary>
        /// 设置睡眠锁心跳（0xB2）
        /// </summary>
        public void SetSleepLock()
        {
            // The payload is a single byte taken from the Key of the selected sleep lock option.
            SendData(PortSever, 0xB2, (byte)DataModel.SleepLock.Key, PortVer);
        }

        /// <summary>
        /// 设置心跳间隔（0xB3）
        /// </summary>
        public void SetHeartbeatInterval()
        {
            // The interval integer is converted by Function.Int32toByte, which sets the payload
            // length and byte order.
            SendData(PortSever, 0xB3, Function.Int32toByte(DataModel.HeartbeatInterval), PortVer);
        }

        /// <summary>
        /// 获取IMSI（0xB5）
        /// </summary>
        public void GetIMSI()
        {
            // The answer is decoded as text by RecvGetIMSI.
            SendData<byte[]>(PortSever, 0xB5, null, PortVer);
        }

        /// <summary>
        /// 获取ICCID（0xB6）
        /// </summary>
        public void GetICCID()
        {
            // The answer is decoded as text by RecvGetICCID.
            SendData<byte[]>(PortSever, 0xB6, null, PortVer);
        }

        /// <summary>
        /// 获取CESQ（0xB7）
        /// </summary>
        public void GetCESQ()
        {
            // The answer is only displayed by RecvGetCESQ.
            SendData<byte[]>(PortSever, 0xB7, null, PortVer);
        }

        /// <summary>
        /// 设置超时等待时间（0xB9）
        /// </summary>
        public void SetT3324()
        {
            // Like the heartbeat interval, the timeout goes through Function.Int32toByte; the
            // module reports the outcome in a 0xB9 frame.
            SendData(PortSever, 0xB9, Function.Int32toByte(DataModel.T3324TimeOut), PortVer);
        }

        /// <summary>
        /// 获取IMEI（0xBD）
        /// </summary>
        public void GetIMEI()
        {
            SendData<byte[]>(PortSever, 0xBD, null, PortVer);
        }

        /// <summary>
        /// 配置RTC控制时间下发
        /// </summary>
        public void SetRTCTime()
        {
            // The RTC time is never sent below 5. For example, 3 or a negative value becomes 5,
            // while 10 stays 10.
            var rtcTime = DataModel.RTCTime > 5 ? DataModel.RTCTime : 5;
            SendData(PortSever, 0xC1, Function.Int32toByte(rtcTime), PortVer);
        }

        /// <summary>
        /// 上报命令
        /// </summary>
        /// <param name="data">设备上报的DP内容</param>
        /// <param name="dType">设备上报的DP类型</param>
        /// <param name="tType">模组连接的网络类型，包括WIFI连接、蓝牙连接、ZigBee连接和NB连接</param>
        /// <param name="devId">虚拟ID，如果不涉及虚拟设备测试，此参数为空</param>
        public bool ReportCmd(object data, DpDataType dType, int tType, string devId)
        {
            // Normal DPs go out as real-time reports (0x05) and every other type as record reports
            // (0x08), matching the commands RecvRealTimeReport and RecvRecoredReport display.
            byte dpId = (dType == DpDataType.NormalDp) ? (byte)0x05 : (byte)0x08;
            // A DPCmdInfo supplies its bytes and is also passed to SendData as an extra argument.
            // Any other object is treated as a raw byte array. The result is whatever SendData
            // returns.
            if (data is DPCmdInfo)
            {
                DPCmdInfo dpData = data as DPCmdInfo;
                return SendData(PortSever, dpId, GetReportByte(dpData.DpCmdBytes, dType), PortVer, dpData);
            }
            else
                return SendData(PortSever, dpId, GetReportByte(data as byte[], dType), PortVer);
        }

        /// <summary>
        /// 获取上报的命令bytes
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="dType"></param>
        /// <returns></returns>
        private byte[] GetReportByte(byte[] bytes, DpDataType dType)
        {
            // Normal DP bytes go out unchanged; only record-type data gets a prefix.
            if (dType == DpDataType.NormalDp)
                return bytes;
            else
            {
                List<byte> resultBytes = new List<byte>();
                // The loop adds 1+2+2+2 = 7 zero bytes ahead of the DP bytes. A 3-byte DP
                // therefore becomes 10 bytes, the first seven of them zero.
                for (int j = 0; j < 1 + 2 + 2 + 2; j++)
                {
                    resultBytes.Add((byte)0);
                }
                resultBytes.AddRange(bytes);
                return resultBytes.ToArray();
            }
        }
    }
}
