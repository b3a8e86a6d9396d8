/*
 * Handles frames arriving from the module on the WiFi link, wrapping each in a display message
 * with a localized description and passing it to SendToShowControl; some handlers also answer
 * through SendData on PortSever. A network-status frame updates DataModel.CurrentNetworkStatus and
 * then asks for the version with command 3. A status query replays the defined data points on a
 * background task. The upgrade path needs StartUpdate to run before TransferUpdateFile:
 * StartUpdate resets the chunk cache and picks a new file path, and the transfer handler creates
 * that file on the first chunk and buffers later chunks until a flush or the end frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Debugging.WiFi.Model;
using Calrebex.Debugging.Common.Help;
using System.Threading;
using System.IO;
using Calrebex.Debugging.Common;
using Newtonsoft.Json;
using Calrebex.Debugging.Common.Enum;

namespace Calrebex.Debugging.WiFi.BLL
{
    /// <summary>
    /// WiFi MCU 通讯BLL
    /// </summary>
    public partial class WiFiMCUBLL : BaseBLL
    {
        #region ------------收数据的各协议-------
        /// <summary>
        /// 收设备网络状态
        /// </summary>
        /// <param name="frame">数据帧</param>
        private void ReportDevConnectStatus(ComFrameModel frame)
        {
            //帧展示
            ComFrameMsgModel msg1 = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[nameof(GCmdInfo.Cmd_ModuleSendDevNetStatus)].ToString(),
            };
            //更新DataModel
            if (DataModel.ModWorkModel.Key != 0)
            {
                // When ModWorkModel.Key is non-zero the frame is shown as unsupported, and the
                // method returns early: the stored status is left unchanged and no version request
                // is sent.
                msg1.Details = SingletonInfo.GetInstance().globalresdic[nameof(GCmdInfo.Cmd_NoSupportNotInMCUandModule)].ToString();
                msg1.MsgType = MsgType.Error;

                SendToShowControl(msg1);
                return;
            }
            // Only the first data byte is read, so frame.Data needs at least one byte. A
            // recognized DevNetStatus value is stored as is, and its dictionary key selects the
            // display text.
            if (frame.Data[0] == (byte)DevNetStatus.EZ)
            {
                msg1.Details = GetStatusString(frame.Data[0], "Dict_EZ");
                DataModel.CurrentNetworkStatus = (DevNetStatus)frame.Data[0];
            }
            else if (frame.Data[0] == (byte)DevNetStatus.AP)
            {
                msg1.Details = GetStatusString(frame.Data[0], "Dict_AP");
                DataModel.CurrentNetworkStatus = (DevNetStatus)frame.Data[0];
            }
            else if (frame.Data[0] == (byte)DevNetStatus.NotConnectedRoute)
            {
                msg1.Details = GetStatusString(frame.Data[0], "Dict_NotConnectedRoute");
                DataModel.CurrentNetworkStatus = (DevNetStatus)frame.Data[0];
            }
            else if (frame.Data[0] == (byte)DevNetStatus.ConnectedRoute)
            {
                msg1.Details = GetStatusString(frame.Data[0], "Dict_ConnectedRoute");
                DataModel.CurrentNetworkStatus = (DevNetStatus)frame.Data[0];
            }
            else if (frame.Data[0] == (byte)DevNetStatus.ConnectedCloud)
            {
                msg1.Details = GetStatusString(frame.Data[0], "Dict_ConnectedCloud");
                DataModel.CurrentNetworkStatus = (DevNetStatus)frame.Data[0];
            }
            else if (frame.Data[0] == (byte)DevNetStatus.LowPowerMode)
            {
                msg1.Details = GetStatusString(frame.Data[0], "Dict_LowPowerMode");
                DataModel.CurrentNetworkStatus = (DevNetStatus)frame.Data[0];
            }
            else if (frame.Data[0] == (byte)DevNetStatus.SmartconfigAndAPMode)
            {
                msg1.Details = GetStatusString(frame.Data[0], "Dict_SmartconfigAndAPMode");
                DataModel.CurrentNetworkStatus = (DevNetStatus)frame.Data[0];
            }
            else
            {
                // Any unrecognized byte stores None and marks the message as an error.
                msg1.Details = GetStatusString(frame.Data[0], "Dict_Unknown");
                DataModel.CurrentNetworkStatus = DevNetStatus.None;

                msg1.MsgType = MsgType.Error;
            }

            // Once the status is shown, the command 3 request goes out with no payload, including
            // when the status byte was unknown.
            SendToShowControl(msg1);

            //发 0x03 版本协议
            SendData(PortSever, 3, null,PortVer);
        }

        /// <summary>
        /// 收重置Wi-Fi 0x04 协议
        /// </summary>
        /// <param name="frame">数据帧</param>
        private void ResetWiFi(ComFrameModel frame)
        {
            //帧展示
            ComFrameMsgModel msg1 = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[nameof(GCmdInfo.Cmd_ModuleResetRsp)].ToString(),
            };

            // The reset reply is only displayed and is not answered.
            SendToShowControl(msg1);
        }

        /// <summary>
        /// 收进入配网模式 0x05
        /// </summary>
        /// <param name="frame">数据帧</param>
        private void ResetWiFiConfModel(ComFrameModel frame)
        {
            //帧展示
            ComFrameMsgModel msg1 = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[nameof(GCmdInfo.Cmd_ModSendConfMode)].ToString(),
            };

            // The configuration-mode frame is only displayed and is not answered.
            SendToShowControl(msg1);
        }

        /// <summary>
        /// 消息下发通讯 0x07
        /// </summary>
        /// <param name="frame">数据帧</param>
        private void SendCmd(ComFrameModel frame)
        {
            //帧展示
            ComFrameMsgModel msg1 = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[nameof(GCmdInfo.Cmd_DownDpInfo)].ToString(),
            };
            //数据解析，收的数据
            bool isOk;
            // GetDpShowText builds the display text and also reports through isOk whether the
            // payload parsed against DpInfo.
            msg1.Details = dataPointBLL.GetDpShowText(frame.Data, DpInfo, out isOk);
            if (!isOk) msg1.MsgType = MsgType.Error;

            SendToShowControl(msg1);
            //做应答
            if (isOk)
            {
                // A payload that parsed is echoed back unchanged as the command 7 reply. A payload
                // that failed gets no reply.
                SendData(PortSever, 7, frame.Data,PortVer);
            }
        }
        /// <summary>
        /// 实时数据点查询
        /// </summary>
        /// <param name="frame">数据帧</param>
        private void QueryStatus(ComFrameModel frame)
        {
            //帧展示
            ComFrameMsgModel msg1 = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[nameof(GCmdInfo.Cmd_ModuleQueryStatusReq)].ToString(),
            };

            SendToShowControl(msg1);
            //MCU发送实时数据点查询
            Task.Run(() =>
            {
                // The work runs on a thread-pool task, so the 20 ms pauses between points don't
                // block the handler that received the query. The buffer is cleared and reused for
                // each point.
                List<byte> ackData = new List<byte>();

                // If no data points are defined, nothing is sent.
                if (DpInfo == null || DpInfo.Dp_Data == null || DpInfo.Dp_Data.Count <= 0)
                {
                    return;
                }
                foreach (var item in DpInfo.Dp_Data)
                {
                    // Points whose Mode equals GlobalParas.DpOnlyDown are never reported.
                    if (item.Mode == GlobalParas.DpOnlyDown)
                    {
                        continue;
                    }
                    ackData.Clear();

                    // Only the first byte of the id's BitConverter bytes is sent. On a
                    // little-endian machine that is the low byte, so id 0x0102 goes out as 0x02.
                    ackData.Add(BitConverter.GetBytes(item.Id)[0]);
                    //协议属性获取
                    switch (item.Type)
                    {
                        // A raw point is followed by the fixed bytes 0, 0, 1, 1. Types other than
                        // raw and obj send the id byte alone.
                        case "raw":
                            ackData.Add(0);
                            ackData.Add(0);
                            ackData.Add(1);
                            ackData.Add(1);
                            break;
                        case "obj":
                            // SetObjDpInfo appends the obj point's bytes to the same buffer.
                            SetObjDpInfo(item, ackData);
                            break;
                    }
                    // When both flags are set, the point is prefixed with 3, 1, 0 and sent as
                    // command 54. Otherwise it goes out bare as command 7.
                    if(isOpenAttachDpType && isOpenAttachDpResult)
                    {
                        List<byte> temp = new List<byte>();
                        byte[] type = { 3, 1, 0 };
                        temp.AddRange(type);
                        temp.AddRange(ackData.ToArray());
                        //发送
                        SendData(PortSever, 54, temp.ToArray(),PortVer);
                    }
                    else
                    {
                        //发送
                        SendData(PortSever, 7, ackData.ToArray(),PortVer);
                    }
                    // The 20 ms pause spaces out the per-point frames.
                    Thread.Sleep(20);
                }
            });
        }

        /// <summary>
        /// 升级开始  0x0a
        /// </summary>
        private void StartUpdate(ComFrameModel frame)
        {
            //帧展示
            ComFrameMsgModel msg1 = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[nameof(GCmdInfo.Cmd_ModSendStartUpgrade)].ToString(),
            };

            SendToShowControl(msg1);
            //下位机主动升级
            //数据帧,生成升级文件，并更新升级标志位

            fileCacheBytesIndex = 0;

            // The cache is released here. TransferUpdateFile allocates a new one when it creates
            // the file.
            fileCacheBytes = null;

            // The millisecond timestamp gives each upgrade a path that does not exist yet, so the
            // first transfer frame takes the create branch.
            otaSavedFilePath = Path.Combine(specifyProtocolDir, "update_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".bin");
            //生成回应
            byte[] serverData = new byte[1];
            //升级包的大小 ==》 最大长度串口当时发送
            if (DataModel.McuOtaPackSize.Key == 512)
            {
                // The one-byte reply maps McuOtaPackSize: 512 gives 1, 1024 gives 2, any other
                // size gives 0.
                serverData[0] = 1;
            }
            else if (DataModel.McuOtaPackSize.Key == 1024)
            {
                serverData[0] = 2;
            }
            else
            {
                serverData[0] = 0;
            }
            // The upgrade flag is set before the reply is sent.
            isMCUOTA = true;
            SendData(PortSever, 10, serverData, PortVer);
        }


        /// <summary>
        /// 下发升级文件信息  0x0b
        /// </summary>
        private void TransferUpdateFile(ComFrameModel frame)
        {
            //帧展示
            ComFrameMsgModel msg1 = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[nameof(GCmdInfo.Cmd_ModSendMcuFileInfo)].ToString(),
            };

            SendToShowControl(msg1);

            // The first chunk of an upgrade finds no file and takes the else branch. Every later
            // chunk comes here.
            if (File.Exists(otaSavedFilePath)) //文件是否成功创建
            {
                // The first 4 data bytes of each frame are skipped and the rest is file content. A
                // write happens when cache plus payload would reach FileCacheLen, or on a frame
                // whose length field is 0x00 0x04 (no content), which marks the end. Example: with
                // 3584 bytes cached, a 516-byte frame adds 512, and the write happens once 3584 +
                // 512 reaches FileCacheLen.
                if (fileCacheBytesIndex + frame.Data.Length - 4 >= BaseBLL.FileCacheLen || (frame.DataLength[0] == 0 && frame.DataLength[1] == 4))
                {
                    using (var output = new BinaryWriter(File.Open(otaSavedFilePath, FileMode.Append)))
                    {
                        //写入之前已经保存的
                        if (fileCacheBytesIndex > 0)
                        {
                            // Cached bytes are written before the new payload so the file keeps
                            // arrival order.
                            output.Write(fileCacheBytes, 0, fileCacheBytesIndex);
                        }
                        //写入本次新的
                        output.Write(frame.Data, 4, frame.Data.Length - 4);
                        output.Flush();
                        output.Close();
                    }
                    //置为、0
                    fileCacheBytesIndex = 0;
                }
                else
                {
                    // Below the limit, the payload is only appended to the cache at
                    // fileCacheBytesIndex, and nothing is written to disk yet.
                    Array.Copy(frame.Data, 4, fileCacheBytes, fileCacheBytesIndex, frame.Data.Length - 4);
                    fileCacheBytesIndex += frame.Data.Length - 4;
                }
            }
            else
            {
                // The first chunk is written straight to a new file. The cache is then allocated
                // empty for the chunks that follow.
                using (var output = new BinaryWriter(File.Open(otaSavedFilePath, FileMode.Create)))
                {
                    output.Write(frame.Data, 4, frame.Data.Length - 4);
                    output.Flush();
                    output.Close();
                }
                //置缓存为null,保存之前的
                fileCacheBytes = null;
                fileCacheBytes = new byte[BaseBLL.FileCacheLen];
                fileCacheBytesIndex = 0;
            }

            //并更新升级标志位
            if (frame.DataLength[0] == 0 && frame.DataLength[1] == 4)
            {
                // On the end frame the upgraded version becomes the current one, the cache is
                // dropped and the upgrade flag is cleared.
                DataModel.ProVer = DataModel.ProUpgradedVer;
                fileCacheBytes = null;
                isMCUOTA = false;
            }

            //生成回应
            byte[] serverData = null;
            byte[] verData;
            // Under protocol 4 the reply carries one result byte (0 on success, 1 otherwise) and
            // version byte 0x04. Other protocols send no payload and use PortVer.
            if (DataModel.TransmissionProtocol.Key == ProtocolVersionType.ProtocolVer4)
            {
                serverData = new byte[1] { DataModel.TransmissionResult.Key == ResultType.Success ? (byte)0 : (byte)1 };
                verData = new byte[1] { 0x04 };
            }
            else
            {
                verData = PortVer;
            }

            // Every transfer frame, including the end frame, is answered with command 11.
            SendData(PortSever, 11, serverData, verData);
        }
        /// <summary>
        /// 获取系统时间
        /// </summary>
        private void GetSystemTime(ComFrameModel frame)
        {
            //帧展示
            ComFrameMsgModel msg1 = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[nameof(GCmdInfo.Cmd_ModSendGreenTime)].ToString(),
            };

            //成功
            if (frame.Data[0] == 1)
            {
                // A first byte of 1 means success, and the next 6 bytes are formatted by
                // GetTimeStr.
                msg1.Details = GetResultString(frame.Data[0], "Dict_Success");
                msg1.Details += $", GreenTime: {GetTimeStr(frame.Data.Skip(1).Take(6).ToArray())}";
            }
            //失败
            else
            {
                // Any other first byte is shown as a failure. The time bytes are not read.
                msg1.Details = GetResultString(frame.Data[0], nameof(GCmdInfo.Cmd_GetGreenTimeFail));
                msg1.MsgType = MsgType.Error;
            }
            SendToShowControl(msg1);
        }
        /// <summary>
        /// 获取本地时间
        /// </summary>
        private void GetLocalTime(ComFrameModel frame)
        {
            //帧展示
            ComFrameMsgModel msg1 = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[nameof(GCmdInfo.Cmd_ModSendLocalTime)].ToString(),
            };

            //成功
            if (frame.Data[0] == 1)
            {
                // On success the next 7 bytes are formatted by GetDateStr.
                msg1.Details = GetResultString(frame.Data[0], "Dict_Success");
                msg1.Details += $", LocalTime: {GetDateStr(frame.Data.Skip(1).Take(7).ToArray())}";
            }
            //失败
            else
            {
                // Any other first byte is shown as a failure. The date bytes are not read.
                msg1.Details = GetResultString(frame.Data[0], nameof(GCmdInfo.Cmd_GetLocalTimeFail));
                msg1.MsgType = MsgType.Error;
            }
            SendToShowControl(msg1);
        }
        #endregion
    }
}
