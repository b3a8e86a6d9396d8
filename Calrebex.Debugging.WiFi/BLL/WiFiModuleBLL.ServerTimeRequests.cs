/*
 * Handles serial frames from the MCU whose first data byte selects a sub-command. Each branch
 * relabels one display message, sends it to SendToShowControl, and usually replies with command
 * 0x34. A reply echoes the sub-command, then a status byte taken from a preset result field in
 * DataModel. That makes the answer follow whatever outcome DataModel currently holds. Every branch
 * shares the same frame, DataModel, PortSever and PortVer. Where a branch replies, the display
 * message is always sent before the reply.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Debugging.WiFi.Model;
using Calrebex.Debugging.Common.BLL;

namespace Calrebex.Debugging.WiFi.BLL
{
    public partial class WiFiModuleBLL : BaseBLL
    {
        /// <summary>
        /// 接收串口打开模组服务器时间
        /// </summary>
        /// <param name="frame"></param>
        void RecvOpenServerTime(ComFrameModel frame)
        {
            //display message
            ComFrameMsgModel ModuleSendMsg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_RecvMCUSendData"].ToString(),
                Details = $"SubCmd: 0x{frame.Data[0].ToString("x2").ToUpper()}",
            };

            // Data must hold at least one byte, because the initializer above already reads
            // Data[0]. Branches that read Data[1] need at least two bytes.
            if (frame.Data[0] == 0x01)
            {
                //display message
                ModuleSendMsg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendOpenModuleTimeServer"].ToString();

                // Time type 0x00 shows the Dict_GreenTime text. Any other value shows
                // Dict_LocalTime.
                ModuleSendMsg.Details += $", TimeType: {(frame.Data[1] == 0x00 ? SingletonInfo.GetInstance().globalresdic["Dict_GreenTime"].ToString() : SingletonInfo.GetInstance().globalresdic["Dict_LocalTime"].ToString())}";
                SendToShowControl(ModuleSendMsg);

                //第一轮测试
                byte[] response = { frame.Data[0], 0x00 };
                // The status byte stays 0x00 only when ServerTimeResult is Success. Otherwise it
                // becomes 0x01, so the reply is {0x01, 0x01}.
                if (DataModel.ServerTimeResult.Key != ResultType.Success)
                    response[1] = 0x01;
                PortSever.SendData(0x34, response, PortVer);

                // The time notice and server-time selection run only on success, and only after
                // the reply has been sent.
                if (DataModel.ServerTimeResult.Key == ResultType.Success)
                {
                    //DP时间通知
                    TimeNoticeDetail(frame.Data[1]);

                    // The match is inverted against the request byte. For example, Data[1]=0x00
                    // selects the entry keyed 0x01, and any other byte selects the entry keyed
                    // 0x00. If no entry has that key, FirstOrDefault gives the default.
                    DataModel.ServerTime = DataModel.ServerTimeList.ToList().Where(p => (byte)p.Key == (frame.Data[1] == 0x00 ? 0x01 : 0x00)).FirstOrDefault();

                }
            }
            else if (frame.Data[0] == 0x02)
            {
                //display message
                ModuleSendMsg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendTime"].ToString();
                // Sub-command 0x02 is only displayed; no reply is sent.
                SendToShowControl(ModuleSendMsg);
            }
            else if (frame.Data[0] == 0x03)
            {
                //display message
                ModuleSendMsg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendRequestWeatherServer"].ToString();

                // The reply to 0x03 is {0x03, 0x00} when WeatherOpenResult is Success, else {0x03,
                // 0x01}.
                SendToShowControl(ModuleSendMsg);

                //第二轮测试
                PortSever.SendData(0x34, new byte[] { 0x03, (byte)(DataModel.WeatherOpenResult.Key == ResultType.Success ? 0x00 : 0x01) }, PortVer);
            }
            else if (frame.Data[0] == 0x04)
            {
                //display message
                ModuleSendMsg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendOpenResetNotification"].ToString();

                SendToShowControl(ModuleSendMsg);

                //第三轮测试
                PortSever.SendData(0x34, new byte[] { 0x04, (byte)(DataModel.ResetStatusResult.Key == ResultType.Success ? 0x00 : 0x01) }, PortVer);

                // A second frame follows only when the reset result succeeded.
                if (DataModel.ResetStatusResult.Key == ResultType.Success)
                {
                    // Sub-command 0x05 carries the ResetStatusType key cast to a byte.
                    PortSever.SendData(0x34, new byte[] { 0x05, (byte)DataModel.ResetStatusType.Key }, PortVer);
                }
            }
            else if (frame.Data[0] == 0x05)
            {
                //display message
                ModuleSendMsg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendResetStatusNotification"].ToString();
                // An incoming 0x05 is only displayed.
                SendToShowControl(ModuleSendMsg);
            }
            else if (frame.Data[0] == 0x06)
            {
                //display message
                ModuleSendMsg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendGetSessionID"].ToString();
                SendToShowControl(ModuleSendMsg);

                //第四轮，凭证ssid转换
                List<byte> data = new List<byte>();
                data.Add(0x06);
                // The SessionIDTranResult key is sent as its raw byte value, not mapped to
                // 0x00/0x01 as in the other branches.
                data.Add((byte)DataModel.SessionIDTranResult.Key);
                // The bytes produced by Int2ByteArray for MapSessionID are appended after the two
                // leading bytes.
                data.AddRange(Function.Int2ByteArray(DataModel.MapSessionID));
                PortSever.SendData(0x34, data.ToArray(), PortVer);
            }
            else if (frame.Data[0] == 0x07)
            {
                //display message
                ModuleSendMsg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendGetModuleData"].ToString();

                SendToShowControl(ModuleSendMsg);

                //第五轮，获取模块信息
                List<byte> data = new List<byte>();
                data.Add(0x07);

                // The result is read once, so the status byte and the payload decision agree.
                ResultType result = DataModel.ExecutionResult.Key;
                data.Add((byte)(result == ResultType.Success ? 0x00 : 0x01));
                // On failure the reply is only {0x07, 0x01}, with no JSON.
                if (result == ResultType.Success)
                {
                    GetWiFiModuleDataModel Info = new GetWiFiModuleDataModel();

                    // Data[1] selects the fields to fill. 0x01 fills Ap, 0x02 fills CountryCode,
                    // and 0xFF fills both. Any other value leaves both fields unset. A null source
                    // is sent as an empty string.
                    if (frame.Data[1] == 0x02 || frame.Data[1] == 0xFF)
                        Info.CountryCode = DataModel.CcDataCmd == null ? "" : DataModel.CcDataCmd.ToString();

                    if (frame.Data[1] == 0x01 || frame.Data[1] == 0xFF)
                        Info.Ap = DataModel.ApDataCmd == null ? "" : DataModel.ApDataCmd.ToString();

                    // The model is serialized to JSON and appended as UTF-8 bytes after the status
                    // byte.
                    data.AddRange(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(Info)));
                }
                PortSever.SendData(0x34, data.ToArray(), PortVer);
            }
            else if (frame.Data[0] == 0x08)
            {
                //display message
                ModuleSendMsg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendLogAdjust"].ToString();
                SendToShowControl(ModuleSendMsg);

                List<byte> data = new List<byte>();
                data.Add(0x08);
                // The status byte is 0x00 when ModuleExecutionResult is Success, else 0x01.
                data.Add((byte)(DataModel.ModuleExecutionResult.Key == ResultType.Success ? 0x00 : 0x01));
                PortSever.SendData(0x34, data.ToArray(), PortVer);
            }
            else if (frame.Data[0] == 0x09)
            {
                //display message
                ModuleSendMsg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendSetModuleData"].ToString();

                // This branch reads Data[7], so the frame must carry at least eight data bytes.
                // Values 0 to 3 show a country code, and anything else shows the unknown text.
                if (frame.Data[7] == 0) ModuleSendMsg.Details += ", cc:CN";
                else if (frame.Data[7] == 1) ModuleSendMsg.Details += ", cc:US";
                else if (frame.Data[7] == 2) ModuleSendMsg.Details += ", cc:JP";
                else if (frame.Data[7] == 3) ModuleSendMsg.Details += ", cc:EU";
                else ModuleSendMsg.Details += $", {GetResultString(frame.Data[7], "Dict_Unknown")}";
                SendToShowControl(ModuleSendMsg);

                //第六轮，设置模块信息
                PortSever.SendData(
                    0x34, new byte[] { 0x09, (byte)(DataModel.SetCcResult.Key == ResultType.Success ? 0x00 : 0x01) }, PortVer);
            }
            else if (frame.Data[0] == 0x10)
            {
                //display message
                ModuleSendMsg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendPrdTestStatusControl"].ToString();

                // Only 0x00 keeps the default message type. 0x01 and every other value mark the
                // message as an error. Sub-command 0x10 sends no reply.
                if (frame.Data[1] == 0x00)
                {
                    ModuleSendMsg.Details += $", {GetResultString(frame.Data[1], "Dict_Success")}";
                }
                else if (frame.Data[1] == 0x01)
                {
                    ModuleSendMsg.Details += $", {GetResultString(frame.Data[1], "Dict_Fail")}";

                    ModuleSendMsg.MsgType = MsgType.Error;
                }
                else
                {
                    ModuleSendMsg.MsgType = MsgType.Error;

                    ModuleSendMsg.Details += $", {GetResultString(frame.Data[1], "Dict_Unknown")}";
                }
                SendToShowControl(ModuleSendMsg);
            }
            else if (frame.Data[0] == 0x11)
            {
                //display message
                ModuleSendMsg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendPrdTestStatusReport"].ToString();

                // Skip(1).Take(Length-1) yields every byte after the sub-command. For example,
                // Data {0x11, 0xAA, 0xBB} displays the hex of {0xAA, 0xBB}.
                ModuleSendMsg.Details += $", Data: {Function.ByteToHexStr(frame.Data.Skip(1).Take(frame.Data.Length - 1).ToArray())}";
                SendToShowControl(ModuleSendMsg);

                // The status byte is 0x00 when ControlReportResult is Success, else 0x01.
                PortSever.SendData(0x34, new byte[] { 0x11, (byte)(DataModel.ControlReportResult.Key == ResultType.Success ? 0x00 : 0x01) }, PortVer);
            }
            else
            {
                // Unrecognised sub-commands are shown with the generic description and the SubCmd
                // detail, and get no reply.
                SendToShowControl(ModuleSendMsg);
            }
        }
    }
}
