/*
 * Turns one sub-command frame from the module into a display message and, for two kinds of
 * notification, sends a reply to the module. RecvSubCmd reads the first data byte as the
 * sub-command. It takes a localized description from the global resource dictionary, then decodes
 * the bytes that follow into ", field" pieces appended to a running Details string. A value
 * outside a field's known set gets the unknown text and turns the message into an error, but the
 * remaining fields are still decoded. Replies go out through SendData before the finished message
 * is passed to SendToShowControl at the end.
 */
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Text;
using Calrebex.Debugging.CAT.Model;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model.Frame;

namespace Calrebex.Debugging.CAT.BLL
{
    public partial class CatMCUBLL : BaseBLL
    {
        /// <summary>
        /// frame.Data must hold at least the sub-command byte, because Data[0] is read
        /// unconditionally. Several branches index Data[1] to Data[4] without checking the length,
        /// so a frame that is too short throws IndexOutOfRangeException and no message is shown.
        /// </summary>
        private void RecvSubCmd(ComFrameModel frame)
        {
            // Details starts with the sub-command in upper-case hex. For Data[0] = 0x1a,
            // ToString("x2") gives "1a" and ToUpper turns it into "SubCmd: 0x1A". Every branch
            // below appends to this string.
            ComFrameMsgModel message = new ComFrameMsgModel
            {
                Data = frame,
                Details = "SubCmd: 0x" + frame.Data[0].ToString("x2").ToUpper()
            };
            // Work mode: only 0x00, 0x01 and 0x04 in Data[1] have names, so 0x02 and 0x03 land in
            // the unknown branch.
            if (frame.Data[0] == 0x01)
            {
                message.Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendCatWorkMode"].ToString();
                if (frame.Data[1] == 0x00)
                {
                    message.Details += $", {GetStatusString(frame.Data[1], "Dict_SmallestMode")}";
                }
                else if (frame.Data[1] == 0x01)
                {
                    message.Details += $", {GetStatusString(frame.Data[1], "Dict_FullFunctionMode")}";
                }
                else if (frame.Data[1] == 0x04)
                {
                    message.Details += $", {GetStatusString(frame.Data[1], "Dict_FlightMode")}";
                }
                else
                {
                    message.Details += $", {GetStatusString(frame.Data[1], "Dict_Unknown")}";
                    // Setting MsgType to Error is how every branch flags an unexpected byte. The
                    // text is still shown.
                    message.MsgType = MsgType.Error;
                }
            }
            else if (frame.Data[0] == 0x10)
            {
                // GNSS branches share a layout: Data[1] is a status byte where only 0x01 means
                // success, and any payload starts at index 2.
                message.Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendGNSSInfo"].ToString();
                if (frame.Data[1] == 0x01)
                {
                    message.Details += $", {GetStatusString(1, "Dict_Success")}";
                    // The position text is decoded only when DataLength[1] is above 2. Otherwise
                    // only the status is shown.
                    if (frame.DataLength[1] > 0x02)
                    {
                        // Skip(2) drops the sub-command and status bytes, and the rest is read as
                        // UTF-8 text.
                        message.Details += $", Position Information: {Encoding.UTF8.GetString(frame.Data.Skip(2).ToArray())}";
                    }
                }
                else
                {
                    // Any status other than 0x01 is reported as failure without setting the error
                    // type.
                    message.Details += $", {GetStatusString(0, "Dict_Fail")}";
                }
            }
            else if (frame.Data[0] == 0x11)
            {
                // Signal strength is the raw Data[2] byte, printed in decimal (0 to 255).
                message.Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendGNSSSignal"].ToString();
                if (frame.Data[1] == 0x01)
                {
                    message.Details += $", {GetStatusString(1, "Dict_Success")}";
                    if (frame.DataLength[1] > 0x02)
                        message.Details += $", Signal Strength: {frame.Data[2]}";
                }
                else
                {
                    message.Details += $", {GetStatusString(0, "Dict_Fail")}";
                }
            }
            else if (frame.Data[0] == 0x12)
            {
                message.Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendGNSSSpeed"].ToString();
                if (frame.Data[1] == 0x01)
                {
                    message.Details += $", {GetStatusString(1, "Dict_Success")}";
                    // Speed uses exactly the two bytes after the status, combined by
                    // Function.Byte2int. Bytes beyond index 3 are ignored.
                    if (frame.DataLength[1] > 0x02)
                        message.Details += $", Speed: {Function.Byte2int(frame.Data.Skip(2).Take(2).ToArray())}";
                }
                else
                {
                    message.Details += $", {GetStatusString(0, "Dict_Fail")}";
                }
            }
            else if (frame.Data[0] == 0x20)
            {
                message.Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendWiFiInfo"].ToString();
                // The WiFi report has no status byte. Data[1] is the AP count, and position text
                // is decoded only when DataLength[1] reaches 2.
                if (frame.DataLength[1] >= 1)
                    message.Details += $", Ap Number: {frame.Data[1]}";
                if (frame.DataLength[1] >= 2)
                {
                    message.Details += $", Position Information: {Encoding.UTF8.GetString(frame.Data.Skip(2).ToArray())}";
                }
            }
            else if (frame.Data[0] == 0x21)
            {
                // The LBS status decides success or fail. The position text below is appended
                // without a length check, so a two-byte Data gives an empty string from Skip(2).
                if (frame.Data[1] == 0x01)
                {
                    message.Details += $", {GetStatusString(1, "Dict_Success")}";
                }
                else
                {
                    message.Details += $", {GetStatusString(0, "Dict_Fail")}";
                }
                message.Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendLBSPosition"].ToString();
                message.Details += $", Position Information: {Encoding.UTF8.GetString(frame.Data.Skip(2).ToArray())}";
            }
            else if (frame.Data[0] == 0x22)
            {
                // Mains state: only 0x00 to 0x02 add text. Any other value adds nothing and leaves
                // MsgType unchanged.
                if (frame.Data[1] == 0x00)
                {
                    message.Details += $", {GetStatusString(0, "Dict_CloseMains")}";
                }
                else if (frame.Data[1] == 0x01)
                {
                    message.Details += $", {GetStatusString(1, "Dict_LoadingFirmware")}";
                }
                else if (frame.Data[1] == 0x02)
                {
                    message.Details += $", {GetStatusString(2, "Dict_FinishLoadFirmware")}";
                }
                message.Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendMainsState"].ToString();
            }
            else if (frame.Data[0] == 0x23)
            {
                // Call sub-commands are keyed by Data[1], and Data[2] carries the result or state
                // for the outgoing-call, answer, hang-up and state-query cases.
                if (frame.Data[1] == 0x00)
                {
                    // Description is appended with += on the new message, so it starts from
                    // whatever initial value the model holds.
                    message.Description += SingletonInfo.GetInstance().globalresdic["Cmd_ModSendIncomingCallReminder"].ToString();
                    message.Details += $", Phone Number:{Encoding.UTF8.GetString(frame.Data.Skip(2).ToArray())}";
                    // An incoming-call reminder is acknowledged at once with command 0x71 and the
                    // bytes 0x23 0x00, before the message is displayed. The other call
                    // sub-commands send no reply.
                    SendData(PortSever, 0x71, new byte[] { 0x23, 0x00 }, PortVer);
                }
                else if (frame.Data[1] == 0x01)
                {
                    message.Description += SingletonInfo.GetInstance().globalresdic["Cmd_McuSendCallOut"].ToString();
                    // For the outgoing call, 0x01 means success and 0x00 failure.
                    if (frame.Data[2] == 0x01)
                        message.Details += $", {GetResultString(frame.Data[2], "Dict_Success")}";
                    else if (frame.Data[2] == 0x00)
                        message.Details += $", {GetResultString(frame.Data[2], "Dict_Fail")}";
                    else
                    {
                        message.Details += $", {GetResultString(frame.Data[2], "Dict_Unknown")}";
                        message.MsgType = MsgType.Error;
                    }
                }
                else if (frame.Data[1] == 0x02)
                {
                    message.Description += SingletonInfo.GetInstance().globalresdic["Cmd_ModSendPhoneAnswer"].ToString();
                    // Answer and hang-up use the reverse mapping: 0x00 is success and 0x01 is
                    // failure.
                    if (frame.Data[2] == 0x00)
                        message.Details += $", {GetResultString(frame.Data[2], "Dict_Success")}";
                    else if (frame.Data[2] == 0x01)
                        message.Details += $", {GetResultString(frame.Data[2], "Dict_Fail")}";
                    else
                    {
                        message.Details += $", {GetResultString(frame.Data[2], "Dict_Unknown")}";
                        message.MsgType = MsgType.Error;
                    }
                }
                else if (frame.Data[1] == 0x03)
                {
                    message.Description += SingletonInfo.GetInstance().globalresdic["Cmd_ModSendPhoneHangUp"].ToString();
                    if (frame.Data[2] == 0x00)
                        message.Details += $", {GetResultString(frame.Data[2], "Dict_Success")}";
                    else if (frame.Data[2] == 0x01)
                        message.Details += $", {GetResultString(frame.Data[2], "Dict_Fail")}";
                    else
                    {
                        message.Details += $", {GetResultString(frame.Data[2], "Dict_Unknown")}";
                        message.MsgType = MsgType.Error;
                    }
                }
                else if (frame.Data[1] == 0x04)
                {
                    // Phone state query: 0x00 dialing, 0x01 idle, 0x02 call failed, 0x03 calling.
                    // Anything else is an error.
                    message.Description += SingletonInfo.GetInstance().globalresdic["Cmd_ModSendPhoneStateQuery"].ToString();
                    if (frame.Data[2] == 0x00)
                        message.Details += $", {GetResultString(frame.Data[2], "Dict_Dialing")}";
                    else if (frame.Data[2] == 0x01)
                        message.Details += $", {GetResultString(frame.Data[2], "Dict_Idle")}";
                    else if (frame.Data[2] == 0x02)
                        message.Details += $", {GetResultString(frame.Data[2], "Dict_CallFailed")}";
                    else if (frame.Data[2] == 0x03)
                        message.Details += $", {GetResultString(frame.Data[2], "Dict_Calling")}";
                    else
                    {
                        message.Details += $", {GetResultString(frame.Data[2], "Dict_Unknown")}";
                        message.MsgType = MsgType.Error;
                    }
                }
            }
            else if (frame.Data[0] == 0x24)
            {
                if (frame.Data[1] == 0x00)
                {
                    message.Description += SingletonInfo.GetInstance().globalresdic["Cmd_ModSendSMSNotify"].ToString();
                    // The SMS body after index 2 is decoded as GB2312, not UTF-8 as in the other
                    // branches, and then parsed as JSON. Malformed JSON throws inside JsonConvert,
                    // so neither the reply nor the message follows.
                    var smsObj = JsonConvert.DeserializeObject<SMSNotifyModel>(Encoding.GetEncoding("gb2312").GetString(frame.Data.Skip(2).ToArray()));
                    // The ?. operators keep a null parse result from throwing, and each field then
                    // prints as empty text.
                    message.Details += $", n:{smsObj?.PhoneNumber}, t:{smsObj?.Time}, c:{smsObj?.Message}";
                    // The SMS acknowledgement carries 0x24, 0x00 and the configured
                    // DataModel.MesNotifyResult.Key cast to byte, so the reply result is whatever
                    // is set there at the moment of receipt.
                    SendData(PortSever, 0x71, new byte[] { 0x24, 0x00, (byte)DataModel.MesNotifyResult.Key }, PortVer);
                }
                else if (frame.Data[1] == 0x01)
                {
                    message.Description += SingletonInfo.GetInstance().globalresdic["Cmd_ModSendMessage"].ToString();
                    // For sending a message, 0x01 means success and 0x00 failure, the same as the
                    // outgoing-call result.
                    if (frame.Data[2] == 0x01)
                        message.Details += $", {GetResultString(frame.Data[2], "Dict_Success")}";
                    else if (frame.Data[2] == 0x00)
                        message.Details += $", {GetResultString(frame.Data[2], "Dict_Fail")}";
                    else
                    {
                        message.Details += $", {GetResultString(frame.Data[2], "Dict_Unknown")}";
                        message.MsgType = MsgType.Error;
                    }
                }
            }
            else if (frame.Data[0] == 0x25)
            {
                // The power level is the raw Data[1] byte, shown in decimal.
                message.Description += SingletonInfo.GetInstance().globalresdic["Cmd_ModSendPowerQuery"].ToString();
                message.Details += $", Electricity:{frame.Data[1]}";
            }
            else if (frame.Data[0] == 0x26)
            {
                // Charge states 0x01 to 0x07 have names. 0x00 and anything above 0x07 are errors.
                message.Description += SingletonInfo.GetInstance().globalresdic["Cmd_ModSendChargeStateQuery"].ToString();
                if (frame.Data[1] == 0x01)
                    message.Details += $", {GetResultString(frame.Data[1], "Dict_StartCharging")}";
                else if (frame.Data[1] == 0x02)
                    message.Details += $", {GetResultString(frame.Data[1], "Dict_EndCharging")}";
                else if (frame.Data[1] == 0x03)
                    message.Details += $", {GetResultString(frame.Data[1], "Dict_LowerElectricity")}";
                else if (frame.Data[1] == 0x04)
                    message.Details += $", {GetResultString(frame.Data[1], "Dict_TooLowerElectricity")}";
                else if (frame.Data[1] == 0x05)
                    message.Details += $", {GetResultString(frame.Data[1], "Dict_BatteryUnplugged")}";
                else if (frame.Data[1] == 0x06)
                    message.Details += $", {GetResultString(frame.Data[1], "Dict_UnplugCharger")}";
                else if (frame.Data[1] == 0x07)
                    message.Details += $", {GetResultString(frame.Data[1], "Dict_ChargingFailure")}";
                else
                {
                    message.Details += $", {GetResultString(frame.Data[1], "Dict_Unknown")}";
                    message.MsgType = MsgType.Error;
                }
            }
            else if (frame.Data[0] == 0x27)
            {
                // SDK audio play decodes four independent fields: port in Data[1], control word in
                // Data[2], file format in Data[3] and status in Data[4]. Each is checked on its
                // own, so one unknown value does not stop the others from being appended.
                message.Description += SingletonInfo.GetInstance().globalresdic["Cmd_ModSendSDKAudioPlay"].ToString();
                if (frame.Data[1] == 0x00)
                    message.Details += $", {GetDataString("port", frame.Data[1], "Dict_LocalTrumpt")}";
                else if (frame.Data[1] == 0x01)
                    message.Details += $", {GetDataString("port", frame.Data[1], "Dict_UplinkPlay")}";
                else
                {
                    message.Details += $", {GetDataString("port", frame.Data[1], "Dict_Unknown")}";
                    message.MsgType = MsgType.Error;
                }
                if (frame.Data[2] == 0x00)
                    message.Details += $", {GetDataString("control word", frame.Data[2], "Dict_Stop")}";
                else if (frame.Data[2] == 0x01)
                    message.Details += $", {GetDataString("control word", frame.Data[2], "Dict_Play")}";
                else if (frame.Data[2] == 0x02)
                    message.Details += $", {GetDataString("control word", frame.Data[2], "Dict_Pause")}";
                else if (frame.Data[2] == 0x03)
                    message.Details += $", {GetDataString("control word", frame.Data[2], "Dict_Restore")}";
                else
                {
                    message.Details += $", {GetDataString("control word", frame.Data[2], "Dict_Unknown")}";
                    message.MsgType = MsgType.Error;
                }
                // Formats 0x01 to 0x05 are labelled by indexing DataModel.SDKAudioFileFormatType
                // with the same code. Other codes go through GetDataString with the unknown text.
                if (frame.Data[3] == 0x01)
                    message.Details += $", file format:{frame.Data[3]}({DataModel.SDKAudioFileFormatType[0x01]})";
                else if (frame.Data[3] == 0x02)
                    message.Details += $", file format:{frame.Data[3]}({DataModel.SDKAudioFileFormatType[0x02]})";
                else if (frame.Data[3] == 0x03)
                    message.Details += $", file format:{frame.Data[3]}({DataModel.SDKAudioFileFormatType[0x03]})";
                else if (frame.Data[3] == 0x04)
                    message.Details += $", file format:{frame.Data[3]}({DataModel.SDKAudioFileFormatType[0x04]})";
                else if (frame.Data[3] == 0x05)
                    message.Details += $", file format:{frame.Data[3]}({DataModel.SDKAudioFileFormatType[0x05]})";
                else
                {
                    message.Details += $", {GetDataString("file format", frame.Data[3], "Dict_Unknown")}";
                    message.MsgType = MsgType.Error;
                }
                // In this status byte, 0x00 means success and 0x01 failure, the opposite of the
                // GNSS status bytes.
                if (frame.Data[4] == 0x00)
                    message.Details += $", {GetStatusString(frame.Data[4], "Dict_Success")}";
                else if (frame.Data[4] == 0x01)
                    message.Details += $", {GetStatusString(frame.Data[4], "Dict_Fail")}";
                else
                {
                    message.Details += $", {GetStatusString(frame.Data[4], "Dict_Unknown")}";
                    message.MsgType = MsgType.Error;
                }
            }
            else if (frame.Data[0] == 0x28)
            {
                // Audio state query: Data[1] is the playback state (free, playing, aborted,
                // finished), and Data[2] is a result where 0x00 is success.
                message.Description += SingletonInfo.GetInstance().globalresdic["Cmd_ModSendAudioStateQuery"].ToString();
                if (frame.Data[1] == 0x00)
                    message.Details += $", {GetStatusString(frame.Data[1], "Dict_Free")}";
                else if (frame.Data[1] == 0x01)
                    message.Details += $", {GetStatusString(frame.Data[1], "Dict_Playing")}";
                else if (frame.Data[1] == 0x02)
                    message.Details += $", {GetStatusString(frame.Data[1], "Dict_AbortedPlay")}";
                else if (frame.Data[1] == 0x03)
                    message.Details += $", {GetStatusString(frame.Data[1], "Dict_FinishPlay")}";
                else
                {
                    message.Details += $", {GetStatusString(frame.Data[1], "Dict_Unknown")}";
                    message.MsgType = MsgType.Error;
                }
                if (frame.Data[2] == 0x00)
                    message.Details += $", {GetResultString(frame.Data[2], "Dict_Success")}";
                else if (frame.Data[2] == 0x01)
                    message.Details += $", {GetResultString(frame.Data[2], "Dict_Fail")}";
                else
                {
                    message.Details += $", {GetResultString(frame.Data[2], "Dict_Unknown")}";
                    message.MsgType = MsgType.Error;
                }
            }
            else if (frame.Data[0] == 0x30)
            {
                // Three on/off flags follow in order: gnss, wifi, lbs. An unknown value drops the
                // label prefix, so Details shows only the unknown text for that slot.
                message.Description += SingletonInfo.GetInstance().globalresdic["Cmd_ModSendGetStarUpFcuntionService"].ToString();
                if (frame.Data[1] == 0x00)
                    message.Details += $", gnss:{GetStatusString(frame.Data[1], "Dict_Close")}";
                else if (frame.Data[1] == 0x01)
                    message.Details += $", gnss:{GetStatusString(frame.Data[1], "Dict_StartUp")}";
                else
                {
                    message.Details += $", {GetStatusString(frame.Data[1], "Dict_Unknown")}";
                    message.MsgType = MsgType.Error;
                }
                if (frame.Data[2] == 0x00)
                    message.Details += $", wifi:{GetStatusString(frame.Data[2], "Dict_Close")}";
                else if (frame.Data[2] == 0x01)
                    message.Details += $", wifi:{GetStatusString(frame.Data[2], "Dict_StartUp")}";
                else
                {
                    message.Details += $", {GetStatusString(frame.Data[2], "Dict_Unknown")}";
                    message.MsgType = MsgType.Error;
                }
                if (frame.Data[3] == 0x00)
                    message.Details += $", lbs:{GetStatusString(frame.Data[3], "Dict_Close")}";
                else if (frame.Data[3] == 0x01)
                    message.Details += $", lbs:{GetStatusString(frame.Data[3], "Dict_StartUp")}";
                else
                {
                    message.Details += $", {GetStatusString(frame.Data[3], "Dict_Unknown")}";
                    message.MsgType = MsgType.Error;
                }
            }
            else
            {
                // Every sub-command not matched above ends up here: the identifier reports 0x02 to
                // 0x04 and any unlisted code. log holds the label printed before the value.
                var log = "";
                if (frame.Data[0] == 0x02)
                {
                    log = "IMSI: ";
                    message.Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendIMSI"].ToString();
                }
                else if (frame.Data[0] == 0x03)
                {
                    log = "IMCI: ";
                    message.Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendIMCI"].ToString();
                }
                else if (frame.Data[0] == 0x04)
                {
                    log = "IMEI: ";
                    message.Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendGetIMEI"].ToString();
                }
                else
                {
                    // An unlisted sub-command gets a generic description, and log stays empty.
                    message.Description = SingletonInfo.GetInstance().globalresdic["Cmd_RecvModuleSendData"].ToString();
                }
                // This branch checks frame.Data.Length itself, not DataLength. A frame holding
                // only the sub-command byte is treated as carrying no value.
                if (frame.Data.Length <= 1)
                {
                    // The resource key is built from the label. "IMSI: " is trimmed of ':' and ' '
                    // to "IMSI", which gives "Cmd_IMSIIsNull". With an empty log the key becomes
                    // "Cmd_IsNull".
                    message.Details += $", {SingletonInfo.GetInstance().globalresdic["Cmd_" + log.TrimEnd(':', ' ') + "IsNull"].ToString()}";
                    message.MsgType = MsgType.Error;
                }
                else
                {
                    // These replies have no status byte, so Skip(1) decodes everything after the
                    // sub-command as UTF-8.
                    message.Details += $", {log}{Encoding.UTF8.GetString(frame.Data.Skip(1).ToArray())}";
                }
            }
            // Every branch falls through to this single call, so each received frame produces
            // exactly one displayed message unless an exception was thrown earlier.
            SendToShowControl(message);
        }
    }
}
