/*
 * Answers requests from the Wi-Fi module and streams firmware file chunks to it. Each handler
 * follows the same pattern: it builds a ComFrameMsgModel describing the received frame, hands it
 * to SendToShowControl for display, and then replies through SendData on PortSever with PortVer
 * and a command byte. The handlers share instance state: isFirstStart for heartbeats,
 * isOpenAttachDpResult for the attach-dp switch, and fileByte, fileList, currentPackageNo,
 * packSize and currentPackageOffset for file transfer. TransFileInfo needs fileList to hold at
 * least one entry and currentPackageNo to be set before it is called.
 */
using System.Collections.Generic;
using Calrebex.Debugging.Common.Model.Frame;
using System.Linq;
using Calrebex.Debugging.WiFi.Model;
using Calrebex.Debugging.Common.BLL;
using System.Windows;
using Newtonsoft.Json;
using GalaSoft.MvvmLight.Messaging;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Help;
using System;

namespace Calrebex.Debugging.WiFi.BLL
{
    // WiFiMCUBLL类：提供WiFi调试器与MCU通信功能
    public partial class WiFiMCUBLL : BaseBLL
    {
        // 传输文件信息方法
        private void TransFileInfo()
        {
            // Both transfer-interrupt flags are cleared each time a package is sent.
            interruptTransfer = false;
            interruptCurrTransfer = false;

            // The file is read only from the first entry of fileList, and later calls reuse the
            // cached bytes for as long as fileByte is not null.
            if (fileByte == null)
            {
                fileByte = Calrebex.Debugging.Common.Help.FileHelp.GetFileContent(fileList[0].FilePath);
            }

            // The payload is laid out as sub-command 0x07, the file ID truncated to one byte, a
            // 4-byte offset from Function.Int32toByte, and then the chunk bytes.
            List<byte> listData = new List<byte>();
            listData.Add(0x07);
            listData.Add((byte)fileList[0].FileID);

            // The offset is the package number times the package size. For example, package 3 with
            // a packSize of 256 gives an offset of 768.
            currentPackageOffset = currentPackageNo * packSize;
            listData.AddRange(Function.Int32toByte(currentPackageOffset));

            // This is the last-package case, where only the remaining bytes are taken. For a
            // 1000-byte file with a packSize of 256, package 3 gives 4*256=1024>1000, so
            // 1000-768=232 bytes are sent. The offset is zeroed only after it has been serialized,
            // so this frame still carries 768.
            if ((currentPackageNo + 1) * packSize > fileByte.Length)
            {
                listData.AddRange(fileByte.Skip(currentPackageNo * packSize).Take(fileByte.Length - currentPackageNo * packSize));
                //计算剩余包长度过长会导致MCU端无法accept，导致复用固件文件测试不通过，所以将currentPackageOffset置为0
                currentPackageOffset = 0;
            }
            else
            {
                listData.AddRange(fileByte.Skip(currentPackageNo * packSize).Take(packSize));
            }

            SendData(PortSever, 0x37, listData.ToArray(), PortVer);
        }


        // WiFi相关方法
        #region WiFi相关


        /// <summary>
        /// 随意升级随意下载dp类型请求
        /// </summary>
        private void RecvAttachDpTypeService(ComFrameModel frame)
        {
            // Data[0] and, in both sub-commands, Data[1] are read without a length check, so the
            // frame must carry at least two data bytes. Details starts with the sub-command in
            // uppercase hex, such as "SubCmd: 0x01".
            ComFrameMsgModel model = new ComFrameMsgModel() { Data = frame, Details = "SubCmd: 0x" + frame.Data[0].ToString("x2").ToUpper() };

            if (frame.Data[0] == 0x01)
            {
                model.Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendOpenOrCloseAttachDp"].ToString();

                // Only a result byte of 0x00 sets isOpenAttachDpResult to true. Every other value
                // leaves it false and marks the displayed message as an error.
                if (frame.Data[1] == 0x00)
                {
                    model.Details = GetResultString(frame.Data[1], "Dict_Success");
                    isOpenAttachDpResult = true;
                }
                else if (frame.Data[1] == 0x01)
                {
                    model.Details = GetResultString(frame.Data[1], "Dict_Fail");
                    model.MsgType = Common.Enum.MsgType.Error;
                    isOpenAttachDpResult = false;
                }
                else
                {
                    model.Details = GetResultString(frame.Data[0], "Dict_Unknown");
                    model.MsgType = Common.Enum.MsgType.Error;
                    isOpenAttachDpResult = false;
                }

                SendToShowControl(model);
            }
            else if (frame.Data[0] == 0x02)
            {
                model.Description = SingletonInfo.GetInstance().globalresdic["Cmd_DownAttachDpInfo"].ToString();

                //来源类型
                if (frame.Data[1] == 0x00)
                {
                    model.Details += string.Format(", Source Type:{0}", SingletonInfo.GetInstance().globalresdic["Dict_UnKnown"]);
                }
                else if (frame.Data[1] == 0x01)
                {
                    model.Details += string.Format(", Source Type:{0}", SingletonInfo.GetInstance().globalresdic["Dict_LocalAreaNetwork"]);
                }
                else if (frame.Data[1] == 0x02)
                {
                    model.Details += string.Format(", Source Type:{0}", SingletonInfo.GetInstance().globalresdic["Dict_Wan"]);
                }
                else if (frame.Data[1] == 0x03)
                {
                    model.Details += string.Format(", Source Type:{0}", SingletonInfo.GetInstance().globalresdic["Dict_LocalTiming"]);
                }
                else if (frame.Data[1] == 0x04)
                {
                    model.Details += string.Format(", Source Type:{0}", SingletonInfo.GetInstance().globalresdic["Dict_WANSceneLinkage"]);
                }
                else if (frame.Data[1] == 0x05)
                {
                    model.Details += string.Format(", Source Type:{0}", SingletonInfo.GetInstance().globalresdic["Dict_ReliableChannel"]);
                }
                else if (frame.Data[1] == 0x06)
                {
                    model.Details += string.Format(", Source Type:{0}", SingletonInfo.GetInstance().globalresdic["Dict_Bluetooth"]);
                }
                else if (frame.Data[1] == 0x07)
                {
                    model.Details += string.Format(", Source Type:{0}", SingletonInfo.GetInstance().globalresdic["Dict_LocalSceneLinkage"]);
                }
                else if (frame.Data[1] == 0xF0)
                {
                    model.Details += string.Format(", Source Type:{0}", SingletonInfo.GetInstance().globalresdic["Dict_OfflineVoiceModule"]);
                }

                bool isSupport;

                // The bytes after the source type are the dp data. GetDpShowText renders them and
                // reports through isSupport whether they are supported. Unsupported data is shown
                // as an error and gets no reply.
                model.Details += ", " + dataPointBLL.GetDpShowText(frame.Data.Skip(2).ToArray(), DpInfo, out isSupport);

                if (!isSupport)
                {
                    model.MsgType = Common.Enum.MsgType.Error;
                }

                SendToShowControl(model);

                if (isSupport)
                {
                    //需要回复随意升级不要求下传dp数据
                    List<byte> listData = new List<byte>();
                    // The reply is 0x03, 0x02, the received source type byte and then the same dp
                    // bytes echoed back, sent as command 0x36.
                    listData.AddRange(new byte[] { 0x03, 0x02, frame.Data[1] });
                    listData.AddRange(frame.Data.Skip(2).ToArray());

                    SendData(PortSever, 0x36, listData.ToArray(), PortVer);
                }
            }
        }

        // 心跳检测方法
        private void BeatsTest(ComFrameModel frame)
        {
            ComFrameMsgModel msgModel = new ComFrameMsgModel() { Data = frame };

            // The first heartbeat after isFirstStart is set gets reply byte 0x00 and clears the
            // flag. Every later heartbeat gets 0x01.
            if (isFirstStart)
            {
                msgModel.Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendHeartBeatFirst"].ToString();
                SendToShowControl(msgModel);

                SendData(PortSever, 0x00, new byte[] { 0x00 }, PortVer);

                isFirstStart = false;
            }
            else
            {
                msgModel.Description = SingletonInfo.GetInstance().globalresdic["Cmd_HeartbeatInfoReq"].ToString();
                SendToShowControl(msgModel);

                SendData(PortSever, 0x00, new byte[] { 0x01 }, PortVer);
            }
        }

        // 获取产品信息方法
        private void GetProductInfo(ComFrameModel frame)
        {
            ComFrameMsgModel model = new ComFrameMsgModel() { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_QueryProductInfoReq"].ToString() };

            SendToShowControl(model);

            // PID, version and connection mode are always filled in. The optional fields stay
            // unset unless they are configured, and the object is turned into JSON by
            // GetRemoveNullJsonStr and sent as command 0x01.
            PrdInfoModel prdInfo = new PrdInfoModel()
            {
                Pid = DataModel.PID,
                Ver = DataModel.ProVer,
                Mode = (int)DataModel.NetConnectType.Key,
            };

            if (DataModel.SwitchingTimeExist.Key == ExistType.Customize)
            {
                prdInfo.SwitchTime = DataModel.SwitchingTime;
            }

            if (DataModel.DistributionNetworkMode.Key != Common.Enum.DistributionNetworkMode.Null)
            {
                prdInfo.NetMode = (int?)DataModel.DistributionNetworkMode.Key;
            }

            // The trim check skips an IR value made only of whitespace.
            if (!string.IsNullOrEmpty(DataModel.IRValue) && DataModel.IRValue.Trim() != "")
            {
                prdInfo.IRInfo = DataModel.IRValue;
            }

            // 当未设置低功耗配置时，不需要回复低功耗配置
            if (DataModel.LowPowerType.Key != LowPowerEnableType.Null)
            {
                prdInfo.LowFlag = (int?)DataModel.LowPowerType.Key;
            }

            // A firmware type of 0x00 counts as not configured, so FirmType is left out.
            if (DataModel.McuFirmwareType.Key != 0x00)
            {
                prdInfo.FirmType = DataModel.McuFirmwareType.Key;
            }

            SendData(PortSever, 0x1, GetRemoveNullJsonStr(prdInfo), PortVer);

            // NewFuncNotifyCmd runs only when an MCU OTA method is configured, and it always
            // follows the product-info reply.
            if (DataModel.McuOTAMethod.Key != Common.Enum.WiFi.WiFiNewFuncSeType.Null)
            {
                NewFuncNotifyCmd();
            }
        }

        // 获取MCU工作模式方法
        private void GetMCUWorkModel(ComFrameModel frame)
        {
            ComFrameMsgModel model = new ComFrameMsgModel() { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSenWorkMode"].ToString() };

            SendToShowControl(model);


            // In MCU-and-module mode the reply to command 0x02 carries no data. In every other
            // mode it carries the LED and reset port numbers, which must each fit a byte.
            if (DataModel.ModWorkModel.Key == ModuleWorkModel.MCUandModule)
            {
                SendData(PortSever, 0x02, null, PortVer);
            }
            else
            {
                // A null or out-of-range port broadcasts an error message through Messenger and
                // sends no reply. The LED port is checked first, so when both ports are bad only
                // the LED error is shown.
                if (DataModel.LedPort == null || DataModel.LedPort < 0 || DataModel.LedPort > 255)
                {
                    Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_LEDPortError"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                }
                else if (DataModel.ResetPort == null || DataModel.ResetPort < 0 || DataModel.ResetPort > 255)
                {
                    Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_ResetPortError"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                }
                else
                {
                    // The reply holds two bytes, the LED port first and then the reset port.
                    byte[] byteData = new byte[2] { (byte)DataModel.LedPort, (byte)DataModel.ResetPort };

                    SendData(PortSever, 0x02, byteData, PortVer);
                }
            }
        }
        #endregion
    }
}
