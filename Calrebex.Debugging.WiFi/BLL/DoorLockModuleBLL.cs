/*
 * Acts as the module end of a framed serial protocol to an MCU: it answers MCU requests, reports
 * what it receives to the display, and can send commands on its own. Start sets the frame pattern,
 * registers DataReceived and the log handler on the port, and sends the first product query. Each
 * incoming frame goes DataReceived → DataAnalysis → one Recv handler, chosen by the first command
 * byte. Most handlers build a display message and reply with the same command code, using values
 * the user picked in DataModel. Several exchanges span many frames and keep their progress in
 * fields: the OTA transfer, picture upload and picture download, and the password layout flag set
 * by 0x1C.
 */
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Enum.WiFi;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Debugging.Common.Sever;
using Calrebex.Debugging.WiFi.Model;
using Calrebex.Model;
using Calrebex.Module;
using Calrebex.Util;
using Function = Calrebex.Debugging.Common.Help.Function;

namespace Calrebex.Debugging.WiFi.BLL
{
    /// <summary>
    /// Frame replies and display output go through members this class uses but doesn't declare,
    /// such as PortSever, PortVer, framePattern, dataPointBLL, DpInfo and SendToShowControl, which
    /// come from BaseBLL. DataModel must be assigned before Start, because nearly every handler
    /// reads its selections.
    /// </summary>
    public class DoorLockModuleBLL : BaseBLL
    {
        /// <summary>
        /// 数据模型
        /// </summary>
        public DoorLockModuleModel DataModel = null;

        /// <summary>
        /// Ota文件
        /// </summary>
        public byte[] OtaFileBytes;

        /// <summary>
        /// 每包传输大小
        /// </summary>
        private int everyDownloadLen = 0;

        /// <summary>
        /// ota传输文件已传输大小
        /// </summary>
        private int transFileOffset = 0;

        /// <summary>
        /// 抓拍下载图片的当前传输次数
        /// </summary>
        private int currentTransNo = 0;

        /// <summary>
        /// 抓拍下载图片内容
        /// </summary>
        private byte[] pictureBytes;

        /// <summary>
        /// 是否pwd baseservice
        /// </summary>
        public bool IsPwdBaseService = false;

        /// <summary>
        /// 重写开启串口操作
        /// </summary>
        public new void Start()
        {
            //初始化通信帧格式
            base.framePattern = new ComFrameModel() { Header = new byte[] { 0x55, 0xAA }, Version = PortVer, };

            // This must be set before QueryProInfo is sent, so the first product-info reply that
            // RecvQueryProInfo handles also sends the network status.
            isFirstStart = true;//获取产品信息标志

            // With a missing or closed port, Start does nothing: no timer runs, no handler is
            // registered and no query is sent.
            if (PortSever != null && PortSever.ConnectEntity.IsOpen)
            {
                //开始查询产品信息定时器
                base.StartCheckProInfoTimer(DataModel);
                // The cast requires PortSever to be a CommonSever, because both the frame handler
                // and the log event are reached through it.
                var senderPort = PortSever as CommonSever;
                // Only frames matching framePattern (header 0x55 0xAA plus the current PortVer)
                // reach DataReceived.
                senderPort.FrameHandler.RegisterFrameReceivedHandler<ComFrameModel>(framePattern, DataReceived);
                // Removing the handler before adding it keeps a single subscription when Start
                // runs more than once, so each log entry is checked only once.
                senderPort.ServerLogEvent -= RecvServerLog;
                senderPort.ServerLogEvent += RecvServerLog;
                Thread.Sleep(10);
                //发送查询产品信息
                QueryProInfo();
            }
        }

        /// <summary>
        /// 停止串口
        /// </summary>
        public void Stop()
        {
            // Only the product-info timer stops here; the frame handler and log handler registered
            // in Start stay attached.
            base.StopCheckProdInfoTimer();
        }

        /// <summary>
        /// Checks raw received bytes for protocol errors, independent of whether they formed a
        /// valid frame, and shows each error found as its own error message.
        /// </summary>
        private void RecvServerLog(object sender, ComLogInfo log)
        {
            // Sent data is ignored; only bytes coming from the MCU are checked.
            if (log.OpType != OperateType.Receive)
                return;

            // The check is given the first version byte; a null result shows nothing.
            var errs = protocolCheck.GetErrorData(log.Data, PortVer[0]);
            errs?.ForEach(p =>
            {
                var showModel = new ComFrameMsgModel() { MsgType = MsgType.Error, Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuReportErr"].ToString(), Details = p };
                base.SendToShowControl(showModel);
            });
        }

        /// <summary>
        /// 接收到的数据监听事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="frame"></param>
        private void DataReceived(object sender, ComFrameModel frame)
        {
            // Any exception thrown synchronously by a handler, such as an index past the end of a
            // short Data array or a JSON parse failure, is logged and shown as a message instead
            // of reaching the port's frame handler. Work started with Task.Run in some handlers is
            // outside this try.
            try
            {
                // The frame is turned back into bytes only to log it as hex; handlers work on the
                // parsed frame.
                byte[] bytes = frame.ConvertFrameToBytes().ToArray();
                GlobalParas.Log.Info($"{GlobalParas.DebugModuleName}-接收的串口数据为：{bytes.ByteToHexStr()}");
                DataAnalysis(frame);
            }
            catch (System.Exception ex)
            {
                GlobalParas.Log.Error($"{GlobalParas.DebugModuleName}-接收串口数据异常：{ex}");
                Messenger.Default.Send<string>(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
            }
        }
        /// <summary>
        /// 数据接收命令分发
        /// </summary>
        /// <param name="frame"></param>
        private void DataAnalysis(ComFrameModel frame)
        {
            // Dispatch uses only CMD[0]. Codes not listed here, for example 0x1A or 0x1B, go to
            // base.DefaultSend. Most handlers reply with this same code, sometimes written in
            // decimal, such as 28 for 0x1C or 97 for 0x61.
            switch (frame.CMD[0])
            {
                case 0x01:
                    RecvQueryProInfo(frame);
                    break;
                case 0x02:
                    RecvReportDevNetStatus(frame);
                    break;
                case 0x03:
                    RecvResetWiFi(frame);
                    break;
                case 0x04:
                    RecvConfModule(frame);
                    break;
                case 0x05:
                    RecvRealTimeDataReport(frame);
                    break;
                case 0x06:
                    RecvGetLocalTime(frame);
                    break;
                case 0x07:
                    RecvFuncTest(frame);
                    break;
                case 0x08:
                    RecvRecordDataReport(frame);
                    break;
                case 0x09:
                    RecvCmdDown(frame);
                    break;
                case 0x0A:
                    RecvWiFiFirmwareUpdate(frame);
                    break;
                case 0x0B:
                    RecvQueryRssi(frame);
                    break;
                case 0x0C:
                    RecvFirmwareUpdate(frame);
                    break;
                case 0x0D:
                    RecvFirmwareUpdateStart(frame);
                    break;
                case 0x0E:
                    RecvFirmwareUpdateTrans(frame);
                    break;
                case 0x0F:
                    RecvUpgradeNotify(frame);
                    break;
                case 0x10:
                    RecvGetGreenTime(frame);
                    break;
                case 0x11:
                    RecvGetTempPwd(frame);
                    break;
                case 0x12:
                    RecvDynamicPwdCheck(frame);
                    break;
                case 0x13:
                    RecvGetTempPwdMulti(frame);
                    break;
                case 0x14:
                    RecvGetTempPwdSchedule(frame);
                    break;
                case 0x15:
                    RecvGetDpCache(frame);
                    break;
                case 0x16:
                    RecvOffLineDynamicPwd(frame);
                    break;
                case 0x17:
                    RecvReportSn(frame);
                    break;
                case 0x18:
                    RecvFastRealTimeReport(frame);
                    break;
                case 0x19:
                    RecvRecordDataFastReport(frame);
                    break;
                case 0x1C:
                    RecvPwdBaseService(frame);
                    break;
                case 0x25:
                    RecvResetStatus(frame);
                    break;
                case 0x60:
                    RecvEventStatusNotify(frame);
                    break;
                case 0x61:
                    RecvPictureUpload(frame);
                    break;
                case 0x62:
                    RecvPictureUploadResult(frame);
                    break;
                case 0x63:
                    RecvPicUploadStatus(frame);
                    break;
                case 0x64:
                    RecvCaptureNotify(frame);
                    break;
                case 0x65:
                    RecvPictureDownload(frame);
                    break;
                case 0x66:
                    RecvPictureDownloadResult(frame);
                    break;
                case 0x70:
                    RecvOperatorReport(frame);
                    break;
                case 0x71:
                    RecvHeartbeatReport(frame);
                    break;
                case 0xDB:
                    RecvDebugProtocol(frame);
                    break;
                default:
                    base.DefaultSend(frame);
                    break;
            }
        }
        /// <summary>
        /// Shows the first two data bytes, so the payload needs at least two bytes, then replies
        /// with command 28 (0x1C) carrying the result chosen in DataModel.
        /// </summary>
        private void RecvPwdBaseService(ComFrameModel frame)
        {
            var showModel = new ComFrameMsgModel() { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendSPwdBaseSer"].ToString() };
            showModel.Details = string.Format("进制值：{0},起始值:{1}", frame.Data[0], frame.Data[1]);
            base.SendToShowControl(showModel);

            // The flag follows the chosen reply: Success turns variable-length passwords on for
            // SendMultiTempPwd, and any other choice turns them off again.
            PortSever.SendData(28, (byte)DataModel.PwdBaseService.Key, PortVer);
            //应答成功即切换为变长密码（0x13/0x14回复中每组带密码长度）
            IsPwdBaseService = DataModel.PwdBaseService.Key == NewResultType.Success;

        }
        /// <summary>
        /// Shows the MCU's answer to the 0xDB command sent by SendCmd; display only, no reply.
        /// </summary>
        private void RecvDebugProtocol(ComFrameModel frame)
        {
            var showModel = new ComFrameMsgModel() { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendDebugReply"].ToString() };
            // A zero length shows 0 without reading Data; otherwise the first len data bytes are
            // converted with BytetoIn32.
            var len = Function.Byte2int(frame.DataLength);
            if (len == 0) showModel.Details = "Result：0";
            else showModel.Details = $"Result：{frame.Data?.Take(len).ToArray().BytetoIn32()}";
            base.SendToShowControl(showModel);
        }
        private void RecvResetStatus(ComFrameModel frame)
        {
            var showModel = new ComFrameMsgModel() { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendResetStatusNotification"].ToString() };
            base.SendToShowControl(showModel);
        }
        private void RecvUpgradeNotify(ComFrameModel frame)
        {
            // Display only; the first data byte is shown as the result.
            var showModel = new ComFrameMsgModel() { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendUpradeNotify"].ToString(), Details = $"Result: {frame?.Data[0]}" };
            base.SendToShowControl(showModel);
        }
        private void RecvHeartbeatReport(ComFrameModel frame)
        {
            var showModel = new ComFrameMsgModel() { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendHeartBeatReport"].ToString() };
            base.SendToShowControl(showModel);

            // Replies with the same command 0x71 and the heartbeat result picked in DataModel.
            PortSever.SendData(0x71, (byte)DataModel.HeartbeatReportResuls.Key, PortVer);
        }
        private void RecvOperatorReport(ComFrameModel frame)
        {
            var showModel = new ComFrameMsgModel() { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendOperatorReport"].ToString() };
            // The payload is parsed as UTF-8 JSON. Each optional field is added to the details
            // only when it is non-null, so a report with only the type shows just "cxcc".
            var model = JsonConvert.DeserializeObject<DoorLockOperatorModel>(Encoding.UTF8.GetString(frame.Data));
            showModel.Details = $"cxcc: {model.OperatorType}";
            if (model.CompanyCode != null) showModel.Details += $", id:{model.CompanyCode}";
            if (model.AppKey != null) showModel.Details += $", appkey:{model.AppKey}";
            if (model.AesKey != null) showModel.Details += $", asekey:{model.AesKey}";
            if (model.DeviceType != null) showModel.Details += $", type:{model.DeviceType}";
            base.SendToShowControl(showModel);

            PortSever.SendData(0x70, (byte)DataModel.OperatorReportResuls.Key, PortVer);
        }
        private void RecvPicUploadStatus(ComFrameModel frame)
        {
            var showModel = new ComFrameMsgModel() { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendGetPicUploadStatus"].ToString() };
            base.SendToShowControl(showModel);

            // The reply to command 99 (0x63) is always 14 bytes: the selected upload status, the
            // three fixed bytes 0x01 0x00 0x02, then ten zero bytes.
            var temp = new List<byte>();
            temp.Add((byte)DataModel.UploadStatusType.Key);//所选图片上传状态
            temp.Add(0x01);
            temp.Add(0x00);
            temp.Add(0x02);
            temp.AddRange(new byte[10]);
            PortSever.SendData(99, temp.ToArray(), PortVer);
        }
        private void RecvRecordDataFastReport(ComFrameModel frame)
        {
            // Same payload handling as RecvRecordDataReport; only the reply command differs (25,
            // which is 0x19).
            var showModel = new ComFrameMsgModel() { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendRecordFastReport"].ToString() };

            // Data[0] chooses the time form: 0 means no time, and 1 or 2 mean the next six bytes
            // hold a local or Greenwich time.
            if (frame.Data[0] == 0x00)
            {
                showModel.Details = "Time: None\r\n\r\n";
            }
            else if (frame.Data[0] == 0x01)
            {
                showModel.Details = "LocalTime: " + GetTimeStr(frame.Data.Skip(1).Take(6).ToArray()) + "\r\n\r\n";
            }
            else if (frame.Data[0] == 0x02)
            {
                showModel.Details = "GreenTime: " + GetTimeStr(frame.Data.Skip(1).Take(6).ToArray()) + "\r\n\r\n";
            }
            else
            {
                // An unknown time type is shown as an error and answered with 2 before any DP
                // parsing, so the rest of the payload is ignored.
                showModel.Details = base.GetTypeString(frame.Data[0], "Dict_Unknown");
                showModel.MsgType = MsgType.Error;
                base.SendToShowControl(showModel);

                PortSever.SendData<byte>(25, 2, PortVer);

                return;
            }
            // DP data always begins at index 7, even when Data[0] is 0 and bytes 1–6 carry no
            // time. For example, a 12-byte payload gives 5 DP bytes. A payload under 7 bytes gives
            // an empty DP array, because Take with a negative count yields nothing.
            var result = dataPointBLL.GetDpShowText(frame.Data.Skip(7).Take(frame.Data.Length - 7).ToArray(), DpInfo, out var isRight);
            showModel.Details += result;
            byte recvResult = 0x00;
            // A DP parse failure is both marked as an error on screen and reported to the MCU as
            // result 2; success replies 0.
            if (!isRight)
            {
                showModel.MsgType = MsgType.Error;
                recvResult = 0x02;
            }
            base.SendToShowControl(showModel);

            PortSever.SendData(25, recvResult, PortVer);
        }
        /// <summary>
        /// All of Data is parsed as DP data, with no time prefix. Unlike the record handlers, a
        /// parse failure here replies 1, on command 24 (0x18).
        /// </summary>
        private void RecvFastRealTimeReport(ComFrameModel frame)
        {
            var showModel = new ComFrameMsgModel() { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendFastRealTimeReport"].ToString() };
            var result = dataPointBLL.GetDpShowText(frame.Data, DpInfo, out var isRight);
            showModel.Details = result;
            byte recvResult = 0x00;
            if (!isRight)
            {
                showModel.MsgType = MsgType.Error;
                recvResult = 0x01;
            }
            base.SendToShowControl(showModel);

            PortSever.SendData(24, recvResult, PortVer);
        }
        /// <summary>
        /// 收到MCU发送的查询产品信息
        /// </summary>
        /// <param name="frame"></param>
        private void RecvQueryProInfo(ComFrameModel frame)
        {
            //开启功能按钮
            base.OpenFunction(DataModel);
            var showModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_QueryStatusRsp"].ToString()
            };
            // An empty payload or a JSON null gives a null model, and the "?." reads then show
            // empty PID and Version; NetMode and Capacity are added only when present.
            var model = JsonConvert.DeserializeObject<PrdInfoModel>(Encoding.UTF8.GetString(frame.Data));
            showModel.Details = $"PID: {model?.Pid}, Version: {model?.Ver}";
            if (model != null && model.NetMode != null)
            {
                showModel.Details += $", n: {base.GetDistributionNetworkMode(model.NetMode)}" ;
            }
            // add Mcu Capacity
            if (model != null && model.Capacity != null)
            {
                showModel.Details += $", cap: {model.Capacity}";
            }

            base.SendToShowControl(showModel);

            //如果是程序启动的查询产品信息则启动工作时的查询返回值
            if (isFirstStart)
            {
                // Only the first product reply after Start sends the network status; clearing the
                // flag keeps later product replies from sending it again.
                PortSever.SendData(2, (byte)DataModel.DevNetStatus.Key, PortVer);
                isFirstStart = false;
            }
        }
        /// <summary>
        /// 收到MCU上报的网络状态
        /// </summary>
        /// <param name="frame"></param>
        private void RecvReportDevNetStatus(ComFrameModel frame)
        {
            var showModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendDevNetStatus"].ToString()
            };

            // Display only; no reply is sent for this command.
            base.SendToShowControl(showModel);

        }
        /// <summary>
        /// 收到MCU请求恢复WIFI模块出厂设置
        /// </summary>
        /// <param name="frame"></param>
        private void RecvResetWiFi(ComFrameModel frame)
        {
            var showModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModuleResetReq"].ToString()
            };

            base.SendToShowControl(showModel);

            // The reply carries no payload; command 4 below is handled the same way.
            PortSever.SendData(3, null, PortVer);
        }
        /// <summary>
        /// 收到MCU请求进入配网模式
        /// </summary>
        /// <param name="frame"></param>
        private void RecvConfModule(ComFrameModel frame)
        {
            var showModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendConfMode"].ToString()
            };


            base.SendToShowControl(showModel);

            PortSever.SendData(4, null, PortVer);
        }
        /// <summary>
        /// 收到MCU请求实时数据上报
        /// </summary>
        /// <param name="frame"></param>
        private void RecvRealTimeDataReport(ComFrameModel frame)
        {
            var showModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendRealTimeReport"].ToString()
            };

            // Same check-and-reply scheme as RecvFastRealTimeReport, with reply command 5: result
            // 0 when all DPs parse, 1 otherwise.
            var result = dataPointBLL.GetDpShowText(frame.Data, DpInfo, out var isRight);
            showModel.Details = result;
            byte recvResult = 0x00;
            if (!isRight)
            {
                showModel.MsgType = MsgType.Error;
                recvResult = 0x01;
            }
            base.SendToShowControl(showModel);
            PortSever.SendData(5, recvResult, PortVer);
        }

        /// <summary>
        /// 收到MCU请求本地时间
        /// </summary>
        /// <param name="frame"></param>
        private void RecvGetLocalTime(ComFrameModel frame)
        {
            var showModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendLocalTime"].ToString()
            };

            base.SendToShowControl(showModel);

            // The reply is a leading 0x01, the bytes GetTimeByte makes from the current local
            // time, and a weekday byte.
            var dateTime = DateTime.Now;
            var datas = new List<byte>();
            datas.Add(0x01);
            datas.AddRange(base.GetTimeByte(dateTime));
            // DayOfWeek counts Sunday as 0, so Sunday is sent as 7 and Monday to Saturday as 1–6;
            // for example, a Saturday sends 6.
            datas.Add(dateTime.DayOfWeek == 0 ? (byte)0x07 : (byte)dateTime.DayOfWeek);
            PortSever.SendData(6, datas.ToArray(), PortVer);
        }
        /// <summary>
        /// 收到MCU请求功能测试
        /// </summary>
        /// <param name="frame"></param>
        private void RecvFuncTest(ComFrameModel frame)
        {
            var showModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendFuncTest"].ToString()
            };
            base.SendToShowControl(showModel);

            List<byte> datas = new List<byte>();
            // Success replies 0x01 and the configured RSSI value; any other choice replies 0x00
            // and the selected error code.
            if (DataModel.FuncResult.Key == ResultType.Success)
            {
                datas.Add(0x01);
                datas.Add((byte)DataModel.RssiValue);
            }
            else
            {
                datas.Add(0x00);
                datas.Add((byte)DataModel.FuncError.Key);
            }
            PortSever.SendData(7, datas.ToArray(), PortVer);
        }
        /// <summary>
        /// 收到MCU上报的记录数据，记录数据一定会定义类型
        /// </summary>
        /// <param name="frame"></param>
        private void RecvRecordDataReport(ComFrameModel frame)
        {
            var showModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendRecordReport"].ToString()
            };
            // Data[0] is the time type: 0 has no time, 1 is local, 2 is Greenwich, with six time
            // bytes at indexes 1–6. Any other type is an error answered with 2 before DP parsing.
            if (frame.Data[0] == 0x00)
            {
                showModel.Details = "Time: None\r\n\r\n";
            }
            else if (frame.Data[0] == 0x01)
            {
                showModel.Details = "LocalTime: " + GetTimeStr(frame.Data.Skip(1).Take(6).ToArray()) + "\r\n\r\n";
            }
            else if (frame.Data[0] == 0x02)
            {
                showModel.Details = "GreenTime: " + GetTimeStr(frame.Data.Skip(1).Take(6).ToArray()) + "\r\n\r\n";
            }
            else
            {
                showModel.Details = base.GetTypeString(frame.Data[0], "Dict_Unknown");
                showModel.MsgType = MsgType.Error;
                base.SendToShowControl(showModel);

                PortSever.SendData<byte>(8, 2, PortVer);

                return;
            }
            // DP data starts at index 7 whatever the time type is; the reply on command 8 is 0 on
            // success and 2 on a parse failure.
            var result = dataPointBLL.GetDpShowText(frame.Data.Skip(7).Take(frame.Data.Length - 7).ToArray(), DpInfo, out var isRight);
            showModel.Details += result;
            byte recvResult = 0x00;
            if (!isRight)
            {
                showModel.MsgType = MsgType.Error;
                recvResult = 0x02;
            }
            base.SendToShowControl(showModel);

            PortSever.SendData(8, recvResult, PortVer);
        }
        /// <summary>
        /// 收到MCU下发数据
        /// </summary>
        /// <param name="frame"></param>
        private void RecvCmdDown(ComFrameModel frame)
        {
            var showModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendCmdDown"].ToString()
            };

            // Display only; the MCU's DP data is not parsed and no reply is sent.
            base.SendToShowControl(showModel);
        }
        /// <summary>
        /// 收到mcu升级模块固件请求
        /// </summary>
        /// <param name="frame"></param>
        private void RecvWiFiFirmwareUpdate(ComFrameModel frame)
        {
            var showModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendModUpgrade"].ToString()
            };
            base.SendToShowControl(showModel);
            //根据用户页面配置进行响应
            PortSever.SendData(10, (byte)DataModel.ModuleUpgradeReq.Key, PortVer);
        }
        /// <summary>
        /// 收到MCU请求查询WIFI模块的RSSI
        /// </summary>
        /// <param name="frame"></param>
        private void RecvQueryRssi(ComFrameModel frame)
        {
            var showModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendQueryRssi"].ToString()
            };

            base.SendToShowControl(showModel);

            List<byte> datas = new List<byte>();
            // Only Fail is tested here, so every other result, Success included, sends 0x01 and
            // RssiValueEx. RecvFuncTest tests the opposite way, against Success.
            if (DataModel.RssiQueryResult.Key == ResultType.Fail)
            {
                datas.Add(0x00);
                datas.Add((byte)DataModel.RssiQueryError.Key);
            }
            else
            {
                datas.Add(0x01);
                datas.Add((byte)DataModel.RssiValueEx);
            }
            PortSever.SendData(11, datas.ToArray(), PortVer);
        }
        /// <summary>
        /// 收到MCU升级请求
        /// </summary>
        /// <param name="frame"></param>
        private void RecvFirmwareUpdate(ComFrameModel frame)
        {
            var showModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendMcuUpgrade"].ToString()
            };

            base.SendToShowControl(showModel);

            PortSever.SendData(12, (byte)DataModel.McuUpgradeReq.Key, PortVer);
        }
        /// <summary>
        /// 收到MCU请求文件大小
        /// </summary>
        /// <param name="frame"></param>
        private void RecvFirmwareUpdateStart(ComFrameModel frame)
        {
            var showModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendMcuFileSize"].ToString()
            };
            base.SendToShowControl(showModel);
            // Without a loaded file, no packet is sent at all and the event is only logged.
            if (OtaFileBytes == null || OtaFileBytes.Length == 0)
            {
                GlobalParas.Log.Info($"{GlobalParas.DebugModuleName}-收到升级包大小通知时，对应升级包不存在或升级包为空");
                return;
            }
            // The offset is reset here, so every new request from the MCU restarts the transfer at
            // byte 0.
            transFileOffset = 0;
            // The first packet is a 4-byte offset of 0 plus up to OtaTransEveryLen bytes. For
            // example, a 1000-byte file with a 256-byte chunk sends bytes 0–255; a file no larger
            // than the chunk goes out whole.
            Task.Run(() =>
            {
                var datas = new List<byte>();
                datas.AddRange(Function.Int32toByte(0));
                if (DataModel.OtaTransEveryLen >= OtaFileBytes.Length)
                {
                    datas.AddRange(OtaFileBytes);
                }
                else
                {
                    datas.AddRange(OtaFileBytes.Take(DataModel.OtaTransEveryLen).ToArray());
                }
                PortSever.SendData(14, datas.ToArray(), PortVer);
            });

        }
        /// <summary>
        /// 收到MCU请求文件信息
        /// </summary>
        /// <param name="frame"></param>
        private void RecvFirmwareUpdateTrans(ComFrameModel frame)
        {
            var showModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendMcuFileInfo"].ToString()
            };

            base.SendToShowControl(showModel);
            Task.Run(() =>
            {
                // The offset moves forward before the packet is built, so it marks the start of
                // this packet. Trace for 1000 bytes and 256-byte chunks: requests send offsets
                // 256, 512 and 768 (232 bytes), then offset 1000 with no data, then command 1.
                transFileOffset += DataModel.OtaTransEveryLen;
                var datas = new List<byte>();
                // Once the previous offset is already past the end, the end-only packet has been
                // sent, and the transfer is finished by sending command 1 with no payload.
                if (transFileOffset - DataModel.OtaTransEveryLen >= OtaFileBytes.Length)
                {
                    PortSever.SendData(1, null, PortVer);
                    return;
                }

                // An offset at or past the end sends the file length as the offset with no data,
                // which marks the end for the MCU.
                if (transFileOffset >= OtaFileBytes.Length)
                {
                    datas.AddRange(Function.Int32toByte(OtaFileBytes.Length));
                }
                else if (transFileOffset + DataModel.OtaTransEveryLen >= OtaFileBytes.Length)
                {
                    // The last partial chunk sends only the remaining bytes; when offset plus
                    // chunk equals the file length exactly, this branch sends one full chunk.
                    datas.AddRange(Function.Int32toByte(transFileOffset));
                    datas.AddRange(OtaFileBytes.Skip(transFileOffset).Take(OtaFileBytes.Length - transFileOffset).ToArray());
                }
                else
                {
                    // A middle packet is the 4-byte offset followed by exactly OtaTransEveryLen
                    // bytes from that offset.
                    datas.AddRange(Function.Int32toByte(transFileOffset));
                    datas.AddRange(OtaFileBytes.Skip(transFileOffset).Take(DataModel.OtaTransEveryLen).ToArray());
                }

                PortSever.SendData(14, datas.ToArray(), PortVer);
            });
        }
        /// <summary>
        /// 收到MCU请求当前格林尼治时间
        /// </summary>
        /// <param name="frame"></param>
        private void RecvGetGreenTime(ComFrameModel frame)
        {
            var showModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendGreenTime"].ToString()
            };

            base.SendToShowControl(showModel);

            // Same reply layout as RecvGetLocalTime, with the current time converted by
            // LocalToGreenwishTime and sent on command 16 (0x10).
            var dateTime = Function.LocalToGreenwishTime(DateTime.Now);
            var datas = new List<byte>();
            datas.Add(0x01);
            datas.AddRange(base.GetTimeByte(dateTime));
            datas.Add(dateTime.DayOfWeek == 0 ? (byte)0x07 : (byte)dateTime.DayOfWeek);
            PortSever.SendData(16, datas.ToArray(), PortVer);
        }

        /// <summary>
        /// 收到MCU单组临时密码请求
        /// </summary>
        /// <param name="frame"></param>
        private void RecvGetTempPwd(ComFrameModel frame)
        {
            var showModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendTempPwdSingle"].ToString()
            };

            base.SendToShowControl(showModel);

            var datas = new List<byte>();
            // An empty page password replies with the single byte 0x00 and only logs the case.
            if (string.IsNullOrEmpty(DataModel.TempPwd))
            {
                datas.Add(0x00);

                GlobalParas.Log.Info($"{GlobalParas.DebugModuleName}-接收MCU发送的请求临时密码(单组)时，页面展示的单组临时密码为空");
            }
            else
            {
                // A filled password replies with 0x01, the end-time bytes and the password as
                // UTF-8.
                datas.Add(0x01);
                datas.AddRange(GetTimeByte(DataModel.TempPwdEndTime));
                datas.AddRange(Encoding.UTF8.GetBytes(DataModel.TempPwd));
            }
            PortSever.SendData(17, datas.ToArray(), PortVer);
        }

        /// <summary>
        /// 收到MCU离线密码核对
        /// </summary>
        /// <param name="frame"></param>
        private void RecvDynamicPwdCheck(ComFrameModel frame)
        {
            var showModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendDynamicPwdCheck"].ToString()
            };

            base.SendToShowControl(showModel);
            // The reply is the check result picked in DataModel, sent on command 18 (0x12).
            PortSever.SendData(18, (byte)DataModel.DynamicPwdCheck.Key, PortVer);
        }

        /// <summary>
        /// 收到MCU多组临时密码请求
        /// </summary>
        /// <param name="frame"></param>
        private void RecvGetTempPwdMulti(ComFrameModel frame)
        {
            var showModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendTempPwdMultiple"].ToString()
            };

            base.SendToShowControl(showModel);

            // The reply is built on a background task, without schedules, and sent on 0x13.
            Task.Run(() => SendMultiTempPwd(false));
        }

        /// <summary>
        /// 发送多组临时密码
        /// </summary>
        private void SendMultiTempPwd(bool isHaveSchedule)
        {
            // Builds 0x01, count, then the entries. In fixed-length mode a shared password length
            // follows the count; in 0x1C mode each entry starts with its own length. The schedule
            // variant adds a 0 byte after these header bytes. Two 6-digit passwords in
            // fixed-length mode give 01 02 06 and then two entries.
            var datas = new List<byte>();
            datas.Add(0x01);

            // pwdLen stays -1 until the first entry; validNum counts only entries that are written
            // into the reply.
            var validNum = 0;
            int pwdLen = -1;
            bool isPwdLenOut = false;

            var schedule = new List<byte>();
            int scheduleNum = 0;

            // ToList works on a copy of the page list, so the loop reads a fixed set of entries.
            var modTempPwdInfos = isHaveSchedule ? DataModel.TempPwdScheduleList.ToList() : DataModel.TempPwdList.ToList();
            foreach (var info in modTempPwdInfos)
            {
                // An entry counts only when it is checked and has both a password and a number;
                // all others are skipped and left out of the count.
                if (info.IsChecked && !string.IsNullOrEmpty(info.Password) && !string.IsNullOrEmpty(info.PasswordNo))
                {
                    var bPassword = Encoding.UTF8.GetBytes(info.Password);
                    // In 0x1C mode the length byte is the password's character count. In
                    // fixed-length mode the UTF-8 byte lengths must all match: the first one sets
                    // pwdLen, and the first mismatch stops the loop.
                    if (IsPwdBaseService)
                    {
                        datas.Add((byte)info.Password.Length);
                    }
                    else
                    {
                        // Only the first entry sets pwdLen; each later entry is compared against
                        // it.
                        if (pwdLen == -1) pwdLen = bPassword.Length;
                        else if (pwdLen != bPassword.Length)
                        {
                            isPwdLenOut = true;
                            Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_PwdLenErr"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                            break;
                        }
                    }

                    //序号
                    datas.Add((byte)int.Parse(info.PasswordNo));
                    // This byte is 1 when IsDisposable is No and 0 otherwise; the validity state
                    // follows, then the start and end times, then the password bytes.
                    datas.Add((byte)(info.IsDisposable.Key == BoolType.No ? 1 : 0));
                    //状态
                    datas.Add((byte)info.ValidStatus.Key);
                    //开始时间
                    datas.AddRange(base.GetTimeByte(info.StartDate));
                    //结束时间
                    datas.AddRange(base.GetTimeByte(info.EndDate));
                    //密码
                    datas.AddRange(bPassword);
                    validNum++;

                    // With schedules, each entry ends with a schedule count. A null list writes 0
                    // and moves straight on to the next entry.
                    if (isHaveSchedule)
                    {
                        if (info.ScheduleList == null)
                        {
                            datas.Add(0);
                            continue;
                        }
                        schedule.Clear();
                        scheduleNum = 0;
                        info.ScheduleList.ForEach(t =>
                        {
                            if (t.IsChecked)
                            {
                                // Each checked schedule adds 6 bytes: all-day flag (1 when
                                // IsAllDay is No), start hour, start minute, end hour, end minute
                                // and the weekday mask.
                                schedule.Add((byte)(t.IsAllDay.Key == BoolType.No ? 1 : 0));
                                schedule.Add((byte)t.StartHour.Key);
                                schedule.Add((byte)t.StartMinute.Key);
                                schedule.Add((byte)t.EndHour.Key);
                                schedule.Add((byte)t.EndMinute.Key);
                                schedule.Add(GetWeekCycle(t));
                                scheduleNum++;
                            }
                        });
                        datas.Add((byte)scheduleNum);
                        datas.AddRange(schedule);
                    }
                }
            }
            // A length mismatch throws away everything built so far and replies with the single
            // byte 0x00.
            if (isPwdLenOut)
            {
                datas.Clear();
                datas.Add(0x00);
            }
            else
            {
                // Header bytes are inserted after the loop because the count is known only then.
                // With no valid entry the reply stays 01 00.
                datas.Insert(1, (byte)validNum);
                if (validNum > 0)
                {
                    // validNum > 0 here means pwdLen was set from a real entry, so -1 is never
                    // written.
                    if (!IsPwdBaseService)
                    {
                        datas.Insert(2, (byte)pwdLen);
                    }
                    // The extra 0 byte goes directly after the header: index 3 after the shared
                    // length, or index 2 in 0x1C mode, where there is no shared length.
                    if (isHaveSchedule)
                    {
                        if (!IsPwdBaseService)
                        {
                            datas.Insert(3, (byte)0);
                        }
                        else
                        {
                            datas.Insert(2, (byte)0);
                        }
                    }
                }
            }

            // The reply code matches the request that started the build: 0x14 for the schedule
            // variant, 0x13 without schedules.
            var cmd = isHaveSchedule ? (byte)0x14 : (byte)0x13;//多组临时密码回复
            PortSever.SendData(cmd, datas.ToArray(), PortVer);
        }

        /// <summary>
        /// 获取选择的周期
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        private byte GetWeekCycle(ModScheduleModel info)
        {
            // Sunday is bit 0 up to Saturday at bit 6. For example, Monday and Friday give 0x02 |
            // 0x20 = 0x22, and all seven days give 0x7F.
            byte week = 0x00;
            week |= (byte)(info.IsCheckedSunday ? 0x01 : 0x00);
            week |= (byte)(info.IsCheckedMonday ? 0x02 : 0x00);
            week |= (byte)(info.IsCheckedTuesday ? 0x04 : 0x00);
            week |= (byte)(info.IsCheckedWednesday ? 0x08 : 0x00);
            week |= (byte)(info.IsCheckedThursday ? 0x10 : 0x00);
            week |= (byte)(info.IsCheckedFriday ? 0x20 : 0x00);
            week |= (byte)(info.IsCheckedSaturday ? 0x40 : 0x00);
            return week;
        }

        /// <summary>
        /// 收到MCU多组临时密码再接收临时密码请求
        /// </summary>
        /// <param name="frame"></param>
        private void RecvGetTempPwdSchedule(ComFrameModel frame)
        {
            var showModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendTempPwdMultipleSchedule"].ToString()
            };

            base.SendToShowControl(showModel);

            // Same builder as the 0x13 request, but with each entry's schedule list added,
            // replying with 0x14.
            Task.Run(() => SendMultiTempPwd(true));
        }

        /// <summary>
        /// 收到MCU上报的DP点缓存
        /// </summary>
        /// <param name="frame"></param>
        private void RecvGetDpCache(ComFrameModel frame)
        {
            var showModel = new ComFrameMsgModel() { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendGetDpCache"].ToString() };
            base.SendToShowControl(showModel);
            var list = new List<int>();
            // Data[0] is a count n, followed by n DP ids of one byte each. For example, 03 01 05
            // 65 gives [1, 5, 101].
            for (int i = 0; i < frame.Data[0]; i++)
            {
                list.Add(frame.Data[i + 1]);
            }
            // The id list goes only to the messenger recipient registered with this control-name
            // token; the serial reply comes later through SendDpCache.
            Messenger.Default.Send(list, DataModel.DpCacheControlName + GlobalMessageCmd.GetDpCacheEndPart);
        }

        /// <summary>
        /// 收到mcu上报的离线临时密码
        /// </summary>
        /// <param name="frame"></param>
        private void RecvOffLineDynamicPwd(ComFrameModel frame)
        {
            var showModel = new ComFrameMsgModel() { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendOfflineDynamicPwd"].ToString() };
            base.SendToShowControl(showModel);
            var tempValues = new List<byte>();
            // Here 0x00 means success: the reply is the password type, a length byte and the UTF-8
            // DecryptData, with length 0 when it is empty. Failure sends only 0x01.
            if (DataModel.OffLineDynamicPwdResult.Key == ResultType.Success)
            {
                tempValues.Add(0x00);
                tempValues.Add((byte)DataModel.OffLineDynamicPwdType.Key);
                var bytes = Encoding.UTF8.GetBytes(string.IsNullOrEmpty(DataModel.DecryptData) ? "" : DataModel.DecryptData);
                tempValues.Add((byte)bytes.Length);
                tempValues.AddRange(bytes);
            }
            else
            {
                tempValues.Add(0x01);
            }
            PortSever.SendData(22, tempValues.ToArray(), PortVer);
        }

        /// <summary>
        /// 接收MCU上报的模块SN
        /// </summary>
        /// <param name="frame"></param>
        private void RecvReportSn(ComFrameModel frame)
        {
            var showModel = new ComFrameMsgModel() { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendReportMcuSn"].ToString() };
            base.SendToShowControl(showModel);
            // The reply on command 23 (0x17) depends only on the first data byte: 32 or less
            // replies 0x00, more replies 0x01. For example, 20 replies 0 and 40 replies 1.
            var datas = frame.Data[0] <= 32 ? (byte)0x00 : (byte)0x01;
            PortSever.SendData(23, datas, PortVer);
        }

        /// <summary>
        /// 收到MCU事件通知
        /// </summary>
        /// <param name="frame"></param>
        private void RecvEventStatusNotify(ComFrameModel frame)
        {
            var showModel = new ComFrameMsgModel() { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendEventInfo"].ToString() };
            // The first two data bytes form the event code, and bytes 2 and 3 are shown raw, so
            // the payload needs at least four bytes.
            showModel.Details = $"EventInfoCode: {Function.Byte2int(frame.Data.Take(2).ToArray())}, Data: {frame.Data[2]},{frame.Data[3]}";
            base.SendToShowControl(showModel);

            //结果及所选事件信息（事件码2字节，同MCU的写法）
            var datas = new List<byte> { DataModel.EventStatusNotifyResult.Key == ResultType.Success ? (byte)0x00 : (byte)0x01 };
            // The reply on command 96 (0x60) is 0x00 for the Success choice, otherwise 0x01,
            // followed by the event code the user selected, not the one received.
            datas.AddRange(Function.Int2ByteArray((int)DataModel.EventInfo.Key));
            PortSever.SendData(96, datas.ToArray(), PortVer);
        }

        /// <summary>
        /// Path of the picture file being put together from upload packets. It is set on the first
        /// packet and cleared when the final upload result is sent, so the next upload starts a new
        /// file.
        /// </summary>
        private string picturePath;

        /// <summary>
        /// 收到MCU上传抓拍大小
        /// </summary>
        /// <param name="frame"></param>
        private void RecvPictureUpload(ComFrameModel frame)
        {
            var showModel = new ComFrameMsgModel() { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendUploadImage"].ToString() };

            // Bytes 0–1 are the picture id, byte 2 is the slice mark, and byte 3 is a zero-based
            // packet number shown plus one. Picture data begins at byte 13.
            var id = Calrebex.Debugging.Common.Help.Function.Byte2int(frame.Data.Take(2).ToArray());
            var sing = Calrebex.Debugging.Common.Help.Function.Byte2int(frame.Data.Skip(3).Take(1).ToArray()) + 1;
            var sliceMent = Calrebex.Debugging.Common.Help.Function.Byte2int(frame.Data.Skip(2).Take(1).ToArray());

            // Details starts out null, so the text begins with a comma.
            showModel.Details += $",  ID: {id}, SliceMark: {sliceMent}, CurrentNo.: {sing}";

            base.SendToShowControl(showModel);

            // The file name is created only when no file is in progress, from the id of that first
            // packet and a millisecond timestamp under specifyProtocolDir; later packets add to
            // it.
            if (string.IsNullOrEmpty(picturePath))
                picturePath = Path.Combine(specifyProtocolDir, $"Picture_{id}_{DateTime.Now.ToString("yyyyMMddHHmmssfff")}");

            if (DataModel.PictureUploadResult.Key == ResultType.Success)
            {
                // Append mode creates the file when it doesn't exist yet and writes each packet
                // after the previous ones.
                using (FileStream fs = new FileStream(picturePath, FileMode.Append))
                {
                    // Everything after the 13-byte header is written, so the file is the packets'
                    // data joined in the order they arrive.
                    fs.Write(frame.Data.Skip(13).Take(frame.Data.Length - 13).ToArray(), 0, frame.Data.Length - 13);
                    fs.Flush();
                    fs.Close();
                }
            }
            //结果及所选图片上传状态
            PortSever.SendData(97, new byte[] { DataModel.PictureUploadResult.Key == ResultType.Success ? (byte)0x00 : (byte)0x01, (byte)DataModel.UploadStatusType.Key }, PortVer);

            // -1 means no final report yet. A failure choice reports 0x01 on the first packet;
            // success waits for slice mark 0x03 and then reports 0x00.
            var uploadResult = -1;
            if (DataModel.PictureUploadResult.Key != ResultType.Success)
            {
                uploadResult = 0x01;
            }
            else if (sliceMent == 0x03)
            {
                uploadResult = 0x00;
            }
            // The final report on command 98 (0x62) holds the picture id, the current time and the
            // result.
            if (uploadResult != -1)
            {
                var datas = new List<byte>();
                datas.AddRange(Function.Int2ByteArray(id));
                datas.AddRange(base.GetTimeByte(DateTime.Now));
                datas.Add((byte)uploadResult);

                // Clearing the path ends this picture, also after a failure, when nothing was
                // written.
                picturePath = null;
                PortSever.SendData(98, datas.ToArray(), PortVer);
            }
        }

        /// <summary>
        /// 收到MCU上传抓拍结果
        /// </summary>
        /// <param name="frame"></param>
        private void RecvPictureUploadResult(ComFrameModel frame)
        {
            var showModel = new ComFrameMsgModel() { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendUploadImageResult"].ToString() };

            base.SendToShowControl(showModel);
        }

        /// <summary>
        /// 收到MCU抓拍通知
        /// </summary>
        /// <param name="frame"></param>
        private void RecvCaptureNotify(ComFrameModel frame)
        {
            var showModel = new ComFrameMsgModel() { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendCaptureNotify"].ToString() };
            // Data[0] is the subcommand, bytes 1–2 the event code and byte 3 the capture type.
            // Byte 6 is the time type, with six time bytes from index 7, so at least 13 bytes are
            // needed.
            showModel.Details = $"SubCommand: {frame.Data[0]}, EventInfoCode: {Function.Byte2int(frame.Data.Skip(1).Take(2).ToArray())}, CaptureType:{frame.Data[3]}";

            // An unknown time type is shown as an error and returns without any reply.
            if (frame.Data[6] == 0x00)
                showModel.Details += ", Time:None";
            else if (frame.Data[6] == 0x01)
                showModel.Details += ", LocalTime:" + GetTimeStr(frame.Data.Skip(7).Take(6).ToArray());
            else if (frame.Data[6] == 0x02)
                showModel.Details += ", GreenTime:" + GetTimeStr(frame.Data.Skip(7).Take(6).ToArray());
            else
            {
                showModel.Details += ", " + base.GetTypeString(frame.Data[6], "Dict_Unknown");
                showModel.MsgType = MsgType.Error;
                base.SendToShowControl(showModel);

                return;
            }

            base.SendToShowControl(showModel);

            // Only the byte at index 1 of DataLength is compared with 13; a match replies 0x00 on
            // command 100 (0x64), anything else 0x01.
            PortSever.SendData(100, frame.DataLength[1] == 13 ? (byte)0x00 : (byte)0x01, PortVer);
        }

        /// <summary>
        /// 收到MCU下载抓拍
        /// </summary>
        /// <param name="frame"></param>
        private void RecvPictureDownload(ComFrameModel frame)
        {
            var showModel = new ComFrameMsgModel() { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendDownloadImage"].ToString() };
            // Data[0] is the packet size in kilobytes; 0 shows "None" and sends the whole file in
            // one packet.
            DataModel.SingleDownloadSize = frame.Data[0] == 0 ? "None" : frame.Data[0] + " K";
            // Later packets and acknowledgments read this size through StartPictureDownload and
            // RecvPictureDownloadResult.
            everyDownloadLen = frame.Data[0];
            showModel.Details = "EveryPackageSize: " + DataModel.SingleDownloadSize;

            base.SendToShowControl(showModel);
            Byte results = 0x00;
            // A missing or unset file path answers 0x01 on command 101 (0x65), and no data is
            // sent.
            if (string.IsNullOrEmpty(DataModel.DownloadPicturePath) || !File.Exists(DataModel.DownloadPicturePath))
            {
                results = 0x01;
            }
            PortSever.SendData(101, results, PortVer);
            if (results != 0) return;
            // Resetting the cached bytes and the packet number makes each request re-read the file
            // and start at packet 0.
            pictureBytes = null;
            currentTransNo = 0;
            StartPictureDownload();
        }

        /// <summary>
        /// Sends packet number currentTransNo on a background task. Each packet holds the photo id,
        /// the total packet count, the current number, then its slice of the file, on command 102
        /// (0x66).
        /// </summary>
        private void StartPictureDownload()
        {
            Task.Run(() =>
            {
                var datas = new List<byte>();

                datas.AddRange(Function.Int2ByteArray(DataModel.PhotoID));
                // The file is read only once per download, when the cache is empty; later packets
                // reuse the same bytes.
                if (pictureBytes == null) pictureBytes = FileHelp.GetFileContent(DataModel.DownloadPicturePath);
                var singleNum = 0;
                // A zero size means one packet holding the whole file.
                if (everyDownloadLen == 0)
                {
                    singleNum = 1;
                }
                else
                {
                    // The count is the file length divided by the packet size, rounded up. For
                    // example, 5000 bytes with a size of 2 (2048 bytes) gives 2 with remainder
                    // 904, so 3 packets.
                    singleNum = pictureBytes.Length / (everyDownloadLen * 1024) + (pictureBytes.Length % (everyDownloadLen * 1024) == 0 ? 0 : 1);
                }
                // The total count and the current number are both converted with Int2ByteArray,
                // the same as the photo id.
                datas.AddRange(Function.Int2ByteArray(singleNum));
                datas.AddRange(Function.Int2ByteArray(currentTransNo));
                // A single packet sends the whole file, whether the size was 0 or the file fits in
                // one packet.
                if (singleNum == 1)
                {
                    datas.AddRange(pictureBytes);
                }
                else if ((currentTransNo + 1) * everyDownloadLen * 1024 > pictureBytes.Length)
                {
                    // The last packet holds only what is left: for 5000 bytes in 2048-byte
                    // packets, packet 2 sends bytes 4096–4999, which is 904 bytes.
                    datas.AddRange(pictureBytes.Skip(currentTransNo * everyDownloadLen * 1024)
                        .Take(pictureBytes.Length - currentTransNo * everyDownloadLen * 1024));
                }
                else
                {
                    datas.AddRange(pictureBytes.Skip(currentTransNo * everyDownloadLen * 1024).Take(everyDownloadLen * 1024));
                }
                // Each following packet is sent only when the MCU acknowledges the previous one in
                // RecvPictureDownloadResult.
                PortSever.SendData(102, datas.ToArray(), PortVer);
            });
        }

        /// <summary>
        /// 收到MCU下载结果
        /// </summary>
        /// <param name="frame"></param>
        private void RecvPictureDownloadResult(ComFrameModel frame)
        {
            var showModel = new ComFrameMsgModel() { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendDownloadImageTrans"].ToString() };
            //0时表示成功
            if (frame.Data[0] != 0)
            {
                // Any nonzero result is shown as a failure and stops the download; the packet is
                // not sent again.
                showModel.MsgType = MsgType.Error;
                showModel.Details = base.GetResultString(frame.Data[0], "Dict_Fail");
                base.SendToShowControl(showModel);
            }
            else
            {
                showModel.Details = base.GetResultString(frame.Data[0], "Dict_Success");
                base.SendToShowControl(showModel);
                // Zero size means the single packet already held the whole file, so there is
                // nothing more to send.
                if (everyDownloadLen == 0) return;
                // The number is raised before the comparison, so after packet 2 of a 3-packet
                // download it becomes 3, equals the count, and the download stops; otherwise the
                // next packet is sent.
                if (++currentTransNo == pictureBytes.Length / (everyDownloadLen * 1024) + (pictureBytes.Length % (everyDownloadLen * 1024) == 0 ? 0 : 1)) return;
                StartPictureDownload();
            }
        }

        /// <summary>
        /// 发送模块调试指令
        /// </summary>
        public void SendCmd()
        {
            var datas = new List<byte>();
            datas.Add((byte)DataModel.DebugCmd.Key);
            // The second byte carries the log level only for AdjustLogLevel and is 0 for every
            // other subcommand; the MCU's answer is handled in RecvDebugProtocol.
            datas.Add((byte)(DataModel.DebugCmd.Key == DebugSubCmdType.AdjustLogLevel ? (int)DataModel.LogLevel.Key : 0));

            PortSever.SendData(0xDB, datas.ToArray(), PortVer);
        }

        /// <summary>
        /// 发送重置命令通知
        /// </summary>
        public void ResetStatusNotify()
        {
            // Sent on command 37 (0x25); the MCU's 0x25 frame is shown by RecvResetStatus.
            PortSever.SendData(37, (byte)DataModel.ResetStatusType.Key, PortVer);
        }

        /// <summary>
        /// 发送升级状态通知
        /// </summary>
        public void UpgradeNotify()
        {
            // The payload is two bytes: the selected firmware type followed by the upgrade status.
            var datas = new byte[] { (byte)DataModel.FirmwareType.Key, (byte)DataModel.UpgradeStatus.Key };
            PortSever.SendData(0x0F, datas, PortVer);
        }

        /// <summary>
        /// 发送查询产品信息
        /// </summary>
        public void QueryProInfo()
        {
            // Has no payload; the MCU's answer goes to RecvQueryProInfo, which on the first answer
            // after Start also sends the network status.
            PortSever.SendData(1, null, PortVer);
        }

        /// <summary>
        /// 发送设备网络状态上报
        /// </summary>
        public void SendDevNetStatus()
        {
            // Sends the same frame that RecvQueryProInfo sends automatically on the first answer,
            // but on demand.
            PortSever.SendData(2, (byte)DataModel.DevNetStatus.Key, PortVer);
        }

        /// <summary>
        /// 启动ota升级
        /// </summary>
        public void StartOtaUpgrade()
        {
            // A positive packet length is required, because RecvFirmwareUpdateTrans moves the
            // offset forward by this value on every MCU request.
            if (DataModel.OtaTransEveryLen <= 0)
            {
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_OtaEveryTransLessZero"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }
            if (OtaFileBytes == null || OtaFileBytes.Length == 0)
            {
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_OtaFileIsNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }

            // Announces the file length as four bytes on command 13 (0x0D). The MCU's 0x0D frame
            // is then handled by RecvFirmwareUpdateStart, which sends the first 0x0E packet.
            PortSever.SendData(13, Function.Int32toByte(OtaFileBytes.Length), PortVer);
        }
        /// <summary>
        /// 发送dp点消息
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public bool SendDpInfo(object obj, string devId)
        {
            // A DPCmdInfo sends its DpCmdBytes and also passes the model itself to SendData; the
            // bool returned is SendData's result.
            if (obj is DPCmdInfo)
            {
                var model = obj as DPCmdInfo;
                return PortSever.SendData(0x09, model.DpCmdBytes, PortVer, model);
            }
            else
            {
                // Any other object goes through "as byte[]", so an object that isn't a byte array
                // is passed to SendData as null.
                return PortSever.SendData(0x09, obj as byte[], PortVer);
            }
        }
        /// <summary>
        /// 发送缓存的dp点
        /// </summary>
        /// <param name="dpInfo"></param>
        public void SendDpCache(List<byte[]> dpInfo)
        {
            List<byte> data = new List<byte>();
            data.Add(0x01);
            // The reply is 0x01, a one-byte count, then every DP byte array joined in list order,
            // on command 21 (0x15). It answers the MCU's 0x15 request shown in RecvGetDpCache.
            data.Add((byte)dpInfo.Count);
            dpInfo.ForEach(p => data.AddRange(p.ToArray()));
            PortSever.SendData(21, data.ToArray(), PortVer);
        }
    }
}
