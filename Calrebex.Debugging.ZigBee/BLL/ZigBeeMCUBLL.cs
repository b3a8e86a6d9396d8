/*
 * Acts as the MCU end of a serial link to a ZigBee module, for debugging. Start registers a frame
 * handler on the port server. Each received frame is then logged and routed by its first command
 * byte to a handler. That handler builds a display message and, for some commands, replies through
 * PortSever with the frame's own serial number. Manual reply mode turns off all of this automatic
 * handling. The OTA handlers form a chain: accepting an upgrade notice starts content requests
 * from the configured offset, each content reply appends bytes to a file and advances
 * currentOffset, and the last chunk triggers a result frame.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Debugging.Common.Sever;
using Calrebex.Debugging.ZigBee.Model;
using Calrebex.Module;
using Calrebex.Util;

namespace Calrebex.Debugging.ZigBee.BLL
{
    /// <summary>
    /// The port server, port version, reply mode, display and save helpers used below are inherited
    /// through BaseBLL.
    /// </summary>
    public class ZigBeeMCUBLL : BaseBLL
    {
        /// <summary>
        /// Supplies the PID, product version, key count, channel, key ID, OTA offset and chunk size
        /// used in replies. A successful OTA result writes ProVer back into it.
        /// </summary>
        public ZigBeeMCUModel DataModel;
        
        //当前偏移大小，Start赋值为上行指令偏移，升级过程中，每次校验通过的元素值为上行指令偏移+每次发送的单个文件固件大小
        private int currentOffset = 0;
        
        /// <summary>
        /// 开始检测
        /// </summary>
        public void Start()
        {
            // Frames with header 0x55 0xAA and this port version are the ones delivered to
            // DataReceived once the pattern is registered.
            zigBeeFramePattern = new ZigBeeFrameModel()
            {
                Header = new byte[2] { 0x55, 0xAA },
                Version = PortVer,
            };
            isFirstStart = true;
            // When the port server is missing or closed, nothing is registered here and no frames
            // reach this class.
            if (PortSever != null && PortSever.ConnectEntity.IsOpen)
            {
                //zigBee模组向串口注册帧订阅事件
                (PortSever as ZigBeeSever).FrameHandler.RegisterFrameReceivedHandler<ZigBeeFrameModel>(zigBeeFramePattern, new TyEventHandler<ZigBeeFrameModel>(DataReceived));
            }
        }
        
        /// <summary>
        /// Catches every exception from logging or from the handlers, for example reading past the
        /// end of a short Data array. Each one is logged and shown as a message, so a bad frame
        /// does not escape into the frame handler.
        /// </summary>
        private void DataReceived(object sender, ZigBeeFrameModel frame)
        {
            try
            {
                // The frame is rebuilt into raw bytes only so it can be logged as hex.
                byte[] _data = CommunicationHelper.ConvertFrameToBytes(frame).ToArray();
                GlobalParas.Log.Info(GlobalParas.DebugMCUName + "-接收的串口数据为：" + Function.ByteToHexStr(_data));
                DataAnalysis(frame);
            }
            catch (Exception ex)
            {
                GlobalParas.Log.Error($"{GlobalParas.DebugMCUName}-接收串口数据异常：{ex}");
                Messenger.Default.Send<string>(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
            }
        }
        
        /// <summary>
        /// 解析命令
        /// </summary>
        public void DataAnalysis(ZigBeeFrameModel frame)
        {
            // In manual reply mode the frame is dropped before dispatch, so it is neither
            // displayed nor answered here.
            if (testReplyType == TestReplyType.ManualReply) return;
            // Only the first byte of CMD picks the handler. Any value not listed falls through to
            // DefaultSend.
            switch (frame.CMD[0])
            {
                case (byte)CMDType.ProductSelectInfo://获取模组信息
                    SelectProInfo(frame);
                    break;
                case (byte)CMDType.ReportModuleNetwork://同步联网状态
                    ReportModuleNetwork(frame);
                    break;
                case (byte)CMDType.ReportConfModule://获取当前配置方式
                    RecvConfModule(frame);
                    break;
                case (byte)CMDType.CmdLower://下发数据点
                    CmdLower(frame);
                    break;
                case (byte)CMDType.PassiveReport://上报数据点
                    PassiveReport(frame);
                    break;
                case (byte)CMDType.ActiveReport://上报数据点
                    ActiveReport(frame);
                    break;
                case (byte)CMDType.TestVerification://功能测试
                    FunctionTest(frame);
                    break;
                case (byte)CMDType.QueryKeyInfo://查询按键信息
                    RecvQueryKeyInfo(frame);
                    break;
                case (byte)CMDType.SceneWakeUp://场景执行
                    SceneWakeup(frame);
                    break;
                case (byte)CMDType.OTAVerReq://版本更新请求
                    RecvOtaVersionReq(frame);
                    break;
                case (byte)CMDType.OTA://OTA升级
                    RecvOtaUpgradeNotify(frame);
                    break;
                case (byte)CMDType.OTAContentReq://升级内容请求
                    RecvOtaUpgradeContent(frame);
                    break;
                case (byte)CMDType.OTAResultReport://升级结果上报
                    RecvOtaUpgradeResult(frame);
                    break;
                case (byte)CMDType.TimeSync://时间同步
                    SynchronizationTime(frame);
                    break;
                default:
                    DefaultSend(frame, DebugHelperType.ZigBee);
                    break;
            }
        }
        
        //获取模块基本信息
        private void SelectProInfo(ZigBeeFrameModel frame)
        {
            // Answers the product-info query with command 1. The payload is the JSON text of the
            // PID and product version, produced by GetRemoveNullJsonStr.
            var showData = new ZigBeeFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_QueryProductInfoReq"].ToString()
            };
            SendToShowControl(showData);
            
            var prdInfo = new PrdInfoModel
            {
                Pid = DataModel.PID,
                Ver = DataModel.ProVer
            };
            //获取产品信息
            PortSever.SendData(1, GetRemoveNullJsonStr(prdInfo), PortVer, frame.SerialNumber);
        }
        
        //MCU主动发送联网状态通知
        private void ReportModuleNetwork(ZigBeeFrameModel frame)
        {
            ZigBeeFrameMsgModel showData = new ZigBeeFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModuleSendDevNetStatus"].ToString()
            };
            
            // Status bytes 0 to 3 map to offline, online, network fault and pairing. Any other
            // value is shown as unknown and marked as an error.
            switch (frame.Data[0])
            {
                case 0://0x00 设备已离线
                    showData.Details = GetStatusString(frame.Data[0], "Dict_NotOnline");
                    break;
                case 1://0x01 设备已联网
                    showData.Details = GetStatusString(frame.Data[0], "Dict_NetworkAccess");
                    break;
                case 2://0x02 设备未联网（故障）
                    showData.Details = GetStatusString(frame.Data[0], "Dict_NetworkException");
                    break;
                case 3://0x03 配网中
                    showData.Details = GetStatusString(frame.Data[0], "Dict_DistributionNetStatus");
                    break;
                default:
                    showData.Details = GetStatusString(frame.Data[0], "Dict_Unknown");
                    showData.MsgType = MsgType.Error;
                    break;
            }
            
            // After display the notice is acknowledged with command 2, an empty payload and the
            // same serial number.
            SendToShowControl(showData);
            
            //应答数据
            PortSever.SendData<byte[]>(2, null, PortVer, frame.SerialNumber);
        }
        
        /// <summary>
        /// 模块获取当前模块配网状态或配网方式
        /// </summary>
        private void RecvConfModule(ZigBeeFrameModel frame)
        {
            // The configuration-mode request is only displayed; no reply is sent for it.
            var showData = new ZigBeeFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendConfModule"].ToString()
            };
            
            SendToShowControl(showData);
        }
        
        /// <summary>
        /// 收到下行指令
        /// </summary>
        private void CmdLower(ZigBeeFrameModel frame)
        {
            // GetDpShowText decodes the data points against DpInfo and reports through flag
            // whether decoding succeeded.
            ZigBeeFrameMsgModel showData = new ZigBeeFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_DownDpInfo"].ToString(),
                Details = dataPointBLL.GetDpShowText(frame.Data, DpInfo, out var flag)
            };
            
            // A failed decode only changes the display colour; the data points are still echoed
            // back with command 5.
            if (!flag)
                showData.MsgType = MsgType.Error;
            
            SendToShowControl(showData);
            
            //应答数据
            PortSever.SendData(5, frame.Data, PortVer, frame.SerialNumber);
        }
        
        //被动上报
        private void PassiveReport(ZigBeeFrameModel frame)
        {
            var showData = new ZigBeeFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendPassiveStatusReport"].ToString()
            };
            
            // Status 0x01 means success and every other value means failure.
            if (frame.Data[0] == 0x01)
                showData.Details = GetResultString(frame.Data[0], "Dict_Success");
            else
            {
                showData.Details = GetResultString(frame.Data[0], "Dict_Fail");
                showData.MsgType = MsgType.Error;
            }
            
            SendToShowControl(showData);
        }
        
        //主动上报
        private void ActiveReport(ZigBeeFrameModel frame)
        {
            var showData = new ZigBeeFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendActiveStatusReport"].ToString()
            };
            
            // Uses the same status rule as the passive report: 0x01 is success and anything else
            // is shown as an error.
            if (frame.Data[0] == 0x01)
                showData.Details = GetResultString(frame.Data[0], "Dict_Success");
            else
            {
                showData.Details = GetResultString(frame.Data[0], "Dict_Fail");
                showData.MsgType = MsgType.Error;
            }
            
            SendToShowControl(showData);
        }
        
        //功能检测
        private void FunctionTest(ZigBeeFrameModel frame)
        {
            var showData = new ZigBeeFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendFuncTest"].ToString()
            };
            
            // Data[1] holds the RSSI on success and a reason code on failure. Both branches read
            // it, so a frame with fewer than two data bytes throws and ends up in DataReceived's
            // catch.
            if (frame.Data[0] == 0x01)
            {
                showData.Details = GetResultString(frame.Data[0], "Dict_Success");
                // The RSSI byte is printed as its unsigned decimal value.
                showData.Details += $", RSSI: {frame.Data[1]}";
            }
            else
            {
                showData.Details = GetResultString(frame.Data[0], "Dict_Fail");
                showData.MsgType = MsgType.Error;
                // Reason 0 means no SSID was found and 1 means no key; any other code is shown as
                // unknown.
                if (frame.Data[1] == 0x00)
                {
                    showData.Details += ", " + GetErrorString(frame.Data[1], "Dict_NoSsid");
                }
                else if (frame.Data[1] == 0x01)
                {
                    showData.Details += ", " + GetErrorString(frame.Data[1], "Dict_NoKey");
                }
                else
                {
                    showData.Details += ", " + GetErrorString(frame.Data[1], "Dict_Unknown");
                }
            }
            
            SendToShowControl(showData);
        }
        
        //MCU请求获取按键信息
        private void RecvQueryKeyInfo(ZigBeeFrameModel frame)
        {
            var showData = new ZigBeeFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendQueryKeyInfo"].ToString()
            };
            
            // The key count is clamped to 0–255 before the byte cast, so it cannot wrap; for
            // example 300 becomes 255 and -3 becomes 0. The count is sent back with command 9.
            SendToShowControl(showData);
            
            //按键数量
            var buttonNum = DataModel.TotalKeys < 0 ? 0 : DataModel.TotalKeys > 255 ? 255 : DataModel.TotalKeys;
            
            //应答
            PortSever.SendData<byte>(9, (byte)buttonNum, PortVer, frame.SerialNumber);
        }

        //场景执行
        private void SceneWakeup(ZigBeeFrameModel frame)
        {
            var showData = new ZigBeeFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendSceneWakeUp"].ToString()
            };
            
            // Scene results follow the same rule: 0x01 is success, anything else is an error.
            if (frame.Data[0] == 0x01)
            {
                showData.Details = GetResultString(frame.Data[0], "Dict_Success");
            }
            else
            {
                showData.Details = GetResultString(frame.Data[0], "Dict_Fail");
                showData.MsgType = MsgType.Error;
            }
            
            SendToShowControl(showData);
        }
 
        //OTA升级版本更新请求
        private void RecvOtaVersionReq(ZigBeeFrameModel frame)
        {
            var showData = new ZigBeeFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendOTAVerReq"].ToString()
            };
            SendToShowControl(showData);
            
            // An empty product version falls back to "1.0.0" before conversion. The converted
            // version is the payload of the command 11 reply.
            var proVer = Function.GetVersionByStr(string.IsNullOrEmpty(DataModel.ProVer) ? "1.0.0" : DataModel.ProVer);
            
            //应答
            PortSever.SendData(11, proVer, PortVer, frame.SerialNumber);
        }
        
        //OTA升级：固件大小、校验和、PID等信息确认
        private void RecvOtaUpgradeNotify(ZigBeeFrameModel frame)
        {
            // Payload layout: bytes 0–7 are the PID text, byte 8 the version, bytes 9–12 the
            // firmware size and bytes 13–16 the checksum, so at least 17 bytes are read.
            var showData = new ZigBeeFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendOta"].ToString()
            };
            
            //pid
            string pid = System.Text.Encoding.Default.GetString(frame.Data.Take(8).ToArray());
            //升级OTA固件版本
            var upgradeVer = Function.GetVersionByByte(frame.Data[8]);
            //升级OTA固件大小
            int fileSize = Function.BytetoIn32(frame.Data.Skip(9).Take(4).ToArray());
            //升级OTA固件校验码
            int firmwareCheck = Function.BytetoIn32(frame.Data.Skip(13).Take(4).ToArray());
            
            showData.Details = string.Format("PID: {0}, UpgradeVersion: {1}, FileSize: {2}, Checksum: {3}", pid, upgradeVer, fileSize, firmwareCheck);
            
            //检验结果
            byte sendBack = 0;
            // The upgrade is refused (reply 1) when the PID differs or the current version is not
            // older. For example, current 1.0.2 against offered 1.0.1 is refused. ProVer must
            // parse as a Version here; otherwise the constructor throws before any reply is sent.
            if (pid != DataModel.PID)
            {
                sendBack = 1;
                showData.Details = showData.Details + "\r\nError: " + SingletonInfo.GetInstance().globalresdic["Dict_InconsistentPid"].ToString();
                showData.MsgType = MsgType.Error;
            }
            else if (new Version(DataModel.ProVer) >= new Version(upgradeVer))
            {
                sendBack = 1;
                showData.Details = showData.Details + "\r\nError: " + SingletonInfo.GetInstance().globalresdic["Dict_CurrentVerNew"].ToString();
                showData.MsgType = MsgType.Error;
            }
            
            SendToShowControl(showData);
            
            //应答
            PortSever.SendData(12, sendBack, PortVer, frame.SerialNumber);
            // Refused notices stop here, so the stored OTA version, size and offset stay
            // untouched.
            if (sendBack != 0) return;
            
            //升级的OTA固件信息
            DataModel.OTAUpgradedVersion = upgradeVer;
            // The size is kept as text and parsed back by the content handler for each chunk.
            DataModel.OTAFirmwareSize = fileSize.ToString();
            
            // The first content request is sent on a worker thread after a 5 ms pause, so it
            // follows the command 12 reply instead of being sent inside the receive callback.
            Task.Run(() =>
            {
                // A negative configured offset becomes 0 and a chunk size of zero or less becomes
                // 1 before the first request is built.
                Thread.Sleep(5);
                
                //获取当前偏移量：偏移大于固件总大小则显示到界面上提示用户修改
                currentOffset = DataModel.OTAOffset < 0 ? 0 : DataModel.OTAOffset;
                //每次传送的单个固件包大小
                int otaTransEveryLen = DataModel.OtaTransEveryLen <= 0 ? 1 : DataModel.OtaTransEveryLen;
                
                // An offset beyond the firmware size only raises a message, and the transfer is
                // never started. An offset equal to the size still sends a request.
                if (fileSize < currentOffset)
                {
                    Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_OtaOffsetOut"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                }
                else
                {
                    GlobalParas.Log.Info(GlobalParas.DebugMCUName + $"-OTA固件内容请求，包偏移：{currentOffset}，每包大小：{otaTransEveryLen}");
                    
                    //发起OTA固件内容请求
                    var list = new List<byte>();
                    // The request is 14 bytes: the 9 bytes of PID and version copied from the
                    // notice, a 4-byte offset and a 1-byte chunk length.
                    list.AddRange(frame.Data.Take(9).ToArray());
                    list.AddRange(Function.Int32toByte(currentOffset));
                    list.Add((byte)otaTransEveryLen);
                    
                    // Each accepted notice gets a new timestamped file, and every later chunk is
                    // written to it. Content requests go out with serial bytes 0, 0.
                    otaSavedFilePath = Path.Combine(specifyProtocolDir, $"OTA_{DateTime.Now.ToString("yyyyMMddHHmmssfff")}.bin");//创建升级保存文件
                    PortSever.SendData(13, list.ToArray(), PortVer, new byte[2] { 0, 0 });
                }
            });
        }
        
        //OTA固件内容请求
        private void RecvOtaUpgradeContent(ZigBeeFrameModel frame)
        {
            var showData = new ZigBeeFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendOtaContentReq"].ToString()
            };
            // In this frame status 0x00 is success, the opposite of the report handlers above.
            if (frame.Data[0] != 0x00)
            {
                showData.MsgType = MsgType.Error;
                showData.Details = GetResultString(frame.Data[0], "Dict_Fail");
            }
            else
            {
                showData.Details = GetResultString(frame.Data[0], "Dict_Success");
            }
            
            // Layout: byte 0 is the status, bytes 1–8 the PID, byte 9 the version, bytes 10–13 the
            // offset, and the rest is firmware. A 30-byte payload therefore carries 16 data bytes.
            string proname = System.Text.Encoding.Default.GetString(frame.Data.Skip(1).Take(8).ToArray());
            string ver = Function.GetVersionByByte(frame.Data[9]);
            int offset = Function.BytetoIn32(frame.Data.Skip(10).Take(4).ToArray());
            int dataLen = frame.Data.Length - 14;
            showData.Details += ", PID: " + proname + ", UpgradeVersion: " + ver + ", Offset: " + offset.ToString() + ", PackageLen: " + dataLen.ToString();
            // The returned offset must equal the one last requested. On a mismatch the chunk is
            // shown as an error and is neither saved nor followed by another request.
            if (currentOffset != offset)
            {
                showData.Details += "\r\n";
                showData.Details += SingletonInfo.GetInstance().globalresdic["Cmd_OffsetInconsistent"].ToString();
                showData.MsgType = MsgType.Error;
            }
            
            SendToShowControl(showData);
            
            // Processing ends on a failed status or a mismatched offset, so nothing is written and
            // no further request is sent from here.
            if (frame.Data[0] != 0x00) return;
            
            if (currentOffset != offset) return;
            
            // Saving and the next request run on a worker thread after a 5 ms pause, as with the
            // first request.
            Task.Run(() =>
            {
                Thread.Sleep(5);
                int len = int.Parse(DataModel.OTAFirmwareSize);
                var list = new List<byte>();
                
                //是否存在最后一包数据
                if (dataLen > 0)
                {
                    // The last argument is true on the final chunk, that is, when this chunk
                    // reaches or passes the stored size.
                    SaveFile(otaSavedFilePath, frame.Data.Skip(14).Take(frame.Data.Length - 14).ToArray(), offset + dataLen >= len);
                }
                
                // The transfer is complete once offset plus chunk length reaches the size. For
                // example, with size 1000, offset 960 and 40 bytes, command 14 is sent with result
                // 0 followed by the 9 PID and version bytes.
                if (offset + dataLen >= len)//升级包全下载成功
                {
                    list.Add(0x00);//升级结果
                    list.AddRange(frame.Data.Skip(1).Take(9).ToArray());
                    PortSever.SendData(14, list.ToArray(), PortVer, Function.GetSeq());
                }
                else
                {
                    //当前固件偏移量
                    currentOffset += dataLen;
                    
                    // currentOffset is advanced before this request is sent, so the next reply's
                    // offset check sees the new value. Only the offset and length change from
                    // request to request.
                    list.AddRange(frame.Data.Skip(1).Take(9).ToArray());
                    list.AddRange(Function.Int32toByte(currentOffset));
                    // The last request asks only for the bytes that remain. For example, with size
                    // 1000, a new offset of 900 and a chunk size of 128, 900+128 exceeds 1000, so
                    // 100 bytes are requested.
                    if (currentOffset + DataModel.OtaTransEveryLen > len)
                    {
                        list.Add((byte)(len - currentOffset));
                    }
                    else
                    {
                        list.Add((byte)DataModel.OtaTransEveryLen);
                    }
                    
                    PortSever.SendData(13, list.ToArray(), PortVer, new byte[2] { 0, 0 });
                }
            });
        }
        
        //OTA升级结果上报
        private void RecvOtaUpgradeResult(ZigBeeFrameModel frame)
        {
            var showData = new ZigBeeFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendOtaResultReport"].ToString()
            };
            // On success the simulated product version becomes the upgraded one. Later version
            // requests report it, and later upgrade notices are compared against it.
            if (frame.Data[0] != 0x00)
            {
                showData.MsgType = MsgType.Error;
                showData.Details = GetResultString(frame.Data[0], "Dict_Fail");
            }
            else
            {
                showData.Details = GetResultString(frame.Data[0], "Dict_Success");
                DataModel.ProVer = DataModel.OTAUpgradedVersion;
            }
            
            SendToShowControl(showData);
        }
        
        /// <summary>
        /// MCU时间同步
        /// </summary>
        private void SynchronizationTime(ZigBeeFrameModel frame)
        {
            ZigBeeFrameMsgModel showData = new ZigBeeFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendTimeSync"].ToString()
            };
            // The first 4 data bytes are standard time and the next 4 are local time, each
            // formatted by ByteToDateTimeStr.
            showData.Details = "StandardTime: " + Function.ByteToDateTimeStr(frame.Data.Take(4).ToArray()) + ", LocalTime: " + Function.ByteToDateTimeStr(frame.Data.Skip(4).Take(4).ToArray());
            
            SendToShowControl(showData);
        }
        
        #region 向MUC发送信息
        /// <summary>
        /// 配置MCU模块
        /// </summary>
        public void ConfigModule()
        {
            //配置完成
            PortSever.SendData<byte>(3, 0x01, PortVer, Function.GetSeq());
        }
        
        /// <summary>
        /// 重置MCU模块
        /// </summary>
        public void ResetModule()
        {
            //重置
            PortSever.SendData<byte>(3, 0x00, PortVer, Function.GetSeq());
        }
        
        /// <summary>
        /// 时间同步通知
        /// </summary>
        public void TimeSync()
        {
            //时间同步通知
            PortSever.SendData<byte[]>(0x24, null, PortVer, Function.GetSeq());
        }
        
        /// <summary>
        /// 功能测试
        /// </summary>
        public void FunctionTest()
        {
            // The channel value is cast straight to a byte, so only its low 8 bits are sent with
            // command 8.
            PortSever.SendData<byte>(8, (byte)DataModel.ChannelValue, PortVer, Function.GetSeq());
        }
        
        /// <summary>
        /// 场景执行
        /// </summary>
        public void SceneWakeup()
        {
            //判断keyId范围
            var keyId = DataModel.KeyID < 0 ? 0 : DataModel.KeyID > 255 ? 255 : DataModel.KeyID;
            // The key ID is clamped to 0–255 so the byte cast cannot wrap. It is sent with command
            // 10 and a fresh sequence number.
            PortSever.SendData<byte>(10, (byte)keyId, PortVer, Function.GetSeq());
        }
        
        /// <summary>
        /// 模组上报数据到MCU（MCU-DP-ZigBee模组）
        /// </summary>
        /// <param name="data">发送内容</param>
        /// <param name="dType">数据命令类型:0:DP下发上报指令；1：RawDP透传指令</param>
        /// <param name="tType">数据点类型：0：被动上报数据点指令2：主动上报数据点指令</param>
        /// <param name="devId">该设备的ID</param>
        public bool ReportCmd(object data, DpDataType dType, int tType, string devId)
        {
            // The command depends only on the configured report mode: 0x05 for passive, 0x06
            // otherwise.
            var cmd = DataModel.ReportType.Key == ReportMode.Passive ? (byte)0x05 : (byte)0x06;
            // A DPCmdInfo sends its prepared DpCmdBytes and passes the info object along. Any
            // other data is sent as a byte array, which is null when data is some other type. The
            // send result is returned to the caller.
            if (data is DPCmdInfo)
            {
                var cmdInfo = data as DPCmdInfo;
                return PortSever.SendData(cmd, cmdInfo.DpCmdBytes, PortVer, Function.GetSeq(), cmdInfo);
            }
            else
            {
                return PortSever.SendData(cmd, data as byte[], PortVer, Function.GetSeq());
            }
        }
        #endregion
        
    }
}
