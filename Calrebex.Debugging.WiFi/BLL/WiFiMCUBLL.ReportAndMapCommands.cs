/*
 * Builds and sends frames from the MCU side to the WiFi module over PortSever, and validates and
 * drives multi-map file transfers. Most methods build a byte payload and pass it to SendData with
 * PortVer. IsContinueTrans blocks while polling the shared nullable flag isTransMultiOk. It
 * resends the map frame until that flag becomes true, and IsCancelMultiMap, driven by
 * isCancelTransMulti, can end those retries early. SetObjDpInfo appends default type-length-value
 * data for one DP to a caller's buffer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Timers;
using GalaSoft.MvvmLight.Messaging;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Enum.WiFi;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Debugging.WiFi.Model;
using Calrebex.Debugging.Common.Enum.Gateway;

namespace Calrebex.Debugging.WiFi.BLL
{
    public partial class WiFiMCUBLL : BaseBLL
    {
        private bool isStopFlowTrans = false;
        private int mapOffset = 0;
        private bool isAtTransFlow = false;
        private bool isTransFlowOk = false;
        private bool isClosePort = false;
        private bool isAtTransMulti = false;
        private bool isCancelTransMulti = false;
        /// <summary>
        /// Three states: null means no reply since the last send, true means acknowledged, and
        /// false means any other reply; IsContinueTrans picks its retry message from this.
        /// </summary>
        private bool? isTransMultiOk = null;
        private bool? isGetResult = null;
        private bool isOpenAttachDpType = false;
        private bool isOpenAttachDpResult = false;
        private List<WiFiFileTransferModel> fileList = new List<WiFiFileTransferModel>();
        private int currentPackageNo = 0;
        private int currentPackageOffset = 0;
        private bool interruptTransfer = false;
        private bool interruptCurrTransfer = false;

        public void OpenResetStatusNotification()
        {
            SendData<byte>(PortSever, (byte)CmdWiFiEnum.CallMCUSynWiFiCmd, 4, PortVer);
        }


        /// <summary>
        /// The caller chooses the command byte, and the payload is taken from cmdInfo.DpCmdBytes;
        /// the next overload does the same with raw bytes.
        /// </summary>
        public void ReportCmd(DPCmdInfo cmdInfo,byte cmd)
        {
            SendData(PortSever, cmd, cmdInfo.DpCmdBytes,PortVer);
        }

        public void ReportCmd(byte[] dpCmdBytes, byte cmd)
        {
            SendData(PortSever, cmd, dpCmdBytes,PortVer);
        }

        public void ReportAttachDpCmd(byte[] dpCmdBytes)
        {
            SendData<byte[]>(PortSever, (byte)CmdWiFiEnum.WiFiMCUSynDpData, dpCmdBytes,PortVer);
        }

        /// <summary>
        /// 判断地图准备信息是否完整
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        private bool IsMapInfoCorrect(List<MultiMapModel> list)
        {
            // Empty paths are checked before existence, so a missing entry gets the "add map file"
            // message rather than a file-not-found message; only the first offending entry is
            // reported.
            int index = list.FindIndex(p => string.IsNullOrEmpty(p.FilePath));
            if (index != -1) 
            {
                Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_AddMapFile"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return false;
            }

            index = list.FindIndex(p => !File.Exists(p.FilePath));
            if (index != -1)
            {
                // The failing path is shown above the message so the user can tell which map file
                // is missing.
                Messenger.Default.Send(list[index].FilePath + "\r\n" + SingletonInfo.GetInstance().globalresdic["Msg_MapFileNoExist"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 判断MCU是否取消了多地图传输
        /// </summary>
        /// <returns></returns>
        private bool IsCancelMultiMap()
        {
            // When no cancel is pending this has no side effects; once cancelled, every call shows
            // the message and logs again.
            if (!isCancelTransMulti)
            {
                return false;
            }

            ComFrameMsgModel msgModel = new ComFrameMsgModel
            {
                State = DataState.None,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_CanelMultiMap"].ToString()
            };
            SendToShowControl<ComFrameMsgModel>(msgModel);
            GlobalParas.Log.Info(GlobalParas.DebugMCUName + "-多地图文件传输时，用户取消了传输");
            return true;
        }


        private bool IsContinueTrans(byte[] data)
        {
            // Waits up to 50 × 100 ms, about 5 s, for an acknowledgement before any resend; this
            // blocks the calling thread.
            for (int i = 0; i < 50; i++)
            {
                if (isTransMultiOk == true)
                {
                    return true;
                }
                Thread.Sleep(100);
            }

            // Up to three resends, each followed by another 5 s wait, so the worst case is about
            // 20 s before returning false; cancellation is checked only before each resend, not
            // during the waits.
            for (int i = 0; i < 3; i++)
            {
                if (IsCancelMultiMap())
                {
                    return false;
                }

                ComFrameMsgModel msgModel = new ComFrameMsgModel
                {
                    State = DataState.None,
                    Description = isTransMultiOk == null ? SingletonInfo.GetInstance().globalresdic["Cmd_ReReportMapInfo"].ToString() : SingletonInfo.GetInstance().globalresdic["Cmd_FailToReReportMap"].ToString()
                };
                SendToShowControl<ComFrameMsgModel>(msgModel);

                // Cleared before resending so the next round's message reflects only the reply to
                // this resend.
                isTransMultiOk = null;
                SendData<byte[]>(PortSever, (byte)CmdWiFiEnum.MultiMapFileTrans, data, PortVer);
                
                for (int j = 0; j < 50; j++)
                {
                    if (isTransMultiOk == true)
                    {
                        return true;
                    }
                    Thread.Sleep(100);
                }
            }

            return false;
        }

        public bool isMCUOTA = false;

        /// <summary>
        /// 获取模组配置信息
        /// </summary>
        public void GetModuleData()
        {
            // At least one function must be checked; otherwise the user is told and nothing is
            // sent.
            if (DataModel.ModuleFuncList.FirstOrDefault(p => p.IsChecked) == null)
            {
                Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_ModuleFuncCmdNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }

            List<byte> data = new List<byte>();
            // The payload is the sub-command followed by one byte per checked function in list
            // order, and GetAllInfo is sent as 0xFF instead of its enum value; for example,
            // checked keys 1 and 3 give [SetGetWifiModuleData, 1, 3].
            data.Add((byte)ServerCmdType.SetGetWifiModuleData);
            DataModel.ModuleFuncList.ToList().ForEach(p =>
            {
                if (p.IsChecked) data.Add(p.Key == WiFiModuleFunctionsEnum.GetAllInfo ? (byte)0xFF : (byte)p.Key);
            });
            SendData<byte[]>(PortSever, (byte)CmdWiFiEnum.CallMCUSynWiFiCmd, data.ToArray(), PortVer);
        }

        /// <summary>
        /// 调节日志打印
        /// </summary>
        public void AdjustLog()
        {
            // OpenDebugLog maps to 0x02, and every other LogManage value maps to 0x01.
            byte open = (byte)(DataModel.LogManage == LogManageType.OpenDebugLog ? 0x02 : 0x01);
            SendData<byte[]>(PortSever, (byte)CmdWiFiEnum.CallMCUSynWiFiCmd, new byte[] { (byte)ServerCmdType.SetLogAdjustParam, open }, PortVer);
        }

        /// <summary>
        /// 获取地图的会话ID
        /// </summary>
        public void GetMapSessionID()
        {
            SendData<byte>(PortSever, (byte)CmdWiFiEnum.CallMCUSynWiFiCmd, (byte)ServerCmdType.GetSessionID, PortVer);
        }

        /// <summary>
        /// 按DP类型填充默认数据
        /// </summary>
        /// <param name="item"></param>
        /// <param name="dpList"></param>
        private void SetObjDpInfo(DpDataItem item, List<byte> dpList)
        {
            // Each case appends a type byte, 0x00, one length byte, then that many data bytes;
            // unrecognised types append nothing.
            switch (item.Property.Type)
            {
                case "bool":
                    //bool型 1
                    dpList.Add(0x01);

                    //兼容 0
                    dpList.Add(0x00);

                    //数据长度 1
                    dpList.Add(0x01);

                    //数据 1
                    dpList.Add(0x01);
                    break;
                case "value":
                    // Uses the DP's minimum as the default; int.Parse throws if Min is not integer
                    // text.
                    int val = int.Parse(item.Property.Min.ToString());
                    dpList.Add(0x02);
                    dpList.Add(0x00);
                    dpList.Add(0x04);
                    // Written big-endian; for example, Min 300 gives 00 00 01 2C, and -1 gives FF
                    // FF FF FF because each byte cast keeps the low 8 bits.
                    dpList.Add((byte)(val >> 24));
                    dpList.Add((byte)((val >> 16) & 0xff));
                    dpList.Add((byte)((val >> 8) & 0xff));
                    dpList.Add((byte)(val & 0xff));
                    break;
                case "string":
                    dpList.Add(0x03);
                    dpList.Add(0x00);
                    dpList.Add(0x01);
                    // The default string is the single ASCII character 'a'.
                    dpList.Add(0x61);
                    break;
                case "enum":
                    dpList.Add(0x04);
                    dpList.Add(0x00);
                    dpList.Add(0x01);
                    // The default enum value is index 0.
                    dpList.Add(0x00);
                    break;
                case "bitmap":
                    dpList.Add(0x05);
                    dpList.Add(0x00);
                    // One bit per label, rounded up to whole bytes; for example, 10 labels give
                    // (10 + 7) / 8 = 2 bytes, each set to 0x01.
                    int byteCount = (item.Property.Label.Count + 7) / 8;
                    dpList.Add((byte)(byteCount));
                    for (int i = 0; i < byteCount; i++)
                    {
                        dpList.Add((byte)0x01);
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
