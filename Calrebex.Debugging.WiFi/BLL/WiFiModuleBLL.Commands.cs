/*
 * Handles the command traffic between this tool and a WiFi module's MCU through PortSever, and
 * builds the payloads for that traffic. Incoming MCU function-test frames are decoded and shown in
 * the UI. Where a reply is sent, its success or failure byte comes from the result fields the user
 * set in DataModel. Outgoing commands are each sent through PortSever.SendData with a numeric
 * command code and PortVer; these are weather, transfer feedback, file download, BLE control
 * notices, heartbeats and product-info queries. Weather values are packed into name/type/value
 * records by two helper methods.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Enum.WiFi;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Debugging.WiFi.Model;

namespace Calrebex.Debugging.WiFi.BLL
{
    public partial class WiFiModuleBLL : BaseBLL
    {
        /// <summary>
        /// Dispatches on the sub-command in the first data byte, so frame.Data must hold at least
        /// one byte. Sub-command 0x01 also reads a second byte.
        /// </summary>
        private void RecvMcuFuncTest(ComFrameModel frame)
        {
            //主动接收信息提示
            ComFrameMsgModel recvMsg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_RecvMCUSendData"].ToString(),
                Details = "SubCmd: 0x" + frame.Data[0].ToString("x2").ToUpper(),

            };
            if (frame.Data[0] == 0x00)
            {
                recvMsg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendMCUFuncTest"].ToString();
                // The payload after the sub-command byte is UTF-8 JSON; Skip(1).Take(Length - 1)
                // takes every remaining byte.
                var result = Newtonsoft.Json.JsonConvert.DeserializeObject<MCUFunctionSettingModel>(Encoding.UTF8.GetString(frame.Data.Skip(1).Take(frame.Data.Length - 1).ToArray()));
                recvMsg.Details += ", play: " + result.Play.ToString() + ", bt_play: " + result.BtPlay.ToString() + ", ctrl_group:" + result.CtrlGroup;
                SendToShowControl(recvMsg);

                // The UI selections follow the MCU's reported settings only when the configured
                // result is Success. For example, Play true selects PlayStatus.Play, and CtrlGroup
                // "next" selects Next; any other CtrlGroup selects Pre.
                if (DataModel.MCUFunctionSettingResult.Key == ResultType.Success)
                {
                    DataModel.PlayStatus = DataModel.PlayStatusList.ToList().FirstOrDefault(p => p.Key == ((result.Play == true) ? PlayStatus.Play : PlayStatus.Pause));
                    DataModel.BleFuncStatus = DataModel.BleFuncStatusList.ToList().FirstOrDefault(p => p.Key == result.BtPlay);
                    DataModel.PlayControl = DataModel.PlayControlList.FirstOrDefault(p => p.Key == ((result.CtrlGroup == "next") ? WiFiPlayControlType.Next : WiFiPlayControlType.Pre));
                }

                // The reply on command 101 echoes the sub-command byte, followed by 0x00 for
                // success or 0x01 for failure.
                PortSever.SendData(101, new byte[] { frame.Data[0], (DataModel.MCUFunctionSettingResult.Key == ResultType.Success ? (byte)0x00 : (byte)0x01) }, PortVer);
            }
            else if (frame.Data[0] == 0x01)
            {
                recvMsg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendExtendedStatus"].ToString();
                // Status byte 0x00 reads as success and 0x01 as failure. Any other value is shown
                // as unknown and marks the message as an error.
                if(frame.Data[1] == 0x00)
                {
                    recvMsg.Details += ", " + GetResultString(frame.Data[1], "Dict_Success");
                }else if(frame.Data[1] == 0x01)
                {
                    recvMsg.Details += ", " + GetResultString(frame.Data[1], "Dict_Fail");
                }else
                {
                    recvMsg.Details += ", " + GetResultString(frame.Data[1], "Dict_Unknown");
                    recvMsg.MsgType = MsgType.Error;
                }
                SendToShowControl(recvMsg);
            }
            else if(frame.Data[0] == 0x02)
            {
                recvMsg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendWakeModule"].ToString();
                SendToShowControl(recvMsg);
                // The wake-module reply uses the same echo-plus-status layout, taking its status
                // from WakeModuleResult.
                PortSever.SendData(101, new byte[] { frame.Data[0], (DataModel.WakeModuleResult.Key == ResultType.Success ? (byte)0x00 : (byte)0x01) }, PortVer);
            }
            else
            {
                // Unrecognised sub-commands are only displayed; no reply is sent.
                SendToShowControl(recvMsg);
            }
        }

        /// <summary>
        /// Maps 0x00 and 0x01 to localized low-power text; null or any other value gives the
        /// Unknown text.
        /// </summary>
        private string GetLowPowerEnableType(int? type)
        {
            switch (type)
            {
                case 0x00:
                    return SingletonInfo.GetInstance().globalresdic["Dict_CloseLowPower"].ToString();
                case 0x01:
                    return SingletonInfo.GetInstance().globalresdic["Dict_OpenLowPower"].ToString();
                default:
                    return SingletonInfo.GetInstance().globalresdic["Dict_Unknown"].ToString();
            }
        }

        /// <summary>
        /// Returns either 0x01 followed by one record per requested field, or two bytes: 0x00 and
        /// the configured error code. Each entry in weather has the form "prefix.key".
        /// </summary>
        private byte[] GetWeatherBytes(List<string> weather)
        {
            List<byte> info = new List<byte>();
            if (DataModel.SendWeatherResult.Key == ResultType.Fail)
            {
                info.Add(0x00);
                info.Add((byte)DataModel.SendWeatherErr.Key);
                return info.ToArray();
            }

            WeatherModel weatherModel = null;
            string weatherPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config\\Weather.json");
            if (File.Exists(weatherPath))
            {
                weatherModel = Function.JsonDiserialData<WeatherModel>(weatherPath);
            }

            // A missing file, or one with no Data entries, gives the failure result.
            if(weatherModel == null || (weatherModel.Data == null || weatherModel.Data.Count <= 0))
            {
                info.Add(0x00);
                info.Add((byte)DataModel.SendWeatherErr.Key);
                return info.ToArray();
            }

            // Sunrise is the current UTC time and sunset is 8 hours later. When "t.local" is
            // requested, local time is used instead.
            string sunriseStr = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm");
            string sunSetStr = DateTime.UtcNow.AddHours(8).ToString("yyyy-MM-dd HH:mm");
            bool isContainsLocation = weather.FindAll(p => p == "t.local").Any();
            if (isContainsLocation)
            {
                sunriseStr = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                sunSetStr = DateTime.Now.AddHours(8).ToString("yyyy-MM-dd HH:mm");
            }

            int dfDay = 1;
            // An entry such as "w.date.3" limits the day count to 3. A non-numeric last segment
            // makes int.Parse throw, and values below 1 are raised to 1.
            var dfDayStr = weather.FirstOrDefault(p => p.Contains("w.date"));
            if(dfDayStr != null)
                dfDay = int.Parse(dfDayStr.Split('.')[dfDayStr.Split('.').Length - 1]);
            if (dfDay < 1)
                dfDay = 1;

            info.Add(0x01);
            int forcastDay = 0;
            foreach (var w in weather)
            {
                // These are control entries that only affect other fields; they produce no record.
                if (w.Contains("w.date") || w == "t.unix" || w == "t.local")
                    continue;

                // Matches on the second dot segment, so "w.temp" looks up key "temp"; an entry
                // with no dot would throw. Any unknown key discards the leading 0x01 and the
                // earlier records and returns failure.
                var detailItem = weatherModel.Data.FirstOrDefault(t => w.Split('.')[1] == t.Key);
                if(detailItem == null)
                {
                    info.Clear();
                    info.Add(0x00);
                    info.Add((byte)DataModel.SendWeatherErr.Key);
                    return info.ToArray();
                }

                // An empty ForecastDays counts as a single day.
                forcastDay = string.IsNullOrEmpty(detailItem.ForecastDays) ? 1 : int.Parse(detailItem.ForecastDays);

                // Location fields take their text from DataModel, with null sent as an empty
                // string. The day count does not apply to them.
                if (w == "c.area")
                {
                    info.AddRange(GetStringWeatherInfo(w, DataModel.DistrictAndCounty == null ? "" : DataModel.DistrictAndCounty));
                }
                else if (w == "c.city")
                {
                    info.AddRange(GetStringWeatherInfo(w, DataModel.City == null ? "" : DataModel.City));
                }
                else if (w == "c.province")
                {
                    info.AddRange(GetStringWeatherInfo(w, DataModel.Province == null ? "" : DataModel.Province));
                }
                else if (detailItem.Value == "0")
                {
                    // Value "0" marks an integer field, sent for the smaller of ForecastDays and
                    // the date limit, with a minimum of 1. For example, ForecastDays "5" with
                    // "w.date.3" gives "w.x.0", "w.x.1" and "w.x.2"; a single day uses the bare
                    // name.
                    if (dfDay < forcastDay) forcastDay = dfDay;
                    if (forcastDay < 1) forcastDay = 1;

                    if (forcastDay == 1)
                        info.AddRange(GetIntegerWeatherInfo(w));
                    else
                    {
                        for (int i = 0; i < forcastDay; i++)
                        {
                            info.AddRange(GetIntegerWeatherInfo(w + "." + i));
                        }
                    }
                }
                else if (detailItem.Value == "1")
                {
                    if (dfDay < forcastDay) forcastDay = dfDay;
                    if (forcastDay < 1) forcastDay = 1;

                    // String fields send this fixed text, except sunRise and sunSet, which send
                    // the time strings. Every day gets the same value.
                    string val = "晴";
                    if (w == "w.sunSet")
                        val = sunSetStr;
                    else if (w == "w.sunRise")
                        val = sunriseStr;

                    if (forcastDay == 1)
                        info.AddRange(GetStringWeatherInfo(w, val));
                    else
                    {
                        for (int i = 0; i < forcastDay; i++)
                        {
                            info.AddRange(GetStringWeatherInfo(w + "." + i, val));
                        }
                    }
                }
                else
                {
                    // Any Value other than "0" or "1" aborts the whole payload with the failure
                    // result.
                    info.Clear();
                    info.Add(0x00);
                    info.Add((byte)DataModel.SendWeatherErr.Key);
                    return info.ToArray();
                }

            }

            return info.ToArray();
        }

        /// <summary>
        /// Record layout: a name length byte, the UTF-8 name, 0x00, 0x04, then four value bytes.
        /// Names over 255 bytes wrap in the length cast.
        /// </summary>
        private byte[] GetIntegerWeatherInfo(string name)
        {
            List<byte> info = new List<byte>();
            //名称长度
            byte[] data = Encoding.UTF8.GetBytes(name);
            info.Add((byte)data.Length);
            //具体信息
            info.AddRange(data);

            //类型
            info.Add(0x00);
            info.Add(0x04);
            // Only the exact name "w.conditionNum" gets 0x00000078. Indexed names such as
            // "w.conditionNum.0" get zero.
            if (name == "w.conditionNum")
                info.AddRange(new byte[] { 0x00, 0x00, 0x00, 0x78 });
            else
                info.AddRange(new byte[4] { 0x00, 0x00, 0x00, 0x00 });

            return info.ToArray();
        }

        /// <summary>
        /// Record layout: a name length byte, the UTF-8 name, type 0x01, a value length byte, then
        /// the UTF-8 value. Either length wraps past 255 bytes.
        /// </summary>
        private byte[] GetStringWeatherInfo(string name, string val)
        {
            List<byte> info = new List<byte>();
            //名称长度
            byte[] data = Encoding.UTF8.GetBytes(name);
            info.Add((byte)data.Length);
            //具体信息
            info.AddRange(data);

            //类型
            info.Add(0x01);
            data = Encoding.UTF8.GetBytes(val);
            info.Add((byte)data.Length);
            info.AddRange(data);

            return info.ToArray();
        }

        /// <summary>
        /// Sends 0x08 0x02, the result byte, then 0x00 on success or the failure code on failure.
        /// Any other result appends nothing, leaving three bytes.
        /// </summary>
        public void TransferFeedbackCmd()
        {
            List<byte> feedback = new List<byte>();
            feedback.AddRange(new byte[] { 0x08, 0x02 });
            //成功与失败
            feedback.Add((byte)DataModel.TranFeedbackResult.Key);

            if (DataModel.TranFeedbackResult.Key == FileResultType.Success)
            {
                feedback.Add(0x00);
            }
            else if (DataModel.TranFeedbackResult.Key == FileResultType.Fail)
            {
                feedback.Add((byte)DataModel.TranFeedbackFailed.Key);
            }

            PortSever.SendData(55, feedback.ToArray(), PortVer);
        }

        /// <summary>
        /// Clears both interrupt flags, then sends command 55 with the single value 1.
        /// </summary>
        public void FileDownLoadCmd()
        {
            interruptTransfer = false;
            interruptCurrTransfer = false;
            PortSever.SendData<byte>(55, 1, PortVer);
        }

        /// <summary>
        /// Layout: 0x03, the control type, the Id bytes, then a command section and the CtrlData
        /// bytes. Bind and untie use the command byte plus the remote ID bytes; anything else uses
        /// 0x02 plus CtrlCmd2 and CtrlCmd3.
        /// </summary>
        public void BleDataNoticeCmd()
        {
            List<byte> noticeCtrlBytes = new List<byte>();

            noticeCtrlBytes.Add(0x03);
            //控制类型 1为直接控制 2为间接控制
            noticeCtrlBytes.Add((byte)DataModel.ControlType.Key);
            //模拟ID
            noticeCtrlBytes.AddRange(Function.Int2ByteArray(DataModel.Id));


            if (DataModel.CtrlCmd1.Key == WiFiControlCmdType.Binding || DataModel.CtrlCmd1.Key == WiFiControlCmdType.Untie)
            {
                noticeCtrlBytes.Add((byte)DataModel.CtrlCmd1.Key);
                // Whitespace is stripped before hex conversion, so input such as "0A 1B" becomes
                // "0A1B".
                string fw = Regex.Replace(DataModel.RemoteCtrlId, @"\s", "");
                byte[] bfw = Function.HexStringToBytes(fw);
                noticeCtrlBytes.AddRange(bfw);
            }
            else
            {
                noticeCtrlBytes.Add(0x02);
                noticeCtrlBytes.Add(DataModel.CtrlCmd2.Key);
                noticeCtrlBytes.Add(DataModel.CtrlCmd3.Key);
            }

            //命令数据
            string s = Regex.Replace(DataModel.CtrlData, @"\s", "");
            byte[] bs = Function.HexStringToBytes(s);
            noticeCtrlBytes.AddRange(bs);

            PortSever.SendData(53, noticeCtrlBytes.ToArray(), PortVer);
        }

        /// <summary>
        /// Each tick sends command 0 with no payload and increments the counter. On the tick where
        /// the count equals 15, the error is shown instead and the interval becomes 15 seconds.
        /// Because the counter keeps rising, this method shows the error only once.
        /// </summary>
        private void HeartbeatTimerTick(object sender, EventArgs e)
        {
            if (timeCount == 15)
            {
                heartbeatTimer.Interval = new TimeSpan(0, 0, 15);
                SendErrorTip(SingletonInfo.GetInstance().globalresdic["Cmd_HeartbeatTimeout"].ToString());
                timeCount++;
            }
            else
            {
                PortSever.SendData<byte[]>(0, null, PortVer);
                timeCount++;
            }
        }


        public void QueryProInfo()
        {
            // Requests product information with command 1 and no payload.
            PortSever.SendData<byte[]>(1, null, PortVer);
        }
    }
}
