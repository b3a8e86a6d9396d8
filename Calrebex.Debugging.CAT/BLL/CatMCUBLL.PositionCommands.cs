/*
 * Builds command frames for a connected module and sends them through PortSever, always passing
 * PortVer. Most public methods send code 0x71 with a single query byte, or code 0x72 with a
 * sub-command byte followed by setting bytes taken from DataModel keys truncated to bytes.
 * BeatsTest answers heartbeats and shows each frame through SendToShowControl before replying.
 * SetObjDpInfo appends one type-tagged placeholder value to a list the caller supplies.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Timers;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.CAT.Model;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Enum.CAT;

namespace Calrebex.Debugging.CAT.BLL
{
    public partial class CatMCUBLL : BaseBLL
    {
        /// <summary>
        /// 模组握手
        /// </summary>
        /// <param name="frame"></param>
        private void BeatsTest(ComFrameModel frame)
        {
            ComFrameMsgModel msgInfo = new ComFrameMsgModel { Data = frame };
            // isFirstStart is cleared after the first reply, so only that reply carries payload 0
            // and every later reply carries 1.
            if (this.isFirstStart)
            {
                msgInfo.Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendHeartBeatFirst"].ToString();
                this.SendToShowControl<ComFrameMsgModel>(msgInfo);
                this.PortSever.SendData<byte[]>(0x00, new byte[] { 0 }, this.PortVer);
                isFirstStart = false;
            }
            else
            {
                msgInfo.Description = SingletonInfo.GetInstance().globalresdic["Cmd_HeartbeatInfoReq"].ToString();
                this.SendToShowControl<ComFrameMsgModel>(msgInfo);
                this.PortSever.SendData<byte[]>(0x00, new byte[] { 1 }, this.PortVer);
            }
        }
        /// <summary>
        /// 生成dp数据帧的 数据包 
        /// </summary>
        /// <param name="item"></param>
        /// <param name="dpList"></param>
        private void SetObjDpInfo(DpDataItem item, List<byte> dpList)
        {
            // Each entry is a type tag, then two length bytes (high byte always 0 here), then that
            // many value bytes; a type not matched below adds nothing to dpList.
            switch (item.Property.Type)
            {
                case "bool":
                    dpList.Add(0x01);
                    dpList.Add(0x00);
                    dpList.Add(0x01);
                    dpList.Add(0x01);
                    break;
                case "value":
                    // int.Parse throws if Min is not an integer string; the value is written
                    // big-endian, so a Min of 300 gives 00 00 01 2C.
                    var temp = int.Parse(item.Property.Min.ToString());
                    dpList.Add(0x02);
                    dpList.Add(0x00);
                    dpList.Add(0x04);
                    dpList.Add((byte)(temp >> 24));
                    dpList.Add((byte)((temp >> 16) & 0xff));
                    dpList.Add((byte)((temp >> 8) & 0xff));
                    dpList.Add((byte)((temp >> 0) & 0xff));
                    break;
                case "string":
                    dpList.Add(0x03);
                    dpList.Add(0x00);
                    dpList.Add(0x01);
                    dpList.Add((byte)'a');
                    break;
                case "enum":
                    dpList.Add(0x04);
                    dpList.Add(0x00);
                    dpList.Add(0x01);
                    dpList.Add(0x00);
                    break;
                case "bitmap":
                    dpList.Add(0x05);
                    dpList.Add(0x00);
                    // The length rounds the label count up to whole bytes, so 9 labels give
                    // (9+7)/8 = 2 bytes of 0x01, and 0 labels give length 0 with no value bytes.
                    dpList.Add((byte)((item.Property.Label.Count + 7) / 8));
                    for (int i = 0; i < (item.Property.Label.Count + 7) / 8; i++)
                    {
                        dpList.Add(0x01);
                    }
                    break;
            }
        }

        /// <summary>
        /// 模组握手
        /// </summary>
        public void CheckModuleFunc()
        {
            // Code 0x0E is sent with a null payload.
            this.PortSever.SendData<byte[]>((int)0x0E, null, this.PortVer);
        }

        /// <summary>
        /// 重置GPS
        /// </summary>
        public void GpsResetStatus()
        {
            // Sub-command 0x83 carries ResetGPIO and the LevelType key, each truncated to one
            // byte.
            this.PortSever.SendData(0x72, new byte[] { 0x83, (byte)this.DataModel.ResetGPIO, (byte)this.DataModel.LevelType.Key }, this.PortVer);
        }

        /// <summary>
        /// gps开关上报
        /// </summary>
        public void GNSSSwitch()
        {
            // Sub-command 0x86 carries only the GnssSwitch key.
            this.PortSever.SendData(0x72, new byte[] { 0x86, (byte)this.DataModel.GnssSwitch.Key }, this.PortVer);
        }
        public void WiFiPositionInfo()
        {
            // Query byte 0x20 is sent under code 0x71.
            this.PortSever.SendData<byte>(0x71, 0x20, this.PortVer);
        }

        public void WiFiPositionFunc()
        {
            var tmpList = new List<byte>();
            // If FunctionItems matches none of these three keys, no sub-command byte is added and
            // the payload holds only the WiFiControlCmd byte.
            if (DataModel.FunctionItems.Key == FunctionItem.WifiPositionLoop)
                tmpList.Add(0x89);
            else if (DataModel.FunctionItems.Key == FunctionItem.WifiPositionCycle)
                tmpList.Add(0x88);
            else if (DataModel.FunctionItems.Key == FunctionItem.WifiPostionControll)
                tmpList.Add(0x82);

            tmpList.Add((byte)this.DataModel.WiFiControlCmd.Key);

            this.PortSever.SendData(0x72, tmpList.ToArray(), this.PortVer);
        }

        public void GpsSpeed()
        {
            // Query byte 18 (0x12) is sent under code 0x71.
            this.PortSever.SendData<byte>(0x71, 18, this.PortVer);
        }
        public void GpsSignalStrength()
        {
            // Query byte 17 (0x11) is sent under code 0x71.
            this.PortSever.SendData<byte>(0x71, 17, this.PortVer);
        }
        public void GpsPositionInfo()
        {
            // Query byte 16 (0x10) is sent under code 0x71.
            this.PortSever.SendData<byte>(0x71, 16, this.PortVer);
        }
        public void GpsPositionFunc()
        {
            // Sub-command 0x81 is followed by the GpsControlCmd key, then the PositionType key.
            this.PortSever.SendData(0x72, new byte[] { 0x81, (byte)this.DataModel.GpsControlCmd.Key,(byte)this.DataModel.PositionType.Key }, this.PortVer);

        }
        
        public void GnssMainPower()
        {
            // Sub-command 0x85 carries only the MainPowerState key.
            this.PortSever.SendData(0x72,new byte[] { 0x85, (byte)this.DataModel.MainPowerState.Key}, this.PortVer);
        }

        public void GetGnssMainState()
        {
            // Query byte 34 (0x22) is sent under code 0x71.
            this.PortSever.SendData<byte>(0x71, 34, this.PortVer);
            
        }
        
        public void GetMac()
        {
            // Code 0x2d is sent with a null payload.
            this.PortSever.SendData<byte[]>(0x2d, null, this.PortVer);
        }
    }
}
