/*
 * Builds command frames for a Wi-Fi module from values in DataModel and hands each one to SendData
 * on PortSever with a command byte and PortVer. When input is missing, the method shows a
 * localized message through Messenger and returns without sending. Streaming goes through
 * StartFlowServer (0x26), StartFlowTrans (0x27), TransFlow (0x28) and EndFlow (0x29), which all
 * use the same StreamingServiceID. TransFlow and EndFlow also share the mapOffset and
 * isStopFlowTrans fields. TransFlow sends a file in packages on a background task and counts a
 * package as delivered only if isTransFlowOk becomes true while the loop waits.
 */
using System;
using System.Linq;
using System.Windows;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Calrebex.Debugging.WiFi.Model;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Help;
using GalaSoft.MvvmLight.Messaging;
using Calrebex.Debugging.Common;
using System.IO;
using Calrebex.Module;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.BLL;

namespace Calrebex.Debugging.WiFi.BLL
{
    public partial class WiFiMCUBLL : BaseBLL
    {
        public void OpenWeatherFunc()
        {

            // Stops when the list is null or no entry is checked, so the loop below always sees at
            // least one checked item.
            if (DataModel.WeatherList == null || DataModel.WeatherList.FirstOrDefault(p => p.IsChecked) == null)
            {
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_SelectWeather"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }

            var data = new List<byte>();
            // A key whose first segment is one of these region names is sent with a "c." prefix,
            // and any other key gets "w.".
            string[] regions = { "area", "city", "province" };
            DataModel.WeatherList.ToList().ForEach(p =>
            {
                if (p.IsChecked)
                {
                    // Only the text before the first ';' is used, so "city;x" is encoded as
                    // "c.city", which is 6 bytes.
                    var kvs = p.Key.Split(';');
                    byte[] ss;
                    if (regions.Contains(kvs[0]))
                        ss = Encoding.UTF8.GetBytes("c." + kvs[0]);
                    else
                        ss = Encoding.UTF8.GetBytes("w." + kvs[0]);
                    // Each token is framed as one length byte followed by its UTF-8 bytes, and the
                    // time and day tokens below use the same framing.
                    data.Add((byte)ss.Length);
                    data.AddRange(ss);
                }
            });

            if (data.Count == 0)
            {
                return;
            }
            // Adds "t.unix" (length 6) or "t.local" (length 7) for these two time types, and adds
            // no time token for any other value.
            if (DataModel.ForecastTimeType == WiFiDoorLockDpTimeType.GreenTime)
            {
                var timebuff = Encoding.UTF8.GetBytes("t.unix");
                data.Add((byte)timebuff.Length);
                data.AddRange(timebuff);
            }
            else if (DataModel.ForecastTimeType == WiFiDoorLockDpTimeType.LocalTime)
            {
                var timebuff = Encoding.UTF8.GetBytes("t.local");
                data.Add((byte)timebuff.Length);
                data.AddRange(timebuff);
            }
            if (DataModel.ForecastDays > 0)
            {
                // For example, ForecastDays 3 adds the token "w.date.3" with length byte 8; zero
                // or a negative value adds nothing.
                var timebuff = Encoding.UTF8.GetBytes("w.date." + DataModel.ForecastDays.ToString());
                data.Add((byte)timebuff.Length);
                data.AddRange(timebuff);
            }

            SendData(PortSever, 0x20, data.ToArray(), PortVer);
        }

        public void StartFlowServer()
        {
            SendData(PortSever, 0x26, null, PortVer);
        }
        public void StartFlowTrans()
        {
            if (string.IsNullOrEmpty(DataModel.StreamingServiceID))
            {
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_IDIsNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }
            // The ID is parsed with Convert.ToInt32, so text that is not a number throws
            // FormatException here instead of showing a message.
            SendData(PortSever, 0x27, Function.Int2ByteArray(Convert.ToInt32(DataModel.StreamingServiceID)), PortVer);
        }

        public void TransFlow()
        {
            if (string.IsNullOrEmpty(DataModel.StreamingServiceID))
            {
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_IDIsNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }
            if (string.IsNullOrEmpty(DataModel.FlowFilePath) || !File.Exists(DataModel.FlowFilePath))
            {
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_TransFileNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }
            // A pack size that is not positive is replaced with 256, and the new value is written
            // back to the model.
            if (DataModel.StreamingServicePackSize <= 0)
                DataModel.StreamingServicePackSize = 256;
            // Transfer is disabled while the task runs, and the task sets it back to true on each
            // of its return paths.
            DataModel.IsCanTransFlow = false;
            // Clears any stop request left from an earlier EndFlow, otherwise the new run would
            // stop at its first package.
            isStopFlowTrans = false;
            Task tsk = Task.Run(() =>
            {
                var data = new List<byte>();
                int PackSize = DataModel.StreamingServicePackSize;
                // The offset is reset before the file is read, because EndFlow also reports this
                // shared value.
                mapOffset = 0;
                byte[] AllData = FileHelp.GetMapContent(DataModel.FlowFilePath);
                if (AllData == null)
                {
                    Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_TransFileNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                    DataModel.IsCanTransFlow = true;
                    return;
                }
                if (AllData.Length == 0)
                {
                    Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_No2Times"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                    DataModel.IsCanTransFlow = true;
                    return;
                }
                // Example: with 1000 bytes and a pack size of 256, allCount is 3 and lastCount is
                // 232. allCount then becomes 4, and the last package carries 232 bytes.
                int allCount = AllData.Length / PackSize;
                int lastCount = AllData.Length - allCount * PackSize;
                if (lastCount > 0)
                    allCount++;
                int curCount = PackSize;
                int retriedPackage = -1;
                int retryCount = 0;
                for (int i = 0; i < allCount; i++)
                {
                    data.Clear();
                    if (isStopFlowTrans || isClosePort) break;
                    if (i == allCount - 1 && lastCount > 0)
                        curCount = lastCount;
                    else
                        curCount = PackSize;
                    // Package layout is the service ID bytes, then the 4-byte offset, then
                    // curCount file bytes starting at mapOffset.
                    data.AddRange(Function.Int2ByteArray(Convert.ToInt32(DataModel.StreamingServiceID)));
                    data.AddRange(Function.Int32toByte(mapOffset));
                    for (int j = mapOffset; j < mapOffset + curCount; j++)
                    {
                        data.Add(AllData[j]);
                    }

                    // Both flags are set before sending, so a result left over from the previous
                    // package cannot count for this one.
                    isAtTransFlow = true;
                    isTransFlowOk = false;
                    SendData(PortSever, 0x28, data.ToArray(), PortVer);
                    // Waits at most 30 × 300 ms = 9 s and stops early once isAtTransFlow is
                    // cleared.
                    for (int n = 0; n < 30; n++)
                    {
                        if (!isAtTransFlow)
                        {
                            break;
                        }
                        Thread.Sleep(300);
                    }
                    // The offset advances only on success. After a failure, i-- makes the next
                    // iteration resend the same package from the same offset.
                    if (isTransFlowOk)
                    {
                        mapOffset += curCount;
                    }
                    else
                    {
                        i--;
                        // Tracing the retries: the first failure records the index with a count of
                        // 0, and the next three failures raise it to 3. A fifth failed send of the
                        // same package ends the whole transfer.
                        if (retriedPackage == i)
                        {
                            if (retryCount >= 3)
                            {
                                break;
                            }
                            ++retryCount;
                        }
                        else
                        {
                            retriedPackage = i;
                            retryCount = 0;
                        }
                    }
                    // The pause also applies after a failed attempt, so retries are spaced like
                    // normal packages.
                    Thread.Sleep(GetFlowTransInterval());
                }
                DataModel.IsCanTransFlow = true;
            });
        }

        public void EndFlow()
        {
            if (string.IsNullOrEmpty(DataModel.StreamingServiceID))
            {
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_IDIsNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }
            // The running loop checks this flag at the start of each iteration, so it stops before
            // building its next package.
            isStopFlowTrans = true;
            var data = new List<byte>();
            data.AddRange(Function.Int2ByteArray(Convert.ToInt32(DataModel.StreamingServiceID)));
            // Reports the offset reached so far, meaning the bytes that were acknowledged, not the
            // bytes that were sent.
            data.AddRange(Function.Int32toByte(mapOffset));
            SendData(PortSever, 0x29, data.ToArray(), PortVer);
            DataModel.IsCanTransFlow = true;
        }

        public void InfraredTest()
        {
            SendData(PortSever, 0x2F, null, PortVer);
        }

        public void StopHeart()
        {
            SendData(PortSever, 0x25, null, PortVer);
        }


        public void ConfNet()
        {
            // The three fields are checked in the order SSID, token, password, and only the first
            // missing one is reported.
            if (string.IsNullOrEmpty(DataModel.SerialPortSSID))
            {
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_EnterSSID"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }
            if (string.IsNullOrEmpty(DataModel.SerialPortToken))
            {
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_EnterToken"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }
            if (string.IsNullOrEmpty(DataModel.SerialPortPassword))
            {
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_EnterPwd"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }
            var md = new SerialPortConfNetModel()
            {
                SSID = DataModel.SerialPortSSID,
                Password = DataModel.SerialPortPassword,
                Token = DataModel.SerialPortToken
            };
            // Unlike the other commands here, the payload is a model object instead of a byte
            // array.
            SendData(PortSever, 0x2A, md, PortVer);
        }

        public void GetModuleMac()
        {
            SendData(PortSever, 0x2D, null, PortVer);
        }
        public void TransMultiMapInfo()
        {
            // This method only reads the flag and does not set it, and it refuses to start while
            // the flag is set.
            if (isAtTransMulti)
            {
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_TransferringFile"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }
            var mapList = DataModel.MultiMapList.ToList().Where(p => p.IsChecked)?.ToList();
            if (mapList == null || mapList.Count == 0)
            {
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_SelectMapInfo"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }
            // Nothing is sent when IsMapInfoCorrect rejects the selected entries.
            if (!IsMapInfoCorrect(mapList))
                return;
            ComunccTest_MultiMap(mapList);

        }

        private int GetFlowTransInterval()
        {
            // An interval that is not positive falls back to 200 ms between packages.
            if (DataModel.StreamingServiceTransInterval <= 0)
            {
                return 200;
            }
            return DataModel.StreamingServiceTransInterval;
        }
    }
}
