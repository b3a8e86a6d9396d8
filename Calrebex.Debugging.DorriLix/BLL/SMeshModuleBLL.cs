/*
 * Runs a serial debugging session with a module whose frames start with 0x55 0xAA. Start sets the
 * frame pattern, registers DataReceived for matching frames and RecvServerLog for raw port
 * traffic, then sends a product-info query. Each received frame is logged and dispatched on its
 * first command byte to a handler that builds a ComFrameMsgModel for display. For some commands
 * the handler also sends a reply built from values held in DataModel. The isFirstStart flag makes
 * only the first product-info reply after Start trigger the work-mode and network-status requests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Debugging.Common.Sever;
using Calrebex.Debugging.DorriLix.Model;
using Calrebex.Model;
using Calrebex.Module;
using Calrebex.Util;

namespace Calrebex.Debugging.DorriLix.BLL
{
    public class SMeshModuleBLL : BaseBLL
    {
        /// <summary>
        /// Supplies the values used in replies: unbind result, function-test result, RSSI, error
        /// code and network status. It is dereferenced without null checks, so it must be set
        /// before frames arrive or ReportModuleNetwork is called.
        /// </summary>
        public SMeshModuleModel DataModel;

        public void Start()
        {
            // Pattern handed to the frame handler when DataReceived is registered below, built
            // from the 0x55 0xAA header and the current PortVer.
            framePattern = new ComFrameModel
            {
                Header = new byte[] { 0x55, 0xaa },
                Version = PortVer,
            };

            // Reset on every Start so that the next product-info reply, and only that one, sends
            // the follow-up queries.
            isFirstStart = true;
            //打开时都需要发送探测版本命令
            if (PortSever != null && PortSever.ConnectEntity.IsOpen)
            {
                // Passes DataModel to StartCheckProInfoTimer; Stop stops the product-info check
                // timer.
                StartCheckProInfoTimer(DataModel);

                (PortSever as CommonSever).FrameHandler.RegisterFrameReceivedHandler(framePattern, DataReceived);
                (PortSever as CommonSever).ServerLogEvent -= RecvServerLog;
                (PortSever as CommonSever).ServerLogEvent += RecvServerLog;
                System.Threading.Thread.Sleep(10);
                QueryProInfo();
            }
        }

        public void Stop()
        {
            StopCheckProdInfoTimer();
        }

        private void RecvServerLog(object sender, ComLogInfo log)
        {
            // Only incoming raw data is checked for protocol errors; sent data is ignored.
            if (log.OpType != OperateType.Receive)
                return;
            // PortVer[0] is the version byte given to the checker; a null result means nothing to
            // report, otherwise each entry becomes one error message.
            var badDatas = protocolCheck.GetErrorData(log.Data, PortVer[0], false);
            badDatas?.ForEach(p =>
            {
                var errmsg = new ComFrameMsgModel();
                errmsg.MsgType = MsgType.Error;
                errmsg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuReportErr"].ToString();
                errmsg.Details = p;

                //显示
                SendToShowControl(errmsg);
            });
        }

        private void DataReceived(object sender, ComFrameModel frame)
        {
            try
            {
                // The frame is turned back into bytes only for the hex log line.
                var data = CommunicationHelper.ConvertFrameToBytes(frame).ToArray();
                //log数据
                GlobalParas.Log.Info(GlobalParas.DebugModuleName + "-接收的串口数据为：" + Function.ByteToHexStr(data));

                DataAnalysis(frame);
            }
            catch (Exception ex)
            {
                // Exceptions from any handler are caught here, including malformed JSON or an
                // empty Data array. They are logged and shown as a message instead of propagating
                // into the frame handler.
                GlobalParas.Log.Error(GlobalParas.DebugModuleName + "-接收串口数据异常：" + ex?.ToString());
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
            }
        }

        private void DataAnalysis(ComFrameModel frame)
        {
            // For example, CMD[0] = 0x0e goes to RecvFuncTest. Commands not listed fall through to
            // DefaultSend.
            switch (frame.CMD[0])
            {
                case 0x01:
                    RecvQryPrdInfo(frame);
                    break;
                case 0x02:
                    RecvWorkMode(frame);
                    break;
                case 0x03:
                    RecvReportModuleNetwork(frame);
                    break;
                case 0x04:
                    RecvReset(frame);
                    break;
                case 0x07:
                    RecvReportStatus(frame);
                    break;
                case 0x09:
                    RecvModuleUnbound(frame);
                    break;
                case 0x0a:
                    RecvModuleBinding(frame);
                    break;
                case 0x0e:
                    // 模块测试
                    RecvFuncTest(frame);
                    break;
                case 0xe1:
                    // 实时信息
                    RecvRealTime(frame);
                    break;
                default:
                    DefaultSend(frame, DebugHelperType.None);
                    break;
            }
        }

        private void RecvQryPrdInfo(ComFrameModel frame)
        {
            // Runs on every product-info reply, not only the first.
            OpenFunction(DataModel);
            var model = new ComFrameMsgModel();
            model.Data = frame;
            model.Description = SingletonInfo.GetInstance().globalresdic["Cmd_QueryStatusRsp"].ToString();
            // The payload is UTF-8 JSON. If deserialization returns null, the ?. operators leave
            // PID and Version empty instead of throwing.
            var data = System.Text.Encoding.UTF8.GetString(frame.Data);
            var prodInfo = JsonConvert.DeserializeObject<PrdInfoModel>(data);
            //解析数据
            model.Details = "PID: " + prodInfo?.Pid + ", Version: " + prodInfo?.Ver;
            SendToShowControl(model); //显示
            // GetWorkMode sends 0x02 and ReportModuleNetwork sends 0x03, so their replies arrive
            // later through RecvWorkMode and RecvReportModuleNetwork.
            if (isFirstStart)
            {
                //读取工作方式
                GetWorkMode();
                ReportModuleNetwork();
                isFirstStart = false;
            }
        }

        private void RecvWorkMode(ComFrameModel frame)
        {
            var model = new ComFrameMsgModel();
            model.Data = frame;
            model.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSenWorkMode"].ToString();
            SendToShowControl(model);
        }

        private void RecvReportModuleNetwork(ComFrameModel frame)
        {
            var model = new ComFrameMsgModel();
            model.Data = frame;
            model.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendDevNetStatus"].ToString();
            SendToShowControl(model);
        }

        private void RecvReset(ComFrameModel frame)
        {
            var model = new ComFrameMsgModel();
            model.Data = frame;
            model.Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModuleResetReq"].ToString();
            SendToShowControl(model);

            // Answers with the same command 0x04 and no payload.
            PortSever.SendData<byte[]>(0x04, null, PortVer);
        }

        private void RecvReportStatus(ComFrameModel frame)
        {
            var model = new ComFrameMsgModel();
            model.Data = frame;
            model.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendStatusReport"].ToString();
            // The reply byte is 0x00 when GetDpShowText decodes the data points and 0x01 when it
            // reports failure; on failure the shown message is also marked as an error.
            byte resp = 0x00;
            model.Details = dataPointBLL.GetDpShowText(frame.Data, DpInfo, out bool success);
            if (!success)
            {
                model.MsgType = MsgType.Error;
                resp = 0x01;
            }
            SendToShowControl(model);

            PortSever.SendData<byte>(0x07, resp, PortVer);
        }

        private void RecvModuleUnbound(ComFrameModel frame)
        {
            var model = new ComFrameMsgModel();
            model.Data = frame;
            model.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendUnbound"].ToString();

            SendToShowControl(model);

            // Reply byte 0x00 when the configured unbind result is Success, otherwise 0x01.
            var byteResult = DataModel.ModuleUnboundResult.Key.Equals(ResultType.Success) ? (byte)0x00 : (byte)0x01;

            PortSever.SendData<byte>(0x09, byteResult, PortVer);
        }

        private void RecvModuleBinding(ComFrameModel frame)
        {
            var model = new ComFrameMsgModel();
            model.Data = frame;
            model.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendBound"].ToString();

            SendToShowControl(model);
        }

        private void RecvFuncTest(ComFrameModel frame)
        {
            var model = new ComFrameMsgModel();
            model.Data = frame;
            model.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendFuncTest"].ToString();

            // Reads the channel from the first data byte, so an empty payload throws and is
            // handled in DataReceived.
            model.Details = string.Format("Channel: {0}", frame.Data[0]);

            SendToShowControl(model);

            byte[] resp;
            // Here success is 0x01 followed by the RSSI byte, and failure is 0x00 followed by the
            // error code. This is the reverse of the 0x07 and 0x09 replies, where 0x00 means
            // success.
            if (DataModel.FuncResult.Key.Equals(ResultType.Success))
                resp = new byte[] { 0x01, (byte)DataModel.RssiValue };
            else
                resp = new byte[] { 0x00, (byte)DataModel.FuncError.Key };
            PortSever.SendData<byte[]>(0x0e, resp, PortVer);
        }

        // 实时时间回复
        private void RecvRealTime(ComFrameModel frame)
        {
            var model = new ComFrameMsgModel();
            model.Data = frame;
            model.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendRealTime"].ToString();
            SendToShowControl(model); // 显示

            // 格林威治时间戳
            var currentTime = DateTime.Now;
            // The converted time is the base for both timestamps in the reply.
            var greenWishTimeStart = Function.LocalToGreenwishTime(currentTime);
            var utcTimeSpan = Function.GetUTCTimeSpan(greenWishTimeStart);
            // Seconds between local time and the converted time. If the converted time is 8 hours
            // behind local time, afterTime is 28800.
            var afterTime = (int)currentTime.Subtract(greenWishTimeStart).TotalSeconds;

            // The payload is two Int32toByte values: the timestamp of the converted time, then
            // that timestamp plus afterTime.
            var resList = new List<byte>();
            resList.AddRange(Function.Int32toByte(utcTimeSpan));
            resList.AddRange(Function.Int32toByte(utcTimeSpan + afterTime));
            PortSever.SendData<byte[]>(0xe1, resList.ToArray(), PortVer);
        }

        public void QueryProInfo()
        {
            // Sent with no payload; the reply is handled by RecvQryPrdInfo.
            PortSever.SendData<byte[]>(0x01, null, PortVer);
        }

        /// <summary>
        /// 读取工作方式
        /// </summary>
        public void GetWorkMode()
        {
            PortSever.SendData<byte[]>(0x02, null, PortVer);
        }

        /// <summary>
        /// 模块主动向MCU 报告模块的配网状态
        /// </summary>
        public void ReportModuleNetwork()
        {
            // Sends the status key as a single byte.
            PortSever.SendData<byte>(0x03, (byte)DataModel.DevNetStatus.Key, PortVer);
        }

        /// <summary>
        /// 查询设备状态
        /// </summary>
        public void QueryStatus()
        {
            // Command 0x08 is sent with no payload.
            PortSever.SendData<byte[]>(0x08, null, PortVer);
        }

        /// <summary>
        /// 恢复出厂设置
        /// </summary>
        public void RestoreModule()
        {
            // Command 0xa1 is sent with no payload.
            PortSever.SendData<byte[]>(0xa1, null, PortVer);
        }

        /// <summary>
        /// 下发功能点
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="devId"></param>
        /// <returns></returns>
        public bool SendDpInfo(object obj, string devId)
        {
            // A DPCmdInfo is sent as its DpCmdBytes, with the object itself passed along. Anything
            // else is sent under command 0x06 as a byte-array payload. Either way the result of
            // SendData is returned.
            if (obj is DPCmdInfo)
            {
                var dpCmdInfo = obj as DPCmdInfo;
                return PortSever.SendData(0x06, dpCmdInfo.DpCmdBytes, PortVer, dpCmdInfo);
            }
            else
            {
                return PortSever.SendData(0x06, obj as byte[], PortVer);
            }
        }
    }
}
