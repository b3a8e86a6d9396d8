/*
 * Handlers in the WiFiMCUBLL partial class turn frames from the WiFi module into ComFrameMsgModel
 * entries for display, and three public methods send fan and RF-learning commands. Each handler
 * takes its Description from the SingletonInfo globalresdic resources and fills Details from the
 * frame's Data bytes. It marks failures as MsgType.Error and passes the model to
 * SendToShowControl. EnterTest and SendWeatherData also answer through PortSever.SendData, and
 * SyncStatus writes the shared isGetResult field. The send methods take their payload values from
 * DataModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.WiFi.Model;
using System.Text.RegularExpressions;
using Calrebex.Debugging.Common.BLL;

namespace Calrebex.Debugging.WiFi.BLL
{
    public partial class WiFiMCUBLL : BaseBLL
    {
        /// <summary>
        /// 进入测试模式
        /// </summary>
        private void EnterTest(ComFrameModel frame)
        {
            //显示发送数据帧
            ComFrameMsgModel model = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModuleSendData"].ToString()
            };
            // The frame is shown first, and only then does the reply go out, so the display lists
            // the module's request before the answer.
            SendToShowControl(model);

            //向SERVER发送数据
            PortSever.SendData(13, null, PortVer);
        }

        /// <summary>
        /// wifi功能测试结果
        /// </summary>
        private void WiFiFunctionTest(ComFrameModel frame)
        {
            //显示发送数据帧
            ComFrameMsgModel model = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendWiFiFuncTest"].ToString()
            };

            // Data[0] is the result flag and Data[1] holds either the measured value on success or
            // a reason code on failure, so the frame needs at least two data bytes.
            if (frame.Data[0] == 1)
            {
                model.Details = GetResultString(frame.Data[0], "Dict_Success");
                // On success the second data byte is appended as a raw decimal number, e.g. Data =
                // {1, 75} adds ", Vaule: 75".
                model.Details += string.Format(", Vaule: {0}", frame.Data[1]);

                //向上位机发送命令
                SendToShowControl(model);
            }
            else
            {
                model.Details = GetResultString(frame.Data[0], "Dict_Fail");
                // Any result byte other than 1, including 0 or 2, counts as a failure.
                model.MsgType = Common.Enum.MsgType.Error;

                //状态原因
                if (frame.Data[1] == 0)
                {
                    // Reason code 0 maps to the no-SSID text, 1 to the no-key text and any other
                    // value to the unknown text.
                    model.Details += ", " + GetErrorString(frame.Data[1], "Dict_NoSsid");
                }
                else if (frame.Data[1] == 1)
                {
                    model.Details += ", " + GetErrorString(frame.Data[1], "Dict_NoKey");
                }
                else
                {
                    model.Details += ", " + GetErrorString(frame.Data[1], "Dict_Unknown");
                }

                //向上位机发送命令
                SendToShowControl(model);
            }
        }

        /// <summary>
        /// 获取模组可用剩余空间（unint）
        /// </summary>
        private void GetModuleMemory(ComFrameModel frame)
        {
            //显示发送数据帧
            ComFrameMsgModel model = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendGetMemory"].ToString()
            };

            //字节转unit
            model.Details = string.Format("MemorySize: {0} Byte", Function.BytetoIn32(frame.Data));

            //向上位机发送命令
            SendToShowControl(model);
        }

        /// <summary>
        /// 开启天气数据获取功能
        /// </summary>
        private void OpenWeatherFunction(ComFrameModel frame)
        {
            //显示发送数据帧
            ComFrameMsgModel model = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendOpenWeatherFunc"].ToString()
            };

            // Same layout as the WiFi test reply: a result byte of 1 means success, and anything
            // else is a failure whose reason is in Data[1].
            if (frame.Data[0] == 1)
            {
                model.Details = GetResultString(frame.Data[0], "Dict_Success");
                //向上位机发送命令
                SendToShowControl(model);
            }
            else
            {
                // The message is flagged as an error even when the reason byte is 0 (the no-error
                // text), because only the result byte decides the branch.
                model.MsgType = Common.Enum.MsgType.Error;
                model.Details = GetResultString(frame.Data[0], "Dict_Fail");
                // Reason codes: 0 means no error, 1 means illegal data format, 2 means abnormal
                // error, and every other value gets the unknown text.
                if (frame.Data[1] == 0)
                {
                    model.Details += ", " + GetErrorString(frame.Data[1], "Dict_NoError");
                }
                else if (frame.Data[1] == 1)
                {
                    model.Details += ", " + GetErrorString(frame.Data[1], "Dict_IllegalDataFormat");
                }
                else if (frame.Data[1] == 2)
                {
                    model.Details += ", " + GetErrorString(frame.Data[1], "Dict_AbnormalError");
                }
                else
                {
                    model.Details += ", " + GetErrorString(frame.Data[1], "Dict_Unknown");
                }
                //向上位机发送命令
                SendToShowControl(model);
            }
        }

        /// <summary>
        /// 发送天气数据
        /// </summary>
        private void SendWeatherData(ComFrameModel frame)
        {
            //显示发送数据帧
            ComFrameMsgModel model = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendWeatherInfo"].ToString()
            };

            // Three outcomes: a failure result byte, a success whose declared data length is under
            // 4 (no weather records), or a success whose records are parsed below.
            if (frame.Data[0] != 1)
            {
                model.Details = GetResultString(frame.Data[0], "Cmd_SendWeatherFail");

                // Only reason 1 has its own text (no authority); every other reason byte is shown
                // as unknown.
                if (frame.Data[1] == 1)
                {
                    model.Details += ", " + GetErrorString(frame.Data[1], "Dict_NoAuthority");
                }
                else
                {
                    model.Details += ", " + GetErrorString(frame.Data[1], "Dict_Unknown");
                }

                model.MsgType = Common.Enum.MsgType.Error;
                //向上位机发送命令
                SendToShowControl(model);
            }
            else if ((frame.DataLength[0] << 8 | frame.DataLength[1]) < 4)
            {
                // DataLength holds two bytes, read big-endian; e.g. {0x00, 0x03} gives 3, which is
                // below 4 and is shown as empty weather data.
                model.Details = SingletonInfo.GetInstance().globalresdic["Cmd_WeatherIsNull"].ToString();
                model.MsgType = Common.Enum.MsgType.Error;
                //向上位机发送命令
                SendToShowControl(model);
            }
            else
            {
                // Parsing starts at index 7 of the full received frame, where the first key/value
                // record begins.
                int positon = 7;
                int length = 0;
                string keyName = "";
                int keyType = 0;
                int valueType = 0;
                int valueUint = 0;
                string valueString = "";
                int stringLength = 0;
                int stringEndPosition = 0;

                // The parser reads the raw frame bytes from GetReceiveData rather than frame.Data,
                // so every offset below counts from the start of the frame.
                byte[] allData = frame.GetReceiveData();
                // Collects "key: value" text for each record read so far, so a later mismatch or
                // truncation still reports the records already decoded.
                List<string> successList = new List<string>();
                while (true)
                {
                    // Stops when the key-length byte or the type byte after the key would lie at
                    // or past the end of the buffer; the loop then exits with an error flag but
                    // still shows the collected records.
                    if (positon >= allData.Length || positon + 1 + allData[positon] + 1 >= allData.Length)
                    {
                        model.MsgType = Common.Enum.MsgType.Error;
                        break;
                    }

                    length = allData[positon];
                    // Record layout: key-length byte, UTF-8 key, value-type byte, value-length
                    // byte, then the value bytes.
                    keyName = Encoding.UTF8.GetString(allData, positon + 1, length);
                    keyType = GetWeatherParam(keyName);
                    valueType = allData[positon + 1 + length];

                    // The expected type that GetWeatherParam returns for the key must equal the
                    // frame's type byte (0 = uint, 1 = string); the first mismatch ends the
                    // handler, and no reply is sent.
                    if (keyType != valueType)
                    {
                        model.Details = SingletonInfo.GetInstance().globalresdic["Cmd_WeatherInconsistent"].ToString();

                        if (successList.Count > 0)
                        {
                            model.Details += "\r\nSuccess:  " + string.Join(",  ", successList.ToArray());
                        }
                        // The mismatching key is listed under Failed after any records that were
                        // decoded successfully.
                        model.Details += "\r\nFailed:  " + keyName;
                        model.MsgType = Common.Enum.MsgType.Error;

                        //向上位机发送命令
                        SendToShowControl(model);
                        return;
                    }

                    // These are reset for each record so a value from the previous key cannot leak
                    // into this one.
                    valueUint = 0;
                    valueString = "";
                    // The index lands on the value-length byte, one past the type byte (the "+ 1 -
                    // 1" cancels out).
                    stringEndPosition = positon + 1 + length + 1 + 1 - 1;//指向长度

                    stringLength = allData[stringEndPosition];

                    // Checks that the value fits before reading it: a uint needs 4 bytes after the
                    // length byte, and a string needs stringLength bytes.
                    if ((keyType == 0 && stringEndPosition + 4 >= allData.Length)
                        || (keyType == 1 && stringEndPosition + stringLength >= allData.Length))
                    {
                        model.MsgType = Common.Enum.MsgType.Error;
                        break;
                    }

                    // A uint value is read as 4 big-endian bytes; e.g. 00 00 01 2C gives 300.
                    if (keyType == 0)
                    {
                        //uint
                        valueUint = (allData[stringEndPosition + 1] << 24 | allData[stringEndPosition + 2] << 16
                                | allData[stringEndPosition + 3] << 8 | allData[stringEndPosition + 4]);
                    }
                    else if (keyType == 1)
                    {
                        //string
                        byte[] stringData = new byte[stringLength];
                        Array.Copy(allData, stringEndPosition + 1, stringData, 0, stringLength);

                        valueString = Encoding.UTF8.GetString(stringData);
                    }
                    // The next record begins after the value-length byte plus stringLength bytes,
                    // for both types; e.g. key "temp" at index 7 with length byte 4 moves to
                    // 7+1+4+1+4+1 = 18.
                    positon = positon + 1 + length + 1 + stringLength + 1;

                    if (keyType == 0)
                    {
                        successList.Add(keyName + ": " + valueUint.ToString());
                    }
                    else if (keyType == 1)
                    {
                        successList.Add(keyName + ": " + valueString);
                    }

                    // The buffer ends with a 0x00 byte, so reaching the last index means all
                    // records were read.
                    if (positon >= allData.Length - 1)//以0x00结尾
                    {
                        break;
                    }
                }

                // A line break is added only when Details already holds text, so the record list
                // does not start with an empty line.
                if (!string.IsNullOrEmpty(model.Details))
                    model.Details += "\r\n";

                model.Details += string.Join(",  ", successList.ToArray());

                //向上位机发送命令
                SendToShowControl(model);
                // Acknowledges the weather data with command 33 (decimal, not the 0x33 used in
                // RfStudyRepot), even if parsing stopped early with an error flag.
                PortSever.SendData(33, null, new byte[] { 0x00 });
            }
        }

        /// <summary>
        /// 风扇功能实现
        /// </summary>
        public void FanFunction()
        {
            List<byte> sendData = new List<byte>();
            // Command 0x72 is shared by the fan operations: sub-command 0x01 carries speed and
            // keep time, and 0x02 carries the duty cycle.
            sendData.Add(0x01);
            // Each Key is cast to a single byte, so it must lie between 0 and 255 to be sent
            // unchanged.
            sendData.Add((byte)DataModel.FanSpeed.Key);
            sendData.Add((byte)DataModel.FanKeepTime.Key);
            PortSever.SendData(0x72, sendData.ToArray(), PortVer);
        }

        /// <summary>
        /// 风扇占空比设置
        /// </summary>
        public void FanDutyCycleSet()
        {
            List<byte> sendData = new List<byte>();
            // Sub-command 0x02 carries only the duty-cycle byte.
            sendData.Add(0x02);
            sendData.Add((byte)DataModel.FanDutyCircle.Key);
            //写入配置
            PortSever.SendData(0x72, sendData.ToArray(), PortVer);
        }

        /// <summary>
        /// Rf学习回报数据
        /// </summary>
        public void RfStudyRepot()
        {
            List<byte> sendData = new List<byte>();
            // Sub-command 0x03 is followed by one status byte and then the learned content bytes.
            sendData.Add(0x03);
            // The status byte is 0x00 for StudySucess and 0x01 for any other state.
            sendData.AddRange(new byte[] { DataModel.RfStudyStatesType.Key == Common.Enum.RfStudyStatesType.StudySucess ? (byte)0x00 : (byte)0x01 });
            // Whitespace is stripped from the content text before it is turned into bytes, e.g.
            // "0A 1B" becomes "0A1B".
            string contenttype = Regex.Replace(DataModel.RfStudyContentType.ToString(), @"\s", "");
            byte[] btcontenttype = Function.HexStringToBytes(contenttype);
            sendData.AddRange(btcontenttype);
            //发送数据
            PortSever.SendData(0x33, sendData.ToArray(), PortVer);
        }

        /// <summary>
        /// 模组当前全部状态
        /// </summary>
        /// <param name="frame"></param>
        private void SyncStatus(ComFrameModel frame)
        {
            //显示在UI上
            ComFrameMsgModel model = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendSynchronizedReport"].ToString()
            };

            // A result byte of 0x00 means failure, and any nonzero value is treated as success.
            if (frame.Data[0] == 0x00)
            {
                // isGetResult is the shared flag that other code reads to learn whether the last
                // sync succeeded.
                model.Details = GetResultString(frame.Data[0], "Dict_Fail");
                model.MsgType = Common.Enum.MsgType.Error;
                //判断命令返回结果
                isGetResult = false;
            }
            else
            {
                model.Details = GetResultString(frame.Data[0], "Dict_Success");
                //判断命令返回结果
                isGetResult = true;
            }
            //向上位机发送命令
            SendToShowControl(model);
        }

        /// <summary>
        /// 当前RSSI值
        /// </summary>
        private void GetSignalStrength(ComFrameModel frame)
        {
            //显示发送数据帧
            ComFrameMsgModel model = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendCurrentWiFiRSSI"].ToString()
            };

            // A byte of 0x00 marks failure, and any other byte is an RSSI reading.
            if (frame.Data[0] == 0x00)
            {
                model.Details = GetResultString(frame.Data[0], "Dict_Fail");
                // Without this error flag, the failure would be shown as an ordinary message.
                model.MsgType = Common.Enum.MsgType.Error;
            }
            else
            {
                //符号位
                model.Details = string.Format("RSSI: {0}", frame.Data[0] - 0x100);
            }

            //向上位机发送命令
            SendToShowControl(model);
        }

        /// <summary>
        /// 上报关闭心跳
        /// </summary>
        private void ReportCloseHeart(ComFrameModel frame)
        {
            //显示发送数据帧
            ComFrameMsgModel model = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendCloseHeartbeat"].ToString()
            };

            //向上位机发送命令
            SendToShowControl(model);
        }
    }
}
