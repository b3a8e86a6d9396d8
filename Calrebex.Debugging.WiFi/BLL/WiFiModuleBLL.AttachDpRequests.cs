/*
 * Handles file-transfer packages and frames sent by the MCU, and answers some of them through
 * PortSever. Each Recv handler builds a ComFrameMsgModel with a localized description from the
 * shared globalresdic dictionary. It adds decoded details, passes the message to
 * SendToShowControl, and for some commands sends a reply frame tagged with PortVer. TransFileInfo
 * cuts one package of the first queued file, using the fileByte, currentPackageNo and packSize
 * fields shared with the rest of the class. RecvHeartbeat restarts heartbeat timing, and on the
 * first heartbeat it calls QueryStatus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using Calrebex.Debugging.Common.Enum;
using System.Windows.Threading;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Debugging.Common.BLL;
using Newtonsoft.Json;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Help;
using Microsoft.CSharp.RuntimeBinder;
using Calrebex.Debugging.WiFi.Model;



namespace Calrebex.Debugging.WiFi.BLL
{
    public partial class WiFiModuleBLL : BaseBLL
    {
        #region 文件传输

        /// <summary>
        /// 文件信息
        /// </summary>
        private void TransFileInfo()
        {
            // Both interrupt flags are cleared each time a package is built, so a transfer stopped
            // earlier can continue from this package.
            interruptCurrTransfer = false;
            interruptTransfer = false;

            // The file is read once, from the first entry of fileList, and cached in fileByte for
            // all later packages; the read only happens again after fileByte is set back to null.
            if (fileByte == null)
                fileByte = FileHelp.GetFileContent(fileList[0].FilePath);
            // The payload is subcommand 0x03, then the file ID byte, then the 4-byte package
            // offset, then the package data.
            List<byte> bytes = new List<byte>();
            bytes.Add(0x03);
            bytes.Add((byte)fileList[0].FileID);

            // The offset is the package number times the package size, for example package 2 with
            // packSize 256 gives offset 512.
            currentPackageOffset = currentPackageNo * packSize;
            bytes.AddRange(Function.Int32toByte(currentPackageOffset));

            // This checks for the last package, where a full package would run past the end of the
            // file. For example, a 1000-byte file with packSize 256 at package 3 gives 4*256 =
            // 1024 > 1000, so only 1000 - 768 = 232 bytes are taken.
            if ((currentPackageNo + 1) * packSize > fileByte.Length)
            {
                bytes.AddRange(fileByte.Skip(currentPackageNo * packSize).Take(fileByte.Length - currentPackageNo * packSize));
                // The offset was already written into the payload, so the last package still
                // carries 768 in the example; only the field is reset to 0 afterwards.
                currentPackageOffset = 0;
            }
            else
            {
                bytes.AddRange(fileByte.Skip(currentPackageNo * packSize).Take(packSize));
            }
            PortSever.SendData(55, bytes.ToArray(), PortVer);
        }

        #endregion

        #region MCU or 模块主动发过来的数据

        /// <summary>
        /// 回复MCU 发送开启或关闭透传功能
        /// </summary>
        /// <param name="frame"></param>
        private void RecvAttachDpTypeService(ComFrameModel frame)
        {
            // Details starts with the subcommand as two uppercase hex digits, such as "SubCmd:
            // 0x01".
            ComFrameMsgModel frameMsg = new ComFrameMsgModel()
            {
                Data = frame,
                Details = "SubCmd: 0x" + frame.Data[0].ToString("x2").ToUpper()
            };
            // For subcommand 0x01, the reply is command 54 with subcommand 0x01 and a status byte:
            // 0x00 when DataModel.AttachDpTypeService holds Success, 0x01 for any other result.
            if (frame.Data[0] == 0x01)
            {
                frameMsg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendOpenOrCloseAttachDp"].ToString();
                SendToShowControl(frameMsg);

                ResultType result = DataModel.AttachDpTypeService.Key;
                byte status = result == ResultType.Success ? (byte)0x00 : (byte)0x01;

                PortSever.SendData(54, new byte[] { 0x01, status }, PortVer);
            }
            else if (frame.Data[0] == 0x03)
            {
                // For subcommand 0x03, Data[1] is the report type. The source type in Data[2] is
                // only decoded when the report type is 0x02, and a source value not listed adds no
                // text. Any subcommand other than 0x01 or 0x03 shows nothing and sends nothing.
                frameMsg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendAttachDPReport"].ToString();
                frameMsg.Details = frameMsg.Details + string.Format(", Report Type:{0}", frame.Data[1]);
                if (frame.Data[1] == 0x02)
                {
                    if (frame.Data[2] == 0x00)
                        frameMsg.Details = frameMsg.Details + string.Format(", Source Type:{0}", SingletonInfo.GetInstance().globalresdic["Dict_UnKnown"]);
                    else if (frame.Data[2] == 0x01)
                        frameMsg.Details = frameMsg.Details + string.Format(", Source Type:{0}", SingletonInfo.GetInstance().globalresdic["Dict_LocalAreaNetwork"]);
                    else if (frame.Data[2] == 0x02)
                        frameMsg.Details = frameMsg.Details + string.Format(", Source Type:{0}", SingletonInfo.GetInstance().globalresdic["Dict_Wan"]);
                    else if (frame.Data[2] == 0x03)
                        frameMsg.Details = frameMsg.Details + string.Format(", Source Type:{0}", SingletonInfo.GetInstance().globalresdic["Dict_LocalTiming"]);
                    else if (frame.Data[2] == 0x04)
                        frameMsg.Details = frameMsg.Details + string.Format(", Source Type:{0}", SingletonInfo.GetInstance().globalresdic["Dict_WANSceneLinkage"]);
                    else if (frame.Data[2] == 0x05)
                        frameMsg.Details = frameMsg.Details + string.Format(", Source Type:{0}", SingletonInfo.GetInstance().globalresdic["Dict_ReliableChannel"]);
                    else if (frame.Data[2] == 0x06)
                        frameMsg.Details = frameMsg.Details + string.Format(", Source Type:{0}", SingletonInfo.GetInstance().globalresdic["Dict_Bluetooth"]);
                    else if (frame.Data[2] == 0x07)
                        frameMsg.Details = frameMsg.Details + string.Format(", Source Type:{0}", SingletonInfo.GetInstance().globalresdic["Dict_LocalSceneLinkage"]);
                    else if (frame.Data[2] == 0xF0)
                        frameMsg.Details = frameMsg.Details + string.Format(", Source Type:{0}", SingletonInfo.GetInstance().globalresdic["Dict_OfflineVoiceModule"]);
                }
                bool isContain;
                // The DP payload is always read from byte 3 onward, whatever the report type. When
                // GetDpShowText returns isContain as false, the message is shown as a warning.
                frameMsg.Details = frameMsg.Details + ", " + dataPointBLL.GetDpShowText(frame.Data.Skip(3).ToArray(), DpInfo, out isContain);

                if (!isContain)
                    frameMsg.MsgType = MsgType.Waring;

                SendToShowControl(frameMsg);
            }
        }


        /// <summary>
        /// 心跳确认
        /// </summary>
        /// <param name="frame"></param>
        private void RecvHeartbeat(ComFrameModel frame)
        {
            ComFrameMsgModel frameMsg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_HeartbeatInfoRsp"].ToString(),
            };
            // Every heartbeat reply resets timeCount to zero and sets the heartbeat timer to a
            // 15-second interval.
            timeCount = 0;
            heartbeatTimer.Interval = new TimeSpan(0, 0, 15);
            // Only the first heartbeat after isFirstStart is set gets the other description and
            // triggers QueryStatus. The flag is then cleared, so the query runs once.
            if (isFirstStart)
            {
                frameMsg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendHeartBeatReply"].ToString();
                QueryStatus();
                isFirstStart = false;
            }
            SendToShowControl(frameMsg);
        }

        /// <summary>
        /// 处理MCU的查询产品信息的回复
        /// </summary>
        /// <param name="frame"></param>
        private void RecvQueryProInfo(ComFrameModel frame)
        {
            // OpenFunction is given DataModel before the reply is parsed.
            OpenFunction(DataModel);
            // 更新显示产品信息
            ComFrameMsgModel frameMsg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_QueryStatusRsp"].ToString(),
            };
            // The frame data is decoded as UTF-8 JSON into a PrdInfoModel. Pid, Ver and Mode are
            // always written; the optional fields below are added only when they are not null.
            PrdInfoModel prdInfoModelTemp = JsonConvert.DeserializeObject<PrdInfoModel>(Encoding.UTF8.GetString(frame.Data));
            frameMsg.Details = "PID: " + prdInfoModelTemp?.Pid + ", Version: " + prdInfoModelTemp?.Ver
                + ", Mode: " + GetNetMode(prdInfoModelTemp.Mode);

            if (prdInfoModelTemp?.SwitchTime != null)
                frameMsg.Details = frameMsg.Details + string.Format(", MT: {0}", prdInfoModelTemp.SwitchTime);
            if (prdInfoModelTemp?.NetMode != null)
                frameMsg.Details = frameMsg.Details + ", N: " + GetDistributionNetworkMode(prdInfoModelTemp.NetMode);
            if (prdInfoModelTemp?.IRInfo != null)
                frameMsg.Details = frameMsg.Details + ", IR: " + prdInfoModelTemp.IRInfo;
            if (prdInfoModelTemp?.LowFlag != null)
                frameMsg.Details = frameMsg.Details + ", Low: " + GetLowPowerEnableType(prdInfoModelTemp.LowFlag);
            if (prdInfoModelTemp?.FirmType != null)
                frameMsg.Details = frameMsg.Details + string.Format(", Firmware Type: {0}", prdInfoModelTemp.FirmType);


            SendToShowControl(frameMsg);
            // When isSendStatus is set, the device network status is sent once after the product
            // info is shown, and then the flag is cleared.
            if (isSendStatus)
            {
                SendDevNetStatus();
                isSendStatus = false;
            }
        }

        /// <summary>
        /// 0x33 配网模式射频设置
        /// </summary>
        internal void RfStudyStatesConroll()
        {
            // The payload is subcommand 0x01 followed by one byte, 0x00 when RfControllStates is
            // Into and 0x01 otherwise. It is sent as command 51.
            List<byte> list = new List<byte>();

            list.Add(0x01);
            list.AddRange(new byte[] { DataModel.RfControllStates.Key == RfControllStates.Into ? (byte)0x00 : (byte)0x01 });

            PortSever.SendData(51, list.ToArray(), PortVer);
        }


        /// <summary>
        /// 处理MCU询问WIFI当前的配置模式
        /// </summary>
        /// <param name="frame"></param>
        private void RecvQueryWorkMode(ComFrameModel frame)
        {
            ComFrameMsgModel frameMsg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSenWorkMode"].ToString(),

            };
            // The work mode comes from the data length read from the first two DataLength bytes.
            // Length 0 means MCU-and-module mode, and length 2 means module-only mode with the LED
            // and reset GPIO numbers in Data[0] and Data[1]. Any other length is shown as a data
            // length error with a warning.
            int workType = Function.Byte2int(frame.DataLength.Take(2).ToArray());
            if (workType == 0)
            {
                frameMsg.Details = SingletonInfo.GetInstance().globalresdic["Dict_MCUandModule"].ToString();
            }
            else if (workType == 2)
            {
                frameMsg.Details = SingletonInfo.GetInstance().globalresdic["Dict_ModuleSigle"].ToString();
                frameMsg.Details = frameMsg.Details + string.Format(", LedGPIO: {0}, ResetGPIO: {1}", frame.Data[0], frame.Data[1]);
            }
            else
            {
                frameMsg.Details = SingletonInfo.GetInstance().globalresdic["Cmd_DataLenError"].ToString();
                frameMsg.MsgType = MsgType.Waring;
            }
            SendToShowControl(frameMsg);
        }

        /// <summary>
        /// 处理MCU发过来的设备的网络状态数据
        /// </summary>
        /// <param name="frame"></param>
        private void RecvDevNetStatus(ComFrameModel frame)
        {
            // Only the description is shown for this frame; no details are decoded and no reply is
            // sent.
            ComFrameMsgModel frameMsg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendDevNetStatus"].ToString(),

            };
            SendToShowControl(frameMsg);
        }

        /// <summary>
        /// 重置wifi 回复是否确认
        /// </summary>
        /// <param name="frame"></param>
        private void RecvReset(ComFrameModel frame)
        {
            ComFrameMsgModel frameMsg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModuleResetReq"].ToString(),

            };
            // The message is shown first, then the reply is sent as command 4 with no payload.
            SendToShowControl(frameMsg);
            PortSever.SendData(4, null, PortVer);
        }

        /// <summary>
        /// 切换wifi 模式回复是否确认
        /// </summary>
        /// <param name="frame"></param>
        private void RecvSetConfMode(ComFrameModel frame)
        {
            ComFrameMsgModel frameMsg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendConfMode"].ToString(),

            };
            // Data[0] 0x00 is shown as smartconfig mode and 0x01 as AP mode; any other value is
            // shown as unknown with a warning.
            if (frame.Data[0] == 0x00)
            {
                frameMsg.Details = GetStatusString(frame.Data[0], "Dict_SmartconifgMode");
            }
            else if (frame.Data[0] == 0x01)
            {
                frameMsg.Details = GetStatusString(frame.Data[0], "Dict_ApMode");
            }
            else
            {
                frameMsg.MsgType = MsgType.Waring;
                frameMsg.Details = GetStatusString(frame.Data[0], "Dict_Unknown");
            }
            SendToShowControl(frameMsg);
            // Command 5 with no payload is sent as the reply whatever mode value arrived, the
            // unknown case included.
            PortSever.SendData(5, null, PortVer);
        }

        /// <summary>
        /// 处理MCU发送过来的实时数据上报
        /// </summary>
        /// <param name="frame"></param>
        private void RecvReportStatus(ComFrameModel frame)
        {
            ComFrameMsgModel frameMsg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendRealTimeReport"].ToString()
            };
            bool isContain;
            // The whole data field is decoded as DP entries. When GetDpShowText returns isContain
            // as false, the message is shown as a warning.
            frameMsg.Details = dataPointBLL.GetDpShowText(frame.Data, DpInfo, out isContain);

            if (!isContain)
                frameMsg.MsgType = MsgType.Waring;

            SendToShowControl(frameMsg);
        }

        #endregion
    }
}
