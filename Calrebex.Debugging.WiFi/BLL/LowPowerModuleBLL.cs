/*
 * Acts as the module side of a 0x55 0xAA framed serial protocol so that a device's MCU can be
 * exercised from the debugger. Start registers a frame handler and a log listener on the shared
 * CommonSever, then sends a product-info query. DataAnalysis routes each received frame by its
 * first command byte to a handler. Each handler shows a message and usually replies with values
 * taken from DataModel. An OTA transfer is driven by the device: StartOtaUpgrade announces the
 * size, and each later 0x0D or 0x0E frame sends the next chunk, tracked in transFileOffset. The
 * public methods send commands on demand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Help;
using Calrebex.Util;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.Model.Frame;
using Newtonsoft.Json;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Module;
using Calrebex.Debugging.WiFi.Model;
using Calrebex.Model;
using Calrebex.Debugging.Common.Sever;
using System.Threading;
using GalaSoft.MvvmLight.Messaging;

namespace Calrebex.Debugging.WiFi.BLL
{
    /// <summary>
    /// Keeps the settings and state of one debugging session: DataModel supplies the reply values,
    /// OtaFileBytes holds the image to transfer, and the BaseBLL members supply the port, frame
    /// version and display helpers.
    /// </summary>
    public class LowPowerModuleBLL : BaseBLL
    {
        /// <summary>
        /// Reply values read when frames arrive: network status, test results, RSSI, upgrade
        /// answers, the OTA chunk length and the DP cache control name. It must be set before Start
        /// or before any frame is received.
        /// </summary>
        public LowPowerModuleModel DataModel;

        /// <summary>
        /// The firmware image for an OTA transfer. A null or empty array stops the transfer in both
        /// StartOtaUpgrade and RecvFirmwareUpdateStart.
        /// </summary>
        public byte[] OtaFileBytes;

        /// <summary>
        /// Start of the chunk sent most recently. It is reset to 0 when the device asks to begin,
        /// and is read and advanced inside Task.Run bodies.
        /// </summary>
        private int transFileOffset;

        public void Start()
        {
            framePattern = new ComFrameModel()
            {
                Header = new byte[] { 0x55, 0xAA },
                Version = PortVer,
            };
            // Set on every Start, so the first product-info reply after each Start also sends the
            // network status.
            isFirstStart = true;
            // If the port is closed nothing is registered, and frames received later are not
            // handled by this instance.
            if (PortSever != null && PortSever.ConnectEntity.IsOpen)
            {
                StartCheckProInfoTimer(DataModel);
                CommonSever commonSever = (PortSever as CommonSever);
                commonSever.FrameHandler.RegisterFrameReceivedHandler<ComFrameModel>(framePattern, DataReceived);
                // Removing the handler before adding it means repeated Start calls leave exactly
                // one log subscription.
                commonSever.ServerLogEvent -= RecvServerLog;
                commonSever.ServerLogEvent += RecvServerLog;
                Thread.Sleep(10);
                QueryProInfo();
            }

        }

        public void Stop()
        {
            StopCheckProdInfoTimer();
        }

        void RecvServerLog(object sender, ComLogInfo log)
        {
            if (log.OpType == OperateType.Receive)
            {
                // Only receive logs are checked. The protocol checker gets the raw bytes and the
                // first version byte, and each error string it returns is shown as its own
                // Default-type message.
                List<string> str_list = protocolCheck.GetErrorData(log.Data, PortVer[0]);
                str_list?.ForEach(p =>
                {
                    ComFrameMsgModel model = new ComFrameMsgModel();
                    model.MsgType = MsgType.Default;
                    model.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuReportErr"].ToString();
                    model.Details = p;
                    SendToShowControl(model);
                });
            }
        }

        void DataReceived(object sender, ComFrameModel frame)
        {
            try
            {
                // The frame is turned back into bytes from the header field onward only so the log
                // line shows its hex. Any failure here or in DataAnalysis is caught below, logged
                // and shown through the messenger.
                byte[] bytes = CommunicationHelper.ConvertFrameToBytes(frame, FrameFieldType.Header).ToArray();
                GlobalParas.Log.Info($"{GlobalParas.DebugModuleName}-接收的串口数据为：" + Function.ByteToHexStr(bytes));

                DataAnalysis(frame);
            }
            catch (Exception ex)
            {
                GlobalParas.Log.Error($"{GlobalParas.DebugModuleName}-接收串口数据异常：" + ex.ToString());

                Messenger.Default.Send(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
            }
        }

        /// <summary>
        /// 数据解析
        /// </summary>
        /// <param name="frame"></param>
        private void DataAnalysis(ComFrameModel frame)
        {
            // Only the first command byte selects the handler. 0x0F and any byte above 0x10 go to
            // DefaultSend.
            switch (frame.CMD[0])
            {
                case 0x01: RecvQueryProInfo(frame); break;
                case 0x02: RecvReportDevNetStatus(frame); break;
                case 0x03: RecvResetWiFi(frame); break;
                case 0x04: RecvConfModule(frame); break;
                case 0x05: RecvRealTimeDataReport(frame); break;
                case 0x06: RecvGetLocalTime(frame); break;
                case 0x07: RecvFuncTest(frame); break;
                case 0x08: RecvRecordDataReport(frame); break;
                case 0x09: RecvCmdDown(frame); break;
                case 0x0A: RecvWiFiFirmwareUpdate(frame); break;
                case 0x0B: RecvQueryRssi(frame); break;
                case 0x0C: RecvFirmwareUpdate(frame); break;
                case 0x0D: RecvFirmwareUpdateStart(frame); break;
                case 0x0E: RecvFirmwareUpdateTrans(frame); break;
                case 0x10: RecvGetDpCache(frame); break;
                default:
                    DefaultSend(frame, DebugHelperType.WiFi);
                    break;
            }
        }

        private void RecvQueryProInfo(ComFrameModel frame)
        {
            // The product-info reply is treated as the point where the UI functions for DataModel
            // are enabled.
            OpenFunction(DataModel);

            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_QueryStatusRsp"].ToString(),
                Details = $"PID: {JsonConvert.DeserializeObject<PrdInfoModel>(System.Text.Encoding.UTF8.GetString(frame.Data))?.Pid}, Version: {JsonConvert.DeserializeObject<PrdInfoModel>(System.Text.Encoding.UTF8.GetString(frame.Data))?.Ver}"
            };
            SendToShowControl(msg);

            // The network status is sent automatically only on the first reply after Start; later
            // status sends go through SendDevNetStatus.
            if (isFirstStart)
            {
                (PortSever as CommonSever).SendData(2, (byte)DataModel.DevNetStatus.Key, PortVer);
                isFirstStart = false;
            }
        }

        private void RecvReportDevNetStatus(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendDevNetStatus"].ToString(),
            };
            SendToShowControl(msg);
        }

        private void RecvResetWiFi(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModuleResetReq"].ToString(),
            };
            SendToShowControl(msg);

            (PortSever as CommonSever).SendData(3, null, PortVer);
        }

        private void RecvConfModule(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendConfMode"].ToString(),
            };
            SendToShowControl(msg);

            (PortSever as CommonSever).SendData(4, null, PortVer);
        }

        private void RecvRealTimeDataReport(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendRealTimeReport"].ToString(),
                Details = dataPointBLL.GetDpShowText(frame.Data, DpInfo, out bool success)
            };
            // The ack byte is 0 when the DP payload parses; otherwise it is 0x01 and the message
            // is marked Default.
            byte ack = 0;
            if (!success)
            {
                msg.MsgType = MsgType.Default;
                ack = 0x01;
            }
            SendToShowControl(msg);

            (PortSever as CommonSever).SendData(5, ack, PortVer);
        }

        private void RecvGetLocalTime(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendLocalTime"].ToString(),
            };
            SendToShowControl(msg);

            DateTime dateTime = DateTime.Now;
            List<byte> lstData = new List<byte>();
            // The reply payload is the leading 0x01, then the GetTimeByte bytes, then a weekday
            // byte.
            lstData.Add(0x01);
            lstData.AddRange(GetTimeByte(dateTime));
            // DayOfWeek numbers Sunday as 0, so Sunday is sent as 7 and Monday to Saturday as 1 to
            // 6. For example, a Sunday sends 0x07 and a Wednesday sends 0x03.
            lstData.Add((int)dateTime.DayOfWeek == 0x00 ? (byte)0x07 : (byte)(int)dateTime.DayOfWeek);
            (PortSever as CommonSever).SendData(6, lstData.ToArray(), PortVer);
        }

        private void RecvFuncTest(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendFuncTest"].ToString(),
            };
            SendToShowControl(msg);

            List<byte> lstData = new List<byte>();
            // On success the reply is 0x01 and the configured RSSI. Any other result sends 0x00
            // and the error code.
            if (DataModel.FuncResult.Key == ResultType.Success)
            {
                lstData.Add(0x01);
                lstData.Add((byte)DataModel.RssiValue);
            }
            else
            {
                lstData.Add(0x00);
                lstData.Add((byte)DataModel.FuncError.Key);
            }
            (PortSever as CommonSever).SendData(7, lstData.ToArray(), PortVer);
        }

        private void RecvRecordDataReport(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendRecordReport"].ToString(),
            };

            // A leading 0x01 means bytes 1 to 6 carry a timestamp, and it is shown before the DP
            // text. An empty Data array throws here and is caught in DataReceived.
            if (frame.Data[0] == 0x01)
            {
                msg.Details = $"LocalTime: {GetTimeStr(frame.Data.Skip(1).Take(6).ToArray())}" + "\r\n\r\n";
            }
            // The DP payload is always read from offset 7, whatever the value of the flag byte.
            msg.Details += dataPointBLL.GetDpShowText(frame.Data.Skip(7).Take(frame.Data.Length - 7).ToArray(), DpInfo, out bool success);

            byte ack = 0;
            if (!success)
            {
                msg.MsgType = MsgType.Default;
                // A DP parse failure is acknowledged with 0x02, where the real-time report uses
                // 0x01.
                ack = 0x02;
            }

            SendToShowControl(msg);

            (PortSever as CommonSever).SendData(8, ack, PortVer);
        }

        private void RecvCmdDown(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendCmdDown"].ToString(),
            };
            SendToShowControl(msg);
        }

        private void RecvWiFiFirmwareUpdate(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendModUpgrade"].ToString(),
            };
            SendToShowControl(msg);

            (PortSever as CommonSever).SendData(10, (byte)DataModel.ModuleUpgradeReq.Key, PortVer);
        }

        private void RecvQueryRssi(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendQueryRssi"].ToString(),
            };
            SendToShowControl(msg);

            List<byte> lstData = new List<byte>();
            // Unlike the function test, only Fail counts as failure here, and every other result
            // sends 0x01 and RssiValueEx.
            if (DataModel.RssiQueryResult.Key == ResultType.Fail)
            {
                lstData.Add(0x00);
                lstData.Add((byte)DataModel.RssiQueryError.Key);
            }
            else
            {
                lstData.Add(0x01);
                lstData.Add((byte)DataModel.RssiValueEx);
            }
            (PortSever as CommonSever).SendData(11, lstData.ToArray(), PortVer);
        }

        private void RecvFirmwareUpdate(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendMcuUpgrade"].ToString(),
            };
            SendToShowControl(msg);

            (PortSever as CommonSever).SendData(12, (byte)DataModel.McuUpgradeReq.Key, PortVer);
        }

        private void RecvFirmwareUpdateStart(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendMcuFileSize"].ToString(),
            };
            SendToShowControl(msg);

            // Without an image no reply is sent, so the device gets no first chunk.
            if (OtaFileBytes == null || OtaFileBytes.Length == 0)
            {
                GlobalParas.Log.Info($"{GlobalParas.DebugModuleName}-收到升级包大小通知时，对应升级包不存在或升级包为空");
                return;
            }
            // The offset is reset before every transfer, so a new 0x0D restarts from byte 0 even
            // in the middle of a transfer.
            transFileOffset = 0;
            // The first chunk is built and sent on a pool thread, so the handler returns right
            // away.
            Task.Run(() =>
            {
                List<byte> lstData = new List<byte>();
                // Each chunk payload is a 4-byte offset followed by up to OtaTransEveryLen file
                // bytes. The first chunk uses offset 0 and holds the whole file when it fits in
                // one chunk.
                lstData.AddRange(Function.Int32toByte(0));
                if (DataModel.OtaTransEveryLen>= OtaFileBytes.Length)
                {
                    lstData.AddRange(OtaFileBytes);
                }
                else
                {
                    lstData.AddRange(OtaFileBytes.Take(DataModel.OtaTransEveryLen).ToArray());
                }
                (PortSever as CommonSever).SendData(14, lstData.ToArray(), PortVer);
            });
        }

        private void RecvFirmwareUpdateTrans(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendMcuFileInfo"].ToString(),
            };
            SendToShowControl(msg);

            Task.Run(() =>
            {
                // Trace for a 100-byte file with chunk length 40: the replies carry offset 40 with
                // bytes 40 to 79, then offset 80 with 20 bytes, then offset 120, which falls to
                // the last branch and sends only the length 100. The next request reaches offset
                // 160, where 120 >= 100 sends command 1 instead.
                transFileOffset += DataModel.OtaTransEveryLen;
                List<byte> lstData = new List<byte>();
                // The previous offset is already past the file, which means the end marker was
                // sent on the last request.
                if (transFileOffset - DataModel.OtaTransEveryLen >= OtaFileBytes.Length)
                {
                    (PortSever as CommonSever).SendData(1, null, PortVer);
                    return;
                }
                else if (transFileOffset < OtaFileBytes.Length)
                {
                    lstData.AddRange(Function.Int32toByte(transFileOffset));
                    // The last chunk takes only the bytes that remain, so no bytes are read past
                    // the end of the image.
                    if (transFileOffset + DataModel.OtaTransEveryLen >= OtaFileBytes.Length)
                    {
                        lstData.AddRange(OtaFileBytes.Skip(transFileOffset).Take(OtaFileBytes.Length - transFileOffset).ToArray());
                    }
                    else
                    {
                        lstData.AddRange(OtaFileBytes.Skip(transFileOffset).Take(DataModel.OtaTransEveryLen).ToArray());
                    }
               }
               else
               {
                    // When the new offset passes the file end, an offset field equal to the file
                    // length with no data marks the end of the transfer.
                    lstData.AddRange(Function.Int32toByte(OtaFileBytes.Length));
                }

                (PortSever as CommonSever).SendData(14, lstData.ToArray(), PortVer);
            });
        }

        private void RecvGetDpCache(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendGetDpCache"].ToString(),
            };
            SendToShowControl(msg);

            List<int> lstDpCache=new List<int>();
            // Data[0] is the count, and each of the next count bytes is one DP id. A count larger
            // than the bytes that follow throws, and the exception is caught in DataReceived.
            for(int i=0; i < frame.Data[0]; i++)
            {
                lstDpCache.Add(frame.Data[i + 1]);
            }

            // The messenger token is the configured control name joined to a shared suffix, so
            // only the view registered under that name gets the list.
            Messenger.Default.Send(lstDpCache, DataModel.DpCacheControlName + GlobalMessageCmd.GetDpCacheEndPart);
        }
        #region 主动调用接口
        public void QueryProInfo()
        {
            (PortSever as CommonSever).SendData(1, null, PortVer);
        }

        /// <summary>
        /// Sends the same command 2 payload as the automatic send after the first product-info
        /// reply.
        /// </summary>
        public void SendDevNetStatus()
        {
            (PortSever as CommonSever).SendData(2, (byte)DataModel.DevNetStatus.Key, PortVer);
        }

        /// <summary>
        /// Checks that the chunk length is positive and that there is an image before anything is
        /// sent, and reports either problem through the messenger.
        /// </summary>
        public void StartOtaUpgrade()
        {
            if (DataModel.OtaTransEveryLen <= 0)
            {
                Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_OtaEveryTransLessZero"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }
            if (OtaFileBytes == null || OtaFileBytes.Length == 0)
            {
                Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_OtaFileIsNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }
            (PortSever as CommonSever).SendData(13, Function.Int32toByte(OtaFileBytes.Length), PortVer);
        }
        
        /// <summary>
        /// Builds a payload of 0x01, the entry count cast to a byte, and then every entry's bytes
        /// in list order. The count byte wraps above 255 entries.
        /// </summary>
        public void SendDpCache(List<byte[]> dpInfo)
        {
            List<byte> data = new List<byte>();
            data.Add(0x01);
            data.Add((byte)dpInfo.Count);
            dpInfo.ForEach(p => data.AddRange(p.ToArray()));
            (PortSever as CommonSever).SendData(16, data.ToArray(), PortVer);
        }

        /// <summary>
        /// A DPCmdInfo sends its DpCmdBytes and passes itself to SendData as well. Any other object
        /// is sent as a byte array, and one that is not a byte array sends null. The result is
        /// whatever SendData returns.
        /// </summary>
        public bool SendDpInfo(object obj,  string devId)
        {
            if(obj is DPCmdInfo)
            {
                DPCmdInfo dpCmdInfo = obj as DPCmdInfo;

                return (PortSever as CommonSever).SendData(9, dpCmdInfo.DpCmdBytes, PortVer, dpCmdInfo);
            }
            else
            {
                return (PortSever as CommonSever).SendData(9, obj as byte[], PortVer);
            }
        }
        #endregion
    }
}
