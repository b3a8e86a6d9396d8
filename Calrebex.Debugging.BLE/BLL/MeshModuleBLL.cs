/*
 * When the port service is open, Start registers a frame handler and a log listener on it, starts
 * a 10-second heartbeat timer and a product-info check timer, and sends a product-info query. Each
 * received frame is logged in hex and dispatched by its first command byte to a handler that posts
 * a described message to the display and sometimes replies. Two flags shared between Start and the
 * handlers order the handshake. The first product-info reply after Start sends the work status,
 * and the first heartbeat reply after Start sends a status query. Stop halts both timers and
 * clears the status flag.
 */
#region DLL引用
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Threading;
using Calrebex.Debugging.BLE.Model;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Model;
using Calrebex.Module;
using Calrebex.Util;
using Calrebex.Debugging.Common.Sever;
using GalaSoft.MvvmLight.Messaging;

#endregion

namespace Calrebex.Debugging.BLE.BLL
{
    public class MeshModuleBLL : BaseBLL
    {
        public MeshModuleModel DataModel;

        public void Start()
        {
            // 设置模块使用的帧部分
            framePattern = new ComFrameModel
            {
                Header = new byte[] { 0x55, 0xaa },
                Version = PortVer
            };

            // Set even when the port is closed; RecvQryPrdInfo clears it after the first
            // product-info reply.
            isFirstStart = true;

            // If the service is null or closed, only the frame pattern and isFirstStart are set:
            // no handler is registered and no timer starts.
            if (PortSever != null && PortSever.ConnectEntity.IsOpen)
            {
                //开始查询产品信息
                StartCheckProInfoTimer(DataModel);

                // Assumes the service is a CommonSever; the as-cast yields null for any other
                // type.
                var port = PortSever as CommonSever;
                port.FrameHandler.RegisterFrameReceivedHandler<ComFrameModel>(framePattern, DataReceived);

                // Removing the handler before adding it keeps repeated Start calls from
                // subscribing twice, which would show each error twice.
                port.ServerLogEvent -= RecvServerLog;
                port.ServerLogEvent += RecvServerLog;

                // The timer is created once and reused across Stop/Start cycles, so Tick is
                // attached only once.
                if (heartbeatTimer == null)
                {
                    heartbeatTimer = new DispatcherTimer();
                    heartbeatTimer.Tick += HeartbeatTimerTick;
                    heartbeatTimer.Interval = new TimeSpan(0, 0, 10);
                }
                heartbeatTimer.Start();

                // Arms a one-shot status query that RecvHeartbeat sends on the next heartbeat
                // reply.
                isSendStatus = true;
                //查询产品信息
                QueryProInfo();
            }
        }

        public void Stop()
        {
            //停止检测产品信息定时器
            StopCheckProdInfoTimer();

            // 心跳定时器
            heartbeatTimer?.Stop();

            isSendStatus = false;
        }

        //接收到服务发来的日志信息
        private void RecvServerLog(object sender, ComLogInfo log)
        {
            if (log.OpType == OperateType.Receive)
            {
                // Each error item found in received raw data becomes its own display message,
                // separate from normal frame handling.
                var errorData = protocolCheck.GetErrorData(log.Data, PortVer[0], false);
                errorData?.ForEach(p =>
                {
                    ComFrameMsgModel frameMsg = new ComFrameMsgModel
                    {
                        MsgType = MsgType.Default,
                        Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuReportErr"].ToString(),
                        Details = p
                    };
                    SendToShowControl(frameMsg);
                });
            }
        }

        private void DataReceived(object sender, ComFrameModel frame)
        {
            try
            {
                // The frame is serialized back to bytes only for the hex log; analysis works on
                // the frame object.
                byte[] log = frame.ConvertFrameToBytes().ToArray();
                GlobalParas.Log.Info(GlobalParas.DebugModuleName + "-接收的串口数据为：" + Function.ByteToHexStr(log));

                DataAnalysis(frame);
            }
            catch (Exception ex)
            {
                // Exceptions from any handler stop here, so they are logged and broadcast through
                // Messenger instead of reaching the frame handler.
                GlobalParas.Log.Error(GlobalParas.DebugModuleName + "-接收串口数据异常：" + ex);
                Messenger.Default.Send(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
            }
        }

        private void DataAnalysis(ComFrameModel frame)
        {
            // Only commands 0x00, 0x01, 0x03, 0x04 and 0x07 get their own handler; any other first
            // byte falls through to DefaultSend.
            switch (frame.CMD[0])
            {
                case 0x00:
                    RecvHeartbeat(frame);
                    break;
                case 0x01:
                    RecvQryPrdInfo(frame);
                    break;
                case 0x03:
                    RecvWorkStatus(frame);
                    break;
                case 0x04:
                    RecvResetModule(frame);
                    break;
                case 0x07:
                    RecvReportStatus(frame);
                    break;
                default:
                    DefaultSend(frame, DebugHelperType.Ble);
                    break;
            }
        }

        private void RecvHeartbeat(ComFrameModel frame)
        {
            ComFrameMsgModel frameMsg = new ComFrameMsgModel { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_HeartbeatInfoRsp"].ToString() };
            SendToShowControl(frameMsg);

            if (isSendStatus)
            {
                QueryStatus();
                isSendStatus = false;
            }
        }

        private void RecvQryPrdInfo(ComFrameModel frame)
        {
            OpenFunction(DataModel);

            //查询状态信息
            ComFrameMsgModel frameMsg = new ComFrameMsgModel { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_QueryStatusRsp"].ToString() };
            // The first 8 data bytes are read as the PID and the rest as the version. A 12-byte
            // payload gives an 8-byte PID and a 4-byte version. With fewer than 8 bytes, Take gets
            // a negative count and the version is empty.
            frameMsg.Details = "PID: " + System.Text.Encoding.UTF8.GetString(frame.Data.Take(8).ToArray())
                + ", Version: " + System.Text.Encoding.UTF8.GetString(frame.Data.Skip(8).Take(frame.Data.Length - 8).ToArray());
            SendToShowControl(frameMsg);

            //发送工作状态
            if (isFirstStart) SendWorkStatus();

            isFirstStart = false;
        }

        private void RecvWorkStatus(ComFrameModel frame)
        {
            ComFrameMsgModel frameMsg = new ComFrameMsgModel { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_WorkStatusRsp"].ToString() };
            SendToShowControl(frameMsg);
        }

        private void RecvResetModule(ComFrameModel frame)
        {
            ComFrameMsgModel frameMsg = new ComFrameMsgModel { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModuleResetReq"].ToString() };
            SendToShowControl(frameMsg);

            //发送恢复模块响应
            PortSever.SendData(0x04, null, PortVer);
        }

        private void RecvReportStatus(ComFrameModel frame)
        {
            ComFrameMsgModel frameMsg = new ComFrameMsgModel { Data = frame };
            frameMsg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_ReportDpInfo"].ToString();

            // When the data-point parser reports failure through flag, the message is shown with
            // the Default type.
            frameMsg.Details = dataPointBLL.GetDpShowText(frame.Data, DpInfo, out bool flag);
            if (!flag)
                frameMsg.MsgType = MsgType.Default;

            SendToShowControl(frameMsg);
        }

        private void HeartbeatTimerTick(object sender, EventArgs e)
        {
            PortSever.SendData(0x00, null, PortVer);
        }

        public void QueryProInfo()
        {
            PortSever.SendData(0x01, null, PortVer);
        }

        public void SendWorkStatus()
        {
            // The selected work-status key is sent as a single-byte payload.
            PortSever.SendData(0x03, (byte)DataModel.ModuleWorkStatus.Key, PortVer);
        }

        public void QueryStatus()
        {
            PortSever.SendData(0x08, null, PortVer);
        }

        public bool SendDpInfo(object obj,string devId)
        {
            if (obj is DPCmdInfo)
            {
                DPCmdInfo sendData = obj as DPCmdInfo;
                // A DPCmdInfo sends its own command bytes and is passed along to SendData. Any
                // other object is sent as a byte array, or as null if it is not one.
                return PortSever.SendData(0x06, sendData.DpCmdBytes, PortVer, sendData);
            }

            return PortSever.SendData(0x06, obj as byte[], PortVer);
        }
    }
}
