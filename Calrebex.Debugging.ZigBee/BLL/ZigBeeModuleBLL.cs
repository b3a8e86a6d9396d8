/*
 * Runs a serial debugging session against a ZigBee module whose frames start with 0x55 0xAA. Start
 * registers a frame handler and a log listener on the port server, starts the periodic
 * product-info check and sends a first product-info query. Each received frame is logged and
 * dispatched on its first command byte to a handler that builds a display message and, for most
 * commands, replies with the same command byte and the frame's serial number. DataModel supplies
 * the expected PID, upgrade version and test results, and OTAFileBytes holds the firmware served
 * during OTA. The OTA exchange runs StartUpgrade (0x0B), version request, upgrade notify (0x0C),
 * content requests (0x0D) and a result report (0x0E).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Sever;
using Calrebex.Debugging.Common.Model;
using GalaSoft.MvvmLight.Messaging;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.ZigBee.Model;
using Calrebex.Module;
using Calrebex;
using Calrebex.Util;
using System.IO.Ports;
using Calrebex.Debugging.Common;
using Calrebex.Model;
using System.Windows;
using Newtonsoft.Json;

namespace Calrebex.Debugging.ZigBee.BLL
{
    public class ZigBeeModuleBLL : BaseBLL
    {
        // 按键数量
        private int keysNum = 0;

        /// <summary>
        /// Counts 1024-byte boundaries during OTA content transfer: it starts at 1, is reset to 1
        /// on each upgrade-notify frame, and rises by one each time a requested offset passes 1024
        /// * transCount.
        /// </summary>
        private int transCount = 1;
        public ZigBeeModuleModel DataModel;
        /// <summary>
        /// Firmware image served during OTA; StartUpgrade refuses to begin when it is null or
        /// empty, but the OTA handlers read it without a check, so it must be set before those
        /// frames arrive.
        /// </summary>
        public byte[] OTAFileBytes;

        /// <summary>
        /// 打开功能
        /// </summary>
        public void Start()
        {
            // The same pattern object keys the frame handler registration below, so incoming
            // frames must carry this header and the current PortVer to reach DataReceived.
            zigBeeFramePattern = new ZigBeeFrameModel()
            {
                Header = new byte[] { 0x55, 0xAA },
                Version = PortVer
            };

            // 表示开始第一次运行
            isFirstStart = true;
            // Clearing the key count means scene wake requests are rejected until a new
            // button-info reply arrives.
            keysNum = 0;

            // Nothing is registered and no query is sent unless the port exists and is open.
            if (PortSever != null && PortSever.ConnectEntity.IsOpen) //同步接受串口数据
            {
                // 开启定时查询
                StartCheckProInfoTimer(DataModel);
                (PortSever as ZigBeeSever).FrameHandler.RegisterFrameReceivedHandler<ZigBeeFrameModel>(zigBeeFramePattern, DataReceived);
                (PortSever as ZigBeeSever).ServerLogEvent -= RecvServerLog;
                (PortSever as ZigBeeSever).ServerLogEvent += RecvServerLog;
                System.Threading.Thread.Sleep(10);
                // The reply to this query reaches RecvQryPrdInfo, which sends the network status
                // once because isFirstStart was just set.
                QueryProInfo();
            }
        }

        /// <summary>
        /// 停止功能
        /// </summary>
        public void Stop()
        {
            StopCheckProdInfoTimer();
        }

        private void RecvServerLog(object sender, ComLogInfo log)
        {
            // Only received data is checked; sent data is ignored.
            if (log.OpType != OperateType.Receive) return;
            // Each error string returned for the raw bytes becomes its own error message; a null
            // list means nothing to report.
            List<string> errList = protocolCheck.GetErrorData(log.Data, PortVer[0],true);
            if (errList != null)
            {
                errList.ForEach(p =>
                {
                    var msg = new ZigBeeFrameMsgModel
                    {
                        MsgType = MsgType.Error,
                        Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuReportErr"].ToString(),
                        Details = p
                    };

                    SendToShowControl(msg);
                });
            }
        }
        /// <summary>
        /// 处理收到串口数据
        /// </summary>
        /// <param name="frame"></param>
        private void DataReceived(object sender, ZigBeeFrameModel frame)
        {
            try
            {
                // The frame is turned back into its full bytes only for the hex log line.
                byte[] cont = CommunicationHelper.ConvertFrameToBytes(frame, FrameFieldType.All).ToArray();
                GlobalParas.Log.Info(GlobalParas.DebugModuleName + "-接收的串口数据为：" + Function.ByteToHexStr(cont));

                //串口分析数据
                DataAnalysis(frame);
            }
            catch (Exception ex)
            {
                // Exceptions thrown by any handler reached through DataAnalysis also end here, are
                // logged and shown as a common message, so one bad frame does not stop later ones.
                GlobalParas.Log.Error(string.Format("{0}-接收串口数据异常：{1}", GlobalParas.DebugModuleName, ex));
                Messenger.Default.Send(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
            }
        }
       
        /// <summary>
        /// 数据分析
        /// </summary>
        /// <param name="frame">数据帧</param>
        private void DataAnalysis(ZigBeeFrameModel frame)
        {
            #region 服务端指令
            // Only the first command byte selects the handler; codes not listed, such as 0x04 used
            // by SendDpInfo, go to DefaultSend.
            switch (frame.CMD[0])
            {
                case 0x01:
                    RecvQryPrdInfo(frame);
                    break;
                case 0x02:
                    RecvReportNetStatus(frame);
                    break;
                case 0x03:
                    RecvConfModule(frame);
                    break;
                case 0x05:
                    RecvPassiveReportStatus(frame);
                    break;
                case 0x06:
                    RecvActiveReportStatus(frame);
                    break;
                case 0x08:
                    RecvFuncTest(frame);
                    break;
                case 0x09:
                    RecvQueryBtnInfo(frame);
                    break;
                case 0x0A:
                    RecvSceneWake(frame);
                    break;
                case 0x0B:
                    RecvOtaVersionReq(frame);
                    break;
                case 0x0C:
                    RecvOtaUpgradeNotify(frame);
                    break;
                case 0x0D:
                    RecvOtaContentReq(frame);
                    break;
                case 0x0E:
                    RecvOtaUpgradeResult(frame);
                    break;
                case 0x24:
                    RecvSyncTime(frame);
                    break;
                default:
                    DefaultSend(frame, DebugHelperType.ZigBee);
                    break;
            }
            #endregion
        }

         private void RecvQryPrdInfo(ZigBeeFrameModel frame)
        {
            // OpenFunction runs on every product-info reply, before the payload is parsed.
            OpenFunction(DataModel);  //打开功能

            var msg = new ZigBeeFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_QueryStatusRsp"].ToString()
            };
            
            // The payload is read as UTF-8 JSON; malformed JSON makes the deserializer throw,
            // which DataReceived catches, while empty content yields null and the error branch
            // below.
            PrdInfoModel prdInfo = JsonConvert.DeserializeObject<PrdInfoModel>(Encoding.UTF8.GetString(frame.Data));
            if (prdInfo == null)
            {
                msg.MsgType = MsgType.Error;
                msg.Details = "Error: " + SingletonInfo.GetInstance().globalresdic["Cmd_NoDataOrParseFail"].ToString();
                SendToShowControl(msg);
            }
            else
            {
                msg.Details = "PID: " + prdInfo.Pid + ", Version: " + prdInfo.Ver;
                SendToShowControl(msg);
                // The network status is pushed only after the first valid reply since Start; later
                // replies, such as those to the timed queries, do not resend it.
                if (isFirstStart)
                {
                    SendDevNetStatus();
                    isFirstStart = false;
                }
            }
        }

        private void RecvReportNetStatus(ZigBeeFrameModel frame)
        {
            var msg = new ZigBeeFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendDevNetStatus"].ToString()
            };

            SendToShowControl(msg);
        }

        private void RecvConfModule(ZigBeeFrameModel frame)
        {
            var msg = new ZigBeeFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendConfModule"].ToString()
            };

            SendToShowControl(msg);
            // Acknowledges the configuration with an empty payload, echoing the request's serial
            // number.
            PortSever.SendData<byte[]>(0x03, null, PortVer, frame.SerialNumber);
        }

        private void RecvPassiveReportStatus(ZigBeeFrameModel frame)
        {
            RecvReportStatus(0x05, frame, ReportMode.Passive);
        }

        private void RecvActiveReportStatus(ZigBeeFrameModel frame)
        {
            RecvReportStatus(0x06, frame, ReportMode.Active);
        }

        private void RecvFuncTest(ZigBeeFrameModel frame)
        {
            var msg = new ZigBeeFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendFuncTest"].ToString(),
                Details = string.Format("Channel: {0}", frame.Data[0])
            };

            SendToShowControl(msg);

            byte[] data = new byte[2];

            // The reply is two bytes, a success flag then a value: with FuncResult Success and
            // RssiValue 60 it is {0x01, 60}; on failure it is {0x00, error code of FuncError}.
            data[0] = (DataModel.FuncResult.Key == ResultType.Success ? (byte)0x01 : (byte)0x00); //0:FAIL or 1:SUCCESS
            data[1] = (DataModel.FuncResult.Key == ResultType.Success ? (byte)DataModel.RssiValue : (byte)((int)DataModel.FuncError.Key));  //value

            PortSever.SendData<byte[]>(0x08, data, PortVer, frame.SerialNumber);
        }
         
        private void RecvQueryBtnInfo(ZigBeeFrameModel frame)
        {
            var msg = new ZigBeeFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendQueryKeyInfo"].ToString()
            };

            // The first data byte is the key count that RecvSceneWake later checks against.
            keysNum = frame.Data[0];
            msg.Details = string.Format("KeyNum: {0}", keysNum);
            SendToShowControl(msg);
        } 

        private void RecvSceneWake(ZigBeeFrameModel frame)
        {
            var msg = new ZigBeeFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendSceneWakeUp"].ToString()
            };

            int keyId = frame.Data[0];

            msg.Details = string.Format("KeyID: {0}", keyId);
            SendToShowControl(msg);
            byte ret = 0x01;
            // With keysNum 4, key IDs 1 to 4 reply 0x01, while 0 or 5 reply 0x00.
            if (keyId <= 0 || keyId > keysNum)
            {
                ret = 0x00;
            }

            PortSever.SendData<byte>(0x0A, ret, PortVer, frame.SerialNumber);
        }

        private void RecvOtaVersionReq(ZigBeeFrameModel frame)
        {
            var msg = new ZigBeeFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendOTAVerReq"].ToString()
            };

            string verStr = Function.GetVersionByByte(frame.Data[0]);
            msg.Details = string.Format("Version: {0}({1})", frame.Data[0], verStr);
            // Both sides are compared as System.Version values; when the module already has the
            // target version or newer, only the message is shown and no upgrade notify is sent.
            if (new Version(verStr) >= new Version(DataModel.ProVer))
            {
                msg.Details += "\r\n" + SingletonInfo.GetInstance().globalresdic["Cmd_OtaIsNew"].ToString();
                SendToShowControl(msg);
            }
            else
            {
                SendToShowControl(msg);
                // 异步发送
                Task.Run(() =>
                {
                    // Notify payload: PID as UTF-8 bytes, one byte of upgrade version, the 4-byte
                    // file length and a 4-byte checksum, built and sent on a background task.
                    var sendData = new List<byte>();
                    sendData.AddRange(Encoding.UTF8.GetBytes(DataModel.PID));
                    sendData.Add(Function.GetVersionByStr(DataModel.ProVer));
                    sendData.AddRange(Function.Int32toByte(OTAFileBytes.Length));

                    int bytesSum = 0;
                    // The checksum is the int sum of every file byte taken modulo 34: bytes {0x10,
                    // 0x20, 0x30} sum to 96, and 96 % 34 = 28.
                    OTAFileBytes.ToList().ForEach(p => bytesSum += p);

                    sendData.AddRange(Function.Int32toByte(bytesSum % 34));
                    PortSever.SendData<byte[]>(0x0C, sendData.ToArray(), PortVer, frame.SerialNumber);
                });
            }
        }

        private void RecvOtaUpgradeNotify(ZigBeeFrameModel frame)
        {
            var msg = new ZigBeeFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendOta"].ToString()
            };
            // A first data byte of 0x00 means success; any other value is shown as a failure.
            if (frame.Data[0] == 0x00)
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_Success");
            }
            else
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_Fail");
                msg.MsgType = MsgType.Error;
            }

            SendToShowControl(msg);
            // Resetting the counter lets a new transfer start its boundary tracking at 1024.
            transCount = 1;
        }

        private void RecvOtaContentReq(ZigBeeFrameModel frame)
        {
            var msg = new ZigBeeFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendOtaContentReq"].ToString()
            };

            // Request layout: PID in bytes 0..7 (decoded with Encoding.Default, unlike the UTF-8
            // decoding in RecvOtaUpgradeResult), version byte at 8, 4-byte offset at 9..12 and
            // package length at 13.
            string pid = Encoding.Default.GetString(frame.Data.Take(8).ToArray());
            string ver = Function.GetVersionByByte(frame.Data[8]);
            int offset = Function.BytetoIn32(frame.Data.Skip(9).Take(4).ToArray());
            int everyPkgLen = frame.Data[13];

            msg.Details = "PID: " + pid + ", UpgradeVersion: " + ver + ", Offset: " + offset.ToString() + ", EveryPackageLen: " + everyPkgLen.ToString();

            // The reply starts as failure (0x01) and the message as an error; only passing every
            // check below in order makes it 0x00, and the first failed check is the one reported.
            byte ret = 0x01;
            msg.MsgType = MsgType.Error;
            if (pid != DataModel.PID)
            {
                msg.Details += "\r\nError: " + SingletonInfo.GetInstance().globalresdic["Dict_InconsistentPid"].ToString();
            }
            else if (ver != DataModel.ProVer)
            {
                msg.Details += "\r\nError: " + SingletonInfo.GetInstance().globalresdic["Cmd_OtaVerDifferent"].ToString();
            }
            else if (offset > OTAFileBytes.Length)
            {
                msg.Details += "\r\nError: " + SingletonInfo.GetInstance().globalresdic["Cmd_OtaOffsetOut"].ToString();
            }
            else if (everyPkgLen > 50)
            {
                msg.Details += "\r\nError: " + SingletonInfo.GetInstance().globalresdic["Cmd_OtaEveryLenOut"].ToString() + ": 50";
            }
            else if (offset + everyPkgLen > OTAFileBytes.Length)
            {
                msg.Details += "\r\nError: " + SingletonInfo.GetInstance().globalresdic["Cmd_OtaGetDataOut"].ToString();
            }
            else
            {
                msg.MsgType = MsgType.Default;
                ret = 0x00;
            }
            SendToShowControl(msg);

            // 异步发送
            Task.Run(() =>
            {
                // The reply is built on a background task; this first prefix is the result byte
                // followed by the request's PID and version bytes.
                var sendData = new List<byte>();
                sendData.Add(ret);
                sendData.AddRange(frame.Data.Take(9));

                //发送大于1024的10个字节的数据帧
                if (offset > 1024 * transCount)
                {
                    // With transCount 1 and offset 1030, 1030 > 1024 raises transCount to 2 and
                    // sends an extra frame with everyPkgLen file bytes starting at 1020, ten bytes
                    // before the requested offset.
                    transCount++;
                    int number = offset - 10;
                    sendData.AddRange(Function.Int32toByte(number));
                    if (number != OTAFileBytes.Length && ret == 0x00)
                    {
                        sendData.AddRange(OTAFileBytes.Skip(number).Take(everyPkgLen));
                        // Both content frames go out with serial number 0x0000 rather than the
                        // request's.
                        PortSever.SendData<byte[]>(0x0D, sendData.ToArray(), PortVer, new byte[] { 0x00, 0x00 });
                        // The 10 ms pause separates the extra frame from the main reply sent next.
                        System.Threading.Thread.Sleep(10);
                    }
                }
                //发送固件升级的数据帧
                sendData.Clear();
                sendData.Add(ret);
                // The main reply echoes PID, version and offset (13 bytes) after the result byte,
                // and is sent even when a check failed.
                sendData.AddRange(frame.Data.Take(13));
                // File data is left out when a check failed or the offset equals the file length,
                // so the module gets an empty chunk at the end of the file.
                if (offset != OTAFileBytes.Length && ret == 0x00)
                {
                    sendData.AddRange(OTAFileBytes.Skip(offset).Take(everyPkgLen));
                }
                PortSever.SendData<byte[]>(0x0D, sendData.ToArray(), PortVer, new byte[] { 0x00, 0x00 });
            });
        }

        private void RecvOtaUpgradeResult(ZigBeeFrameModel frame)
        {
            var msg = new ZigBeeFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendOtaResultReport"].ToString()
            };

            // Report layout: result byte at 0 (0x00 is success), PID as UTF-8 in bytes 1..8 and
            // version byte at 9.
            int result = frame.Data[0];
            string pid = Encoding.UTF8.GetString(frame.Data.Skip(1).Take(8).ToArray());
            string ver = Function.GetVersionByByte(frame.Data[9]);

            msg.MsgType = MsgType.Error;

            if (result != 0x00)
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_Fail");
            }
            else
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_Success");
                if (pid != DataModel.PID)
                {
                    msg.Details += "\r\nError: " + SingletonInfo.GetInstance().globalresdic["Dict_InconsistentPid"].ToString();
                }
                else if (ver != DataModel.ProVer)
                {
                    msg.Details += "\r\nError: " + SingletonInfo.GetInstance().globalresdic["Cmd_OtaVerDifferent"].ToString();
                }
                else
                {
                    msg.MsgType = MsgType.Default;
                }
            }

            msg.Details += ", PID: " + pid + ", UpgradeVersion: " + ver;
            SendToShowControl(msg);
            // The reply is 0x00 only when the module reports success and both PID and version
            // match DataModel; any other case replies 0x01.
            byte ret = (result == 0x00 && pid == DataModel.PID && ver == DataModel.ProVer) ? (byte)0x00 : (byte)0x01;
            PortSever.SendData<byte>(0x0E, ret, PortVer, frame.SerialNumber);
        }

        private void RecvSyncTime(ZigBeeFrameModel frame)
        {
            var msg = new ZigBeeFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendTimeSync"].ToString()
            };

            SendToShowControl(msg);

            var sendData = new List<byte>();
            // The payload is two CalculateUTC results in sequence, the first from UTC time and the
            // second from local time.
            sendData.AddRange(Function.CalculateUTC(DateTime.UtcNow));
            sendData.AddRange(Function.CalculateUTC(DateTime.Now));

            PortSever.SendData<byte[]>(0x24, sendData.ToArray(), PortVer, frame.SerialNumber);
        }

        private void RecvReportStatus(byte cmd, ZigBeeFrameModel frame, ReportMode type)
        {
            var msg = new ZigBeeFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_RecvMCUSendData"].ToString()
            };

            if (type == ReportMode.Passive)
            {
                msg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendPassiveStatusReport"].ToString();
            }
            else if (type == ReportMode.Active)
            {
                msg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendActiveStatusReport"].ToString();
            }
            bool valid = false;

            // DpInfo drives the decoding of the data points, and GetDpShowText sets valid; the
            // reply echoes the report command (0x05 or 0x06) with 1 for valid and 0 for invalid
            // data.
            msg.Details = dataPointBLL.GetDpShowText(frame.Data, DpInfo,out valid);
            if (!valid)
            {
                msg.MsgType = MsgType.Error;
            }
            SendToShowControl(msg);
            PortSever.SendData<byte>(cmd, (byte)(valid ? 1 : 0), PortVer, frame.SerialNumber);
        } 

        #region 发送串口数据
        public void QueryProInfo()
        {
            // Requests started by this side use a fresh sequence from Function.GetSeq instead of
            // echoing a received serial number.
            PortSever.SendData<byte[]>(0x01, null, PortVer, Function.GetSeq());
        }

        public void QueryBtnInfo()
        {
            PortSever.SendData<byte[]>(0x09, null, PortVer, Function.GetSeq());
        }

        public void SendDevNetStatus()
        {
            // The Key of DevNetStatus is sent as a single byte.
            PortSever.SendData<byte>(0x02, (byte)DataModel.DevNetStatus.Key, PortVer, Function.GetSeq());
        }

        /// <summary>
        /// 启动升级
        /// </summary>
        public void StartUpgrade()
        {
            // The checks run in order and only the first failure is shown; when all pass, 0x0B is
            // sent and the module's 0x0B frame is handled by RecvOtaVersionReq.
            if (string.IsNullOrEmpty(DataModel.PID))
            {
                Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_PidNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
            }
            else if (string.IsNullOrEmpty(DataModel.ProVer))
            {
                Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_UpgradeVerNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
            }
            else if (new Version(DataModel.ProVer) > new Version("3.3.15"))
            {
                Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_VerOut"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
            }
            else if (OTAFileBytes == null || OTAFileBytes.Length == 0)
            {
                Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_FileContentIsNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
            }
            else
            {
                PortSever.SendData<byte[]>(0x0B, null, PortVer, Function.GetSeq());
            }
        }

        /// <summary>
        /// 发送dp数据-对应的工具
        /// </summary>
        /// <param name="obj"></param>
        public bool SendDpInfo(object obj, string devId)
        {
            // A DPCmdInfo sends its DpCmdBytes and also passes the object to SendData; any other
            // object is cast with as byte[], giving null for other types, and the method returns
            // SendData's result.
            if (obj is DPCmdInfo)
            {
                DPCmdInfo dpCmd = obj as DPCmdInfo;
                return PortSever.SendData(0x04, dpCmd.DpCmdBytes, PortVer, Function.GetSeq(),dpCmd);
            }
            else
            {
                return PortSever.SendData(0x04, obj as byte[], PortVer, Function.GetSeq());
            }
        }
        #endregion
    }
}
