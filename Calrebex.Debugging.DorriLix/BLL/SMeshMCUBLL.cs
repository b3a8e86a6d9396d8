/*
 * Simulates the MCU side of a serial link to a module. Start registers DataReceived for frames
 * matching header 0x55 0xAA and the port version. Each received frame is logged as hex and
 * dispatched on its first command byte. Most handlers build a ComFrameMsgModel with a localized
 * description and details, pass it to SendToShowControl, and some answer through PortSever with a
 * command number and payload. The public methods at the end send MCU-initiated commands, and
 * DataModel must be set before frames arrive because several handlers read it without a null
 * check.
 */
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json;
using System;
using System.Linq;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Debugging.DorriLix.Model;
using Calrebex.Debugging.Common;
using Calrebex.Util;
using Calrebex.Debugging.Common.Sever;
using Calrebex.Module;

namespace Calrebex.Debugging.DorriLix.BLL
{
    public class SMeshMCUBLL : BaseBLL
    {
        /// <summary>
        /// Source of the product id, version, work mode and channel used in replies to commands 1
        /// and 2 and in FunctionalTest.
        /// </summary>
        public SMeshMCUModel DataModel;

        public void Start()
        {
            // The header and version pattern is passed to RegisterFrameReceivedHandler together
            // with DataReceived.
            framePattern = new ComFrameModel()
            {
                Header = new byte[] { 0x55, 0xAA },
                Version = PortVer,
            };
            isFirstStart = true;
            // If the port is null or closed, no handler is registered, and frames are not received
            // until Start is called again with the port open.
            if (PortSever != null && PortSever.ConnectEntity.IsOpen)
            {
                (PortSever as CommonSever).FrameHandler.RegisterFrameReceivedHandler(framePattern, DataReceived);
            }
        }

        private void DataReceived(object sender, ComFrameModel frame)
        {
            try
            {
                // The frame is turned back into bytes only for the log line; analysis works on the
                // frame object itself.
                var bytes = CommunicationHelper.ConvertFrameToBytes(frame).ToArray();
                GlobalParas.Log.Info(GlobalParas.DebugMCUName + "-接收的串口数据为：" + Function.ByteToHexStr(bytes));
                DataAnalysis(frame);
            }
            catch (Exception ex)
            {
                // Any exception from analysis or a handler is logged and shown as a message
                // instead of leaving this method; an example is indexing Data[0] or Data[1] on a
                // short payload.
                GlobalParas.Log.Error(GlobalParas.DebugMCUName + "-接收串口数据异常：" + ex);
                Messenger.Default.Send<string>(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
            }

        }

        private void DataAnalysis(ComFrameModel frame)
        {
            var testReply = testReplyType;

            // 离线调试
            if (testReply == TestReplyType.ManualReply)
            {
                // In manual reply mode the frame has already been logged, but it is neither shown
                // nor answered.
                return;
            }

            // Only the first command byte chooses the handler, so 0x06 goes to RecvCmdDown and an
            // unlisted value such as 0x05 goes to the default branch.
            var cmd = frame.CMD[0];
            switch (cmd)
            {
                case 0x01:
                    // 查询产品信息
                    RecvQueryPrdInfo(frame);
                    break;
                case 0x02:
                    // 查询模块工作模式
                    RecvQueryWorkMode(frame);
                    break;
                case 0x03:
                    // 上报模块联网状态
                    RecvReportNetStatus(frame);
                    break;
                case 0x04:
                    //复位重启
                    RecvReset(frame);
                    break;
                case 0x06:
                    //命令下发
                    RecvCmdDown(frame);
                    break;
                case 0x07:
                    //dp点状态上报结果
                    RecvDpReportResult(frame);
                    break;
                case 0x08:
                    //查询dp数据状态
                    RecvQueryStatus(frame);
                    break;
                case 0x09:
                    //解绑回复
                    RecvModuleUnbound(frame);
                    break;
                case 0x0E:
                    //功能测试
                    RecvFunctionalTest(frame);
                    break;
                case 0xE1:
                    //请求实时时间
                    RecvRealTime(frame);
                    break;
                case 0xA1:
                    //恢复出厂设置
                    RecvRestoreFactorySettings(frame);
                    break;
                default:
                    // Commands without their own handler go to DefaultSend, passed the DorriLix
                    // helper type.
                    DefaultSend(frame, DebugHelperType.DorriLix);
                    break;
            }
        }

        #region 接收处理
        private void RecvQueryPrdInfo(ComFrameModel frame)
        {
            var data = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_QueryProductInfoReq"].ToString()
            };
            SendToShowControl(data);

            // The answer to command 1 carries PID and version as a JSON string built by
            // GetRemoveNullJsonStr.
            PrdInfoModel model = new PrdInfoModel
            {
                Pid = DataModel.PID,
                Ver = DataModel.ProVer,
            };
            PortSever.SendData(1, GetRemoveNullJsonStr(model), PortVer);
        }

        private void RecvQueryWorkMode(ComFrameModel frame)
        {
            var data = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSenWorkMode"].ToString()
            };

            // Only work mode 0 is answered; any other value is shown as a warning and no command 2
            // reply is sent.
            if (DataModel.WorkModel != 0)
            {
                data.Details = SingletonInfo.GetInstance().globalresdic["Cmd_ModeNoSupport"].ToString();
                data.MsgType = MsgType.Waring;
            }

            SendToShowControl(data);
            // 工作方式为0发送
            if (DataModel.WorkModel == 0)
                PortSever.SendData<byte[]>(2, null, PortVer);
        }

        private void RecvReportNetStatus(ComFrameModel frame)
        {
            var data = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModuleSendDevNetStatus"].ToString()
            };
            // The first data byte gives the status: 0 is not online, 1 is network access, 2 is
            // network exception, and any other value is shown as an unknown warning.
            if (frame.Data[0] == 0x00)
            {
                data.Details = GetStatusString(frame.Data[0], "Dict_NotOnline");
            }
            else if (frame.Data[0] == 0x01)
            {
                data.Details = GetStatusString(frame.Data[0], "Dict_NetworkAccess");
            }
            else if (frame.Data[0] == 0x02)
            {
                data.Details = GetStatusString(frame.Data[0], "Dict_NetworkException");
            }
            else
            {
                data.Details = GetStatusString(frame.Data[0], "Dict_Unknown");
                data.MsgType = MsgType.Waring;
            }
            SendToShowControl(data);

            // An empty command 3 acknowledgement is sent whatever status byte arrived.
            PortSever.SendData<byte[]>(3, null, PortVer);
        }

        private void RecvReset(ComFrameModel frame)
        {
            var data = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModuleResetRsp"].ToString()
            };
            SendToShowControl(data);
        }

        private void RecvCmdDown(ComFrameModel frame)
        {
            var data = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_DownDpInfo"].ToString()
            };
            bool dpSucc;
            // The dp payload is decoded against DpInfo into display text, and dpSucc reports
            // whether the decode worked.
            data.Details = dataPointBLL.GetDpShowText(frame.Data, DpInfo, out dpSucc);
            if (!dpSucc)
                data.MsgType = MsgType.Waring;
            SendToShowControl(data);
            // After a failed decode the warning is still shown, but the command 7 echo of the
            // received data is not sent.
            if (!dpSucc)
                return;
            // 收到06dp数据下发后以07上报状态
            PortSever.SendData(7, frame.Data, PortVer);
        }

        private void RecvDpReportResult(ComFrameModel frame)
        {
            var data = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendStatusReport"].ToString()
            };
            // A zero first byte means the status report succeeded; any nonzero value is shown as a
            // failure warning.
            if (frame.Data[0] == 0)
            {
                data.Details = GetResultString(frame.Data[0], "Dict_Success");
            }
            else
            {
                data.Details = GetResultString(frame.Data[0], "Dict_Fail");
                data.MsgType = MsgType.Waring;
            }

            SendToShowControl(data);
        }

        private void RecvQueryStatus(ComFrameModel frame)
        {
            var data = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModuleQueryStatusReq"].ToString()
            };
            SendToShowControl(data);
            // The status reports are sent from a thread-pool task after the request is shown. The
            // task runs outside DataReceived's try block, so that catch does not handle exceptions
            // thrown inside it.
            System.Threading.Tasks.Task.Run(() =>
            {
                // If no dp list is loaded, nothing is reported.
                if (DpInfo == null || DpInfo.Dp_Data == null || DpInfo.Dp_Data.Count == 0)
                    return;
                DpInfo.Dp_Data.ForEach(p =>
                {
                    // Each obj-type dp whose mode is not DpOnlyDown is sent as its own command 7
                    // frame; dps of other types are skipped.
                    if (p.Type == "obj" && p.Mode != GlobalParas.DpOnlyDown)
                    {
                        byte[] pInfo = dataPointBLL.GetObjDpValue(p);
                        // A dp whose value comes back null is logged and skipped, and the
                        // remaining dps are still sent.
                        if (pInfo != null)
                        {
                            PortSever.SendData(7, pInfo, PortVer);
                        }
                        else
                        {
                            GlobalParas.Log.Info(string.Format(GlobalParas.DebugMCUName + "-状态上报时，DP数据为空，dp_id：{0},dp_name：{1}", p.Id, p.Name));
                        }
                    }
                });
            });
        }

        private void RecvModuleUnbound(ComFrameModel frame)
        {
            var data = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendUnbound"].ToString()
            };
            // As with command 7 results, 0 is success and any nonzero byte is a failure shown as a
            // warning.
            if (frame.Data[0] == 0)
            {
                data.Details = GetResultString(frame.Data[0], "Dict_Success");
            }
            else
            {
                data.Details = GetResultString(frame.Data[0], "Dict_Fail");
                data.MsgType = MsgType.Waring;
            }
            SendToShowControl(data);
        }

        private void RecvFunctionalTest(ComFrameModel frame)
        {
            var data = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendFuncTest"].ToString()
            };
            // Here success is 0x01, not 0x00. On success the second byte is shown as decimal RSSI,
            // so 0x50 shows "RSSI: 80". On failure the second byte is an error code: 0 means RSSI
            // not scanned, 1 means no key, and any other value is shown as unknown.
            if (frame.Data[0] == 0x01)
            {
                data.Details = GetResultString(frame.Data[0], "Dict_Success");
                data.Details += string.Format(", RSSI: {0}", frame.Data[1]);
                SendToShowControl(data);
            }
            else
            {
                data.MsgType = MsgType.Waring;
                data.Details = GetResultString(frame.Data[0], "Dict_Fail");
                data.Details += ", ";
                if (frame.Data[1] == 0x00)
                {
                    data.Details += GetErrorString(frame.Data[1], "Dict_RSSIIsNotScanned");
                }
                else if (frame.Data[1] == 0x01)
                {
                    data.Details += GetErrorString(frame.Data[1], "Dict_NoKey");
                }
                else
                {
                    data.Details += GetErrorString(frame.Data[1], "Dict_Unknown");
                }

                SendToShowControl(data);
            }
        }

        private void RecvRealTime(ComFrameModel frame)
        {
            var data = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendRealTime"].ToString()
            };
            // The first four data bytes are read as the green time. Local time adds the difference
            // between the second and first four-byte integers, so values 1000 and 4600 give green
            // time plus 3600 seconds.
            var greenTime = Function.ByteToDateTime(frame.Data.Take(4).ToArray());
            var localTime = greenTime.AddSeconds(Function.BytetoIn32(frame.Data.Skip(4).Take(4).ToArray()) - Function.BytetoIn32(frame.Data.Take(4).ToArray()));
            data.Details = "GreenTime: " + greenTime.ToString("yyyy-MM-dd HH:mm:ss") + ", LocalTime: " + localTime.ToString("yyyy-MM-dd HH:mm:ss");

            SendToShowControl(data);
        }

        private void RecvRestoreFactorySettings(ComFrameModel frame)
        {
            var data = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendRestoreFactorySettings"].ToString()
            };
            // The factory-reset frame is only shown; no reply is sent.
            SendToShowControl(data);
            
        }


        #endregion

        #region 生成发送数据
        /// <summary>
        /// 复位模块
        /// </summary>
        public void ResetModule()
        {
            // Command 4 with no payload asks the module to reset; its answer is shown by
            // RecvReset.
            PortSever.SendData<byte[]>(4, null, PortVer);
        }
        /// <summary>
        /// 解绑模块
        /// </summary>
        public void ModuleUnbound()
        {
            // Command 9 with no payload requests an unbind; the module's result byte is shown by
            // RecvModuleUnbound.
            PortSever.SendData<byte[]>(9, null, PortVer);
        }
        /// <summary>
        /// 绑定回复
        /// </summary>
        public void ModuleBinding()
        {
            // Command 10 with no payload; no handler above is registered for a command 10 answer.
            PortSever.SendData<byte[]>(10, null, PortVer);
        }

        /// <summary>
        ///  发送功能测试
        /// </summary>
        public void FunctionalTest()
        {
            // The channel is narrowed to a single byte as the only payload of command 14; the
            // module's result arrives as 0x0E and is shown by RecvFunctionalTest.
            PortSever.SendData(14, (byte)DataModel.Channel, PortVer);
        }
        /// <summary>
        /// 请求实时时间
        /// </summary>
        public void GetRealTime()
        {
            // 225 is 0xE1, the same command whose answer RecvRealTime shows.
            PortSever.SendData<byte[]>(225, null, PortVer);
        }

        /// <summary>
        ///  MCU主动上报DP指令
        /// </summary>
        /// <param name="data"></param>
        /// <param name="dType"></param>
        /// <param name="tType"></param>
        /// <param name="devId"></param>
        /// <returns></returns>
        public bool ReportCmd(object data, DpDataType dType, int tType, string devId)
        {
            // A DPCmdInfo is sent as its DpCmdBytes, with the object itself passed along as an
            // extra argument. Any other object is cast with as, so a value that is not a byte
            // array goes out as a null payload. The result is whatever SendData returns.
            if (data is DPCmdInfo)
            {
                var dpData = data as DPCmdInfo;
                return PortSever.SendData(7, dpData.DpCmdBytes, PortVer, dpData);
            }
            else
            {
                return PortSever.SendData(7, data as byte[], PortVer);
            }
        }
        #endregion
    }
}
