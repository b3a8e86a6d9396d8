/*
 * Receives serial frames from a door-lock MCU, logs them and routes each one by its first command
 * byte to a handler. The handler builds a display message and, for some commands, sends a reply
 * frame back over the same port. Start must run first: it builds the frame pattern from the 0x55
 * 0xAA header and the port version, and registers DataReceived with the port's frame handler. It
 * does this only when the port server exists and its connection is open. DataReceived logs the
 * frame as hex and passes it to DataAnalysis. Any exception raised along that path is logged and
 * sent to the UI as a message. The handlers shown turn status bytes into text through
 * resource-dictionary keys, and their replies use the same command byte they received.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calrebex.Module;
using Calrebex.Util;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Enum.WiFi;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Debugging.WiFi.Model;
using Calrebex.Debugging.Common.Sever;
using Calrebex.Debugging.WiFi.View.DoorLock;
using GalaSoft.MvvmLight.Messaging;

namespace Calrebex.Debugging.WiFi.BLL
{
    public partial class DoorLockMCUBLL : BaseBLL
    {
        /// <summary>
        /// Holds the state the UI binds to; RecvDebugProtocol writes SubCmd here and reads Memory
        /// to build its reply.
        /// </summary>
        public DoorLockMCUModel DataModel = new DoorLockMCUModel();

        private byte[] photoByte;

        private string picturePath;

        public DateTime dateTime;

        public DoorLockDpStatus Dp50ReturnStatus = DoorLockDpStatus.Success;

#pragma warning disable IDE1006 // 命名样式
        CustomUnlockMethodWin customResultWin;
#pragma warning restore IDE1006 // 命名样式

        protected System.Windows.Threading.DispatcherTimer FuncTestTimer;

        /// <summary>
        /// 启动模块
        /// </summary>
        public void Start()
        {
            // A new pattern is built on each Start; the frame handler receives it together with
            // DataReceived when the callback is registered.
            framePattern = new ComFrameModel();

            framePattern.Header = new byte[] { 0x55, 0xaa };
            // The version comes from PortVer, the same value every reply in this class passes to
            // SendData.
            framePattern.Version = PortVer;

            // If the port server is missing or closed, nothing is registered and no frames reach
            // DataReceived, so Start has to run again once the port is open.
            if (PortSever != null && PortSever.ConnectEntity.IsOpen)
            {
                (PortSever as Calrebex.Debugging.Common.Sever.CommonSever).FrameHandler.RegisterFrameReceivedHandler<ComFrameModel>(framePattern, DataReceived);
            }
        }

        private void DataReceived(object sender, ComFrameModel frame)
        {
            try
            {
                List<byte> list;

                // The bytes rebuilt from the parsed frame are used only for the hex log line
                // below; DataAnalysis works on the frame object itself.
                list = CommunicationHelper.ConvertFrameToBytes(frame).ToList();

                GlobalParas.Log.Info($"{GlobalParas.DebugMCUName}-接收的串口数据为：{list.ToArray().ByteToHexStr()}");

                DataAnalysis(frame);
            }
            catch (Exception ex)
            {
                // Any exception from a handler lands here, including index errors when a payload
                // has fewer bytes than the handler reads, so one bad frame is reported rather than
                // ending the receive callback.
                GlobalParas.Log.Error($"{GlobalParas.DebugMCUName}-接收串口数据异常：{ex?.ToString()}");

                // The exception message is also sent to the common message display, so the user
                // sees the error and not only the log.
                Messenger.Default.Send<string>(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
            }
        }

        private void DataAnalysis(ComFrameModel frame)
        {
            // In manual-reply mode no frame is displayed or answered automatically, although
            // DataReceived has already logged it.
            if (testReplyType == TestReplyType.ManualReply)//设置了不回复，退出
            {
                return;
            }

            // Only CMD[0] selects the handler; for example, a frame with CMD[0] = 0x25 (37) goes
            // to RecvResetStatus. Codes with no case here, such as 26, 27, 29 to 36 or 103 to 111,
            // fall through to DefaultSend.
            switch (frame.CMD[0])
            {
                case 1://查询产品信息                               
                    RecvQueryPrdInfo(frame);
                    break;
                case 2://上报设备网络状态                            
                    RecvReportDevNetStatus(frame);
                    break;
                case 3:// 重置WiFi                                      
                    RecvResetWiFi(frame);
                    break;
                case 4://通知MCU进入配网模式                            
                    RecvSetConfMode(frame);
                    break;
                case 5:// 实时上报数据                         
                    RecvReportRealTimeStatus(frame);
                    break;
                case 6:// 查询本地时间（GMT格式）                    
                    RecvQueryLocalTime(frame);
                    break;
                case 7:// 启动单步测试                       
                    RecvFuncTest(frame);
                    break;
                case 8:// 记录类型通知                           
                    RecvReportRecordType(frame);
                    break;
                case 9:// 指令下发                     
                    RecvCmdDown(frame);
                    break;
                case 10:// Wi-Fi模块升级                               
                    RecvWifiFirmwareUpgradeReq(frame);
                    break;
                case 11://查询wifi信号                                
                    RecvQueryRssi(frame);
                    break;
                case 12://通知固件升级                                  
                    RecvFirmwareUpgradeReq(frame);
                    break;
                case 13://通知固件升级开始                             
                    RecvFirmwareUpgradeStart(frame);
                    break;
                case 14://固件升级传输                           
                    RecvUpgradePackageTrans(frame);
                    break;
                case 15://固件升级通知                                 
                    RecvUpgradeNotify(frame);
                    break;
                case 16://设备离线绿色省电模式查询 
                    RecvQueryGreenTime(frame);
                    break;
                case 17:// 设备获取远程密码（定时任务）     
                    RecvGetCloudPwd(frame);
                    break;
                case 18:// MCU请求检查动态密码（定时任务） 
                    RecvDynamicPwdCheck(frame);
                    break;
                case 19:// 设备获取远程密码（多生效时间项）
                    RecvGetCloudPwdMulti(frame);
                    break;
                case 20:// 限时密码请求                     
                    RecvScheduleTempPwd(frame);
                    break;
                case 21:// 获取Dp缓存                                    
                    RecvGetDpCache(frame);
                    break;
                case 22:// 设备获取单一的动态密码                      
                    RecvOffLineDynamicPwdCheck(frame);
                    break;
                case 23:// 上报设备SN码                              
                    RecvReportMcuSn(frame);
                    break;
                case 24:// 实时上报数据（快速）            
                    RecvFastRealTimeReport(frame);
                    break;
                case 25:// 记录数据快速上报                      
                    RecvRecordDataFastReport(frame);
                    break;
                case 28:// 密码基础服务                        
                    RecvPwdBaseService(frame);
                    break;
                case 37:// 重置状态通知                                 
                    RecvResetStatus(frame);
                    break;
                case 96:
                    RecvEventStatusNotify(frame);// 告警信息上报    
                    break;
                case 97:
                    RecvPictureUpload(frame);// 图片上传   
                    break;
                case 98:
                    RecvPictureUploadResult(frame);// 设备图片上传结果，App执行图片上传成功后通知设备    
                    break;
                case 99:
                    RecvPicUploadStatus(frame);// 上传图片状态  
                    break;
                case 100:
                    RecvCaptureNotify(frame);// 门铃联动拍照通知 
                    break;
                case 101:
                    RecvPictureDownload(frame);// 图片下载
                    break;
                case 102:
                    RecvTransPictureDownload(frame);//设备图片上传结果
                    break;
                case 112:
                    RecvOperatorReport(frame);//开关锁上报
                    break;
                case 113://心跳状态上报

                    RecvHeartbeatReport(frame);
                    break;
                case 219:
                    // Command 219 is the debug protocol, the only handler shown here that picks
                    // its reply payload from the incoming sub-command.
                    RecvDebugProtocol(frame);
                    break;
                default:
                    DefaultSend(frame);
                    break;
            }

        }
        #region 密码基础服务

        void RecvPwdBaseService(ComFrameModel frame)
        {
            var content = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendSPwdBaseSer"].ToString(),
            };

            // Data[0] = 0 is shown as success and 1 as failure; any other value is shown with its
            // raw number as unknown. This command gets no reply.
            if (frame.Data[0] == 0)
            {
                content.Details = GetResultString(0, "Dict_Success");
            }
            else if (frame.Data[0] == 1)
            {
                content.Details = GetResultString(1, "Dict_Fail");
            }
            else
            {
                content.Details = GetResultString(frame.Data[0], "Dict_Unknown");
            }

            // Only the display message goes out for this command; nothing is written back to the
            // port.
            SendToShowControl(content);
        }
        #endregion

        #region 调试协议

        void RecvDebugProtocol(ComFrameModel frame)
        {
            var content = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendDebugRequest"].ToString(),
            };

            // The request is shown before the reply is built, so it stays visible even if building
            // the reply throws.
            SendToShowControl(content);

            // Data[0] = 0 selects SubCmd0, and any other value selects SubCmd1.
            DataModel.SubCmd = new ComboBoxInfoModel<RecvSubCmdType>() { Key = frame.Data[0] == 0 ? RecvSubCmdType.SubCmd0 : RecvSubCmdType.SubCmd1 };

            // The reply is sent on command 219. For sub-command 0 it has no payload; otherwise the
            // payload is DataModel.Memory converted to bytes by Int32toByte.
            PortSever.SendData<byte[]>(219, frame.Data[0] == 0 ? null : DataModel.Memory.Int32toByte(), PortVer);
        }
        #endregion

        #region 重置状态通知

        void RecvResetStatus(ComFrameModel frame)
        {
            var content = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendResetStatusNotification"].ToString()
            };

            // Data[0] values 0, 1 and 2 map to local reset, reset by app and factory reset by app.
            // Other values are shown as unknown, and the text is appended to Details.
            if (frame.Data[0] == 0x00)
            {
                content.Details += GetStatusString(frame.Data[0], "Dict_LocalReset");
            }
            else if (frame.Data[0] == 0x01)
            {
                content.Details += GetStatusString(frame.Data[0], "Dict_ResetByAPP");
            }
            else if (frame.Data[0] == 0x02)
            {
                content.Details += GetStatusString(frame.Data[0], "Dict_FactoryResetByAPP");
            }
            else
            {
                content.Details += GetStatusString(frame.Data[0], "Dict_Unknown");
            }

            SendToShowControl(content);

            // The acknowledgement on command 37 carries no payload and is sent whatever the reset
            // status was.
            PortSever.SendData<byte[]>(37, null, PortVer);
        }
        #endregion

        #region 固件升级通知
        void RecvUpgradeNotify(ComFrameModel frame)
        {
            var content = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendUpradeNotify"].ToString(),
            };

            // Data[0] is the firmware type and Data[1] the upgrade status, both shown as raw
            // numbers, so the payload needs at least two bytes. A one-byte payload throws, and
            // DataReceived logs that exception.
            content.Details = $"Firmware Type: {frame?.Data[0]}, Uprade Status: {frame?.Data[1]}";

            SendToShowControl(content);

            // The acknowledgement is the single byte 0x00 on command 15, sent regardless of the
            // reported type or status.
            PortSever.SendData<byte>(15, 0x00, PortVer);
        }
        #endregion

        #region 心跳状态上报

        void RecvHeartbeatReport(ComFrameModel frame)
        {
            var content = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendHeartbeatReport"].ToString()
            };

            // Only values 0 to 3 have text. Any other value leaves Details unset, so the message
            // is shown without details.
            if (frame.Data[0] == 0)
            {
                content.Details = GetResultString(frame.Data[0], "Dict_Success");
            }
            else if (frame.Data[0] == 1)
            {
                content.Details = GetResultString(frame.Data[0], "Dict_NetworkError");
            }
            else if (frame.Data[0] == 2)
            {
                content.Details = GetResultString(frame.Data[0], "Dict_FailReport");
            }
            else if (frame.Data[0] == 3)
            {
                content.Details = GetResultString(frame.Data[0], "Dict_FailReceiveData");
            }

            // The heartbeat report is only displayed; this handler sends nothing back to the MCU.
            SendToShowControl(content);
        }
        #endregion

        #region 开关锁上报
        void RecvOperatorReport(ComFrameModel frame)
        {
            var content = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendOperatorReport"].ToString()
            };

            // Values 0 to 4 map to success, network error, operation type error, report failure
            // and receive failure. Other values leave Details unset.
            if (frame.Data[0] == 0)
            {
                content.Details = GetResultString(frame.Data[0], "Dict_Success");
            }
            else if (frame.Data[0] == 1)
            {
                content.Details = GetResultString(frame.Data[0], "Dict_NetworkError");
            }
            else if (frame.Data[0] == 2)
            {
                content.Details = GetResultString(frame.Data[0], "Dict_OperatorTypeErr");
            }
            else if (frame.Data[0] == 3)
            {
                content.Details = GetResultString(frame.Data[0], "Dict_FailReport");
            }
            else if (frame.Data[0] == 4)
            {
                content.Details = GetResultString(frame.Data[0], "Dict_FailReceiveData");
            }

            // Like the heartbeat handler, this one only displays the report and sends no reply
            // frame.
            SendToShowControl(content);
        }
        #endregion
    }
}
