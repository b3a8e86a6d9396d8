/*
 * Builds commands for the module's MCU from the state in DataModel and sends each one through
 * PortSever, always with PortVer. Each method picks a command type from MCUCommCmd and, if needed,
 * a subtype byte or a payload. Most methods are one-line requests with no payload. OpenWeatherFunc
 * builds a list of length-prefixed text fields from the checked weather items, the time format and
 * the forecast days. ResetModule also clears the stored network status.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Calrebex.Debugging.CAT.Model;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Enum = Calrebex.Debugging.Common.Enum;

namespace Calrebex.Debugging.CAT.BLL
{
    public partial class CatMCUBLL : BaseBLL
    {

        public void GetIMEI()
        {
            // GetIMEI, GetIMSI and GetIMCI use the same module-info command and differ only in the
            // subtype byte; GetIMCI asks for the ICCID subtype.
            PortSever.SendData<byte>((int)MCUCommCmd.CmdType.CAT_GETMODULAR_INFO, (int)MCUCommCmd.CAT_GETININFO_SUBTYPE.GPRS_IMEI, PortVer);
        }
        public void GetIMSI()
        {
            PortSever.SendData<byte>((int)MCUCommCmd.CmdType.CAT_GETMODULAR_INFO, (int)MCUCommCmd.CAT_GETININFO_SUBTYPE.GPRS_IMSI, PortVer);
        }
        public void GetIMCI()
        {
            PortSever.SendData<byte>((int)MCUCommCmd.CmdType.CAT_GETMODULAR_INFO, (int)MCUCommCmd.CAT_GETININFO_SUBTYPE.GPRS_ICCID, PortVer);
        }

        public void OpenWeatherFunc()
        {
            // Goes on only if at least one weather item is checked; otherwise the messenger shows
            // a localized prompt to select weather.
            if (DataModel.WeatherList != null && DataModel.WeatherList.FirstOrDefault(p => p.IsChecked) != null)
            {
                List<byte> data = new List<byte> { };
                string[] regions = { "area", "city", "province" };
                DataModel.WeatherList.ToList().ForEach(p =>
                {
                    if (p.IsChecked)
                    {
                        // Only the part of the key before the first ';' is sent. "area", "city"
                        // and "province" get the prefix "c.", and every other key gets "w.". For
                        // example, key "temp;x" becomes "w.temp".
                        var values = p.Key.Split(';');
                        byte[] bytes = regions.Contains(values[0]) ? Encoding.UTF8.GetBytes("c." + values[0]) : Encoding.UTF8.GetBytes("w." + values[0]);
                        // Each field is one length byte followed by the UTF-8 bytes, so "w.temp"
                        // goes out as 6 and then six bytes. The byte cast keeps only the low 8
                        // bits of the length.
                        data.Add((byte)bytes.Length);
                        data.AddRange(bytes);
                    }
                });
                if (data.Count <= 0)
                    return;
                // Adds "t.unix" for GreenTime or "t.local" for LocalTime; any other time type adds
                // no time field.
                if (DataModel.ForecastTimeType == Enum.WiFiDoorLockDpTimeType.GreenTime)
                {
                    byte[] unixTime = Encoding.UTF8.GetBytes("t.unix");
                    data.Add((byte)unixTime.Length);
                    data.AddRange(unixTime);
                }
                else if (DataModel.ForecastTimeType == Enum.WiFiDoorLockDpTimeType.LocalTime)
                {
                    byte[] localTime = Encoding.UTF8.GetBytes("t.local");
                    data.Add((byte)localTime.Length);
                    data.AddRange(localTime);
                }
                // Added only when the day count is positive. For example, 3 days gives "w.date.3",
                // which is sent as length 8 and then its bytes.
                if (DataModel.ForecastDays > 0)
                {
                    byte[] forecastDays = Encoding.UTF8.GetBytes("w.date." + DataModel.ForecastDays.ToString());
                    data.Add((byte)forecastDays.Length);
                    data.AddRange(forecastDays);
                }
                // All fields go out together as one CAT_REPORT payload.
                PortSever.SendData<byte[]>((int)MCUCommCmd.CmdType.CAT_REPORT, data.ToArray(), PortVer);
            }
            else
            {
                Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic[GlobalSendMessageShow.Msg_SelectWeather.ToString()].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }
        }
        /// <summary>
        /// Both overloads send the caller's command byte with the payload unchanged; this one takes
        /// the bytes from the DPCmdInfo.
        /// </summary>
        public void ReportCmd(DPCmdInfo cmdInfo,byte cmd)
        {
            PortSever.SendData(cmd, cmdInfo.DpCmdBytes, PortVer);
        }
        public void ReportCmd(byte[] dpCmdBytes,byte cmd)
        {
            PortSever.SendData(cmd, dpCmdBytes, PortVer);
        }


        public void QueryMemory()
        {
            // This query and the ones below it send a null payload, so only the command type tells
            // them apart.
            PortSever.SendData<byte[]>((int)MCUCommCmd.CmdType.CAT_QUERY_MEMORY, null, PortVer);
        }

        public void SetCatWorkMode()
        {
            // Sends the Key of the selected work mode, cast to a byte.
            PortSever.SendData<byte>((int)MCUCommCmd.CmdType.CAT_SET_MODE, (byte)DataModel.CatWorkModel.Key, PortVer);
        }
        public void NetStatus()
        {
            PortSever.SendData<byte[]>((int)MCUCommCmd.CmdType.CAT_GET_NETSTATUS, null, PortVer);
        }
        public void StopHeart()
        {
            PortSever.SendData<byte[]>((int)MCUCommCmd.CmdType.CAT_STOP_HB, null, PortVer);
        }
        public void QueryRssi()
        {
            PortSever.SendData<byte[]>((int)MCUCommCmd.CmdType.CAT_GET_RSSI, null, PortVer);
        }
        public void GetLocalTime()
        {
            PortSever.SendData<byte[]>((int)MCUCommCmd.CmdType.CAT_GET_LCLTM, null, PortVer);
        }
        public void GetSystemTime()
        {
            PortSever.SendData<byte[]>((int)MCUCommCmd.CmdType.CAT_GET_SYSLTM, null, PortVer);
        }
        public void GetWorkMode()
        {
            // Reads the work mode through the module-info command and a subtype, unlike
            // SetCatWorkMode, which has its own command type.
            PortSever.SendData<byte>((int)MCUCommCmd.CmdType.CAT_GETMODULAR_INFO, (int)MCUCommCmd.CAT_GETININFO_SUBTYPE.CAT_GET_QUERY_MODE, PortVer);
        }

        public void ResetModule()
        {
            PortSever.SendData<byte[]>((int)MCUCommCmd.CmdType.CAT_MCU_RESET, null, PortVer);
            // Sets the status to None as soon as the reset is sent, without waiting for the module
            // to answer.
            DataModel.CurrentNetworkStatus = Enum.CAT.NetStatusType.None;
        }

    }

}
