/*
 * Answers the WiFi module's requests for firmware upgrade, time, function test, memory and
 * weather: each handler builds a described message and replies through PortSever.SendData with its
 * own command byte. The upgrade is a chunked exchange that shares mcuFileOffset, repeatTime and
 * DataModel.OtaTransEveryLen. RecvUpgradeStart must run first to choose the chunk size, reset the
 * offset and send the chunk at offset 0. After that, each RecvTransFile acknowledgement advances
 * or resends and sends the next chunk, until an acknowledgement past the end reports completion.
 */
using GalaSoft.MvvmLight.Messaging;
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Debugging.WiFi.Model;

namespace Calrebex.Debugging.WiFi.BLL
{
    public partial class WiFiModuleBLL : BaseBLL
    {
        /// <summary>
        /// 接收升级.
        /// </summary>
        /// <param name="frame"></param>
        private void RecvUpgradeStart(ComFrameModel frame)
        {
            ComFrameMsgModel comFrameMsgModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendStartUpgrade"].ToString()
            };
            // Data[0] is a size code: 0→256, 1→512, 2→1024 bytes per chunk. Any other code is
            // shown as a warning and no upgrade data is sent.
            if (frame.Data[0] == 0x00)
            {
                DataModel.OtaTransEveryLen = 256;
            }
            else if (frame.Data[0] == 0x01)
            {
                DataModel.OtaTransEveryLen = 512;
            }
            else if (frame.Data[0] == 0x02)
            {
                DataModel.OtaTransEveryLen = 1024;
            }
            else
            {
                comFrameMsgModel.Details = SingletonInfo.GetInstance().globalresdic["Cmd_PackSizeError"].ToString();
                comFrameMsgModel.MsgType = MsgType.Waring;
                SendToShowControl(comFrameMsgModel);
                return;
            }
            comFrameMsgModel.Details = string.Format("PackSize: {0} Byte", DataModel.OtaTransEveryLen);
            SendToShowControl(comFrameMsgModel);
            // Offset and retry count are reset here, so a restarted upgrade begins at byte 0 with
            // a fresh retry count.
            this.mcuFileOffset = 0;
            this.repeatTime = 0;
            Task.Run(() =>
            {
                List<byte> upgradeFileInfo = new List<byte>();
                // Every upgrade frame (command 0x0B) starts with the four-byte offset of its data,
                // here 0. A file shorter than one chunk is sent whole.
                upgradeFileInfo.AddRange(Function.Int32toByte(0));
                if (DataModel.OtaTransEveryLen >= this.UpgradeFileBytes.Length)
                {
                    upgradeFileInfo.AddRange(this.UpgradeFileBytes);
                }
                else
                {
                    upgradeFileInfo.AddRange(this.UpgradeFileBytes.Take(DataModel.OtaTransEveryLen).ToArray());
                }
                PortSever.SendData(0x0B, upgradeFileInfo.ToArray(), PortVer);
                // repeatTime counts the sends of the current chunk and is reset by a successful
                // acknowledgement.
                this.repeatTime++;
            });
        }

        /// <summary>
        /// 接收传输文件.
        /// </summary>
        /// <param name="frame"></param>
        private void RecvTransFile(ComFrameModel frame)
        {
            ComFrameMsgModel comFrameMsgModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendMcuFileInfo"].ToString()
            };
            // Only frames whose first version byte equals otaVer have their result byte checked;
            // all others count as accepted.
            if (frame.Version[0] == this.otaVer && frame.Data[0] != 0x00)
            {
                comFrameMsgModel.MsgType = MsgType.Waring;
                comFrameMsgModel.Details = GetResultString(frame.Data[0], "Dict_Fail");
            }
            SendToShowControl(comFrameMsgModel);
            // The offset is advanced first and moved back if the chunk was rejected, so a failure
            // resends the same chunk. Once three sends have been made (repeatTime ≥ 3), a further
            // failure returns without sending, which ends the exchange.
            this.mcuFileOffset += DataModel.OtaTransEveryLen;
            if (frame.Version[0] == this.otaVer)
            {
                if (this.repeatTime >= 3 && frame.Data[0] != 0x00)
                {
                    return;
                }
                else if (frame.Data[0] == 0x00)
                {
                    this.repeatTime = 0;
                }
                else
                {
                    this.mcuFileOffset -= DataModel.OtaTransEveryLen;
                }
            }
            Task.Run(() =>
            {
                List<byte> upgradeFileInfo = new List<byte>();
                // Traced for a 1300-byte file and 512-byte chunks: offset 512 sends bytes
                // 512–1023, and at offset 1024 the sum 1024 + 512 ≥ 1300 selects the last 276
                // bytes. Offset 1536 ≥ 1300 sends only the four-byte length 1300 as an end frame.
                // At offset 2048, 2048 − 512 = 1536 ≥ 1300, so completion is signalled on the
                // "OTA" channel and product info is queried.
                if (this.mcuFileOffset - DataModel.OtaTransEveryLen >= this.UpgradeFileBytes.Length)
                {
                    Messenger.Default.Send<bool>(false, "OTA");
                    this.QueryProInfo();
                    return;
                }
                else if (this.mcuFileOffset >= this.UpgradeFileBytes.Length)
                {
                    upgradeFileInfo.AddRange(Function.Int32toByte(this.UpgradeFileBytes.Length));
                }
                else if (this.mcuFileOffset + DataModel.OtaTransEveryLen >= this.UpgradeFileBytes.Length)
                {
                    upgradeFileInfo.AddRange(Function.Int32toByte(this.mcuFileOffset));
                    upgradeFileInfo.AddRange(this.UpgradeFileBytes.Skip(this.mcuFileOffset).Take(this.UpgradeFileBytes.Length - this.mcuFileOffset).ToArray());
                }
                else
                {
                    upgradeFileInfo.AddRange(Function.Int32toByte(this.mcuFileOffset));
                    upgradeFileInfo.AddRange(this.UpgradeFileBytes.Skip(this.mcuFileOffset).Take(DataModel.OtaTransEveryLen).ToArray());
                }
                PortSever.SendData(0x0B, upgradeFileInfo.ToArray(), PortVer);
                if (frame.Version[0] == this.otaVer)
                    this.repeatTime++;
            });
        }

        /// <summary>
        /// 接收查询绿色标志时间.
        /// </summary>
        /// <param name="frame"></param>
        private void RecvQueryGreenTime(ComFrameModel frame)
        {
            ComFrameMsgModel comFrameMsgModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendGreenTime"].ToString()
            };
            SendToShowControl(comFrameMsgModel);
            List<byte> greenTimeInfo = new List<byte>();
            greenTimeInfo.Add(0x01); // type
            // The reply is a type byte 0x01 followed by the current UTC time encoded by the base
            // GetTimeByte.
            greenTimeInfo.AddRange(base.GetTimeByte(DateTime.UtcNow, 2000)); // time
            PortSever.SendData(0x0C, greenTimeInfo.ToArray(), PortVer);
        }

        /// <summary>
        /// 接收Wi-Fi功能测试.
        /// </summary>
        /// <param name="frame"></param>
        private void RecvFuncTest(ComFrameModel frame)
        {
            ComFrameMsgModel comFrameMsgModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendWiFiFuncTest"].ToString()
            };
            SendToShowControl(comFrameMsgModel);
            byte[] data = new byte[2];
            data[0] = (byte)DataModel.FuncResult.Key;
            // The second byte is the RSSI value, cast to one byte, when the configured result is
            // success, and the configured error code otherwise.
            data[1] = DataModel.FuncResult.Key == ResultType.Success ? (byte)DataModel.RssiValue : (byte)DataModel.FuncError.Key;
            PortSever.SendData(0x0E, data, PortVer);
        }

        /// <summary>
        /// 接收查询内存.
        /// </summary>
        /// <param name="frame"></param>
        private void RecvQueryMemory(ComFrameModel frame)
        {
            ComFrameMsgModel comFrameMsgModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendGetMemory"].ToString()
            };
            // The memory size is sent as four bytes, with negative values clamped to 0.
            PortSever.SendData(0x0F, Function.Int32toByte(DataModel.MemorySize < 0 ? 0 : DataModel.MemorySize), PortVer);
        }

        /// <summary>
        /// 接收查询本地时间.
        /// </summary>
        /// <param name="frame"></param>
        private void RecvQueryLocalTime(ComFrameModel frame)
        {
            ComFrameMsgModel comFrameMsgModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendLocalTime"].ToString()
            };
            SendToShowControl(comFrameMsgModel);
            List<byte> localTimeInfo = new List<byte>();
            localTimeInfo.Add(0x01); // type
            // Unlike the green-time reply, this sends local time (DateTime.Now), encoded by the
            // base GetDateByte.
            localTimeInfo.AddRange(base.GetDateByte(DateTime.Now)); // time
            PortSever.SendData(0x1C, localTimeInfo.ToArray(), PortVer);
        }

        /// <summary>
        /// 接收开启开放天气.
        /// </summary>
        /// <param name="frame"></param>
        private void RecvOpenWeatherFunc(ComFrameModel frame)
        {
            ComFrameMsgModel comFrameMsgModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendOpenWeatherFunc"].ToString()
            };
            comFrameMsgModel.Details = "WeatherData: ";
            int index = 0;
            List<string> dataList = new List<string>();
            // Data is a run of length-prefixed strings: each length byte is followed by that many
            // bytes, decoded with Encoding.Default. For [3, 'a', 'b', 'c', 2, 'x', 'y'] the index
            // goes 0 → 4 → 7 and yields "abc" and "xy". A length past the end just takes the
            // remaining bytes and ends the loop.
            while (index < frame.Data.Length)
            {
                dataList.Add(System.Text.Encoding.Default.GetString(frame.Data.Skip(index + 1).Take(frame.Data[index]).ToArray()));
                index += frame.Data[index] + 1;
            }
            comFrameMsgModel.Details += String.Join(", ", dataList.ToArray());
            SendToShowControl(comFrameMsgModel);
            byte[] data = new byte[2];
            data[0] = (byte)DataModel.OpenWeatherResult.Key;
            // The reply is the configured result, followed by 0x00 on success or the configured
            // error code on failure.
            data[1] = DataModel.OpenWeatherResult.Key == ResultType.Success ? (byte)0x00 : (byte)DataModel.OpenWeatherErr.Key;
            PortSever.SendData(0x20, data, PortVer);

            // On success the weather data built by GetWeatherBytes from the received fields
            // follows as command 0x21. It is sent from a pool thread started only after the 0x20
            // reply has been issued.
            if (DataModel.OpenWeatherResult.Key == ResultType.Success)
            {
                Task.Run(() =>
                {
                    PortSever.SendData(0x21, GetWeatherBytes(dataList), PortVer);
                });
            }
        }

        /// <summary>
        /// 接收下发天气数据.
        /// </summary>
        /// <param name="frame"></param>
        private void RecvSendWeatherData(ComFrameModel frame)
        {
            ComFrameMsgModel comFrameMsgModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendWeatherInfo"].ToString()
            };
            // Weather data frames from the device are only shown; no reply is sent.
            SendToShowControl(comFrameMsgModel);
        }
    }
}
