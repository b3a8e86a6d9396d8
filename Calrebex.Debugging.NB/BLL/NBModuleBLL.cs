/*
 * Simulates the host side of a serial protocol for an NB module: it reacts to frames the module
 * sends and also sends commands to it. Start registers DataReceived for frames with header 0x55
 * 0xAA and the current PortVer, then sends a product-information query. DataAnalysis routes each
 * received frame by its first command byte to one Recv handler. Each handler shows a message and
 * usually replies with the same command code, filling the payload from DataModel. The isFirstStart
 * flag, set in Start and cleared by the first product-information reply, chains a single
 * network-status query after each start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Debugging.NB.Model;
using Calrebex.Debugging.Common.Sever;
using Calrebex.Debugging.Common.Enum;
using System.Threading;
using Calrebex.Model;
using Calrebex.Module;
using Calrebex.Util;
using Calrebex.Debugging.Common;
using Newtonsoft.Json;
using Calrebex.Debugging.Common.Help;
using GalaSoft.MvvmLight.Messaging;

namespace Calrebex.Debugging.NB.BLL
{
    public class NBModuleBLL : BaseBLL
    {
        /// <summary>
        /// Holds the values that the replies return, such as IMSI, ICCID, IMEI, the signal keys and
        /// the binding status. It is also passed to the status timer and to OpenFunction, so it
        /// must be assigned before Start is called.
        /// </summary>
        public NBModuleModel DataModel;
        public void Start()
        {
            // Only frames matching this header and protocol version reach DataReceived once the
            // pattern is registered below.
            framePattern = new ComFrameModel()
            {
                Header = new byte[] { 0x55, 0xAA },
                Version = PortVer
            };
            // Reset on every Start so that the next product-information reply triggers
            // QueryDevNetStatus exactly once.
            isFirstStart = true;
            // When the port is missing or closed, nothing is registered and no query is sent, so
            // the handlers below never run.
            if (PortSever != null && PortSever.ConnectEntity.IsOpen)
            {
                //-- 检查模块状态定时器 - 特殊处理
                StartCheckProInfoTimer(DataModel);
                CommonSever sever = PortSever as CommonSever;
                // The handler must be registered before QueryProInfo goes out, or the module's
                // product-information reply would arrive with nothing attached to handle it.
                sever.FrameHandler.RegisterFrameReceivedHandler<ComFrameModel>(framePattern, DataReceived);
                // Removing the handler before adding it keeps one subscription even when Start is
                // called again on the same server.
                sever.ServerLogEvent -= RecvServerLog;
                sever.ServerLogEvent += RecvServerLog;

                Thread.Sleep(10);
                // The module's answer comes back as command 0x01 and is handled by RecvQryPrdInfo.
                QueryProInfo();
            }
        }

        public void Stop()
        {
            // Only the status-check timer is stopped; the frame handler and log subscription added
            // in Start stay attached.
            StopCheckProdInfoTimer();
        }

        private void RecvServerLog(object sender, ComLogInfo log)
        {
            // Only received traffic is checked; sent data is ignored.
            if (log.OpType != OperateType.Receive)
            {
                return;
            }

            // The first byte of PortVer selects the protocol rules used for checking. A null
            // result shows nothing, because of the null-conditional call.
            List<string> outMsg = protocolCheck.GetErrorData(log.Data, PortVer[0], false);
            
            // Each error string becomes its own error message, so three problems found in one
            // chunk produce three entries.
            outMsg?.ForEach(p =>
            {
                ComFrameMsgModel msg = new ComFrameMsgModel()
                {
                    MsgType = MsgType.Error,
                    Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuReportErr"].ToString(),
                    Details = p
                };
                SendToShowControl(msg);
            });
        }

        /// <summary>
        /// 接收到数据后的处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="frame"></param>
        private void DataReceived(object sender, ComFrameModel frame)
        {
            try
            {
                // The frame is turned back into bytes only so the hex dump can be logged; parsing
                // uses the frame object itself.
                byte[] resp = CommunicationHelper.ConvertFrameToBytes<ComFrameModel>(frame).ToArray();
                GlobalParas.Log.Info(GlobalParas.DebugModuleName + "-接收的串口数据为：" + Function.ByteToHexStr(resp));
                // Any exception from the dispatch or a handler lands in the catch below. It is
                // logged and shown as a message box instead of reaching the frame handler.
                DataAnalysis(frame);
            }
            catch (Exception ex)
            {
                GlobalParas.Log.Error(GlobalParas.DebugModuleName + "-接收串口数据异常：" + ex?.ToString());
                Messenger.Default.Send(ex.Message, GlobalMessageCmd.SendCommonMessageShow);//消息框
            }
        }

        /// <summary>
        /// 串口收到的数据帧解析
        /// </summary>
        /// <param name="frame"></param>
        private void DataAnalysis(ComFrameModel frame)
        {
            // Only the first command byte picks the handler. Each reply below uses the same code
            // written in decimal, for example 0xB5 = 181 and 0xC1 = 193.
            switch (frame.CMD[0])
            {
                case 0x01://产品信息查询
                    RecvQryPrdInfo(frame);
                    break;
                case 0x02://上报设备网络状态
                    RecvReportNetStatus(frame);
                    break;
                case 0x03://模组重置通知
                    RecvResetModule(frame);
                    break;
                case 0x05://实时数据上报
                    RecvRealTimeReport(frame);
                    break;
                case 0x06://获取本地时间
                    RecvLocalTime(frame);
                    break;
                case 0x08://历史数据上报
                    RecvRecordReport(frame);
                    break;
                case 0x09://控制指令下发
                    RecvCmdDown(frame);
                    break;
                case 0x0B://查询NB网络信号强度
                    RecvQryNetStrength(frame);
                    break;
                case 0x10://获取格林威治时间
                    RecvGreenTime(frame);
                    break;
                case 0xB2://设置休眠锁增加老化时间
                    RecvSleepLock(frame);
                    break;
                case 0xB3://IOT平台下发心跳间隔时间
                    RecvHeartbeatInterval(frame);
                    break;
                case 0xB5://获取IMSI号
                    RecvGetIMSI(frame);
                    break;
                case 0xB6://获取CCID号
                    RecvGetCCID(frame);
                    break;
                case 0xB7://获取信号强度等级及CESQ参数
                    RecvGetCESQ(frame);
                    break;
                case 0xB9://激活模组上报网络注册延时时间
                    RecvSetT3324(frame);
                    break;
                case 0xBB://查询设备绑定状态
                    RecvIsBinding(frame);
                    break;
                case 0xBC://电量检测
                    RecvElectricityDetection(frame);
                    break;
                case 0xBD://获取IMEI
                    RecvGetIMEI(frame);
                    break;
                case 0xC1://设置RTC唤醒时间
                    RecvSetRTCTime(frame);
                    break;
                default://当前协议无法解析的数据
                    // Codes not listed here go to the shared default display with no specific
                    // helper type.
                    DefaultSend(frame, DebugHelperType.None);
                    break;
            }
        }

        #region 各命令处理函数

        /// <summary>
        /// 模组发送产品信息-完成
        /// </summary>
        /// <param name="frame"></param>
        private void RecvQryPrdInfo(ComFrameModel frame)
        {
            //模块状态确认成功，新增功能项
            OpenFunction(DataModel);
            //解析JSON中的PID，并显示
            ComFrameMsgModel comFrameMsg = new ComFrameMsgModel() { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_QueryStatusRsp"].ToString() };
            // The payload is read as UTF-8 JSON. If it deserializes to null, the null-conditionals
            // leave PID and Version blank rather than throwing.
            PrdInfoModel productInfo = JsonConvert.DeserializeObject<PrdInfoModel>(Encoding.UTF8.GetString(frame.Data));
            comFrameMsg.Details = string.Format("PID: {0}, Version: {1}", productInfo?.Pid, productInfo?.Ver);
            // The two optional fields are appended only when present, e.g. "PID: x, Version: y,
            // ConnectionMode: z" when PowerConsumptionMode is absent.
            if (productInfo?.PowerConsumptionMode != null)
                comFrameMsg.Details += string.Format(", PowerConsumptionMode: {0}", productInfo?.PowerConsumptionMode);
            if (productInfo?.ConnCloudMode != null)
                comFrameMsg.Details += string.Format(", ConnectionMode: {0}", productInfo?.ConnCloudMode);
            SendToShowControl(comFrameMsg);
            // Later product-information replies, e.g. from a timer-driven query, only refresh the
            // display and do not send another network-status query.
            if (isFirstStart)
            {
                QueryDevNetStatus();
                isFirstStart = false;
            }
        }

        /// <summary>
        /// 模组发送网络状态
        /// </summary>
        /// <param name="frame"></param>
        private void RecvReportNetStatus(ComFrameModel frame)
        {
            ComFrameMsgModel comFrameMsg = new ComFrameMsgModel() { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendDevNetStatus"].ToString() };
            SendToShowControl(comFrameMsg);
        }

        /// <summary>
        /// 模组重置通知
        /// </summary>
        /// <param name="frame"></param>
        private void RecvResetModule(ComFrameModel frame)
        {
            ComFrameMsgModel comFrameMsg = new ComFrameMsgModel() { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModuleResetReq"].ToString() };
            SendToShowControl(comFrameMsg);
            // The acknowledgement echoes command 3 with no payload.
            PortSever.SendData(3, null, PortVer);//回复模组重置通知
        }

        /// <summary>
        /// 接收实时数据上报-完成
        /// </summary>
        /// <param name="frame"></param>
        private void RecvRealTimeReport(ComFrameModel frame)
        {
            ComFrameMsgModel comFrameMsg = new ComFrameMsgModel() { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendRealTimeReport"].ToString() };
            bool result;
            // result reports whether the data points could be parsed against DpInfo. A failure
            // marks the message as an error.
            comFrameMsg.Details = dataPointBLL.GetDpShowText(frame.Data, DpInfo, out result);
            if (!result) comFrameMsg.MsgType = MsgType.Error;
            SendToShowControl(comFrameMsg);
            // The reply status byte is 0 on success and 1 on a parse failure.
            PortSever.SendData(5, (byte)(result ? 0 : 1), PortVer);//回复数据上报响应
        }

        /// <summary>
        /// 接收获取本地时间-完成
        /// </summary>
        /// <param name="frame"></param>
        private void RecvLocalTime(ComFrameModel frame)
        {
            ComFrameMsgModel comFrameMsg = new ComFrameMsgModel() { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendLocalTime"].ToString() };
            SendToShowControl(comFrameMsg);
            // The payload is a leading 0x01 followed by the bytes GetDateByte builds from the
            // host's current local time.
            List<byte> resp = new List<byte>() { (byte)0x01 };
            resp.AddRange(GetDateByte(DateTime.Now));
            PortSever.SendData(6, resp.ToArray(), PortVer);//回复本地时钟响应
        }

        /// <summary>
        /// 接收历史数据上报-完成
        /// </summary>
        /// <param name="frame"></param>
        private void RecvRecordReport(ComFrameModel frame)
        {
            ComFrameMsgModel comFrameMsg = new ComFrameMsgModel() { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendRecordReport"].ToString() };
            bool result;
            // The first 7 data bytes are skipped and the rest is parsed as data points. For a
            // 12-byte payload, bytes 7 to 11 (5 bytes) are parsed.
            comFrameMsg.Details = dataPointBLL.GetDpShowText(frame.Data.Skip(7).Take(frame.Data.Length - 7).ToArray(), DpInfo, out result);
            if (!result) comFrameMsg.MsgType = MsgType.Error;
            SendToShowControl(comFrameMsg);
            // Unlike the real-time reply, a parse failure here is answered with status 2 instead
            // of 1.
            PortSever.SendData(8, (byte)(result ? 0 : 2), PortVer);//回复历史数据上报响应
        }

        /// <summary>
        /// 接收控制指令下发-完成
        /// </summary>
        /// <param name="frame"></param>
        private void RecvCmdDown(ComFrameModel frame)
        {
            ComFrameMsgModel comFrameMsg = new ComFrameMsgModel() { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendCmdDown"].ToString() };
            // Only displayed; no reply frame is sent for command 0x09.
            SendToShowControl(comFrameMsg);
        }

        /// <summary>
        /// 接收NB网络信号强度  搜索到的最强RSRP绝对值
        /// </summary>
        /// <param name="frame"></param>
        private void RecvQryNetStrength(ComFrameModel frame)
        {
            ComFrameMsgModel comFrameMsg = new ComFrameMsgModel() { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendNBNetStrength"].ToString() };
            SendToShowControl(comFrameMsg);
            // The first byte is the configured result key. The strength byte is filled in only
            // when that key is 1, so key 0 yields {0x00, 0x00}.
            byte[] resp = new byte[] { (byte)DataModel.NetStrengthResult.Key, 0x00 };
            if (resp[0] == 0x01)
            {
                // The strength value is cast to a byte, so only its low 8 bits are sent.
                resp[1] = (byte)DataModel.NetStrength;
            }
            PortSever.SendData(11, resp, PortVer);//回复NB网络信号强度
        }

        /// <summary>
        /// 接收获取格林威治时间-完成
        /// </summary>
        /// <param name="frame"></param>
        private void RecvGreenTime(ComFrameModel frame)
        {
            ComFrameMsgModel comFrameMsg = new ComFrameMsgModel() { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendGreenTime"].ToString() };
            SendToShowControl(comFrameMsg);
            List<byte> resp = new List<byte>() { 0x01 };
            // Same layout as the local-time reply: 0x01 followed by the date bytes, but the
            // current time is first converted to Greenwich time.
            resp.AddRange(GetDateByte(Function.LocalToGreenwishTime(DateTime.Now)));
            PortSever.SendData(16, resp.ToArray(), PortVer);//回复格林威治时间响应
        }

        /// <summary>
        /// 收到模块主动发送的设置休眠锁增加老化时间指令
        /// </summary>
        /// <param name="frame"></param>
        private void RecvSleepLock(ComFrameModel frame)
        {
            ComFrameMsgModel comFrameMsg = new ComFrameMsgModel() { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendSleepLock"].ToString() };
            SendToShowControl(comFrameMsg);
            // Acknowledged with the same code (0xB2) and an empty payload.
            PortSever.SendData(178, null, PortVer);
        }

        /// <summary>
        /// 收到模块请求获取心跳时间间隔-完成
        /// </summary>
        /// <param name="frame"></param>
        private void RecvHeartbeatInterval(ComFrameModel frame)
        {
            ComFrameMsgModel comFrameMsg = new ComFrameMsgModel() { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendHeartbeatInterval"].ToString() };
            byte checkResult = 0x01;
            // The payload must be exactly 4 bytes and decode to a non-negative Int32. Otherwise
            // the reply byte is 0x00 and the message is flagged as an error.
            if (frame.Data == null || frame.Data.Length != 4 || Function.BytetoIn32(frame.Data.Take(4).ToArray()) < 0)
            {
                checkResult = 0x00;
                comFrameMsg.Details = SingletonInfo.GetInstance().globalresdic["Cmd_HeartbeatIntervalValueErr"].ToString();
                comFrameMsg.MsgType = MsgType.Error;
            }
            else
            {
                comFrameMsg.Details = string.Format("HeartbeatIntervalTime: {0}", Function.BytetoIn32(frame.Data.Take(4).ToArray()));
            }
            SendToShowControl(comFrameMsg);
            // 0x01 accepts the interval and 0x00 rejects it.
            PortSever.SendData(179, checkResult, PortVer);
        }

        /// <summary>
        /// 收到模块请求获取IMSI号-完成
        /// </summary>
        /// <param name="frame"></param>
        private void RecvGetIMSI(ComFrameModel frame)
        {
            ComFrameMsgModel comFrameMsg = new ComFrameMsgModel() { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendIMSI"].ToString() };
            SendToShowControl(comFrameMsg);
            // The IMSI entered in DataModel is returned as is under 0xB5.
            PortSever.SendData(181, DataModel.InputIMSI, PortVer);
        }

        /// <summary>
        /// 收到模块请求获取ICCID号-完成
        /// </summary>
        /// <param name="frame"></param>
        private void RecvGetCCID(ComFrameModel frame)
        {
            ComFrameMsgModel comFrameMsg = new ComFrameMsgModel() { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendICCID"].ToString() };
            SendToShowControl(comFrameMsg);
            // The ICCID entered in DataModel is returned under 0xB6.
            PortSever.SendData(182, DataModel.InputICCID, PortVer);
        }

        /// <summary>
        /// 收到模块请求获取信号强度等级及CESQ参数-完成
        /// </summary>
        /// <param name="frame"></param>
        private void RecvGetCESQ(ComFrameModel frame)
        {
            ComFrameMsgModel comFrameMsg = new ComFrameMsgModel() { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendCESQ"].ToString() };
            SendToShowControl(comFrameMsg);
            // The six-byte reply follows a fixed order: level, bit-error rate, received signal,
            // EcNo, reference-signal quality, received power. Each byte is the key of the value
            // selected in DataModel.
            List<byte> resp = new List<byte>();
            resp.Add((byte)DataModel.SignalStrengthLevel.Key);
            resp.Add((byte)DataModel.ChannelBitErrPercentage.Key);
            resp.Add((byte)DataModel.ReceivingSignal.Key);
            resp.Add((byte)DataModel.EcNo.Key);
            resp.Add((byte)DataModel.ReferenceSignalQuality.Key);
            resp.Add((byte)DataModel.SignalReceivingPower.Key);
            PortSever.SendData(183, resp.ToArray(), PortVer);
        }

        /// <summary>
        /// 收到模块主动发送的搜索小区时长定时器定时器时间-完成
        /// </summary>
        /// <param name="frame"></param>
        private void RecvSetT3324(ComFrameModel frame)
        {
            ComFrameMsgModel comFrameMsg = new ComFrameMsgModel() { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendT3324"].ToString() };
            // The whole payload is decoded as an Int32 for display, with no length check.
            comFrameMsg.Details = string.Format("ActiveTime: {0}", Function.BytetoIn32(frame.Data));
            SendToShowControl(comFrameMsg);
            // The reply is the single byte of the configured T3324 result key.
            PortSever.SendData(185, (byte)DataModel.T3324Result.Key, PortVer);
        }

        /// <summary>
        /// 收到查询设备绑定状态-完成
        /// </summary>
        /// <param name="frame"></param>
        private void RecvIsBinding(ComFrameModel frame)
        {
            ComFrameMsgModel comFrameMsg = new ComFrameMsgModel() { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendQryBindingState"].ToString() };
            SendToShowControl(comFrameMsg);
            // The reply is the single byte of the configured binding-status key.
            PortSever.SendData(187, (byte)DataModel.BindingStatus.Key, PortVer);
        }

        /// <summary>
        /// 设置RTC唤醒时间-完成
        /// </summary>
        /// <param name="frame"></param>
        private void RecvSetRTCTime(ComFrameModel frame)
        {
            ComFrameMsgModel comFrameMsg = new ComFrameMsgModel() { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendSetRTCTimeReq"].ToString() };
            byte checkResult = 0x01;
            // Only the length is checked here, with no sign check as in the heartbeat handler. A
            // 4-byte payload is accepted and replied to with 0x01.
            if (frame.Data == null || frame.Data.Length != 4)
            {
                checkResult = 0x00;
                comFrameMsg.Details = SingletonInfo.GetInstance().globalresdic["Cmd_RecordedDataWakeUpTime"].ToString();
                comFrameMsg.MsgType = MsgType.Error;
            }
            else
            {
                comFrameMsg.Details = string.Format("RecordedDataWakeUpIntervalTime: {0}", Function.BytetoIn32(frame.Data.Take(4).ToArray()));
            }
            SendToShowControl(comFrameMsg);
            PortSever.SendData(193, checkResult, PortVer);
        }

        /// <summary>
        /// 模组上报电量检测结果
        /// </summary>
        /// <param name="frame"></param>
        private void RecvElectricityDetection(ComFrameModel frame)
        {
            ComFrameMsgModel comFrameMsg = new ComFrameMsgModel() { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendElectricQuantityDetection"].ToString() };

            // The first data byte carries the battery state: 0x00 is low, 0x01 is normal and any
            // other value is shown as an unknown error. No reply frame is sent.
            if (frame.Data[0] == 0x00)
            {
                comFrameMsg.Details = GetStatusString(frame.Data[0], "Dict_LowPowerStatus");
            }
            else if (frame.Data[0] == 0x01)
            {
                comFrameMsg.Details = GetStatusString(frame.Data[0], "Dict_NormalPowerStatus");
            }
            else
            {
                comFrameMsg.MsgType = MsgType.Error;
                comFrameMsg.Details = GetStatusString(frame.Data[0], "Dict_Unknown");
            }
            SendToShowControl(comFrameMsg);
        }

        /// <summary>
        /// 收到模块请求获取IMEI号
        /// </summary>
        /// <param name="frame"></param>
        private void RecvGetIMEI(ComFrameModel frame)
        {
            ComFrameMsgModel comFrameMsg = new ComFrameMsgModel() { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendGetIMEI"].ToString() };
            SendToShowControl(comFrameMsg);
            // The IMEI entered in DataModel is returned under 0xBD.
            PortSever.SendData(189, DataModel.InputIMEI, PortVer);
        }

        #endregion

        #region 向模组下发指令

        /// <summary>
        /// 查询产品信息
        /// </summary>
        public void QueryProInfo()
        {
            // The module answers with command 0x01, which is handled by RecvQryPrdInfo.
            PortSever.SendData(1, null, PortVer);
        }

        /// <summary>
        /// 查询设备网络状态
        /// </summary>
        public void QueryDevNetStatus()
        {
            // The payload is the single byte of the network-status key chosen in DataModel.
            PortSever.SendData(2, (byte)DataModel.DevNetStatus.Key, PortVer);
        }

        /// <summary>
        /// 电量检测
        /// </summary>
        public void ElectricQuantityDetection()
        {
            // The module's result returns as command 0xBC and is shown by
            // RecvElectricityDetection.
            PortSever.SendData(188, null, PortVer);
        }

        /// <summary>
        /// 下发状态信息
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="devId"></param>
        public bool SendDpInfo(object obj, string devId)
        {
            // A DPCmdInfo sends its DpCmdBytes and also hands the object to SendData. Any other
            // object is cast with "as", so anything that is not a byte[] is sent as a null
            // payload.
            if (obj is DPCmdInfo)
            {
                DPCmdInfo dp = obj as DPCmdInfo;
                // The returned bool is whatever SendData reports for this send.
                return PortSever.SendData(9, dp.DpCmdBytes, PortVer, dp);
            }
            else
            {
                return PortSever.SendData(9, obj as byte[], PortVer);
            }
        }
        #endregion
    }
}
