/*
 * Drives the serial link to a Wi-Fi module. Start registers a receive handler for frames headed
 * 0x55 0xAA, subscribes to the port server's log and starts a product-info check timer and a
 * one-second heartbeat timer, while Stop halts both timers. Each received frame is logged as hex
 * and passed to DataAnalysis. It hands frames carrying the otaVer version (except file transfers)
 * and unknown commands to DefaultSend, and dispatches the rest by command byte to a per-command
 * handler. Handlers report the frame to the display and may reply with values from DataModel.
 * Received raw logs are separately scanned for error data, each finding shown as an error message.
 */
using System;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Collections.Generic;
using Calrebex.Debugging.WiFi.View;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.WiFi.Model;
using Newtonsoft.Json;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Util;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Model;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Sever;
using GalaSoft.MvvmLight.Messaging;
using Calrebex.Module;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Help;
using System.Windows.Threading;
using Timer = System.Timers.Timer;

namespace Calrebex.Debugging.WiFi.BLL
{
    public partial class WiFiModuleBLL : BaseBLL
    {
        /// <summary>
        /// Source of the reply values used by the handlers (RfAckStates, CnIotResult); it is also
        /// handed to the product-info check timer in Start.
        /// </summary>
        public WiFiModuleModel DataModel;
        public byte[] UpgradeFileBytes;
        public byte[] FileBytes;
        string flowFile;
        string mapFile;

        /// <summary>
        /// Reset to zero on every call to Start.
        /// </summary>
        int timeCount = 0;        
        byte[] fileByte;
        int packSize;
        string filePath;

        public void Start()
        {
            // Only frames beginning with these two header bytes are delivered to DataReceived once
            // the pattern is registered below.
            framePattern = new ComFrameModel
            {
                Header = new byte[] { 0x55, 0xAA }
            };

            timeCount = 0;

            // When the port server is missing or closed, Start only rebuilds the pattern and
            // resets the counter: no handler, log subscription or timer is set up.
            if (PortSever != null && PortSever.ConnectEntity.IsOpen)
            {
                StartCheckProInfoTimer(DataModel);                

                CommonSever cs = PortSever as CommonSever;
                cs.FrameHandler.RegisterFrameReceivedHandler(framePattern, DataReceived);
                // Removing before adding keeps exactly one log subscription even if Start runs
                // several times.
                cs.ServerLogEvent -= RecvServerLog;
                cs.ServerLogEvent += RecvServerLog;

                Thread.Sleep(10);

                // The timer is created once and reused, and its Tick handler is attached only at
                // creation, so repeated Start calls do not stack handlers.
                if (heartbeatTimer == null)
                {
                    heartbeatTimer = new DispatcherTimer();
                    heartbeatTimer.Tick += HeartbeatTimerTick;
                }
                heartbeatTimer.Interval = new TimeSpan(0, 0, 1);
                heartbeatTimer.Start();
                // Both flags are set before the direct tick call below so that the first heartbeat
                // sees them.
                isFirstStart = true;
                isSendStatus = true;
                // Invoking the tick handler directly sends the first heartbeat immediately instead
                // of waiting one full interval.
                HeartbeatTimerTick(null, null);
                QueryProInfo();
            }
        }

        public void Stop()
        {
            StopCheckProdInfoTimer();
            // Null-conditional because the timer is never created when Start found the port
            // closed.
            heartbeatTimer?.Stop();
        }
        
        /// <summary>
        /// Works only on received data. The log bytes are checked against the listed byte pairs,
        /// and each string returned becomes an error message on the display. A null result shows
        /// nothing.
        /// </summary>
        private void RecvServerLog(object sender, ComLogInfo log)
        {
            if (log.OpType != OperateType.Receive)
            {
                return;
            }
            List<string> list = protocolCheck.GetErrorDataEx(log.Data, 3, false, new List<byte[]>()
            {
                new byte[]{0x0B,otaVer},
                new byte[]{0x34,0x00},
                new byte[]{0x21,0x00},
            });

            list?.ForEach((p) =>
            {
                ComFrameMsgModel sendCommonModel = new ComFrameMsgModel
                {
                    MsgType = MsgType.Error,
                    Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuReportErr"].ToString(),
                    Details = p
                };

                SendToShowControl(sendCommonModel);
            });
        }

        /// <summary>
        /// Any exception from conversion, logging or dispatch is caught here, logged and its
        /// message broadcast via Messenger, so a malformed frame, for example one with empty Data,
        /// does not escape the receive callback.
        /// </summary>
        private void DataReceived(object sender, ComFrameModel frame)
        {
            try
            {
                byte[] arr = CommunicationHelper.ConvertFrameToBytes(frame).ToArray();
                GlobalParas.Log.Info(GlobalParas.DebugModuleName + "-接收的串口数据为：" + Function.ByteToHexStr(arr));
                DataAnalysis(frame);
            }
            catch (Exception ex)
            {
                GlobalParas.Log.Error(GlobalParas.DebugModuleName + "-接收串口数据异常：" + ex?.ToString());
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
            }
        }

        /// <summary>
        /// Routing order matters: the version check runs before the switch. A heartbeat frame whose
        /// Version[0] equals otaVer therefore goes to DefaultSend, not RecvHeartbeat. Only
        /// TransFile frames with that version reach their handler.
        /// </summary>
        private void DataAnalysis(ComFrameModel frame)
        {
            //透传
            if (frame.Version[0] == otaVer && frame.CMD[0] != (byte)FrameFlagEnum.TransFile)
            {
                DefaultSend(frame);
                return;
            }

            switch (frame.CMD[0])
            {
                case (byte)FrameFlagEnum.Heartbeat:
                    RecvHeartbeat(frame);
                    break;
                case (byte)FrameFlagEnum.QueryProInfo:
                    RecvQueryProInfo(frame);
                    break;
                case (byte)FrameFlagEnum.QueryMcuDevInfo:
                    RecvQueryWorkMode(frame);
                    break;
                case (byte)FrameFlagEnum.ReportNetworkStatus:
                    RecvDevNetStatus(frame);
                    break;
                case (byte)FrameFlagEnum.PanelReset:
                    RecvReset(frame);
                    break;
                case (byte)FrameFlagEnum.WorkMode:
                    RecvSetConfMode(frame);
                    break;
                case (byte)FrameFlagEnum.ReportAction:
                    RecvReportStatus(frame);
                    break;
                case (byte)FrameFlagEnum.UpgradeStart:
                    RecvUpgradeStart(frame);
                    break;
                case (byte)FrameFlagEnum.TransFile:
                    RecvTransFile(frame);
                    break;
                case (byte)FrameFlagEnum.QueryGreenTime:
                    RecvQueryGreenTime(frame);
                    break;
                case (byte)FrameFlagEnum.TestFunction:
                    RecvFuncTest(frame);
                    break;
                case (byte)FrameFlagEnum.QueryRemainingMemory:
                    RecvQueryMemory(frame);
                    break;
                case (byte)FrameFlagEnum.USERDEFIND2MCU:
                    RecvQueryLocalTime(frame);
                    break;
                case (byte)FrameFlagEnum.OpenWeatherData:
                    RecvOpenWeatherFunc(frame);
                    break;
                case (byte)FrameFlagEnum.SetWeatherData:
                    RecvSendWeatherData(frame);
                    break;
                case (byte)FrameFlagEnum.ControlReportAction:
                    RecvSyncReportStatus(frame);
                    break;
                case (byte)FrameFlagEnum.QuerySignalStrength:
                    RecvGetSignalStrength(frame);
                    break;
                case (byte)FrameFlagEnum.StopHeartbeat:
                    RecvStopHeartbeat(frame);
                    break;
                case (byte)FrameFlagEnum.OpenStreamSever:
                    RecvOpenStreamSever(frame);
                    break;
                case (byte)FrameFlagEnum.OpenStreamTrans:
                    RecvOpenStreamTrans(frame);
                    break;
                case (byte)FrameFlagEnum.StreamTrans:
                    RecvTransStream(frame);
                    break;
                case (byte)FrameFlagEnum.StreamTransFinished:
                    RecvEndStreamTrans(frame);
                    break;
                case (byte)FrameFlagEnum.UartSetting:
                    RecvSerialPortNet(frame);
                    break;
                case (byte)FrameFlagEnum.GetNetStatus:
                    RecvGetDevNetStatus(frame);
                    break;
                case (byte)FrameFlagEnum.overseaTestFunction:
                    RecvFuncTestEx(frame);
                    break;
                case (byte)FrameFlagEnum.GetMac:
                    RecvGetMac(frame);
                    break;
                case (byte)FrameFlagEnum.UsrCmdPulse:
                    RecvInfraredStatus(frame);
                    break;
                case (byte)FrameFlagEnum.InfraredTest:
                    RecvInfraredTest(frame);
                    break;
                case (byte)FrameFlagEnum.UpgradeMultiMap:
                    RecvMultiMapFile(frame);
                    break;
                case (byte)FrameFlagEnum.UpgradeFileSize:
                    RecvFileSizeNotify(frame);
                    break;
                case (byte)FrameFlagEnum.UpgradeFile:
                    RecvFileTrans(frame);
                    break;
                case (byte)FrameFlagEnum.RFRelatedAgreements:
                    RecvRFRelatedAgreements(frame);
                    break;
                case (byte)FrameFlagEnum.OpenServerTime:
                    RecvOpenServerTime(frame);
                    break;
                case (byte)FrameFlagEnum.BleFunctionTest:
                    RecvBleFuncTest(frame);
                    break;
                case (byte)FrameFlagEnum.AttachDpTypeService:
                    RecvAttachDpTypeService(frame);
                    break;
                case (byte)FrameFlagEnum.FileTransferAsync:
                    RecvFileTransferAsync(frame);
                    break;
                case (byte)FrameFlagEnum.ReportRunState:
                    RecvGetStatusCode(frame);
                    break;
                case (byte)FrameFlagEnum.MicMuteSettings:
                    RecvMicMuteSettings(frame);
                    break;
                case (byte)FrameFlagEnum.SpeakerVolume:
                    RecvSpeakerVolume(frame);
                    break;
                case (byte)FrameFlagEnum.AudioTest:
                    RecvAudioTest(frame);
                    break;
                case (byte)FrameFlagEnum.WakeUpTest:
                    RecvWakeUpTest(frame);
                    break;
                case (byte)FrameFlagEnum.PCPMcuFuncTest:
                    RecvMcuFuncTest(frame);
                    break;
                case (byte)FrameFlagEnum.CnIotService:
                    RecvCnIotService(frame);
                    break;
                // Any command byte not listed above is passed through, the same as the otaVer
                // frames.
                default:
                    DefaultSend(frame);
                    break;
            }
        }

        #region 接受串口数据

        /// <summary>
        /// Handles this command only when the first data byte is 3. Any other subcommand is
        /// ignored, with no display and no reply.
        /// </summary>
        private void RecvRFRelatedAgreements(ComFrameModel frame)
        {
            ComFrameMsgModel sendCommonModel = new ComFrameMsgModel
            {
                Data = frame
            };

            if (frame.Data[0] == 3)
            {
                sendCommonModel.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendRfStudyDataReport"].ToString();

                SendToShowControl(sendCommonModel);

                // Reply payload is the subcommand 3 followed by a status byte, sent with command
                // 0x33. For example, RfAckStates.Key equal to Fail gives {3, 0x00}, and any other
                // key gives {3, 0x01}.
                List<byte> list = new List<byte>();
                list.Add(3);
                list.AddRange(new byte[] { (DataModel.RfAckStates.Key == RfAckStates.Fail) ? (byte)0x00 : (byte)0x01 });

                PortSever.SendData<byte[]>(0x33, list.ToArray(), PortVer);
            }
        }

        /// <summary>
        /// Shows the frame with its subcommand formatted as two upper-case hex digits, so a first
        /// data byte of 5 reads "SubCmd: 0x05". It then answers on the same command.
        /// </summary>
        private void RecvCnIotService(ComFrameModel frame)
        {
            ComFrameMsgModel sendCommonModel = new ComFrameMsgModel
            {
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendCnIotService"].ToString(),
                Data = frame,
                Details = "SubCmd: 0x" + frame.Data[0].ToString("x2").ToUpper(),
            };

            SendToShowControl(sendCommonModel);

            // The reply echoes the received subcommand and appends the configured CnIotResult key
            // as a byte. For example, subcommand 0x05 with key 2 sends {0x05, 0x02}.
            PortSever.SendData<byte[]>((int)FrameFlagEnum.CnIotService, new byte[] { frame.Data[0], (byte)DataModel.CnIotResult.Key }, PortVer);
        }

        #endregion


    }
}
