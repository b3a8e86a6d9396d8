/*
 * Simulates the ZigBee module side of a serial link to a door-lock MCU. It answers frames the MCU
 * sends and builds commands from user actions. Start builds a frame pattern from a two-byte header
 * and the port version, then registers DataReceived for frames and RecvServerLog for log events,
 * and then queries product info. DataReceived logs each frame and hands it to DataAnalysis, which
 * dispatches on the first command byte to a handler. That handler builds a ZigBeeFrameMsgModel for
 * display and often replies with the same command byte and the incoming serial number. Most button
 * methods send a wake-up frame and pause first, read user input from DataModel and serve firmware
 * from OtaBinByte.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Debugging.Common.Sever;
using Calrebex.Debugging.ZigBee.Model;
using Calrebex.Model;
using Calrebex.Module;
using Calrebex.Util;

namespace Calrebex.Debugging.ZigBee.BLL
{
    /// <summary>
    /// Answers MCU frames and issues commands; every handler reports what it saw through
    /// SendToShowControl before or instead of replying.
    /// </summary>
    public class DoorLockModuleBLL : BaseBLL
    {
        /// <summary>
        /// User-entered values read when building replies and commands: state key, passwords, RSSI,
        /// OTA version and temporary-password request numbers. It must be set before Start, because
        /// the handlers dereference it directly.
        /// </summary>
        public DoorLockModuleModel DataModel;
        /// <summary>
        /// Firmware image served in slices by OTAFirmwareContentback. NotifyOTAUpdate refuses to
        /// run while it is null, and sends its length and byte-sum checksum in the upgrade notice.
        /// </summary>
        public byte[] OtaBinByte;

        /// <summary>
        /// 启动通信
        /// </summary>
        public void Start()
        {
            // Pattern given to the frame handler below: header 0x55 0xAA plus the port version.
            zigBeeFramePattern = new ZigBeeFrameModel()
            {
                Header = new byte[] { 0x55, 0xAA },
                Version = PortVer
            };

            // Set before connecting so that the first parsed product-info reply in SelectProInfo
            // also pushes one network-state notice; SelectProInfo clears it afterwards.
            isFirstStart = true;
            // When the port is missing or closed nothing is registered or sent, so Start has to be
            // called again once the port is open.
            if (PortSever != null && PortSever.ConnectEntity.IsOpen)
            {
                // Stop is the counterpart that stops this timer.
                StartCheckProInfoTimer(DataModel);

                // Requires PortSever to be a ZigBeeSever; with any other type the as-cast gives
                // null and the registration below throws.
                ZigBeeSever localGateway = PortSever as ZigBeeSever;
                //关键数据帧接收事件
                localGateway.FrameHandler.RegisterFrameReceivedHandler<ZigBeeFrameModel>(zigBeeFramePattern, DataReceived);
                //服务器日志消息
                localGateway.ServerLogEvent -= RecvServerLog;
                // Removing before adding keeps a single subscription when Start runs more than
                // once, so each log event is shown once.
                localGateway.ServerLogEvent += RecvServerLog;
                //查询产品信息
                Thread.Sleep(10);
                // QueryProInfo itself wakes the MCU and waits 100 ms before sending command 0x01;
                // its answer comes back asynchronously through SelectProInfo.
                QueryProInfo();
                
            }
        }

        /// <summary>
        /// 停止通信
        /// </summary>
        public void Stop()
        {
            // Only the product-info timer is stopped; the frame and log handlers registered in
            // Start stay attached.
            StopCheckProdInfoTimer();
         
        }

        /// <summary>
        /// 日志时间回调方法【异常数据】
        /// </summary>
        private void RecvServerLog(object sender, ComLogInfo log)
        {
            // Only received traffic is checked; sent data is ignored.
            if (log.OpType != OperateType.Receive)
                return;
            // GetErrorData checks the raw received text against the first byte of PortVer and
            // returns a list of strings; a null result shows nothing, thanks to the
            // null-conditional call.
            List<string> data = protocolCheck.GetErrorData(log.Data, PortVer[0], true);
            data?.ForEach((p) =>
            {
                // Each returned string becomes its own Error message, with the string as its
                // details.
                var show = new ZigBeeFrameMsgModel()
                {
                    MsgType = MsgType.Error,
                    Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuReportErr"].ToString(),
                    Details = p
                };
                this.SendToShowControl(show);
            });
        }


        /// <summary>
        /// 接收串口数据事件
        /// </summary>
        private void DataReceived(object sender, ZigBeeFrameModel frame)
        {
            try
            {
                // The frame is turned back into bytes only for the hex log line; parsing below
                // works on the frame object itself.
                byte[] rec = CommunicationHelper.ConvertFrameToBytes(frame).ToArray();
                GlobalParas.Log.Info(GlobalParas.DebugModuleName + "-接收的串口数据为：" + Function.ByteToHexStr(rec));
                this.DataAnalysis(frame);
            }
            catch(Exception er)
            {
                // Any exception from parsing or replying, including index errors on short
                // payloads, is logged and shown as a common message, so it does not leave the
                // frame handler.
                GlobalParas.Log.Error($"{GlobalParas.DebugModuleName}-接收串口数据异常：{er}");
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<string>(er.Message, GlobalMessageCmd.SendCommonMessageShow);
            }
        }

        /// <summary>
        /// 数据帧解析
        /// </summary>
        private void DataAnalysis(ZigBeeFrameModel frame)
        {
            // Dispatch uses only CMD[0]. An empty CMD array throws here and ends in the catch of
            // DataReceived; codes not listed go to DefaultSend.
            switch (frame.CMD[0])
            {
                case 0x00:
                    this.ArouseMCU(frame);
                    break;
                case 0x01:
                    this.SelectProInfo(frame);
                    break;
                case 0x02:
                    this.ReportModuleNetwork(frame);
                    break;
                case 0x03:
                    this.ConfigureZigbee(frame);
                    break;
                case 0x04:
                    this.CmdLower(frame);
                    break;
                case 0x05:
                    this.RecvAutoReport(frame);
                    break;
                case 0x06:
                    this.ZigbeeTransactionNotice(frame);
                    break;
                case 0x07:
                    this.DynamicPasswordUnlockReport(frame);
                    break;
                case 0x08:
                    this.RecvOffLineDynamicPwd(frame);
                    break;
                case 0x09:
                    this.FunctionTest(frame);
                    break;
                case 0x0A:
                    this.OTAVerRequestback(frame);
                    break;
                case 0x0B:
                    this.OTAUpdatenotificationback(frame);
                    break;
                case 0x0C:
                    this.OTAFirmwareContentback(frame);
                    break;
                case 0x0D:
                    this.OTAUpdateResultback(frame);
                    break;
                case 0x23:
                    this.ZigbeeState(frame);
                    break;
                case 0x24:
                    this.SynchronizationTime(frame);
                    break;
                default:
                    // Every command byte not matched above is handed to DefaultSend with the
                    // ZigBee helper type.
                    DefaultSend(frame, DebugHelperType.ZigBee);
                    break;
            }

        }

        /// <summary>
        /// 接收离线数据的透传
        /// </summary>
        private void RecvOffLineDynamicPwd(ZigBeeFrameModel frame)
        {
            // Shows the request and answers with the offline result code and the encrypted data
            // entered by the user.
            var show = new ZigBeeFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendOfflineDynamicPwd"].ToString()
            };
            this.SendToShowControl(show);

            // Reply payload: one byte taken from OffLineDynamicPwdResult.Key, then the UTF-8 bytes
            // of EncryptData. A null or empty EncryptData adds nothing, so the payload is then
            // just that one byte.
            List<byte> data = new List<byte>();
            data.Add((byte)DataModel.OffLineDynamicPwdResult.Key);
            byte[] bEncryptData = Encoding.UTF8.GetBytes(string.IsNullOrEmpty(DataModel.EncryptData) ? "" : DataModel.EncryptData);
            data.AddRange(bEncryptData);
            // The reply reuses the request's serial number, as the other handler replies do.
            PortSever.SendData(0x08, data.ToArray(), PortVer, frame.SerialNumber);
        }

        /// <summary>
        /// //唤醒
        /// </summary>
        private void ArouseMCU(ZigBeeFrameModel frame)
        {
            var show = new ZigBeeFrameMsgModel()
            {
                Data = frame
            };

            // The serial-number field picks the case. 0x55 0xAA is the value WakeUp sends, so it
            // marks the MCU's response to our wake-up. 0x00 0x00 is a wake-up started by the MCU,
            // which is answered. Any other pair is shown as an error with no reply.
            if (frame.SerialNumber[0] == 0x55 && frame.SerialNumber[1] == 0xAA)
            {
                show.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendWakeUpRsp"].ToString();
                this.SendToShowControl(show);
            }
            else if (frame.SerialNumber[0] == 0x00 && frame.SerialNumber[1] == 0x00)
            {
                show.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendWakeUp"].ToString();

                // Seven zero bytes are put before the header of the displayed frame; a two-byte
                // header such as 55 AA becomes nine bytes, 00×7 55 AA.
                List<byte> sendData = new List<byte>();
                sendData.AddRange(new byte[7]);
                sendData.AddRange(show.Data.Header);
                show.Data.Header = sendData.ToArray();

                this.SendToShowControl(show);
                // The answer has no payload and echoes the 00 00 serial number.
                PortSever.SendData(0x00, null, PortVer, frame.SerialNumber);
            }
            else
            {
                show.MsgType = MsgType.Error;
                show.Description = SingletonInfo.GetInstance().globalresdic["Cmd_WakeUpError"].ToString();
                this.SendToShowControl(show);
            }
        }

        /// <summary>
        /// 查询产品信息
        /// </summary>
        private void SelectProInfo(ZigBeeFrameModel frame)
        {
            // OpenFunction receives the model as soon as any product-info reply arrives, even one
            // whose payload fails to parse below.
            this.OpenFunction(DataModel);
            var show = new ZigBeeFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_QueryStatusRsp"].ToString()
            };

            // The payload is UTF-8 JSON followed by one flag byte. For example, 40 data bytes give
            // 39 bytes of JSON and the flag at Data[39]. Empty text deserialises to null and takes
            // the error branch, while malformed JSON throws and is caught in DataReceived.
            var iLen = frame.Data.Length - 1;
            PrdInfoModel proInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<PrdInfoModel>(Encoding.UTF8.GetString(frame.Data.Take(iLen).ToArray()));
            if (proInfo == null)
            {
                show.Details = $"Error: {SingletonInfo.GetInstance().globalresdic["Cmd_NoDataOrParseFail"].ToString()}";
                //失败原因
                show.MsgType = MsgType.Error;

                this.SendToShowControl(show);
            }
            else
            {
                show.Details = $"PID: {proInfo.Pid}, Version: {proInfo.Ver}";
                // The last byte is shown as its number and labelled Yes only when it equals 1;
                // every other value reads as No.
                show.Details += string.Format(", SupportOTA: {0}({1})", frame.Data[frame.Data.Length - 1],
                                              frame.Data[frame.Data.Length - 1] == 1 ? SingletonInfo.GetInstance().globalresdic["Dict_Yes"].ToString() : SingletonInfo.GetInstance().globalresdic["Dict_No"].ToString());
                this.SendToShowControl(show);

                //上电发送查询网络状态
                if (isFirstStart)
                {
                    // Only for the first parsed reply after Start is the StateNotice key pushed
                    // with command 0x06 under a fresh sequence number; this is the same frame
                    // ZigBeeStatus sends on demand.
                    PortSever.SendData(0x06, (byte)DataModel.StateNotice.Key, PortVer, Function.GetSeq());
                    isFirstStart = false;
                }


            }
        }

        /// <summary>
        /// 模块网络状态上报
        /// </summary>
        private void ReportModuleNetwork(ZigBeeFrameModel frame)
        {
            // Shows the MCU's network-state query and answers it.
            var show = new ZigBeeFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendQueryNetStatus"].ToString()
            };
            this.SendToShowControl(show);
            // The answer is the single StateNotice key byte that the user selected.
            PortSever.SendData(0x02, (byte)DataModel.StateNotice.Key, PortVer, frame.SerialNumber);
        }

        /// <summary>
        /// 透传配置网络方式
        /// </summary>
        private void ConfigureZigbee(ZigBeeFrameModel frame)
        {
            //操作执行通用响应
            var show = new ZigBeeFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendConfModule"].ToString()
            };
            this.SendToShowControl(show);
            // The reply is always a single zero byte; the incoming payload is only displayed.
            PortSever.SendData(0x03, (byte)0, PortVer, frame.SerialNumber);

        }

        /// <summary>
        /// 透传模块配网指令下发
        /// </summary>
        /// <param name="frame"></param>
        private void CmdLower(ZigBeeFrameModel frame)
        {
            //模块配网指令下发
            var show = new ZigBeeFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendCmdDown"].ToString()
            };

            // Data[0] is the result code of the 0x04 frame coming back from the MCU. Zero counts
            // as success, and any other value marks the message as an error. Nothing is sent back.
            if (frame.Data[0] == 0x00)
                show.Details = base.GetResultString(frame.Data[0], "Dict_Success");
            else
            {
                show.Details = base.GetResultString(frame.Data[0], "Dict_Fail");
                show.MsgType = MsgType.Error;
            }
            this.SendToShowControl(show);
        }

        /// <summary>
        /// 模块数据DP上报
        /// </summary>
        private void RecvAutoReport(ZigBeeFrameModel frame)
        {
            //模块数据DP上报
            ZigBeeFrameMsgModel show = new ZigBeeFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendDataThing"].ToString()
            };
            bool result;
            // GetDpShowText renders the payload as text using the DpInfo definitions and reports
            // through result whether that succeeded; that flag then picks the reply byte.
            show.Details = dataPointBLL.GetDpShowText(frame.Data, DpInfo, out result);

            //操作执行通用响应
            byte code = 0x10;
            // The reply byte is 0x10 after successful parsing and 0x20 after a failure, the same
            // pair ZigbeeState uses. The message is marked as an error only on failure.
            if (!result)
            {
                show.MsgType = MsgType.Error;
                code = 0x20;
            }             

            this.SendToShowControl(show);
            PortSever.SendData(0x05, code, PortVer, frame.SerialNumber);
        }

        /// <summary>
        /// zigbee模块工作状态查询
        /// </summary>
        /// <param name="frame"></param>
        private void ZigbeeTransactionNotice(ZigBeeFrameModel frame)
        {
            //网关与服务器连接状态信息
            var show = new ZigBeeFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendThingNotification"].ToString()
            };

            // Data[0] is compared as a whole value, not as bit flags. Values 0x00 to 0x05 map to
            // connection states, and 0x10, 0x20, 0x40 and 0x80 map to transfer outcomes. Any other
            // value, for example 0x30, is shown as Unknown and marked as an error. No reply is
            // sent for this command.
            switch (frame.Data[0])
            {
                case 0x00:
                    show.Details = base.GetStatusString(frame.Data[0], "Dict_GatewayNotConnected");
                    break;
                case 0x01:
                    show.Details = base.GetStatusString(frame.Data[0], "Dict_GatewayConnected");
                    break;
                case 0x02:
                    show.Details = base.GetStatusString(frame.Data[0], "Dict_ServerEntered");
                    break;
                case 0x03:
                    show.Details = base.GetStatusString(frame.Data[0], "Dict_GatewayAndServerConnected");
                    break;
                case 0x04:
                    show.Details = base.GetStatusString(frame.Data[0], "Dict_ServerNotConnected");
                    break;
                case 0x05:
                    show.Details = base.GetStatusString(frame.Data[0], "Dict_GatewayConnectedNoServer");
                    break;
                case 0x10:
                    show.Details = base.GetStatusString(frame.Data[0], "Dict_TransReportSucceeded");
                    break;
                case 0x20:
                    show.Details = base.GetStatusString(frame.Data[0], "Dict_TransReportFailed");
                    break;
                case 0x40:
                    show.Details = base.GetStatusString(frame.Data[0], "Dict_TransReportTimeOut");
                    break;
                case 0x80:
                    show.Details = base.GetStatusString(frame.Data[0], "Dict_TransReportBusy");
                    break;
                default:
                    show.Details = base.GetStatusString(frame.Data[0], "Dict_Unknown");
                    show.MsgType = MsgType.Error;
                    break;
            }
            this.SendToShowControl(show);
        }

        /// <summary>
        /// 透传动态模块动态密码开锁接收
        /// </summary>
        private void DynamicPasswordUnlockReport(ZigBeeFrameModel frame)
        {
            var show = new ZigBeeFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendReqDynamicPassword"].ToString(),
            };
            // At least 13 bytes are required: 4 time bytes, 8 password bytes and one
            // admin-password count. Missing or shorter data is shown as a length error and
            // answered with code 3.
            if (frame.Data == null || frame.Data.Length < 13)
            {
                show.MsgType = MsgType.Error;
                show.Details = $"Error: { SingletonInfo.GetInstance().globalresdic["Cmd_DataLenError"].ToString()}";
                this.SendToShowControl(show);
                PortSever.SendData(0x07, (byte)3, PortVer, frame.SerialNumber);
            }
            else
            {
                // Bytes 4 to 11 hold the dynamic password as UTF-8 text, which is compared below
                // with DataModel.DynamicPassword.
                var tempDynamicPassword = Encoding.UTF8.GetString(frame.Data.Skip(4).Take(8).ToArray());

                // Bytes 0 to 3 are formatted as a date and time by ByteToDateTimeStr.
                show.Details = $"GreenTime: {Function.ByteToDateTimeStr(frame.Data.Take(4).ToArray())}";
                show.Details += string.Format(", DynamicPassword: {0}, AdminPasswordNum: {1}", tempDynamicPassword, frame.Data[12]);
                
                // The count at Data[12] only decides whether the list is read at all. The loop
                // walks length-prefixed entries from index 13 until the data ends. For example,
                // entries 03 'abc' 02 'xy' are read at indexes 13 and 17, because each step
                // advances by length plus one.
                if (frame.Data[12] > 0)
                {
                    byte iLenTemp = 0;
                    for (int i = 13; i < frame.Data.Length; i += (iLenTemp + 1))
                    {
                        iLenTemp = frame.Data[i];
                        show.Details += $"\r\nLen: {iLenTemp}, Password: {Encoding.UTF8.GetString(frame.Data.Skip(i + 1).Take(iLenTemp).ToArray())}";
                    }
                    show.Details += "\r\n";
                }
                this.SendToShowControl(show);
                // The reply is 0 when the password equals DataModel.DynamicPassword by ordinal
                // string comparison, and 1 otherwise.
                byte iFlag = tempDynamicPassword == DataModel.DynamicPassword ? (byte)0 : (byte)1;
                PortSever.SendData(0x07, iFlag, PortVer, frame.SerialNumber);
            }
        }

        /// <summary>
        /// 被动命令模块数据DP上报
        /// </summary>
        private void RecvPassiveReport(ZigBeeFrameModel frame)
        {
            //模块DP上报
            ZigBeeFrameMsgModel show = new ZigBeeFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendDataThingByPassive"].ToString()
            };
            bool result;
            // Parses the same way as RecvAutoReport, but the reply goes out under command 0x08.
            show.Details = dataPointBLL.GetDpShowText(frame.Data, DpInfo, out result);

            //操作执行通用响应
            byte code = 0x10;
            if (!result)
            {
                show.MsgType = MsgType.Error;
                code = 0x20;
            }
            this.SendToShowControl(show);
            PortSever.SendData(0x08, code, PortVer, frame.SerialNumber);

        }

        /// <summary>
        /// 模块功能测试指令
        /// </summary>
        private void FunctionTest(ZigBeeFrameModel frame)
        {
            //功能测试透传
            var show = new ZigBeeFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendFuncTest"].ToString()
            };

            // The first payload byte is shown as the channel.
            show.Details = string.Format("Channel: {0}", frame.Data[0]);

            this.SendToShowControl(show);
            // The reply carries the user's RssiValue, converted by Int2ByteArray.
            PortSever.SendData(0x09, Function.Int2ByteArray(this.DataModel.RssiValue), PortVer, frame.SerialNumber);

        }

        /// <summary>
        /// 模块MCU应用固件版本查询
        /// </summary>
        private void OTAVerRequestback(ZigBeeFrameModel frame)
        {
            //查询MCU版本号
            var show = new ZigBeeFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendQueryMCUVersion"].ToString()
            };

            // The single version byte is formatted by GetVersionByByte; no reply is sent.
            show.Details = "Version: " + Function.GetVersionByByte(frame.Data[0]);

            this.SendToShowControl(show);
        }

        /// <summary>
        /// 模块MCU应用固件升级通知
        /// </summary>
        private void OTAUpdatenotificationback(ZigBeeFrameModel frame)
        {
            //OTA 通知MCU接收固件
            var show = new ZigBeeFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendOta"].ToString()
            };

            //响应OTA通知
            if (frame.Data[0] == 0x00)
            {
                // A zero result byte is success and anything else is an error; this frame is only
                // displayed, not answered.
                show.Details = base.GetResultString(frame.Data[0], "Dict_Success");
            }
            else
            {
                show.Details = base.GetResultString(frame.Data[0], "Dict_Fail");
                show.MsgType = MsgType.Error;
            }
            this.SendToShowControl(show);
        }

        /// <summary>
        /// 模块MCU应用固件升级内容查询
        /// </summary>
        private void OTAFirmwareContentback(ZigBeeFrameModel frame)
        {
            //OTA 升级包查询
            var show = new ZigBeeFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendOtaContentReq"].ToString()
            };

            // Request layout: bytes 0 to 7 are the PID, byte 8 is the version, bytes 9 to 12 are
            // the offset, and the last byte is the requested length. One length byte means at most
            // 255 bytes per request.
            Int32 iOffset = Function.BytetoIn32(frame.Data.Skip(9).Take(4).ToArray());
            int iLen = frame.Data[frame.Data.Length - 1];
            show.Details = "PID: " + Encoding.UTF8.GetString(frame.Data.Take(8).ToArray());
            show.Details += ", UpgradeVersion: " + Function.GetVersionByByte(frame.Data[8]);
            show.Details += string.Format($", Offset: {iOffset}, PackageSize: {iLen}");
            this.SendToShowControl(show);

            // Reply layout: a status byte, then the request's PID, version and offset bytes echoed
            // back, then the firmware slice. For example, offset 1000 and length 128 against a
            // 1100-byte image gives 1128 > 1100, so status 1 with no slice. Otherwise the status
            // is 0 and the reply holds the bytes from offset to offset + length.
            List<byte> sendData = new List<byte>();
            //总的升级包长度OtaBinByte.Length
            if (iOffset + iLen > OtaBinByte.Length)
                sendData.Add(0x01);
            else
                sendData.Add(0x00);
            sendData.AddRange(frame.Data.Take(8).ToArray());
            sendData.Add(frame.Data[8]);
            sendData.AddRange(frame.Data.Skip(9).Take(4).ToArray());
            // The slice is appended only when the status byte is 0, so a request that runs past
            // the end gets only the header fields.
            if (sendData[0] == 0x00)
                sendData.AddRange(OtaBinByte.Skip(iOffset).Take(iLen));
            //模块发送升级包
            PortSever.SendData(0x0C, sendData.ToArray(), PortVer, frame.SerialNumber);

        }

        /// <summary>
        /// 模块MCU应用固件升级结果上报
        /// </summary>
        private void OTAUpdateResultback(ZigBeeFrameModel frame)
        {
            //OTA 固件升级包大小
            var show = new ZigBeeFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendOtaResultReport"].ToString()
            };
            // Result-report layout: Data[0] is the result, bytes 1 to 8 are the PID, and Data[9]
            // is the version.
            show.Details = "PID: " + Encoding.UTF8.GetString(frame.Data.Skip(1).Take(8).ToArray());
            show.Details += ", UpgradeVersion: " + Function.GetVersionByByte(frame.Data[9]);

            //响应OTA结果
            if (frame.Data[0] == 0x00)
            {
                show.Details += ", " + base.GetStatusString(frame.Data[0], "Dict_Success");
            }
            else
            {
                show.Details += ", " + base.GetStatusString(frame.Data[0], "Dict_Fail");
                show.MsgType = MsgType.Error;
            }
            this.SendToShowControl(show);
            // Success and failure are both acknowledged with a single zero byte.
            PortSever.SendData(0x0D, (byte)0, PortVer, frame.SerialNumber);
        }

        /// <summary>
        /// 状态记录上报
        /// </summary>
        private void ZigbeeState(ZigBeeFrameModel frame)
        {
            //状态记录上报
            var show = new ZigBeeFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendRecordReport"].ToString()
            };
            // Layout: Data[0] is the time type, bytes 1 to 4 are a timestamp, and the rest is DP
            // data. Type 0 is labelled as gateway time and any other value as MCU time.
            var sDateTime = Function.ByteToDateTime(frame.Data.Skip(1).Take(4).ToArray()).ToString("yyyy/MM/dd HH:mm:ss");
            if (frame.Data[0] == 0x00)
                show.Details = "Type: 0(Gateway time), Time: " + sDateTime ;
            else
                show.Details = $"Type: {frame.Data[0]}(MCU report time), Time: {sDateTime}";

            show.Details += "\r\n\r\n";

            bool result;
            // Only the bytes from index 5 onward go to the DP parser; Take(Length - 5) just keeps
            // that remainder.
            show.Details += dataPointBLL.GetDpShowText(frame.Data.Skip(5).Take(frame.Data.Length - 5).ToArray(), DpInfo, out result);

            // As in RecvAutoReport, 0x10 acknowledges parsed data and 0x20 a parse failure.
            byte bResult = 0x10;
            if (!result)
            {
                show.MsgType = MsgType.Error;
                bResult = 0x20;
            }
            this.SendToShowControl(show);
            PortSever.SendData(0x23, bResult, PortVer, frame.SerialNumber);
        }

        /// <summary>
        /// 同步时间
        /// </summary>
        private void SynchronizationTime(ZigBeeFrameModel frame) {

            var show = new ZigBeeFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendTimeSync"].ToString()
            };
            this.SendToShowControl(show);

            // The reply payload is the CalculateUTC encoding of the current UTC time followed by
            // that of the local time.
            List<byte> sendData = new List<byte>();
            sendData.AddRange(Function.CalculateUTC(DateTime.UtcNow));
            sendData.AddRange(Function.CalculateUTC(DateTime.Now));
            PortSever.SendData(0x24, sendData.ToArray(), PortVer, frame.SerialNumber);
        }
        #region 按钮事件
        /// <summary>
        /// 唤醒MCU
        /// </summary>
        public void WakeUpMCU()
        {
            // Sends only the wake-up frame; the MCU's answer is shown by ArouseMCU.
            this.WakeUp(20);
        }

        /// <summary>
        /// 查询模块硬件信息
        /// </summary>
        public void QueryProInfo()
        {
            // Uses a longer 100 ms pause than the other requests before the product query is sent
            // under a new sequence number.
            this.WakeUp(100);
            PortSever.SendData(0x01, null, PortVer, Function.GetSeq());
        }

        /// <summary>
        /// 查询MCU版本号
        /// </summary>
        public void QueryMcuVer()
        {
            this.WakeUp(20);
            // The answer is displayed by OTAVerRequestback.
            PortSever.SendData(0x0A, null, PortVer, Function.GetSeq());
        }

        /// <summary>
        /// 查询ZigBee工作状态
        /// </summary>
        public void ZigBeeStatus()
        {
            this.WakeUp(20);
            // Sends the same state notice that SelectProInfo pushes once after Start.
            PortSever.SendData(0x06, (byte)DataModel.StateNotice.Key, PortVer, Function.GetSeq());
        }

        /// <summary>
        /// 远程密码开锁
        /// </summary>
        public void RemotePasswordUnlock()
        {
            // An empty password only shows a prompt, and nothing is sent.
            if(string.IsNullOrEmpty(DataModel.RemotePassword))
            {
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_EnterPwd"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
            }
            else
            {
                this.WakeUp(20);
                // Payload: leading bytes 0x15 0x00, the password length from Int2ByteArray, then
                // the password. The length counts UTF-8 bytes, so a non-ASCII character adds more
                // than one.
                List<byte> data = new List<byte>();
                data.Add(0x15);
                data.Add(0x00);
                //长度
                var bcontentTemp = Encoding.UTF8.GetBytes(DataModel.RemotePassword);
                data.AddRange(Function.Int2ByteArray(bcontentTemp.Length));
                data.AddRange(bcontentTemp);
                PortSever.SendData(0x04, data.ToArray(), PortVer, Function.GetSeq());
            }
        }

        /// <summary>
        /// 免密码远程开门
        /// </summary>
        public void RemoteNoPasswordUnlock()
        {
            this.WakeUp(20);
            // Same layout as the password unlock, but with leading bytes 0x28 0x00, a length of
            // zero and no content.
            List<byte> data = new List<byte>();
            data.Add(0x28);
            data.Add(0x00);
            //长度
            data.AddRange(Function.Int2ByteArray(0));
            PortSever.SendData(0x04, data.ToArray(), PortVer, Function.GetSeq());
        }

        /// <summary>
        /// 临时密码管理
        /// </summary>
        public void TempPwdManage(OperationAuthority type)
        {
            // Every operation needs all three request numbers. The checks run in order, and the
            // first empty one shows its prompt and returns without sending.
            if (string.IsNullOrEmpty(DataModel.TemporaryCalrebexNo))
            {
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_CalrebexNONull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }
            if (string.IsNullOrEmpty(DataModel.TemporaryServerNo))
            {
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_ServerNONull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }
            if (string.IsNullOrEmpty(DataModel.DoorLockManufacturerNo))
            {
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_ClockfactoryNONull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }
            // Only Add and Modify carry password content, so only they require TemporaryPassword.
            if ((type== OperationAuthority.Add || type == OperationAuthority.Modify)
                && string.IsNullOrEmpty(DataModel.TemporaryPassword))
            {
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_EnterPwd"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }

            switch (type)
            {
                case OperationAuthority.Add:
                    //创建临时密码
                    this.CreateTemporaryPassword();
                    break;
                case OperationAuthority.Modify:
                    //修改临时密码
                    this.ModifyTemporaryPassword();
                    break;
                case OperationAuthority.Delete:
                    //删除临时密码
                    this.DelTemporaryPassword();
                    break;
                case OperationAuthority.Freeze:
                    //冻结临时密码
                    this.FreezeTemporaryPassword();
                    break;
                case OperationAuthority.Unfreeze:
                    //解冻临时密码
                    this.UnfreezeTemporaryPassword();
                    break;
                default:
                    // An unrecognised type is only logged; nothing is sent.
                    GlobalParas.Log.Info($"{GlobalParas.DebugModuleName}-临时密码管理，对应操作类型不识别：{type}");
                    break;
            }
        }

        /// <summary>
        /// OTA升级
        /// </summary>
        public void NotifyOTAUpdate()
        {
            if (string.IsNullOrEmpty(DataModel.PID))
            {
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_NoPidInDpFile"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }
            if (string.IsNullOrEmpty(DataModel.ProVer))
            {
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_UpgradeVerNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }
            // The version must have exactly three dot-separated parts, for example '1.2.3';
            // GetVersionByStr turns it into the single version byte.
            if (DataModel.ProVer.Split('.').Length != 3)
            {
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_UpgradeVerError"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }
            if (OtaBinByte == null)
            {
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_FileContentIsNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }

            this.WakeUp(20);
            // Payload: the UTF-8 PID, the version byte, the firmware length, and the checksum; the
            // last two are encoded with Int32toByte.
            List<byte> data = new List<byte>();

            //PID
            data.AddRange(Encoding.UTF8.GetBytes(DataModel.PID));
            //Version
            data.Add(Function.GetVersionByStr(DataModel.ProVer));
            //固件大小4字节
            data.AddRange(Function.Int32toByte(OtaBinByte.Length));
            //校验值4字节(固件文值与34的余数)
            int check = 0;
            // The checksum is the sum of all image bytes modulo 34. For example, bytes 10, 20 and
            // 30 sum to 60, which gives 26.
            OtaBinByte.ToList().ForEach(p => check += p);
            data.AddRange(Function.Int32toByte(check % 34)); ;

            // Incoming 0x0B, 0x0C and 0x0D frames are handled by the OTA handlers above, and the
            // 0x0C requests are served from OtaBinByte.
            PortSever.SendData(0x0B, data.ToArray(), PortVer, Function.GetSeq());
        }

        /// <summary>
        /// 透传DP数据
        /// </summary>
        public bool SendDpInfo(object obj, string devId)
        {
            this.WakeUp(20);
            // A DPCmdInfo sends its DpCmdBytes and is also passed to SendData. Anything else is
            // sent through 'as byte[]', which gives null for non-array objects.
            if (obj is DPCmdInfo)
            {
                DPCmdInfo info = obj as DPCmdInfo;
                // The return value is whatever SendData reports for the send.
                return PortSever.SendData(0x04, info.DpCmdBytes, PortVer, Function.GetSeq(), info);
            }
            else
                return PortSever.SendData(0x04, obj as byte[], PortVer, Function.GetSeq());
        }
        #endregion

        #region 私有方法

        /// <summary>
        /// 创建临时密码
        /// </summary>
        private void CreateTemporaryPassword()
        {
            this.WakeUp(20);

            // Layout before the length is inserted: two leading bytes, three request numbers,
            // start and end times, the one-time flag, and the UTF-8 password.
            List<byte> data = new List<byte>();
            data.Add(0x18);
            data.Add(0x00);
            //Tuya临时密码管理请求号
            data.AddRange(Function.Int2ByteArray(int.Parse(DataModel.TemporaryCalrebexNo)));
            //服务器临时密码管理请求号
            data.AddRange(Function.Int2ByteArray(int.Parse(DataModel.TemporaryServerNo)));
            //门锁厂家临时密码管理请求号，固定为6位数字
            data.AddRange(Function.Int2ByteArray(int.Parse(DataModel.DoorLockManufacturerNo)));
            //密码开始时间
            data.AddRange(Function.CalculateUTC(DataModel.TemporaryStartTime));
            //密码结束时间
            data.AddRange(Function.CalculateUTC(DataModel.TemporaryEndTime));
            // The IsDisposable choice is sent as one byte, 1 or 0.
            data.Add(DataModel.IsDisposable.Key ? (byte)0x01 : (byte)0x00);
            //内容
            data.AddRange(Encoding.UTF8.GetBytes(DataModel.TemporaryPassword));
            //长度
            data.InsertRange(2, Function.Int2ByteArray(data.Count - 2));
            // The length inserted just before counts every byte after the two leading ones and
            // sits directly after them; for example, 30 such bytes give a length value of 30 at
            // index 2.
            PortSever.SendData(0x04, data.ToArray(), PortVer, Function.GetSeq());
        }

        /// <summary>
        /// 修改临时密码
        /// </summary>
        private void ModifyTemporaryPassword()
        {
            this.WakeUp(20);

            List<byte> data = new List<byte>();
            // Same layout as CreateTemporaryPassword; only the leading byte 0x1A differs.
            data.Add(0x1A);
            data.Add(0x00);
            //Tuya临时密码管理请求号
            data.AddRange(Function.Int2ByteArray(int.Parse(DataModel.TemporaryCalrebexNo)));
            //服务器临时密码管理请求号
            data.AddRange(Function.Int2ByteArray(int.Parse(DataModel.TemporaryServerNo)));
            //门锁厂家临时密码管理请求号，固定为6位数字
            data.AddRange(Function.Int2ByteArray(int.Parse(DataModel.DoorLockManufacturerNo)));
            //密码开始时间
            data.AddRange(Function.CalculateUTC(DataModel.TemporaryStartTime));
            //密码结束时间
            data.AddRange(Function.CalculateUTC(DataModel.TemporaryEndTime));
            data.Add(DataModel.IsDisposable.Key ? (byte)0x01 : (byte)0x00);
            //内容
            data.AddRange(Encoding.UTF8.GetBytes(DataModel.TemporaryPassword));
            //长度
            data.InsertRange(2, Function.Int2ByteArray(data.Count - 2));

            PortSever.SendData(0x04, data.ToArray(), PortVer, Function.GetSeq());
        }

        /// <summary>
        /// 删除临时密码
        /// </summary>
        private void DelTemporaryPassword()
        {
            this.WakeUp(20);

            List<byte> data = new List<byte>();
            // There are no times, no flag and no content here, so the inserted length covers only
            // the three encoded request numbers.
            data.Add(0x19);
            data.Add(0x00);
            //Tuya临时密码管理请求号
            data.AddRange(Function.Int2ByteArray(int.Parse(DataModel.TemporaryCalrebexNo)));
            //服务器临时密码管理请求号
            data.AddRange(Function.Int2ByteArray(int.Parse(DataModel.TemporaryServerNo)));
            //门锁厂家临时密码管理请求号，固定为6位数字
            data.AddRange(Function.Int2ByteArray(int.Parse(DataModel.DoorLockManufacturerNo)));
            //长度
            data.InsertRange(2, Function.Int2ByteArray(data.Count - 2));

            PortSever.SendData(0x04, data.ToArray(), PortVer, Function.GetSeq());
        }

        /// <summary>
        /// 冻结临时密码
        /// </summary>
        private void FreezeTemporaryPassword()
        {
            this.WakeUp(20);

            List<byte> data = new List<byte>();
            // Same layout as DelTemporaryPassword with leading byte 0x1B.
            data.Add(0x1B);
            data.Add(0x00);
            //Tuya临时密码管理请求号
            data.AddRange(Function.Int2ByteArray(int.Parse(DataModel.TemporaryCalrebexNo)));
            //服务器临时密码管理请求号
            data.AddRange(Function.Int2ByteArray(int.Parse(DataModel.TemporaryServerNo)));
            //门锁厂家临时密码管理请求号，固定为6位数字
            data.AddRange(Function.Int2ByteArray(int.Parse(DataModel.DoorLockManufacturerNo)));
            //长度
            data.InsertRange(2, Function.Int2ByteArray(data.Count - 2));

            PortSever.SendData(0x04, data.ToArray(), PortVer, Function.GetSeq());
        }

        /// <summary>
        /// 解冻临时密码
        /// </summary>
        private void UnfreezeTemporaryPassword()
        {
            this.WakeUp(20);

            List<byte> data = new List<byte>();
            // Same layout as DelTemporaryPassword with leading byte 0x1C.
            data.Add(0x1C);
            data.Add(0x00);
            //Tuya临时密码管理请求号
            data.AddRange(Function.Int2ByteArray(int.Parse(DataModel.TemporaryCalrebexNo)));
            //服务器临时密码管理请求号
            data.AddRange(Function.Int2ByteArray(int.Parse(DataModel.TemporaryServerNo)));
            //门锁厂家临时密码管理请求号，固定为6位数字
            data.AddRange(Function.Int2ByteArray(int.Parse(DataModel.DoorLockManufacturerNo)));
            //长度
            data.InsertRange(2, Function.Int2ByteArray(data.Count - 2));

            PortSever.SendData(0x04, data.ToArray(), PortVer, Function.GetSeq());
        }

        /// <summary>
        /// 唤醒
        /// </summary>
        private void WakeUp(int sleepTime = 20)
        {
            // The wake-up frame has no payload and serial 0x55 0xAA, the value ArouseMCU checks to
            // recognise the MCU's response.
            PortSever.SendData(0x00, null, PortVer, new byte[] { 0x55, 0xAA }, null, true);
            // Blocks the calling thread for sleepTime milliseconds, which delays whatever request
            // the caller sends next.
            Thread.Sleep(sleepTime);
        }
        #endregion
    }
}
