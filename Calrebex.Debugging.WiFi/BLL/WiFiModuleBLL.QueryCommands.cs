/*
 * Builds command frames for the Wi-Fi module and hands each to SendData along with PortSever and
 * PortVer. Each method picks a command code and builds its payload from DataModel values, loaded
 * file bytes or hex text typed by the user. Command 52 is shared by time notices, control, remote
 * control and reset-status reports, which are told apart by the first payload byte (2, 16, 32 and
 * 5). The upgrade and download starts send only the file length, and they send nothing when no
 * file is loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Help;
using Microsoft.Win32;
using Newtonsoft.Json;
using GalaSoft.MvvmLight.Messaging;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.WiFi.Model;

namespace Calrebex.Debugging.WiFi.BLL
{
    public partial class WiFiModuleBLL : BaseBLL
    {
        #region 发送查询工作模式指令
        /// <summary>
        /// 发送查询工作模式指令
        /// </summary>
        public void QueryWorkMode()
        {
            // A null payload means command 2 goes out with no data bytes.
            this.SendData(this.PortSever, 2, null, this.PortVer);
        }
        #endregion

        #region 发送设备联网状态指令（智云为DP点推送）
        /// <summary>
        /// 发送设备联网状态指令
        /// </summary>
        public void SendDevNetStatus()
        {
            this.SendData(this.PortSever, 3, (byte)this.DataModel.DevNetStatus.Key, this.PortVer);
        }
        #endregion

        #region 发送查询状态指令
        /// <summary>
        ///  发送查询状态指令
        /// </summary>
        public void QueryStatus()
        {
            this.SendData(this.PortSever, 8, null, this.PortVer);
        }
        #endregion

        #region 发送开始软件升级指令
        /// <summary>
        /// 发送开始软件升级指令
        /// </summary>
        public void StartUpgrade()
        {
            // With no upgrade file loaded, nothing is sent and OtaTransEveryLen keeps its old
            // value.
            if (this.UpgradeFileBytes == null || this.UpgradeFileBytes.Length == 0)
            {
                return;
            }
            //升级之前清零
            this.DataModel.OtaTransEveryLen = 0;
            // The payload is just the file length as converted by Int32toByte; the file content
            // itself is not part of this frame.
            this.SendData(this.PortSever, 10, Function.Int32toByte(this.UpgradeFileBytes.Length), this.PortVer);
        }
        #endregion
        #region SmartOTA
        public void StartDownload()
        {
            if (this.FileBytes == null || this.FileBytes.Length == 0)
            {
                return;
            }
            // Same pattern as StartUpgrade but uses command 49 and FileBytes, and resets no
            // transfer counter.
            this.SendData(this.PortSever, 49, Function.Int32toByte(this.FileBytes.Length), this.PortVer);
        }
        #endregion
        #region 通知红外转发工作开关
        /// <summary>
        /// 通知红外转发工作开关
        /// </summary>
        public void NotifyInfraredStatus()
        {
            this.SendData(this.PortSever, 46, (byte)this.DataModel.InfraredStatus.Key, this.PortVer);
        }
        #endregion

        #region TimeNotice
        /// <summary>
        /// Time Notice
        /// </summary>
        public void TimeNotice()
        {
            this.TimeNoticeDetail();
        }

        /// <summary>
        /// Time Notice Detail
        /// </summary>
        private void TimeNoticeDetail(int type = int.MinValue)
        {
            // Payload layout: sub-type 2, time-type byte, the date bytes from GetTimeByte, then
            // the day of the week.
            List<byte> tempList = new List<byte>();

            tempList.Add((byte)2);
            // int.MinValue marks that no type was passed, so the type comes from the model;
            // TimeNotice always takes this path.
            if (type == int.MinValue)
            {
                // GreenTime maps to 0 and any other time type maps to 1.
                tempList.Add(this.DataModel.ServerTime.Key == Calrebex.Debugging.Common.Enum.WiFiDoorLockDpTimeType.GreenTime ? (byte)0 : (byte)1);
            }
            else
            {
                tempList.Add((byte)type);
            }

            tempList.AddRange(this.GetTimeByte(this.DataModel.ServerDate, 2000));
            // DayOfWeek counts Sunday as 0, so Sunday is sent as 7 and the other days keep their
            // values; for example, Monday is 1 and Saturday is 6.
            tempList.Add((int)this.DataModel.ServerDate.DayOfWeek == 0 ? (byte)7 : (byte)(int)this.DataModel.ServerDate.DayOfWeek);
            this.SendData(this.PortSever, 52, tempList.ToArray(), this.PortVer);
        }
        #endregion

        #region 通知当前状态给WiFi
        /// <summary>
        /// 通知当前状态给WiFi
        /// </summary>
        public void StatusNotify()
        {
            List<byte> tempList = new List<byte>();

            // Sub-type byte 1, followed by the UTF-8 JSON form of the current playback, Bluetooth,
            // alarm and control-group state.
            tempList.Add((byte)1);

            ModuleFuncModel curModuleFuncModel = new ModuleFuncModel
            {
                Play = (this.DataModel.PlayStatus.Key == Calrebex.Debugging.Common.Enum.PlayStatus.Play),
                BtPlay = this.DataModel.BleFuncStatus.Key,
                Alarm = this.DataModel.AlarmClock,
                CtrlGroup = this.DataModel.ControlCombination
            };

            tempList.AddRange(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(curModuleFuncModel)));

            this.SendData(this.PortSever, 101, tempList.ToArray(), this.PortVer);
        }
        #endregion

        #region 发送控制指令
        /// <summary>
        /// 发送控制指令
        /// </summary>
        public void SendControl()
        {
            // Null or empty control text sends nothing.
            if (string.IsNullOrEmpty(this.DataModel.ControlData))
            {
                return;
            }
            List<byte> data = new List<byte>();
            // Sub-type 16 comes before the bytes parsed from the user's hex text.
            data.Add((byte)16);

            try
            {
                // If parsing fails, the error is logged, the shared message box is shown, and
                // nothing is sent.
                data.AddRange(Function.HexStringToBytesEx(this.DataModel.ControlData));
            }
            catch (Exception ex)
            {
                GlobalParas.Log.Error(GlobalParas.DebugMCUName + "-Wi-Fi成品产测功能：" + ex.Message);
                Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_NoHexData"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }

            this.SendData(this.PortSever, 52, data.ToArray(), this.PortVer);
        }
        #endregion

        #region 发送遥控器控制指令
        /// <summary>
        /// 发送遥控器控制指令
        /// </summary>
        public void SendRemoteControl()
        {
            if (string.IsNullOrEmpty(this.DataModel.RemoteControlData))
            {
                return;
            }
            List<byte> data = new List<byte>();
            // Sub-type 32 marks remote-control data; otherwise the flow matches SendControl.
            data.Add((byte)32);

            try
            {
                data.AddRange(Function.HexStringToBytesEx(this.DataModel.RemoteControlData));
            }
            catch (Exception ex)
            {
                GlobalParas.Log.Error(GlobalParas.DebugMCUName + "-Wi-Fi遥控器功能：" + ex.Message);
                Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_NoHexData"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }
            this.SendData(this.PortSever, 52, data.ToArray(), this.PortVer);
        }
        #endregion

        #region 发送重置状态上报指令
        /// <summary>
        /// 发送重置状态上报指令
        /// </summary>
        public void ResetStatusNotification()
        {
            // A fixed two-byte payload: sub-type 5 and the selected reset-status type.
            this.SendData(this.PortSever, 52, new byte[] { 5, (byte)this.DataModel.ResetStatusType.Key }, this.PortVer);
        }
        #endregion

        #region public bool SendDpInfo(object obj, string devId)
        /// <summary>
        /// Send DP Info
        /// </summary>
        /// <param name="obj"> the send info.</param>
        /// <param name="devId">send devId</param>
        /// <returns> if send work</returns>
        public bool SendDpInfo(object obj, string devId)
        {
            // A DPCmdInfo sends its DpCmdBytes and is also passed to SendData as an extra
            // argument. Any other object goes through "as byte[]", which gives a null payload for
            // non-array types. The return value is whatever SendData reports.
            if (obj is DPCmdInfo)
            {
                DPCmdInfo send = obj as DPCmdInfo;
                return this.SendData(this.PortSever, 6, send.DpCmdBytes, this.PortVer, send);
            }
            else
            {
                return this.SendData(this.PortSever, 6, obj as byte[], this.PortVer);
            }
        }
        #endregion

    }
}
