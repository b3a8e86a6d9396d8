/*
 * Runs the MCU side of CAT.1 serial debugging. Start builds a frame pattern with header 0x55 0xAA
 * and the port version. Only if the port is already open does it register DataReceived with the
 * server's frame handler. From then on each received frame is logged and passed to DataAnalysis,
 * which picks a handler by the frame's first command byte. Any exception raised while a frame is
 * handled is logged and shown through Messenger, so one bad frame does not stop later ones.
 */
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Linq;
using Calrebex.Debugging.CAT.Model;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Debugging.Common.Sever;

namespace Calrebex.Debugging.CAT.BLL
{
    public partial class CatMCUBLL : BaseBLL
    {
        /// <summary>
        /// CAT单片机数据模型
        /// </summary>
        public CatMCUModel DataModel;

        public void Start()
        {
            // The pattern's header and version describe the frames this class expects; PortVer is
            // read here, so a changed version only takes effect on the next Start.
            framePattern = new ComFrameModel()
            {
                Header = new byte[] { 0x55, 0xAA },
                Version = PortVer
            };
            isFirstStart = true;
            isClosePort = false;
            // If Start runs before the port is open nothing is registered, and frames reach
            // DataReceived only after a later Start with the port open.
            if (PortSever != null && PortSever.ConnectEntity.IsOpen)
            {
                (PortSever as CommonSever).FrameHandler.RegisterFrameReceivedHandler<ComFrameModel>(framePattern, DataReceived);
            }
        }

        public void Stop()
        {
            // Only the flag changes; DataReceived stays registered with the frame handler.
            isClosePort = true;
        }

        /// <summary>
        /// 查询定位功能服务（GNSS、Wi-Fi、LBS）
        /// </summary>
        public void QueryPosition()
        {
            // Command 113 is 0x71 (CatCmdCommon.SubCmd); 0x30 is passed as the single data byte
            // and is not among the named subcommand codes.
            PortSever.SendData<byte>(113, 0x30, PortVer);
        }

        /// <summary>
        /// 接收串口数据
        /// </summary>
        private void DataReceived(object sender, ComFrameModel frame)
        {
            try
            {
                // The frame is turned back into bytes here only to write the hex log line.
                GlobalParas.Log.Info(GlobalParas.DebugMCUName + "-接收的串口数据为：" + Function.ByteToHexStr(frame.ConvertFrameToBytes().ToArray()));
                DataAnalysis(frame);
            }
            catch (Exception ex)
            {
                // This catch covers every handler called from DataAnalysis; the message goes out
                // on the SendCommonMessageShow token for display.
                GlobalParas.Log.Error(GlobalParas.DebugMCUName + "-接收串口数据异常：" + ex);
                Messenger.Default.Send(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
            }
        }

        /// <summary>
        /// 模组发送或回复的指令解析
        /// </summary>
        private void DataAnalysis(ComFrameModel frame)
        {
            // Only the first CMD byte selects the handler; any further CMD bytes are ignored.
            switch (frame.CMD[0])
            {
                case CatCmdCommon.HeartbeatInfoReq:
                    BeatsTest(frame);
                    break;
                case CatCmdCommon.QueryStatusReq:
                    GetProductInfo(frame);
                    break;
                case CatCmdCommon.CatWorkModeReq:
                    GetMCUWorkModel(frame);
                    break;
                case CatCmdCommon.DevNetStatusReq:
                    ReportDevConnectStatus(frame);
                    break;
                case CatCmdCommon.ModuleResetReq:
                    Reset(frame);
                    break;
                case CatCmdCommon.SetModeReq:
                    SetCatWorkMode(frame);
                    break;
                case CatCmdCommon.GreenTimeReq:
                    GetSystemTime(frame);
                    break;
                case CatCmdCommon.LocalTimeReq:
                    GetLocalTime(frame);
                    break;
                case CatCmdCommon.RssiReq:
                    GetSignalStrength(frame);
                    break;
                case CatCmdCommon.StopHeartbeatReq:
                    ReportCloseHeart(frame);
                    break;
                case CatCmdCommon.CurrentNetStatusReq:
                    GetNetStatus(frame);
                    break;
                // 0x06, 0x08 and 0x23 are matched as literals; CatCmdCommon has no constant for
                // them.
                case 0x06:
                    RecvCmdDown(frame);
                    break;
                case 0x08:
                    RecvQueryStatus(frame);
                    break;
                case CatCmdCommon.StartUpgradeReq:
                    StartUpdate(frame);
                    break;
                case CatCmdCommon.TransOtaFileReq:
                    TransferUpdateFile(frame);
                    break;
                case 0x23:
                    SyncStatus(frame);
                    break;
                case CatCmdCommon.CheckModuleFunReq:
                    RecvCheckModuleFunc(frame);
                    break;
                case CatCmdCommon.MemoryReq:
                    RecvQueryMemory(frame);
                    break;
                case CatCmdCommon.OpenWeatherReq:
                    OpenWeatherFunction(frame);
                    break;
                case CatCmdCommon.SendWeatherReq:
                    SendWeatherData(frame);
                    break;
                case CatCmdCommon.ModuleMacReq:
                    RecvGetMac(frame);
                    break;
                // Frames with command 0x71 or 0x72 are passed whole to their own handlers.
                case CatCmdCommon.SubCmd:
                    RecvSubCmd(frame);
                    break;
                case CatCmdCommon.SpecialSubCmd:
                    RecvSpecialSubCmd(frame);
                    break;
                default:
                    // Unmatched bytes end here, including 0x07 and 0x22, which CatCmdCommon names
                    // but which have no case above.
                    DefaultSend(frame, DebugHelperType.Cat);
                    break;
            }
        }
    }
}
