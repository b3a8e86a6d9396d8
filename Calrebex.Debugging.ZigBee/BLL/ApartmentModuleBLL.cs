/*
 * Drives the host side of a ZigBee module serial protocol and answers an MCU over that link. Start
 * registers DataReceived for frames with header 0x55 0xAA and the current port version, subscribes
 * to raw receive logs, then wakes the MCU and asks for product info. Each frame is logged and
 * dispatched on its first command byte. The handler formats a localized message for
 * SendToShowControl and, for many commands, answers with the same command byte and the request's
 * serial number. The public Send/Query/Upgrade/Report methods build outgoing payloads from values
 * in DataModel. OtaBinByte holds the firmware image that RecvMcuOtaContentReq serves in chunks.
 */
using System.Collections.Generic;
using System.Linq;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using Calrebex.Util;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Debugging.ZigBee.Model;
using Calrebex.Model;
using Calrebex.Module;
using Calrebex.Debugging.Common.Sever;
using Newtonsoft.Json;
using System.Text;
using System;
using System.Threading;
using GalaSoft.MvvmLight.Messaging;
using Calrebex.Debugging.Common.Model;

namespace Calrebex.Debugging.ZigBee.BLL
{
    /// <summary>
    /// Keeps the per-session state for one serial port: the user-entered DataModel, the loaded OTA
    /// image, and the frame pattern and first-start flag from BaseBLL.
    /// </summary>
    public class ApartmentModuleBLL : BaseBLL
    {
        /// <summary>
        /// Supplies the values used both in automatic replies (state notice key, dynamic and
        /// offline passwords, RSSI) and in the command payloads built by the public send methods.
        /// </summary>
        public ApartmentModuleModel DataModel;

        #region 重载方法

        /// <summary>
        /// Stays null until an image is loaded. UpgradeOta refuses to start while it is null, and
        /// RecvMcuOtaContentReq slices chunks out of it, so it must be set before the MCU asks for
        /// content.
        /// </summary>
        public byte[] OtaBinByte = null;
        public void Start()
        {
            // Only frames whose header is 0x55 0xAA and whose version matches PortVer are routed
            // to DataReceived. isFirstStart lets the first product-info reply after this call
            // trigger one state notice.
            zigBeeFramePattern = new ZigBeeFrameModel { Header = new byte[] { 0x55, 0xAA }, Version = this.PortVer };
            isFirstStart = true;
            // When the port is missing or closed, nothing is registered or sent, but the pattern
            // and flag are still reset.
            if (this.PortSever != null && this.PortSever.ConnectEntity.IsOpen)
            {
                this.StartCheckProInfoTimer(DataModel);
                // The cast assumes the port server is a ZigBeeSever, because the frame handler and
                // ServerLogEvent are reached through that type.
                ZigBeeSever ser = this.PortSever as ZigBeeSever;
                ser.FrameHandler.RegisterFrameReceivedHandler<ZigBeeFrameModel>(zigBeeFramePattern, DataReceived);
                // Removing the handler before adding it keeps a single RecvServerLog subscription
                // when Start is called again on the same server.
                ser.ServerLogEvent -= RecvServerLog;
                ser.ServerLogEvent += RecvServerLog;
                Thread.Sleep(10);
                // Sends a wake-up and then the 0x01 product-info query. RecvProdInfo handles the
                // answer.
                QueryProInfo();
            }
        }
        public void Stop()
        {
            // Only the timer is stopped. The frame handler and the log subscription stay attached
            // to the server.
            this.StopCheckProdInfoTimer();
        }
        private void RecvServerLog(object sender, ComLogInfo log)
        {
            if (log.OpType == OperateType.Receive)
            {
                // Checks every raw received chunk against the first version byte, independently of
                // frame parsing. Each returned string becomes its own error entry, and a null list
                // means nothing is reported.
                List<string> list = protocolCheck.GetErrorData(log.Data, this.PortVer[0], true);
                if (list != null)
                {
                    list.ForEach(p =>
                    {
                        ZigBeeFrameMsgModel model = new ZigBeeFrameMsgModel();
                        model.MsgType = MsgType.Error;
                        model.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuReportErr"].ToString();
                        model.Details = p;
                        SendToShowControl(model);
                    });

                }
            }
        }
        private void DataReceived(object sender, ZigBeeFrameModel frame)
        {
            try
            {
                // The logged hex is rebuilt from the parsed frame model, not taken from the raw
                // buffer.
                byte[] data = frame.ConvertFrameToBytes().ToArray();
                GlobalParas.Log.Info(GlobalParas.DebugModuleName + "-接收的串口数据为：" + data.ByteToHexStr());
                DataAnalysis(frame);
            }
            catch (Exception ex)
            {
                // Any handler exception ends up here, including index errors from a Data array
                // shorter than the handler expects. Any reply after the failing line is then not
                // sent, and the message is only logged and shown.
                GlobalParas.Log.Error($"{GlobalParas.DebugModuleName}-接收串口数据异常：{ex}");
                Messenger.Default.Send<string>(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
            }
        }
        private void DataAnalysis(ZigBeeFrameModel frame)
        {
            // Only the first CMD byte selects the handler. Codes with no case fall through to
            // DefaultSend.
            switch (frame.CMD[0])
            {
                case 0x00:
                    WakeUp(frame);
                    break;
                case 0x01:
                    RecvProdInfo(frame);
                    break;
                case 0x02:
                    RecvQueryNetState(frame);
                    break;
                case 0x03:
                    RecvConfigModule(frame);
                    break;
                case 0x04:
                    RecvCmd(frame);
                    break;
                case 0x05:
                    RecvAutoReport(frame);
                    break;
                case 0x06:
                    RecvTransactionNotice(frame);
                    break;
                case 0x07:
                    RecvDynamicPassword(frame);
                    break;
                case 0x08:
                    RecvOffLinePassword(frame);
                    break;
                case 0x09:
                    RecvFuncTest(frame);
                    break;
                case 0x0A:
                    RecvQueryMcuVer(frame);
                    break;
                case 0x0B:
                    RecvOtaUpgrade(frame);
                    break;
                case 0x0C:
                    RecvMcuOtaContentReq(frame);
                    break;
                case 0x0D:
                    RecvMcuOtaResultReport(frame);
                    break;
                case 0x23:
                    RecvRecordReport(frame);
                    break;
                case 0x24:
                    RecvSyncTime(frame);
                    break;
                default:
                    this.DefaultSend(frame, DebugHelperType.ZigBee);
                    break;
            }
        }
        private void WakeUp(ZigBeeFrameModel frame)
        {
            var model = new ZigBeeFrameMsgModel { Data = frame };
            // A 0x55 0xAA serial number is the one WakeUpMcu sends, so this frame is the MCU
            // answering the host's own wake-up and needs no reply.
            if (frame.SerialNumber[0] == 0x55 && frame.SerialNumber[1] == 0xAA)
            {
                model.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendWakeUpRsp"].ToString();
                this.SendToShowControl(model);
            }
            else if (frame.SerialNumber[0] == 0x00 && frame.SerialNumber[1] == 0x00)
            {
                model.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendWakeUp"].ToString();
                // Puts seven zero bytes in front of the header for display. model.Data is the
                // received frame itself, so this changes frame.Header as well.
                List<byte> all = new List<byte>();
                all.AddRange(new byte[7]);
                all.AddRange(model.Data.Header);
                model.Data.Header = all.ToArray();
                this.SendToShowControl(model);
                this.PortSever.SendData<byte[]>(0x00, null, this.PortVer, frame.SerialNumber);
            }
            else
            {
                // Any other serial number is reported as an invalid wake-up and gets no reply.
                model.MsgType = MsgType.Error;
                model.Description = SingletonInfo.GetInstance().globalresdic["Cmd_WakeUpError"].ToString();
                this.SendToShowControl(model);
            }
        }
        private void RecvProdInfo(ZigBeeFrameModel frame)
        {
            // Any product-info reply enables the functions for DataModel, even when the JSON below
            // fails to parse.
            this.OpenFunction(DataModel);
            ZigBeeFrameMsgModel model = new ZigBeeFrameMsgModel { Data = frame };
            model.Description = SingletonInfo.GetInstance().globalresdic["Cmd_QueryStatusRsp"].ToString();
            // The payload is UTF-8 JSON followed by one OTA-support byte, so the last byte is
            // dropped before deserializing. For example, JSON bytes plus 0x01 show "SupportOTA:
            // 1(Yes)", while any other last byte shows No.
            PrdInfoModel prod = JsonConvert.DeserializeObject<PrdInfoModel>(Encoding.UTF8.GetString(frame.Data.Take(frame.Data.Length - 1).ToArray()));
            if (prod == null)
            {
                model.Details = "Error: " + SingletonInfo.GetInstance().globalresdic["Cmd_NoDataOrParseFail"].ToString();
                model.MsgType = MsgType.Error;
                this.SendToShowControl(model);
            }
            else
            {
                model.Details = $"PID: {prod.Pid}, Version: {prod.Ver}";
                model.Details += $", SupportOTA: {frame.Data[frame.Data.Length - 1]}({(frame.Data[frame.Data.Length - 1] == 1 ? SingletonInfo.GetInstance().globalresdic["Dict_Yes"].ToString() : SingletonInfo.GetInstance().globalresdic["Dict_No"].ToString())})";
                this.SendToShowControl(model);
                // Only the first successful product-info reply after Start sends the 0x06 state
                // notice with a fresh serial number. Later replies, such as those from the check
                // timer or manual queries, do not.
                if (isFirstStart == true)
                {
                    this.PortSever.SendData(0x06, (byte)this.DataModel.StateNotice.Key, this.PortVer, Function.GetSeq());
                    isFirstStart = false;
                }
            }
        }
        private void RecvQueryNetState(ZigBeeFrameModel frame)
        {
            var model = new ZigBeeFrameMsgModel { Data = frame };
            model.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendQueryNetStatus"].ToString();
            this.SendToShowControl(model);
            // Answers the network-status query with the state currently chosen in
            // DataModel.StateNotice, echoing the MCU's serial number.
            this.PortSever.SendData(0x02, (byte)this.DataModel.StateNotice.Key, this.PortVer, frame.SerialNumber);
        }
        private void RecvConfigModule(ZigBeeFrameModel frame)
        {
            var model = new ZigBeeFrameMsgModel { Data = frame };
            model.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendConfModule"].ToString();
            this.SendToShowControl(model);
            // Configuration requests are always acknowledged with 0x00, whatever the frame
            // carries.
            this.PortSever.SendData(0x03, (byte)0x00, this.PortVer, frame.SerialNumber);
        }
        private void RecvCmd(ZigBeeFrameModel frame)
        {
            var model = new ZigBeeFrameMsgModel { Data = frame };
            model.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendCmdDown"].ToString();
            // The first data byte is the result of an earlier host 0x04 command: 0x00 is success
            // and any other value is a failure. No reply is sent.
            if (frame.Data[0] == 0x00) model.Details = GetResultString(frame.Data[0], "Dict_Success");
            else
            {
                model.Details = GetResultString(frame.Data[0], "Dict_Fail");
                model.MsgType = MsgType.Error;
            }
            this.SendToShowControl(model);
        }
        private void RecvAutoReport(ZigBeeFrameModel frame)
        {
            var model = new ZigBeeFrameMsgModel { Data = frame };
            model.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendDataThing"].ToString();
            bool dataCorrect;
            // Decodes the data points against DpInfo. dataCorrect is false when the bytes do not
            // fit the data point definitions.
            model.Details = dataPointBLL.GetDpShowText(frame.Data, DpInfo, out dataCorrect);
            // The acknowledgment uses the same status values that RecvTransactionNotice shows:
            // 0x10 for a successful report and 0x20 for a failed one.
            byte key = 0x10;
            if (!dataCorrect)
            {
                model.MsgType = MsgType.Error;
                key = 0x20;
            }
            this.SendToShowControl(model);
            this.PortSever.SendData(0x05, key, this.PortVer, frame.SerialNumber);
        }
        private void RecvTransactionNotice(ZigBeeFrameModel frame)
        {
            var model = new ZigBeeFrameMsgModel { Data = frame };
            model.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendThingNotification"].ToString();
            // The single status byte is shown only. Values 0x00-0x05 describe gateway and server
            // connectivity, and 0x10/0x20/0x40/0x80 describe the outcome of a report. Any other
            // value is flagged as an error. No reply is sent.
            switch (frame.Data[0])
            {
                case 0x00:
                    model.Details = GetStatusString(frame.Data[0], "Dict_GatewayNotConnected");
                    break;
                case 0x01:
                    model.Details = GetStatusString(frame.Data[0], "Dict_GatewayConnected");
                    break;
                case 0x02:
                    model.Details = GetStatusString(frame.Data[0], "Dict_ServerEntered");
                    break;
                case 0x03:
                    model.Details = GetStatusString(frame.Data[0], "Dict_GatewayAndServerConnected");
                    break;
                case 0x04:
                    model.Details = GetStatusString(frame.Data[0], "Dict_ServerNotConnected");
                    break;
                case 0x05:
                    model.Details = GetStatusString(frame.Data[0], "Dict_GatewayConnectedNoServer");
                    break;
                case 0x10:
                    model.Details = GetStatusString(frame.Data[0], "Dict_TransReportSucceeded");
                    break;
                case 0x20:
                    model.Details = GetStatusString(frame.Data[0], "Dict_TransReportFailed");
                    break;
                case 0x40:
                    model.Details = GetStatusString(frame.Data[0], "Dict_TransReportTimeOut");
                    break;
                case 0x80:
                    model.Details = GetStatusString(frame.Data[0], "Dict_TransReportBusy");
                    break;
                default:
                    model.Details = GetStatusString(frame.Data[0], "Dict_Unknown");
                    model.MsgType = MsgType.Error;
                    break;
            }
            this.SendToShowControl(model);
        }
        private void RecvDynamicPassword(ZigBeeFrameModel frame)
        {
            var model = new ZigBeeFrameMsgModel { Data = frame };
            model.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendReqDynamicPassword"].ToString();
            // Layout: 4 time bytes, 8 password bytes, 1 admin-password count, then length-prefixed
            // admin passwords. A shorter frame gets the error reply 0x03.
            if (frame.Data == null || frame.Data.Length < 13)
            {
                model.MsgType = MsgType.Error;
                model.Details = "Error: " + SingletonInfo.GetInstance().globalresdic["Cmd_DataLenError"].ToString();
                this.SendToShowControl(model);
                this.PortSever.SendData(0x07, (byte)0x03, this.PortVer, frame.SerialNumber);
            }
            else
            {
                string pwd = Encoding.UTF8.GetString(frame.Data.Skip(4).Take(8).ToArray());
                model.Details = "GreenTime: " + Function.ByteToDateTimeStr(frame.Data.Take(4).ToArray());
                model.Details += $", DynamicPassword: {pwd}, AdminPasswordNum: {frame.Data[12]}";
                if (frame.Data[12] > 0)
                {
                    // Walks the length-prefixed entries until the data ends rather than counting
                    // to Data[12]. For example, with 18 bytes and Data[13] = 4, bytes 14-17 are
                    // one password and index becomes 18. A prefix that runs past the end is cut
                    // short by Take.
                    int index = 13;
                    while (index < frame.Data.Length)
                    {
                        model.Details += $"\r\nLen: {frame.Data[index]}, Password: {Encoding.UTF8.GetString(frame.Data.Skip(index + 1).Take(frame.Data[index]).ToArray())}";
                        index += frame.Data[index] + 1;
                    }
                    model.Details += $"\r\n";
                }
                this.SendToShowControl(model);
                // Replies 0x00 when the 8-byte password equals DataModel.DynamicPassword,
                // otherwise 0x01. The comparison is exact and case-sensitive.
                byte key = pwd == this.DataModel.DynamicPassword ? (byte)0x00 : (byte)0x01;
                this.PortSever.SendData(0x07, key, this.PortVer, frame.SerialNumber);
            }
        }
        private void RecvOffLinePassword(ZigBeeFrameModel frame)
        {
            var model = new ZigBeeFrameMsgModel { Data = frame };
            model.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendOfflinePwdReport"].ToString();
            // Uses the same first 12 bytes as the dynamic password (4 time bytes, 8 password
            // bytes), but without a length check. A short frame therefore fails inside this
            // method.
            string pwd = Encoding.UTF8.GetString(frame.Data.Skip(4).Take(8).ToArray());
            model.Details = "GreenTime: " + Function.ByteToDateTimeStr(frame.Data.Take(4).ToArray()) + ", OfflinePassword: " + pwd;
            this.SendToShowControl(model);
            // Replies 0x00 for a match with DataModel.OfflinePassword, otherwise 0x01.
            byte key = pwd == this.DataModel.OfflinePassword ? (byte)0x00 : (byte)0x01;
            this.PortSever.SendData(0x08, key, this.PortVer, frame.SerialNumber);
        }
        private void RecvFuncTest(ZigBeeFrameModel frame)
        {
            var model = new ZigBeeFrameMsgModel { Data = frame };
            model.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendFuncTest"].ToString();
            model.Details = string.Format("Channel: {0}", frame.Data[0]);
            this.SendToShowControl(model);
            // The function-test reply carries the RSSI value the user set, converted by
            // Int2ByteArray.
            this.PortSever.SendData(0x09, this.DataModel.RssiValue.Int2ByteArray(), this.PortVer, frame.SerialNumber);
        }
        private void RecvQueryMcuVer(ZigBeeFrameModel frame)
        {
            var model = new ZigBeeFrameMsgModel { Data = frame };
            model.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendQueryMCUVersion"].ToString();
            // The version arrives packed in one byte and is expanded by GetVersionByByte.
            model.Details = "Version: " + Function.GetVersionByByte(frame.Data[0]);
            this.SendToShowControl(model);
        }
        private void RecvOtaUpgrade(ZigBeeFrameModel frame)
        {
            var model = new ZigBeeFrameMsgModel { Data = frame };
            model.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendOta"].ToString();
            // The result of the host's 0x0B upgrade offer is displayed only. No reply is sent.
            if (frame.Data[0] == 0x00)
            {
                model.Details = GetResultString(frame.Data[0], "Dict_Success");
            }
            else
            {
                model.Details = GetResultString(frame.Data[0], "Dict_Fail");
                model.MsgType = MsgType.Error;
            }
            this.SendToShowControl(model);
        }
        private void RecvMcuOtaContentReq(ZigBeeFrameModel frame)
        {
            var model = new ZigBeeFrameMsgModel { Data = frame };
            model.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendOtaContentReq"].ToString();
            // Request layout: 8 PID bytes, 1 version byte, 4 offset bytes at index 9, and the last
            // byte as the package size. The package size therefore can't exceed 255.
            int address = Function.BytetoIn32(frame.Data.Skip(9).Take(4).ToArray());
            int packLen = frame.Data[frame.Data.Length - 1];
            model.Details = "PID: " + Encoding.UTF8.GetString(frame.Data.Take(8).ToArray()) + ", UpgradeVersion: " + Function.GetVersionByByte(frame.Data[8]);
            model.Details += $", Offset: {address}, PackageSize: {packLen}";
            this.SendToShowControl(model);
            List<byte> data = new List<byte>();
            // Status 0x01 means the chunk would run past the image. For example, with a 1000-byte
            // image, offset 960 and size 64 give 1024 > 1000, so the status is 0x01 and no bytes
            // are sent. Offset 896 with size 64 sends bytes 896-959.
            if (address + packLen > this.OtaBinByte.Length)
                data.Add(0x01);
            else
                data.Add(0x00);
            // The reply echoes PID, version and offset so the MCU can match it to its request.
            // Image bytes are appended only after status 0x00.
            data.AddRange(frame.Data.Take(8).ToArray());
            data.Add(frame.Data[8]);
            data.AddRange(frame.Data.Skip(9).Take(4).ToArray());
            if (data[0] == 0x00)
            {
                data.AddRange(OtaBinByte.Skip(address).Take(packLen));
            }
            this.PortSever.SendData(0x0C, data.ToArray(), this.PortVer, frame.SerialNumber);
        }
        private void RecvMcuOtaResultReport(ZigBeeFrameModel frame)
        {
            var model = new ZigBeeFrameMsgModel { Data = frame };
            model.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendOtaResultReport"].ToString();
            // Layout: byte 0 is the result, bytes 1-8 the PID and byte 9 the version. The report
            // is always acknowledged with 0x00, even on failure.
            model.Details = "PID: " + Encoding.UTF8.GetString(frame.Data.Skip(1).Take(8).ToArray()) + ", UpgradeVersion: " + Function.GetVersionByByte(frame.Data[9]);
            if (frame.Data[0] == 0x00)
            {
                model.Details += ", " + GetStatusString(frame.Data[0], "Dict_Success");
            }
            else
            {
                model.Details += ", " + GetStatusString(frame.Data[0], "Dict_Fail");
                model.MsgType = MsgType.Error;
            }
            this.SendToShowControl(model);
            this.PortSever.SendData(0x0D, (byte)0x00, this.PortVer, frame.SerialNumber);
        }
        private void RecvRecordReport(ZigBeeFrameModel frame)
        {
            var model = new ZigBeeFrameMsgModel { Data = frame };
            model.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendRecordReport"].ToString();
            // Record layout: byte 0 is the time type, bytes 1-4 are the time, and data points
            // follow from index 5. GetReportByte builds this same layout for host 0x23 reports.
            string t = Function.ByteToDateTime(frame.Data.Skip(1).Take(4).ToArray()).ToString("yyyy/MM/dd HH:mm:ss");
            if (frame.Data[0] == 0x00) model.Details = "Type: 0(Gateway time), Time: " + t;
            else model.Details = $"Type: {frame.Data[0]}(MCU report time), Time: {t}";
            model.Details += "\r\n\r\n";
            bool dataCorrect;
            model.Details += dataPointBLL.GetDpShowText(frame.Data.Skip(5).Take(frame.Data.Length - 5).ToArray(), DpInfo, out dataCorrect);
            byte key = 0x10;
            if (!dataCorrect)
            {
                model.MsgType = MsgType.Error;
                key = 0x20;
            }
            this.SendToShowControl(model);
            // Acknowledged like an auto report: 0x10 when the data points decode, 0x20 when they
            // don't.
            this.PortSever.SendData(0x23, key, this.PortVer, frame.SerialNumber);
        }
        private void RecvSyncTime(ZigBeeFrameModel frame)
        {
            var model = new ZigBeeFrameMsgModel { Data = frame };
            model.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendTimeSync"].ToString();
            this.SendToShowControl(model);
            List<byte> time = new List<byte>();
            // The reply holds two encoded times, UTC first and then local time, both passed
            // through CalculateUTC.
            time.AddRange(Function.CalculateUTC(DateTime.UtcNow));
            time.AddRange(Function.CalculateUTC(DateTime.Now));
            this.PortSever.SendData(0x24, time.ToArray(), this.PortVer, frame.SerialNumber);
        }
        public void WakeUpMcu()
        {
            // Uses the fixed serial number 0x55 0xAA. WakeUp recognizes that serial when the MCU
            // answers and sends no reply to it.
            this.PortSever.SendData<byte[]>(0x00, null, this.PortVer, new byte[] { 0x55, 0xAA }, null, true);
        }
        public void QueryProInfo()
        {
            WakeUpMcu();
            // Each query gets a fresh serial number from Function.GetSeq after the wake-up frame.
            this.PortSever.SendData<byte[]>(0x01, null, this.PortVer, Function.GetSeq());
        }
        public void QueryMcuVer()
        {
            WakeUpMcu();
            this.PortSever.SendData<byte[]>(0x0A, null, this.PortVer, Function.GetSeq());
        }
        public void StateNotice()
        {
            WakeUpMcu();
            // Sends the same 0x06 notice that the first product-info reply triggers automatically,
            // using the state now chosen in DataModel.
            this.PortSever.SendData(0x06, (byte)this.DataModel.StateNotice.Key, this.PortVer, Function.GetSeq());
        }
        public void SendAdminPassword()
        {
            // A password is required only for Modify, because only Modify appends one to the
            // payload.
            if (string.IsNullOrEmpty(DataModel.Password) && DataModel.OperationAuthority.Key == OperationAuthority.Modify)
            {
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_EnterPwd"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
            }
            else if (string.IsNullOrEmpty(DataModel.PasswordNo))
            {
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_PasswordNoNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
            }
            else
            {
                WakeUpMcu();
                List<byte> data = new List<byte>();
                // The leading 0x01 0x00 are the two bytes the inserted length field follows.
                data.Add(0x01);
                data.Add(0x00);
                // Freeze, Unfreeze, Reset and Modify map to 1-4. Any other operation gives -1,
                // which the byte cast sends as 0xFF.
                data.Add((byte)GetPasswordManagementOptKey(DataModel.OperationAuthority.Key));
                data.Add((byte)this.DataModel.MemberType.Key);
                // Keeps the last two of the four bytes Int32toByte produces for the password
                // number. PasswordNo must parse as an int.
                data.AddRange(Function.Int32toByte(int.Parse(this.DataModel.PasswordNo)).Skip(2).Take(2));
                if (DataModel.OperationAuthority.Key == OperationAuthority.Modify)
                {
                    byte[] pass = Encoding.UTF8.GetBytes(DataModel.Password);
                    data.Add((byte)pass.Length);
                    data.AddRange(pass);
                }
                // The length field counts every byte after the first two and excludes itself.
                // BitConverter uses machine byte order, so reversing and taking the last two bytes
                // yields a 16-bit big-endian value on little-endian hosts. For example, Modify
                // with password "1234" has 11 bytes before the insert, which gives 00 09 at index
                // 2.
                var b = BitConverter.GetBytes(data.Count - 2);
                Array.Reverse(b);
                data.InsertRange(2, b.Skip(2).Take(2));
                // Password and room-card commands are sent with a 0x00 0x00 serial number rather
                // than one from GetSeq.
                this.PortSever.SendData(0x04, data.ToArray(), this.PortVer, new byte[2]);
            }
        }
        public void SendRoomCard(OperationAuthority type)
        {
            if (string.IsNullOrEmpty(DataModel.CardNo))
            {
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_CardNoNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
            }
            else if (type == OperationAuthority.Add && string.IsNullOrEmpty(DataModel.CardData))
            {
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_CardDataNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
            }
            else
            {
                // Starts as [0x00, card number]. The command byte is then inserted in front and
                // the length after those two bytes, giving [cmd, 0x00, len16, ...]. CardNo must
                // convert to an int.
                List<byte> data = new List<byte>();
                data.Add(0x00);
                data.AddRange(Function.Int2ByteArray(Convert.ToInt32(DataModel.CardNo)));
                switch (type)
                {
                    case OperationAuthority.Add:
                        // Add (0x24) carries card type, start and end times, then the card data
                        // with a length prefix from Int2ByteArray. Modify (0x26) carries the same
                        // fields without the card data.
                        data.Insert(0, 0x24);
                        // An unknown card type gives -1, which is sent as 0xFF.
                        data.Add((byte)GetCardTypeKey(DataModel.CardType.Key));
                        data.AddRange(Function.CalculateUTC(DataModel.RoomCardStartTime));
                        data.AddRange(Function.CalculateUTC(DataModel.RoomCardEndTime));
                        byte[] valueByte = Encoding.UTF8.GetBytes(DataModel.CardData);
                        data.AddRange(valueByte.Length.Int2ByteArray());
                        data.AddRange(valueByte);
                        break;
                    case OperationAuthority.Delete:
                        // Delete, Freeze and Unfreeze send only the card number. For example,
                        // Delete becomes [0x25, 0x00, 0x00, 0x04, c1..c4], because 6 bytes minus 2
                        // gives length 4.
                        data.Insert(0, 0x25);
                        break;
                    case OperationAuthority.Modify:
                        data.Insert(0, 0x26);
                        data.Add((byte)GetCardTypeKey(DataModel.CardType.Key));
                        data.AddRange(Function.CalculateUTC(DataModel.RoomCardStartTime));
                        data.AddRange(Function.CalculateUTC(DataModel.RoomCardEndTime));
                        break;
                    case OperationAuthority.Freeze:
                        data.Insert(0, 0x27);
                        break;
                    case OperationAuthority.Unfreeze:
                        data.Insert(0, 0x28);
                        break;
                    default:
                        // Any other operation is logged and nothing is sent.
                        GlobalParas.Log.Info(GlobalParas.DebugModuleName + "-房卡管理操作类型错误：" + type);
                        return;
                }
                // Same length insertion as SendAdminPassword: a 16-bit field at index 2 counting
                // the bytes after the first two.
                var b = BitConverter.GetBytes(data.Count - 2);
                Array.Reverse(b);
                data.InsertRange(2, b.Skip(2).Take(2));
                this.PortSever.SendData(0x04, data.ToArray(), this.PortVer, new byte[2]);
            }
        }
        public void SendTemporaryPassword(OperationAuthority type)
        {
            if (string.IsNullOrEmpty(DataModel.TemporaryCalrebexNo))
            {
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_CalrebexNONull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
            }
            else if (string.IsNullOrEmpty(DataModel.TemporaryServerNo))
            {
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_ServerNONull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
            }
            else if (string.IsNullOrEmpty(DataModel.DoorLockManufacturerNo))
            {
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_ClockfactoryNONull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
            }
            else if ((type == OperationAuthority.Modify || type == OperationAuthority.Add) && string.IsNullOrEmpty(DataModel.TemporaryPassword))
            {
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_EnterPwd"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
            }
            else
            {
                List<byte> data = new List<byte>();
                // The three numbers must parse as ints. The command byte goes in front of this
                // leading 0x00, and the length is inserted after both, as for room cards.
                data.Add(0x00);
                data.AddRange(Function.Int2ByteArray(int.Parse(this.DataModel.TemporaryCalrebexNo)));
                data.AddRange(Function.Int2ByteArray(int.Parse(this.DataModel.TemporaryServerNo)));
                data.AddRange(Function.Int2ByteArray(int.Parse(this.DataModel.DoorLockManufacturerNo)));
                switch (type)
                {
                    case OperationAuthority.Modify:
                        // Modify (0x02) and Add (0x04) share one layout: start and end times, a
                        // one-time flag (1 or 0), then the raw UTF-8 password with no length
                        // prefix, running to the end of the payload.
                        data.Insert(0, 0x02);
                        data.AddRange(Function.CalculateUTC(DataModel.TemporaryStartTime));
                        data.AddRange(Function.CalculateUTC(DataModel.TemporaryEndTime));
                        data.Add((byte)(DataModel.IsDisposable.Key ? 1 : 0));
                        data.AddRange(Encoding.UTF8.GetBytes(DataModel.TemporaryPassword));
                        break;
                    case OperationAuthority.Delete:
                        // Delete, Freeze, Unfreeze and Empty (0x03, 0x05, 0x06, 0x07) send only
                        // the three numbers.
                        data.Insert(0, 0x03);
                        break;
                    case OperationAuthority.Add:
                        data.Insert(0, 0x04);
                        data.AddRange(Function.CalculateUTC(DataModel.TemporaryStartTime));
                        data.AddRange(Function.CalculateUTC(DataModel.TemporaryEndTime));
                        data.Add((byte)(DataModel.IsDisposable.Key ? 1 : 0));
                        data.AddRange(Encoding.UTF8.GetBytes(DataModel.TemporaryPassword));
                        break;
                    case OperationAuthority.Freeze:
                        data.Insert(0, 0x05);
                        break;
                    case OperationAuthority.Unfreeze:
                        data.Insert(0, 0x06);
                        break;
                    case OperationAuthority.Empty:
                        data.Insert(0, 0x07);
                        break;
                    default:
                        // Any other operation is logged and nothing is sent.
                        GlobalParas.Log.Info(GlobalParas.DebugModuleName + "-临时密码管理操作类型错误：" + type);
                        return;
                }
                var b = BitConverter.GetBytes(data.Count - 2);
                Array.Reverse(b);
                data.InsertRange(2, b.Skip(2).Take(2));
                this.PortSever.SendData(0x04, data.ToArray(), this.PortVer, new byte[2]);
            }
        }
        public void UpgradeOta()
        {
            if (string.IsNullOrEmpty(DataModel.PID))
            {
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_NoPidInDpFile"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
            }
            else if (string.IsNullOrEmpty(DataModel.ProVer))
            {
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_UpgradeVerNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
            }
            else if (DataModel.ProVer.Split('.').Length != 3)
            {
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_UpgradeVerError"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
            }
            else if (this.OtaBinByte == null)
            {
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_FileContentIsNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
            }
            else
            {
                WakeUpMcu();
                List<byte> data = new List<byte>();
                byte[] prod_id = Encoding.UTF8.GetBytes(DataModel.PID);
                // The PID field is always 8 bytes. A shorter PID is left-padded with zeros (for
                // example, "abc" becomes five 0x00 bytes then 'a','b','c'), and a longer one keeps
                // its last 8 bytes.
                if (prod_id.Length <= 8)
                {
                    for (int i = 0; i < 8 - prod_id.Length; i++)
                    {
                        data.Add(0x00);
                    }
                    data.AddRange(prod_id);
                }
                else
                {
                    data.AddRange(prod_id.Skip(prod_id.Length - 8).Take(8));
                }
                data.Add(Function.GetVersionByStr(DataModel.ProVer));
                // The image length is sent so the MCU can size its chunk requests, which
                // RecvMcuOtaContentReq serves.
                data.AddRange(Function.Int32toByte(this.OtaBinByte.Length));
                // The checksum is the sum of all image bytes modulo 34, sent as a 4-byte value.
                // For example, bytes 0x10, 0x20, 0xFF sum to 303, and 303 % 34 = 31.
                int check = 0;
                this.OtaBinByte.ToList().ForEach(p =>
                {
                    check += p;
                });
                data.AddRange(Function.Int32toByte(check % 34));
                this.PortSever.SendData(0x0B, data.ToArray(), this.PortVer, Function.GetSeq());
            }
        }
        public bool ReportCmd(object data, DpDataType dType, int tType, string devId)
        {
            WakeUpMcu();
            // Normal data points go out as command 0x04 with the bytes unchanged. Any other type
            // goes out as 0x23 with the time header from GetReportByte.
            byte cmd = dType == DpDataType.NormalDp ? (byte)0x04 : (byte)0x23;
            if (data is DPCmdInfo)
            {
                var p = data as DPCmdInfo;
                // When a DPCmdInfo is given, its bytes are sent and the object itself is passed to
                // SendData as well. The method returns whatever SendData reports.
                return this.PortSever.SendData(cmd, GetReportByte(p.DpCmdBytes, dType, (DpTimeType)tType), this.PortVer, Function.GetSeq(), p);
            }
            else
            {
                // A non-byte[], non-DPCmdInfo argument becomes null through the as cast before it
                // is packaged.
                return this.PortSever.SendData(cmd, GetReportByte(data as byte[], dType, (DpTimeType)tType), this.PortVer, Function.GetSeq());
            }
        }
        private byte[] GetReportByte(byte[] bytes, DpDataType dType, DpTimeType tType)
        {
            if (dType == DpDataType.NormalDp)
            {
                return bytes;
            }
            else
            {
                List<byte> all = new List<byte>();
                // Mirrors the incoming record layout: type 0x00 for gateway time and 0x01 for any
                // other type, then the current local time through CalculateUTC, then the data
                // points.
                all.Add(tType == DpTimeType.GetWayTime ? (byte)0x00 : (byte)0x01);
                all.AddRange(Function.CalculateUTC(DateTime.Now));
                all.AddRange(bytes);
                return all.ToArray();
            }
        }
        /// <summary>
        /// Returns the operation byte for SendAdminPassword: 1 Modify, 2 Freeze, 3 Unfreeze, 4
        /// Reset. Any other value returns -1.
        /// </summary>
        private int GetPasswordManagementOptKey(OperationAuthority type)
        {
            switch (type)
            {
                case OperationAuthority.Modify:
                    return 0x01;
                case OperationAuthority.Freeze:
                    return 0x02;
                case OperationAuthority.Unfreeze:
                    return 0x03;
                case OperationAuthority.Reset:
                    return 0x04;
                default:
                    return -1;
            }
        }
        /// <summary>
        /// Returns 1 for IC cards and 2 for ID cards. Any other card type returns -1.
        /// </summary>
        private int GetCardTypeKey(RoomCardType type)
        {
            switch (type)
            {
                case RoomCardType.ICCard:
                    return 0x01;
                case RoomCardType.IDCard:
                    return 0x02;
                default:
                    return -1;
            }
        }
        #endregion
    }
}
