/*
 * Builds command frames for the module and sends each one through SendData, using a ProtocolTcent
 * command code and the shared PortSever and PortVer settings. Most methods send a fixed byte or an
 * empty payload. A few build their payload from the current DataModel selections.
 * AttachDpServiceCmd also flips the isOpenAttachDpType flag and the button caption, and FuncTest
 * checks the Wi-Fi credentials before anything is sent.
 */
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Enum.WiFi;
using Calrebex.Debugging.Common.Help;
using Newtonsoft.Json;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.WiFi.Model;

namespace Calrebex.Debugging.WiFi.BLL
{
    public partial class WiFiMCUBLL : BaseBLL
    {
        #region 服务端指令 Server Command
        /// <summary>
        /// 切片升级开始
        /// </summary>
        public void FileInterUpdateCmd()
        {
            List<byte> bufs = new List<byte>();
            // Every slice-switch payload starts with the byte 0x04, followed by the selected
            // update type.
            bufs.AddRange(new byte[] { 0x04 });
            bufs.Add((byte)DataModel.TranUpdateType.Key);
            // A status query has no reason, so a zero placeholder keeps the frame at three bytes.
            // Other types send {0x04, type, reason}.
            if (DataModel.TranUpdateType.Key == Common.Enum.WiFi.FileInterruptUpdateType.GetCurrentStatus)
            {
                bufs.Add(0);//切片开始缺省值
            }
            else
            {
                bufs.Add((byte)DataModel.TranUpdateReason.Key);
            }
            this.SendData<byte[]>(PortSever, (int)ProtocolTcent.FileUpgradeSliceSwitchRsp, bufs.ToArray(), PortVer);
        }

        /// <summary>
        /// 开启或关闭dp服务  执行透传
        /// </summary>
        public void AttachDpServiceCmd()
        {
            // This is a toggle. The flag, the caption and the payload change together, and the
            // caption names the next action. Opening sends {1, 1} and shows "Close"; closing sends
            // {1, 0} and shows "Open".
            if (!isOpenAttachDpType)
            {
                isOpenAttachDpType = true;
                DataModel.BtnAttachDpServiceName = SingletonInfo.GetInstance().globalresdic["Button_Close"].ToString();
                this.SendData<byte[]>(PortSever, (int)ProtocolTcent.QueryCloudAttachStatus, new byte[] { 1, 1 }, PortVer);
            }
            else
            {
                isOpenAttachDpType = false;
                DataModel.BtnAttachDpServiceName = SingletonInfo.GetInstance().globalresdic["Button_Open"].ToString();
                this.SendData<byte[]>(PortSever, (int)ProtocolTcent.QueryCloudAttachStatus, new byte[] { 1, 0 }, PortVer);
            }

        }

        public void OpenBleRemCtrlCmd()
        {
            this.SendData<byte>(PortSever, (int)ProtocolTcent.DisableBleLpm, 2, PortVer);//手机开启蓝牙遥控器方案后必需发送此指令关闭LPM
        }

        public void SetModuleData()
        {
            List<byte> bufs = new List<byte>();
            bufs.Add(0x09);//数据类型
            // After the 0x09 type byte comes the text {"cc": then the country code as one raw byte
            // rather than digits, then }. For example, key 5 gives 0x09 { " c c " : 0x05 }.
            bufs.AddRange(Encoding.UTF8.GetBytes("{\"cc\":"));
            bufs.Add((byte)DataModel.SetCountryCode.Key);
            bufs.AddRange(Encoding.UTF8.GetBytes("}"));

            this.SendData<byte[]>(PortSever, (int)ProtocolTcent.ModuleInfoReport, bufs.ToArray(), PortVer);
        }

        public void WakeModule()
        {
            this.SendData<byte>(PortSever, (int)ProtocolTcent.DevWakeup, 2, PortVer);
        }

        public void QueryMemory()
        {
            // A null payload sends the command code with no data bytes.
            this.SendData<byte[]>(PortSever, (int)ProtocolTcent.QueryMemoryConfig, null, PortVer);
        }

        public void ResetModule()//模块重置
        {
            this.SendData<byte[]>(PortSever, (int)ProtocolTcent.Reset, null, PortVer);
            // The network status is cleared locally as soon as the reset is sent, without waiting
            // for a reply.
            DataModel.CurrentNetworkStatus = DevNetStatus.None;
        }

        public void SetAPModel()
        {
            // The same command code serves both modes, and the byte selects one: 1 here, while
            // SetEZModel sends 0.
            this.SendData<byte>(PortSever, (int)ProtocolTcent.SwitchMode, 1, PortVer);
        }

        public void SetEZModel()
        {
            this.SendData<byte>(PortSever, (int)ProtocolTcent.SwitchMode, 0, PortVer);
        }

        public void QueryRssi()
        {
            this.SendData<byte[]>(PortSever, (int)ProtocolTcent.QueryRSSI, null, PortVer);
        }

        public void GetSystemTime()
        {
            this.SendData<byte[]>(PortSever, (int)ProtocolTcent.SystemTimeRequest, null, PortVer);
        }

        public void FuncTest()
        {
            if (DataModel.FuncTestType.Key == FuncTestType.ScanSpecifiedRoutes)
            {
                // Scanning specified routes needs no credentials, so it skips the SSID and
                // password checks below.
                this.SendData<byte[]>(PortSever, (int)ProtocolTcent.TestCmd, null, PortVer);
            }
            else
            {
                // The SSID is checked before the password, and the method returns at the first
                // empty field. Only one message is shown, and nothing is sent.
                if (string.IsNullOrEmpty(DataModel.FuncTestSSID))
                {
                    Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_EnterSSID"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                    return;
                }
                if (string.IsNullOrEmpty(DataModel.FuncTestPwd))
                {
                    Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_EnterPwd"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                    return;
                }
                FunctionalTestModel ftm = new FunctionalTestModel() { SSID = DataModel.FuncTestSSID, Password = DataModel.FuncTestPwd };
                // The generic type is inferred as FunctionalTestModel, so this payload is an
                // object rather than raw bytes.
                this.SendData(PortSever, (int)ProtocolTcent.WifiTest, ftm, PortVer);
            }
        }

        public void GetLocalTime()
        {
            this.SendData<byte[]>(PortSever, (int)ProtocolTcent.SystemTimeStampQuery, null, PortVer);
        }
        #endregion 服务端指令 Server Command
    }
}
