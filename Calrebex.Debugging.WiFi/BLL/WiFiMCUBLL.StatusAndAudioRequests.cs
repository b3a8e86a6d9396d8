/*
 * Turns incoming module frames into display messages for BLE tests, voice status, microphone mute,
 * speaker volume, audio loop tests, wake-up tests and MCU function settings, plus a lookup of
 * weather parameter numbers. Each Recv handler builds a ComFrameMsgModel around the frame, takes
 * its Description from the localized text table in SingletonInfo.globalresdic, and composes
 * Details from bytes of frame.Data. The message is then passed to SendToShowControl. Two branches
 * also send data back through PortSever after the message is shown and return early.
 * GetWeatherParam is separate: it matches a dotted parameter string against DataModel.WeatherList
 * keys.
 */
using System;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Debugging.WiFi.Model;

namespace Calrebex.Debugging.WiFi.BLL
{
    public partial class WiFiMCUBLL : BaseBLL
    {
        /// <summary>
        /// Data[0] selects the sub-command: 0x01 is the BLE function test, 0x02 opens BLE remote
        /// control, 0x03 is a BLE remote notice, and anything else is reported as a sub-command
        /// error.
        /// </summary>
        private void RecvBleFuncTest(ComFrameModel frame)
        {
            // This description covers sub-command 0x01 and the error path. The 0x02 and 0x03
            // branches replace it.
            var comFrameMsg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendBleFuncTest"].ToString()
            };

            if (frame.Data[0] == 0x01)
            {
                // For this sub-command, 0x00 in Data[1] means failure and 0x01 means success,
                // which is the reverse of sub-command 0x02. Only success sets MsgType.Default. The
                // other outcomes keep the MsgType the model was built with.
                if(frame.Data[1] == 0x00)
                {
                    comFrameMsg.Details += ", " + GetResultString(frame.Data[1], "Dict_Fail");
                    // On failure, Data[2] gives the reason: 0x00 means no beacon was found, 0x01
                    // means no key, and any other value is labelled unknown.
                    if(frame.Data[2] == 0x00)
                    {
                        comFrameMsg.Details += ", " + GetErrorString(frame.Data[2], "Dict_NoFindBleBeacon");
                    }
                    else if(frame.Data[2] == 0x01)
                    {
                        comFrameMsg.Details += ", " + GetErrorString(frame.Data[2], "Dict_NoKey");
                    }
                    else
                    {
                        comFrameMsg.Details += ", " + GetErrorString(frame.Data[2], "Dict_Unknown");
                    }
                }
                else if(frame.Data[1] == 0x01)
                {
                    comFrameMsg.MsgType = MsgType.Default;
                    // RSSI is printed as the raw unsigned byte in decimal, so 0xC4 shows as "RSSI:
                    // 196".
                    comFrameMsg.Details += string.Format(", {0}, RSSI: {1}",GetResultString(frame.Data[1], "Dict_Success"), frame.Data[2]);
                }
                else
                {
                    comFrameMsg.Details += ", " + GetResultString(frame.Data[1], "Dict_Unknown");
                }
            }
            else if(frame.Data[0] == 0x02)
            {
                comFrameMsg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendOpenBleRemCtrl"].ToString();
                if(frame.Data[1] == 0x00)
                {
                    comFrameMsg.MsgType = MsgType.Default;
                    comFrameMsg.Details += ", " + GetResultString(frame.Data[1], "Dict_Success");
                }
                else if(frame.Data[1] == 0x01)
                {
                    comFrameMsg.Details += ", " + GetResultString(frame.Data[1], "Dict_Fail");
                }
                else
                {
                    comFrameMsg.Details += ", " + GetErrorString(frame.Data[2], "Dict_Unknown");
                }
            }
            else if (frame.Data[0] == 0x03)
            {
                comFrameMsg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendBleRemoteNotice"].ToString();
                comFrameMsg.MsgType = MsgType.Default;
                // The ID is made from the two bytes Data[2] and Data[3] by Function.Byte2int.
                // Data[4] to Data[6] are each printed as two uppercase hex digits, so bytes 0x0A,
                // 0xFF, 0x01 show as "Control Command:0A,FF,01".
                comFrameMsg.Details += string.Format(", Control Type:{0}, ID:{1}, ", frame.Data[1],
                    Function.Byte2int(frame.Data.Skip(2).Take(2).ToArray()))
                        + "Control Command:" + frame.Data[4].ToString("x2").ToUpper()
                        + "," + frame.Data[5].ToString("x2").ToUpper()
                        + "," + frame.Data[6].ToString("x2").ToUpper();
                // Data[7] and Data[8] are read only when the second byte of DataLength is above 7.
                // They are joined without a separator, so 0x12 and 0x3F show as "Control
                // Data:123F".
                if (frame.DataLength[1] > 7)
                    comFrameMsg.Details += ", Control Data:" + frame.Data[7].ToString("x2").ToUpper() +
                        frame.Data[8].ToString("x2").ToUpper();
                // The notice is shown first, then data is sent back through PortSever. The return
                // skips the shared SendToShowControl call at the end, so the message is not shown
                // twice.
                SendToShowControl(comFrameMsg);
                PortSever.SendData<byte>(53, 3, PortVer);
                return;
            }
            else
            {
                comFrameMsg.Details += ", "+ SingletonInfo.GetInstance().globalresdic["Cmd_SubCmdError"].ToString();
            }
            SendToShowControl(comFrameMsg);
        }
        private void RecvStatusCode(ComFrameModel frame)
        {
            var comFrameMsg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendVoiceStatusCode"].ToString()
            };
            // Codes 0x00 to 0x06 map to known voice states. Any other value is shown as unknown
            // and is the only case here that is marked as an error.
            switch (frame.Data[0])
            {
                case 0x00:
                    comFrameMsg.Details = GetStatusString(frame.Data[0], "Dict_Free");
                    break;
                case 0x01:
                    comFrameMsg.Details = GetStatusString(frame.Data[0], "Dict_MicSilentState");
                    break;
                case 0x02:
                    comFrameMsg.Details = GetStatusString(frame.Data[0], "Dict_Awaken");
                    break;
                case 0x03:
                    comFrameMsg.Details = GetStatusString(frame.Data[0], "Dict_Recording");
                    break;
                case 0x04:
                    comFrameMsg.Details = GetStatusString(frame.Data[0], "Dict_Identifying");
                    break;
                case 0x05:
                    comFrameMsg.Details = GetStatusString(frame.Data[0], "Dict_IdentifySuccess");
                    break;
                case 0x06:
                    comFrameMsg.Details = GetStatusString(frame.Data[0], "Dict_RecognitionFailure");
                    break;
                default:
                    comFrameMsg.Details = GetStatusString(frame.Data[0], "Dict_Unknown");
                    comFrameMsg.MsgType = MsgType.Error;
                    break;
            }
            SendToShowControl(comFrameMsg);
        }
        private void RecvMicMuteSettings(ComFrameModel frame)
        {
            var comFrameMsg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendMicSlientSet"].ToString()
            };
            // Unlike RecvStatusCode, an unrecognized mute value is labelled unknown but its
            // MsgType is left unchanged.
            switch (frame.Data[0])
            {
                case 0x00:
                    comFrameMsg.Details = GetStatusString(frame.Data[0], "Dict_MICOpen");
                    break;
                case 0x01:
                    comFrameMsg.Details = GetStatusString(frame.Data[0], "Dict_MICMute");
                    break;
                default:
                    comFrameMsg.Details = GetStatusString(frame.Data[0], "Dict_Unknown");
                    break;
            }
            SendToShowControl(comFrameMsg);
        }
        private void RecvSpeakerVolume(ComFrameModel frame)
        {
            var comFrameMsg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendSpeakerVolume"].ToString()
            };
            // The volume byte is printed as a decimal number, so 0x1E shows as "Volume: 30".
            comFrameMsg.Details = string.Format("Volume: {0}", frame.Data[0]);
            SendToShowControl(comFrameMsg);
        }
        private void RecvAudioTest(ComFrameModel frame)
        {
            var comFrameMsg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendAudioTest"].ToString()
            };
            // Selects the audio loop test mode: 0x00 closes the test, 0x01 uses MIC1 and 0x02 uses
            // MIC2. Any other value is labelled unknown without changing MsgType.
            switch (frame.Data[0])
            {
                case 0x00:
                    comFrameMsg.Details = GetStatusString(frame.Data[0], "Dict_CloseAudioTest");
                    break;
                case 0x01:
                    comFrameMsg.Details = GetStatusString(frame.Data[0], "Dict_Mic1AudioLoopTest");
                    break;
                case 0x02:
                    comFrameMsg.Details = GetStatusString(frame.Data[0], "Dict_Mic2AudioLoopTest");
                    break;
                default:
                    comFrameMsg.Details = GetStatusString(frame.Data[0], "Dict_Unknown");
                    break;
            }
            SendToShowControl(comFrameMsg);
        }
        private void RecvWakeUpTest(ComFrameModel frame)
        {
            var comFrameMsg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendWakeUpTest"].ToString()
            };

            // Here 0x00 means success. Both failure and any unrecognized value mark the message as
            // an error.
            if (frame.Data[0] == 0x00)
            {
                comFrameMsg.Details = GetResultString(frame.Data[0], "Dict_Success");
            }
            else if (frame.Data[0] == 0x01)
            {
                comFrameMsg.Details = GetResultString(frame.Data[0], "Dict_Fail");
                comFrameMsg.MsgType = MsgType.Error;
            }
            else
            {
                comFrameMsg.MsgType = MsgType.Error;
                comFrameMsg.Details = GetResultString(frame.Data[0], "Dict_Unknown");
            }
            SendToShowControl(comFrameMsg);
        }
        private void RecvMcuFuncSet(ComFrameModel frame)
        {
            var comFrameMsg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_RecvModuleSendData"].ToString()
            };
            // Every sub-command starts its Details with its hex code, for example "SubCmd: 0x02".
            // The later branches append to this text.
            comFrameMsg.Details = "SubCmd: 0x" + frame.Data[0].ToString("x2").ToUpper();
            if (frame.Data[0] == 0x00)
            {
                comFrameMsg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendMCUFuncTest"].ToString();
                // Data[1] carries the result: 0x00 is success, while 0x01 and any other value mark
                // the message as an error.
                if (frame.Data[1] == 0x00)
                {
                    comFrameMsg.Details += ", " + GetResultString(frame.Data[1], "Dict_Success");
                }
                else if(frame.Data[1] == 0x01)
                {
                    comFrameMsg.Details += ", " + GetResultString(frame.Data[1], "Dict_Fail");
                    comFrameMsg.MsgType = MsgType.Error;
                }
                else
                {
                    comFrameMsg.MsgType = MsgType.Error;
                    comFrameMsg.Details += ", " + GetResultString(frame.Data[1], "Dict_Unknown");
                }
                SendToShowControl(comFrameMsg);
            }
            else if (frame.Data[0] == 0x01)
            {
                comFrameMsg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendExtendedStatus"].ToString();
                // Everything after the sub-command byte is decoded as UTF-8 JSON into a
                // ModuleFuncModel. Take(Length - 1) after Skip(1) keeps all remaining bytes.
                var modeuleFunc = JsonConvert.DeserializeObject<ModuleFuncModel>(Encoding.UTF8.GetString(frame.Data.Skip(1).Take(frame.Data.Length-1).ToArray()));
                comFrameMsg.Details += string.Format(", play: {0}, bt_play: {1}, alarm: {2}, ctrl_group: {3}",
                            modeuleFunc.Play, modeuleFunc.BtPlay, modeuleFunc.Alarm, modeuleFunc.CtrlGroup);
                SendToShowControl(comFrameMsg);
                // After display, the two-byte array {0x01, 0x00} is sent back through PortSever.
                // The return skips the shared display path below.
                PortSever.SendData<byte[]>(101, new byte[] { frame.Data[0], 0 }, PortVer);
                return;
            }
            else
            {
                // Sub-command 0x02 reports the wake-module result using the same 0x00 success and
                // 0x01 failure coding. Any other sub-command is still shown, with only the
                // "SubCmd" detail and the generic description set at construction.
                if (frame.Data[0] == 0x02)
                {
                    comFrameMsg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendWakeModule"].ToString();
                    if (frame.Data[1] == 0x00)
                    {
                        comFrameMsg.Details += ", " + GetResultString(frame.Data[1], "Dict_Success");
                    }
                    else if (frame.Data[1] == 0x01)
                    {
                        comFrameMsg.Details += ", " + GetResultString(frame.Data[1], "Dict_Fail");
                        comFrameMsg.MsgType = MsgType.Error;
                    }
                    else
                    {
                        comFrameMsg.MsgType = MsgType.Error;
                        comFrameMsg.Details += ", " + GetResultString(frame.Data[1], "Dict_Unknown");
                    }
                }
                SendToShowControl(comFrameMsg);
            }
        }
        /// <summary>
        /// Returns the number paired with a weather parameter name. If no WeatherList entry
        /// matches, it returns 2.
        /// </summary>
        private int GetWeatherParam(string param)
        {
            string newparam = param;
            // A parameter with three or more dot-separated parts loses its last part, so
            // "w.rain.1" becomes "w.rain". Two-part input such as "c.rain" is compared unchanged.
            if (param.Split('.').Length >= 3)
            {
                newparam = param.Substring(0, param.LastIndexOf("."));
            }
            var paramli = DataModel.WeatherList.ToList();
            for (int i = 0; i < paramli.Count; ++i)
            {
                // Each key is split on ';'. The first part is the name, which is accepted with
                // either a "w." or "c." prefix, and the second part is the value. For example, the
                // key "rain;5" matches "w.rain" and returns 5.
                var subik = paramli[i].Key.Split(';');
                if (newparam == "w." + subik[0] || newparam == "c." + subik[0])
                {
                    // int.Parse throws if the part after ';' is not an integer. The first matching
                    // key in list order wins.
                    return int.Parse(subik[1]);
                }
            }
            return 2;
        }
    }
}
