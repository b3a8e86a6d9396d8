/*
 * Turns one received frame from the module into a log entry for the display and, for some
 * sub-commands, answers the module. The first data byte selects the sub-command, which picks a
 * localized description. The second byte is read as a result, type or status code and appended to
 * the details text. Codes other than the expected ones mark the entry as an error. After
 * SendToShowControl shows the entry, four sub-commands get a fixed reply through PortSever. The
 * session id is written to DataModel, and the test-mode reply depends on DataModel.ControlResult.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Debugging.Common.View;
using Calrebex.Debugging.WiFi.Model;

namespace Calrebex.Debugging.WiFi.BLL
{
    public partial class WiFiMCUBLL : BaseBLL
    {
        /// <summary>
        /// Expects frame.Data to hold at least the sub-command byte. The branches that read Data[1]
        /// need a second byte, and a shorter array throws IndexOutOfRangeException.
        /// </summary>
        private void RecvModuleExpandingServices(ComFrameModel frame)
        {
            // Starts from a generic description, which stays in place when the sub-command matches
            // no branch below; the details then hold only the SubCmd text.
            ComFrameMsgModel sendModel = new ComFrameMsgModel() { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_RecvModuleSendData"].ToString() };
            // Formats the sub-command as two uppercase hex digits, so 0x0a becomes "SubCmd: 0x0A".
            // Each branch appends to this prefix with ", ".
            sendModel.Details = "SubCmd: 0x" + frame.Data[0].ToString("x2").ToUpper();
            if (frame.Data[0] == (byte)ServerCmdType.OpenServicesRequest)
            {
                sendModel.Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendOpenModuleTimeServer"].ToString();
                // In this block 0x00 means success, and any other value, whether 0x01 or
                // unexpected, is flagged as an error.
                if (frame.Data[1] == 0x00)
                {
                    sendModel.Details = sendModel.Details + ", " + GetResultString(frame.Data[1], "Dict_Success");
                }
                else if (frame.Data[1] == 0x01)
                {
                    sendModel.Details = sendModel.Details + ", " + GetResultString(frame.Data[1], "Dict_Fail");
                    sendModel.MsgType = MsgType.Error;
                }
                else
                {
                    sendModel.MsgType = MsgType.Error;
                    sendModel.Details = sendModel.Details + ", " + GetResultString(frame.Data[1], "Dict_Unknown");
                }
            }
            else if (frame.Data[0] == (byte)ServerCmdType.LocalTimeSync)
            {
                sendModel.Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendTime"].ToString();
                // Both known time types read the same seven bytes that follow the type byte and
                // pass them to GetDateStr. Any other type value shows no time and is flagged as an
                // error.
                if (frame.Data[1] == 0)
                {
                    sendModel.Details = sendModel.Details + ", " + GetTypeString(frame.Data[1], "Dict_GreenTime") + ", Time: " + GetDateStr(frame.Data.Skip(2).Take(7).ToArray());
                }
                else if (frame.Data[1] == 1)
                {
                    sendModel.Details = sendModel.Details + ", " + GetTypeString(frame.Data[1], "Dict_LocalTime") + ", Time: " + GetDateStr(frame.Data.Skip(2).Take(7).ToArray());
                }
                else
                {
                    sendModel.MsgType = MsgType.Error;
                    sendModel.Details = sendModel.Details + ", " + GetTypeString(frame.Data[1], "Dict_Unknown");
                }

            }
            else if (frame.Data[0] == (byte)ServerCmdType.TestMode)
            {
                // Only the description changes here; the reply sent for this sub-command is built
                // further down, after the entry is displayed.
                sendModel.Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendPrdTestStatusControl"].ToString();
            }
            else if (frame.Data[0] == (byte)ServerCmdType.RemoteControl)
            {
                sendModel.Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendRemoteSendControlCmd"].ToString();
            }
            else if (frame.Data[0] == (byte)ServerCmdType.TestStatusReport)
            {
                sendModel.Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendPrdTestStatusReport"].ToString();
                if (frame.Data[1] == 0x00)
                {
                    sendModel.Details = sendModel.Details + ", " + GetResultString(frame.Data[1], "Dict_Success");
                }
                else if (frame.Data[1] == 0x01)
                {
                    sendModel.Details = sendModel.Details + ", " + GetResultString(frame.Data[1], "Dict_Fail");
                    sendModel.MsgType = MsgType.Error;
                }
                else
                {
                    sendModel.MsgType = MsgType.Error;
                    sendModel.Details = sendModel.Details + ", " + GetResultString(frame.Data[1], "Dict_Unknown");
                }
            }
            else if (frame.Data[0] == (byte)ServerCmdType.WeatherStack)
            {
                sendModel.Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendRequestWeatherServer"].ToString();
                // Here any nonzero result counts as a failure, so no unknown-code branch is
                // needed.
                if (frame.Data[1] == 0x00)
                    sendModel.Details = sendModel.Details + ", " + GetResultString(frame.Data[1], "Dict_Success");
                else
                {
                    sendModel.Details = sendModel.Details + ", " + GetResultString(frame.Data[1], "Dict_Fail");
                    sendModel.MsgType = MsgType.Error;
                }
            }
            else if (frame.Data[0] == (byte)ServerCmdType.ModuleStatusManage)
            {
                sendModel.Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendResetStatusNotification"].ToString();
                // Compares the status byte with ResetStatusType values. A value outside the three
                // known ones is shown as unknown and flagged as an error.
                if (frame.Data[1] == (byte)ResetStatusType.LocalReset)
                {
                    sendModel.Details = sendModel.Details + ", " + GetStatusString(frame.Data[1], "Dict_LocalReset");
                }
                else if (frame.Data[1] == (byte)ResetStatusType.ResetByAPP)
                {
                    sendModel.Details = sendModel.Details + ", " + GetStatusString(frame.Data[1], "Dict_ResetByAPP");
                }
                else if (frame.Data[1] == (byte)ResetStatusType.FactoryResetByAPP)
                {
                    sendModel.Details = sendModel.Details + ", " + GetStatusString(frame.Data[1], "Dict_FactoryResetByAPP");
                }
                else
                {
                    sendModel.Details = sendModel.Details + ", " + GetStatusString(frame.Data[1], "Dict_Unknown");
                    sendModel.MsgType = MsgType.Error;
                }
            }
            else if (frame.Data[0] == (byte)ServerCmdType.GetSessionID)
            {
                sendModel.Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendGetSessionID"].ToString();
                // On failure the entry keeps its message type, and SessionID is left unchanged.
                if (frame.Data[1] == 0x00)
                {
                    // Converts every byte after the result byte to an int with Function.Byte2int,
                    // so the byte count and order are whatever that helper expects.
                    int id = Function.Byte2int(frame.Data.Skip(2).ToArray());
                    sendModel.Details += string.Format(", {0}, ID: {1}", GetResultString(frame.Data[1], "Dict_Success"), id);
                    // Stores the id in the shared DataModel, so later code reading SessionID sees
                    // the value the module returned most recently.
                    DataModel.SessionID = id;
                }
                else
                {
                    sendModel.Details = sendModel.Details + ", " + GetResultString(frame.Data[1], "Dict_Fail");
                }
            }
            else if (frame.Data[0] == (byte)ServerCmdType.InmodeOut)
            {
                sendModel.Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendOpenResetNotification"].ToString();
                if (frame.Data[1] == 0x00)
                    sendModel.Details = sendModel.Details + ", " + GetResultString(frame.Data[1], "Dict_Success");
                else
                {
                    sendModel.Details = sendModel.Details + ", " + GetResultString(frame.Data[1], "Dict_Fail");
                    sendModel.MsgType = MsgType.Error;
                }
            }
            else if (frame.Data[0] == (byte)ServerCmdType.SetGetWifiModuleData)
            {
                sendModel.Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendGetModuleData"].ToString();
                if (frame.Data[1] == 0x00)
                {
                    // Decodes all bytes after the result byte as UTF-8 JSON. The Take count is
                    // larger than what remains after Skip(2), so it simply stops at the end of the
                    // array.
                    var model = Newtonsoft.Json.JsonConvert.DeserializeObject<GetWiFiModuleDataModel>(Encoding.UTF8.GetString(frame.Data.Skip(2).Take(frame.Data.Length - 1).ToArray()));
                    // Puts the four deserialized fields on one line.
                    sendModel.Details = sendModel.Details + ", ap: " + model.Ap + ", cc: " + model.CountryCode + ",, SN: " + model.ModuleSN + ",, ffs: " + model.FfsRecord;
                }
                else
                {
                    sendModel.Details = sendModel.Details + ", " + GetResultString(frame.Data[1], "Dict_Fail");
                    sendModel.MsgType = MsgType.Error;
                }
                // Shows the entry and returns at once, so this sub-command skips both the shared
                // display call and every reply below.
                SendToShowControl(sendModel);
                return;
            }
            else if (frame.Data[0] == (byte)ServerCmdType.SetLogAdjustParam)
            {
                sendModel.Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendLogAdjust"].ToString();
                // A failure result here and in the next block adds the Fail text but leaves the
                // message type unchanged.
                if (frame.Data[1] == 0x00)
                    sendModel.Details = sendModel.Details + ", " + GetResultString(frame.Data[1], "Dict_Success");
                else
                    sendModel.Details = sendModel.Details + ", " + GetResultString(frame.Data[1], "Dict_Fail");
            }
            else if (frame.Data[0] == (byte)ServerCmdType.SetDefaultValueParam)
            {
                sendModel.Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendSetModuleData"].ToString();
                if (frame.Data[1] == 0x00)
                    sendModel.Details = sendModel.Details + ", " + GetResultString(frame.Data[1], "Dict_Success");
                else
                    sendModel.Details = sendModel.Details + ", " + GetResultString(frame.Data[1], "Dict_Fail");
            }
            // The entry is displayed before any reply is sent, so the log shows the module's frame
            // ahead of the answer.
            SendToShowControl(sendModel);

            // Only these four sub-commands get a reply. Every call passes 52 first and PortVer
            // last, and the payload is fixed except in the TestMode case.
            if (frame.Data[0] == (byte)ServerCmdType.LocalTimeSync)
            {
                PortSever.SendData<byte>(52, 2, PortVer);
            }
            else if (frame.Data[0] == (byte)ServerCmdType.TestMode)
            {
                // The payload is two bytes: 16, then 1 if the stored control result is Fail,
                // otherwise 0. For example, a failed control result sends { 16, 1 }.
                PortSever.SendData<byte[]>(52, new byte[] { 16, DataModel.ControlResult.Key == ResultType.Fail ? (byte)1 : (byte)0 }, PortVer);
            }
            else if (frame.Data[0] == (byte)ServerCmdType.RemoteControl)
            {
                PortSever.SendData<byte>(52, 32, PortVer);
            }
            else if (frame.Data[0] == (byte)ServerCmdType.ModuleStatusManage)
            {
                // Sends the same fixed byte whatever status code arrived, including unknown ones.
                PortSever.SendData<byte>(52, 5, PortVer);
            }
        }
    }
}
