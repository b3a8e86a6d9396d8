/*
 * Handles the frames the module sends to the MCU side, one private method per command. Each
 * handler builds a ComFrameMsgModel that keeps the raw frame, looks up a localized Description in
 * the shared globalresdic, decodes frame.Data into Details, marks failures as MsgType.Error and
 * passes the message to SendToShowControl. Some handlers also update DataModel (network status,
 * product version) or reply through PortSever.SendData with PortVer. The upgrade handlers share
 * otaSavedFilePath: StartUpdate creates the path, and TransferUpdateFile writes chunks to it, so
 * StartUpdate must run first. The DP handlers depend on the loaded DpInfo.
 */
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Enum.CAT;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Model.Frame;

namespace Calrebex.Debugging.CAT.BLL
{
    /// <summary>
    /// CAT单片机面板BLL层
    /// </summary>
    public partial class CatMCUBLL : BaseBLL
    {

        #region 模组

        /// <summary>
        /// 获取当前联网状态
        /// </summary>
        private void GetNetStatus(ComFrameModel frame)
        {
            // The raw frame travels with the message as Data, and only Description comes from the
            // resource dictionary. The same pattern is used by every handler below.
            ComFrameMsgModel msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendCurrentNetStatus"].ToString(),
            };

            // Byte 0 is the network status code. Codes 0 to 5 each map to one NetStatusType, which
            // is also stored in DataModel.CurrentNetworkStatus so that later code sees the latest
            // state.
            if (frame.Data[0] == 0)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_SIMNotConnect");
                DataModel.CurrentNetworkStatus = NetStatusType.SIMNotConnect;
            }
            else if (frame.Data[0] == 1)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_SearchNet");
                DataModel.CurrentNetworkStatus = NetStatusType.SearchNet;
            }
            else if (frame.Data[0] == 2)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_RegisterNotCon");
                DataModel.CurrentNetworkStatus = NetStatusType.RegisterNotCon;
            }
            else if (frame.Data[0] == 3)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_ConnNetGetIP");
                DataModel.CurrentNetworkStatus = NetStatusType.ConnNetGetIP;
            }
            else if (frame.Data[0] == 4)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_ConnectCloud");
                DataModel.CurrentNetworkStatus = NetStatusType.ConnectCloud;
            }
            else if (frame.Data[0] == 5)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_SimRefuseRegister");
                DataModel.CurrentNetworkStatus = NetStatusType.SimRefuseRegister;
            }
            else
            {
                // Any other code, for example 6, resets the stored status to None and is shown as
                // an error. The raw byte is still passed to GetStatusString, so the value appears
                // in the text.
                msg.Details = GetStatusString(frame.Data[0], "Dict_Unknown");
                DataModel.CurrentNetworkStatus = NetStatusType.None;
                msg.MsgType = MsgType.Error;
            }

            // The message is shown only after DataModel has been updated. No reply is sent to the
            // module for this command.
            SendToShowControl(msg);
        }

        /// <summary>
        /// 上报接收到心跳包
        /// </summary>
        private void ReportCloseHeart(ComFrameModel frame)
        {
            // Only the receipt is displayed. The payload is not inspected and nothing is sent
            // back.
            ComFrameMsgModel msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendCloseHeartbeat"].ToString(),
            };
            SendToShowControl(msg);
        }

        /// <summary>
        /// 获取信号强度
        /// </summary>
        private void GetSignalStrength(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendCurrentRSSI"].ToString(),
            };
            // Byte 0 holds the signal value itself, and 0 counts as failure. Any other value, for
            // example 25, is printed directly as "RSSI: 25".
            if (frame.Data[0] == 0)
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_Fail");
                msg.MsgType = MsgType.Error;
            }
            else
            {
                msg.Details = string.Format("RSSI: {0}", frame.Data[0]);
            }

            SendToShowControl(msg);
        }

        /// <summary>
        /// 获取本地时间
        /// </summary>
        private void GetLocalTime(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendLocalTime"].ToString(),
            };

            // Only a status byte of exactly 1 counts as success. Note that 0 is a failure here.
            if (frame.Data[0] != 1)
            {
                msg.Details = GetResultString(frame.Data[0], "Cmd_GetLocalTimeFail");
                msg.MsgType = MsgType.Error;
            }
            else
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_Success");
                // The seven bytes after the status byte (Data[1] to Data[7]) form the date for
                // GetDateStr. If the frame is shorter, Skip/Take returns fewer bytes instead of
                // throwing.
                msg.Details += ", LocalTime: " + GetDateStr(frame.Data.Skip(1).Take(7).ToArray());
            }
            SendToShowControl(msg);
        }

        /// <summary>
        /// 获取绿色时段
        /// </summary>
        private void GetSystemTime(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendGreenTime"].ToString(),
            };

            // The layout matches the local-time reply: status byte 1 means success. On success,
            // six bytes rather than seven follow, and they go to GetTimeStr.
            if (frame.Data[0] != 1)
            {
                msg.Details = GetResultString(frame.Data[0], "Cmd_GetGreenTimeFail");
                msg.MsgType = MsgType.Error;
            }
            else
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_Success");
                msg.Details += ", GreenTime: " + GetTimeStr(frame.Data.Skip(1).Take(6).ToArray());
            }
            SendToShowControl(msg);
        }

        /// <summary>
        ///进入产测模式会通知mcu工作模式
        /// </summary>
        private void SetCatWorkMode(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendSetWorkMode"].ToString(),
            };
            // This reply uses the opposite convention from the time replies: 0 is success, 1 is
            // failure. Any other value is shown as unknown and flagged as an error.
            if (frame.Data[0] == 0)
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_Success");
            }
            else if (frame.Data[0] == 1)
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_Fail");
                msg.MsgType = MsgType.Error;
            }
            else
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_Unknown");
                msg.MsgType = MsgType.Error;
            }

            SendToShowControl(msg);
        }

        /// <summary>
        ///重置模组
        /// </summary>
        private void Reset(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModuleResetRsp"].ToString(),
            };
            // The reset acknowledgement is only displayed, with no reply and no state change.
            SendToShowControl(msg);
        }

        /// <summary>
        /// 模组下发DP命令，以状态上报回复
        /// </summary>
        private void RecvCmdDown(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_DownDpInfo"].ToString(),
            };
            bool dpSucc;
            // GetDpShowText decodes the DP payload against the loaded DpInfo. It returns the
            // display text and reports through dpSucc whether decoding worked.
            msg.Details = dataPointBLL.GetDpShowText(frame.Data, DpInfo, out dpSucc);
            if (!dpSucc)
                msg.MsgType = MsgType.Error;
            SendToShowControl(msg);

            // Only a payload that decoded successfully is echoed back unchanged with
            // McuReportRealTimeReq as a status report. A failed decode is shown as an error and
            // nothing is reported.
            if (dpSucc)
                PortSever.SendData(CatCmdCommon.McuReportRealTimeReq, frame.Data, PortVer);
        }

        /// <summary>
        /// 模组查询状态，上报DP文件的每个DP
        /// </summary>
        private void RecvQueryStatus(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModuleQueryStatusReq"].ToString(),
            };
            SendToShowControl(msg);

            // If no DP file is loaded, the null-conditional chain skips reporting entirely, and
            // only the query itself is shown.
            DpInfo?.Dp_Data?.ForEach(p =>
            {
                // Only DPs of type "obj" that are not download-only are reported, each in its own
                // frame. The frame starts with the DP id byte, and SetObjDpInfo appends the rest
                // of that DP's data.
                if (p.Type == "obj" && p.Mode != GlobalParas.DpOnlyDown)
                {
                    List<byte> dpList = new List<byte> { (byte)p.Id };
                    SetObjDpInfo(p, dpList);
                    PortSever.SendData(CatCmdCommon.McuReportRealTimeReq, dpList.ToArray(), PortVer);
                }
            });
        }

        /// <summary>
        /// 模组启动MCU升级，回复选择的升级包大小
        /// </summary>
        private void StartUpdate(ComFrameModel frame)
        {
            // The first four payload bytes give the total file size, converted by BytetoIn32. The
            // pack size shown is the locally configured one, not a value from the frame.
            ComFrameMsgModel msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendStartUpgrade"].ToString(),
                Details = string.Format("FileSize: {0} Byte, PackSize: {1} Byte", Function.BytetoIn32(frame.Data.Take(4).ToArray()), DataModel.McuOtaPackSize.Key),
            };
            SendToShowControl(msg);

            // Each upgrade gets a fresh file under specifyProtocolDir, with a timestamp down to
            // milliseconds in the name. TransferUpdateFile later writes every chunk to this same
            // path.
            otaSavedFilePath = Path.Combine(specifyProtocolDir, "update_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".bin");
            // The configured pack size is sent as a code: 1024 becomes 2, 512 becomes 1, and any
            // other size becomes 0. For example, a pack size of 512 sends the byte 1.
            PortSever.SendData(CatCmdCommon.StartUpgradeReq, (byte)(DataModel.McuOtaPackSize.Key == 1024 ? 2 : DataModel.McuOtaPackSize.Key == 512 ? 1 : 0), PortVer);
        }

        /// <summary>
        /// 模组传输升级包：保存到升级文件，回复收到
        /// </summary>
        private void TransferUpdateFile(ComFrameModel frame)
        {
            // Each chunk starts with a four-byte offset, which is decoded for display. The chunk
            // data follows the offset.
            ComFrameMsgModel msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendMcuFileInfo"].ToString(),
                Details = string.Format("Offset: {0}", Function.BytetoIn32(frame.Data.Take(4).ToArray())),
            };
            // A frame holding only the four offset bytes marks the end of the transfer. The saved
            // file path is then shown, and DataModel.ProVer is switched to ProUpgradedVer, so
            // later product-info replies report the new version.
            if (frame.Data.Length == 4)
            {
                msg.Details += ", File: " + otaSavedFilePath;
                DataModel.ProVer = DataModel.ProUpgradedVer;
            }
            SendToShowControl(msg);

            // SaveFile receives the bytes after the offset plus the end-of-transfer flag. The
            // offset itself is only displayed and is not passed to SaveFile.
            SaveFile(otaSavedFilePath, frame.Data.Skip(4).ToArray(), frame.Data.Length == 4);
            // Every chunk, including the final empty one, is acknowledged with an empty payload.
            PortSever.SendData(CatCmdCommon.TransOtaFileReq, null, PortVer);
        }

        /// <summary>
        /// 模组回复同步状态上报结果
        /// </summary>
        private void SyncStatus(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendSynchronizedReport"].ToString(),
            };
            // A byte of 0x01 means the synchronized report succeeded, and any other value is shown
            // as a failure.
            if (frame.Data[0] == 0x01)
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_Success");
            }
            else
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_Fail");
                msg.MsgType = MsgType.Error;
            }
            SendToShowControl(msg);
        }

        /// <summary>
        /// 模组回复功能检测
        /// </summary>
        private void RecvCheckModuleFunc(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendFuncTest"].ToString(),
            };
            // The first four bytes are the SIM, authorization and calibration states, each shown
            // as the raw value and its enum name, followed by the raw RSSI. The frame must carry
            // at least four bytes.
            msg.Details = string.Format("SIM: {0}({1}), Auth: {2}({3}), Calibrate: {4}({5}), RSSI: {6}",
                frame.Data[0], GetEnumShow<ModuleFunctionSIM>(frame.Data[0], out _),
                frame.Data[1], GetEnumShow<ModuleFunctionAuth>(frame.Data[1], out _),
                frame.Data[2], GetEnumShow<ModuleFunctionCalibrate>(frame.Data[2], out _), frame.Data[3]);
            SendToShowControl(msg);
        }

        /// <summary>
        /// 模组回复可用内存
        /// </summary>
        private void RecvQueryMemory(ComFrameModel frame)
        {
            // The four-byte value is converted with BytetoIn32 and shown without units.
            ComFrameMsgModel msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendGetMemory"].ToString(),
                Details = string.Format("Memory: {0}", Function.BytetoIn32(frame.Data.Take(4).ToArray())),
            };
            SendToShowControl(msg);
        }

        /// <summary>
        /// 模组回复开启天气服务
        /// </summary>
        private void OpenWeatherFunction(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendOpenWeatherFunc"].ToString(),
            };
            // Only 0x01 means success. On failure a second byte carries the reason.
            if (frame.Data[0] == 0x01)
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_Success");
            }
            else
            {
                // On failure, the reason byte maps as follows: 1 is illegal data format, 2 is an
                // abnormal error, and any other value is unknown. This requires a second payload
                // byte.
                msg.Details = GetResultString(frame.Data[0], "Dict_Fail") + ", " + GetErrorString(frame.Data[1], frame.Data[1] == 1 ? "Dict_IllegalDataFormat" : frame.Data[1] == 2 ? "Dict_AbnormalError" : "Dict_Unknown");
                msg.MsgType = MsgType.Error;
            }
            SendToShowControl(msg);
        }

        /// <summary>
        /// 模组发送天气数据
        /// </summary>
        private void SendWeatherData(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendWeatherInfo"].ToString(),
            };
            // Any status other than 0x01 is a failure. Reason byte 1 means no authority, and
            // everything else is shown as unknown.
            if (frame.Data[0] != 0x01)
            {
                msg.Details = GetResultString(frame.Data[0], "Cmd_SendWeatherFail") + ", " + GetErrorString(frame.Data[1], frame.Data[1] == 1 ? "Dict_NoAuthority" : "Dict_Unknown");
                msg.MsgType = MsgType.Error;
            }
            else
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_Success");
                //每项：名称长度、名称、类型（0整型/1字符串）、值长度、值
                int i = 1;
                // The items are read back to back from index 1 until the end of the payload. For
                // example, with 01 03 'a' 'b' 'c' 00 04 v0 v1 v2 v3, the loop yields one item,
                // "abc", read as an integer from v0..v3.
                while (i < frame.Data.Length)
                {
                    // At index i, Data[i] is the name length, and the name follows immediately.
                    // With i=1 and a length of 3, the name is Data[2] to Data[4].
                    string name = Encoding.UTF8.GetString(frame.Data, i + 1, frame.Data[i]);
                    // After this step i points at the type byte. In the example, 1+3+1 = 5.
                    i += frame.Data[i] + 1;
                    // Data[i+1] is the value length, and the value starts at i+2. In the example,
                    // Take(4) from index 7 yields Data[7] to Data[10].
                    byte[] value = frame.Data.Skip(i + 2).Take(frame.Data[i + 1]).ToArray();
                    // Type byte 0 decodes the value as a BytetoIn32 integer, and any other type
                    // decodes it as a UTF-8 string.
                    msg.Details += string.Format(", {0}: {1}", name, frame.Data[i] == 0 ? Function.BytetoIn32(value).ToString() : Encoding.UTF8.GetString(value));
                    // Skipping the type byte, the length byte and the value moves i to the next
                    // item. In the example, 5+4+2 = 11, which equals the payload length, so the
                    // loop ends.
                    i += frame.Data[i + 1] + 2;
                }
            }
            SendToShowControl(msg);
        }

        /// <summary>
        /// 模组回复MAC地址
        /// </summary>
        private void RecvGetMac(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendGetModuleMac"].ToString(),
            };
            // For this reply, 0x00 is success, and all remaining bytes are shown as hex for the
            // MAC.
            if (frame.Data[0] == 0x00)
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_Success") + ", MAC: " + Function.ByteToHexStr(frame.Data.Skip(1).ToArray());
            }
            else
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_Fail");
                msg.MsgType = MsgType.Error;
            }
            SendToShowControl(msg);
        }

        /// <summary>
        /// 模组回复设置类子命令（GNSS、Wi-Fi定位、主电源、音量）
        /// </summary>
        private void RecvSpecialSubCmd(ComFrameModel frame)
        {
            // Byte 0 is the echoed sub-command, shown as two uppercase hex digits; for example, 10
            // becomes "SubCmd: 0x0A".
            ComFrameMsgModel msg = new ComFrameMsgModel()
            {
                Data = frame,
                Details = "SubCmd: 0x" + frame.Data[0].ToString("x2").ToUpper()
            };
            // The description is chosen by sub-command. Any value not matched here falls through
            // to the Wi-Fi positioning description.
            if (frame.Data[0] == CatCmdCommon.McuSendGNSSPositionReq)
                msg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendGNSSPosition"].ToString();
            else if (frame.Data[0] == CatCmdCommon.McuSendResetGNSSReq)
                msg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendResetGNSS"].ToString();
            else if (frame.Data[0] == CatCmdCommon.McuSendMainPowerReq)
                msg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendMainPower"].ToString();
            else if (frame.Data[0] == CatCmdCommon.McuSendGnssSwitchReq)
                msg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendGnssSwitch"].ToString();
            else if (frame.Data[0] == CatCmdCommon.McuSendVolumeSetReq)
                msg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendVolumeSet"].ToString();
            else
                msg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendWiFiPosition"].ToString();

            // The volume reply has its own layout. Byte 1 is the volume type (1 is local, 2 is
            // conversation), and byte 2 is the result, where 0 means success.
            if (frame.Data[0] == CatCmdCommon.McuSendVolumeSetReq)
            {
                msg.Details += ", " + GetTypeString(frame.Data[1], frame.Data[1] == 1 ? "Dict_LocalVolume" : frame.Data[1] == 2 ? "Dict_ConverseVolume" : "Dict_Unknown");
                msg.Details += ", " + GetResultString(frame.Data[2], frame.Data[2] == 0 ? "Dict_Success" : "Dict_Fail");
                if (frame.Data[2] != 0)
                    msg.MsgType = MsgType.Error;
            }
            else if (frame.Data.Length > 1)
            {
                msg.Details += ", " + GetResultString(frame.Data[1], frame.Data[1] == 1 ? "Dict_Success" : "Dict_Fail");
                if (frame.Data[1] != 1)
                    msg.MsgType = MsgType.Error;
                // Only GNSS position replies carry a third byte, which is shown as the position
                // type.
                if (frame.Data[0] == CatCmdCommon.McuSendGNSSPositionReq)
                    msg.Details += string.Format(", Position Type: {0}", frame.Data[2]);
            }
            SendToShowControl(msg);
        }

        #endregion

        #region 单片机

        /// <summary>
        /// 获取MCU工作模式
        /// </summary>
        private void GetMCUWorkModel(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSenWorkMode"].ToString(),
            };
            SendToShowControl(msg);

            // The reply depends on the configured work mode. In MCUandModule mode, command 2 is
            // sent without a payload; in any other mode, the LED and reset port numbers are
            // included.
            if (DataModel.ModWorkModel.Key == ModuleWorkModel.MCUandModule)
            {
                PortSever.SendData(2, null, PortVer);
            }
            else
            {
                // Both ports must fit in one byte (0 to 255). The LED port is checked first. If
                // either port is invalid, a message goes out through Messenger and no reply
                // reaches the module.
                if (DataModel.LedPort == null || DataModel.LedPort < 0 || DataModel.LedPort > 255)
                {
                    Messenger.Default.Send((string)SingletonInfo.GetInstance().globalresdic["Msg_LEDPortError"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                }
                else if (DataModel.ResetPort == null || DataModel.ResetPort < 0 || DataModel.ResetPort > 255)
                {
                    Messenger.Default.Send((string)SingletonInfo.GetInstance().globalresdic["Msg_ResetPortError"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                }
                else
                {
                    // Payload order is the LED port, then the reset port.
                    byte[] data = new byte[2];
                    data[0] = (byte)DataModel.LedPort;
                    data[1] = (byte)DataModel.ResetPort;
                    PortSever.SendData(2, data, PortVer);
                }
            }
        }

        /// <summary>
        /// 获取联网状态
        /// 上报设备联网状态
        /// </summary>
        private void ReportDevConnectStatus(ComFrameModel frame)
        {

            ComFrameMsgModel msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModuleSendDevNetStatus"].ToString(),
            };

            // Device network status is only accepted in MCUandModule mode. In any other mode, the
            // frame is shown as an error, DataModel is not changed and nothing is acknowledged.
            if (DataModel.ModWorkModel.Key != ModuleWorkModel.MCUandModule)
            {
                msg.Details = SingletonInfo.GetInstance().globalresdic["Cmd_NoSupportNotInMCUandModule"].ToString();
                msg.MsgType = MsgType.Error;
                SendToShowControl(msg);
                return;
            }

            // The code-to-status mapping is the same as in GetNetStatus, so 0 to 5 set the
            // matching status and anything else resets it to None.
            if (frame.Data[0] == 0)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_SIMNotConnect");
                DataModel.CurrentNetworkStatus = NetStatusType.SIMNotConnect;
            }
            else if (frame.Data[0] == 1)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_SearchNet");
                DataModel.CurrentNetworkStatus = NetStatusType.SearchNet;
            }
            else if (frame.Data[0] == 2)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_RegisterNotCon");
                DataModel.CurrentNetworkStatus = NetStatusType.RegisterNotCon;
            }
            else if (frame.Data[0] == 3)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_ConnNetGetIP");
                DataModel.CurrentNetworkStatus = NetStatusType.ConnNetGetIP;
            }
            else if (frame.Data[0] == 4)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_ConnectCloud");
                DataModel.CurrentNetworkStatus = NetStatusType.ConnectCloud;
            }
            else if (frame.Data[0] == 5)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_SimRefuseRegister");
                DataModel.CurrentNetworkStatus = NetStatusType.SimRefuseRegister;
            }
            else
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_Unknown");
                DataModel.CurrentNetworkStatus = NetStatusType.None;
                msg.MsgType = MsgType.Error;
            }

            SendToShowControl(msg);
            // After the status is stored and shown, the report is acknowledged with command 3 and
            // an empty payload.
            PortSever.SendData(3, null, PortVer);
        }

        /// <summary>
        /// 获取产品信息
        /// </summary>
        private void GetProductInfo(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_QueryProductInfoReq"].ToString(),
            };
            // The request is shown first, and the product information is then sent back as the
            // reply.
            SendToShowControl(msg);

            //发送反馈给MCU
            CatPrdInfoModel deviceInfo = new CatPrdInfoModel()
            {
                Pid = DataModel.PID,
                Ver = DataModel.ProVer,
                Power = DataModel.PowerType.Key==PowerConsumptionMode.NormalPower?0:1,
            };
            // The APN is set only when one is configured. Otherwise it keeps whatever default
            // CatPrdInfoModel gives it. The power field is 0 for NormalPower and 1 for any other
            // mode.
            if (!string.IsNullOrEmpty(DataModel.ConfigApn))
                deviceInfo.Apn = DataModel.ConfigApn;

            // The model is turned into a JSON string by GetRemoveNullJsonStr and sent as command
            // 1. The version reflects ProVer, which a finished OTA transfer may have updated.
            PortSever.SendData(1, GetRemoveNullJsonStr(deviceInfo), PortVer);
        }
        #endregion

    }


}
