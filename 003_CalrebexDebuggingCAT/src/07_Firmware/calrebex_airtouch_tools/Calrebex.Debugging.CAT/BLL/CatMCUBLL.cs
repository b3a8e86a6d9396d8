using GalaSoft.MvvmLight.Messaging;
using System.Linq;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Enum.CAT;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Model.Frame;

namespace Calrebex.Debugging.CAT.BLL
{
    /// <summary>
    /// CAT单片机面板BLL层
    /// </summary>
    public partial class CatMCUBLL : BaseBLL
    {

        #region 模组

        /// <summary>
        /// 获取当前联网状态
        /// </summary>
        private void GetNetStatus(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendCurrentNetStatus"].ToString(),
            };

            if (frame.Data[0] == 0)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_SIMNotConnect");
                DataModel.CurrentNetworkStatus = NetStatusType.SIMNotConnect;
            }
            else if (frame.Data[0] == 1)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_SearchNet");
                DataModel.CurrentNetworkStatus = NetStatusType.SearchNet;
            }
            else if (frame.Data[0] == 2)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_RegisterNotCon");
                DataModel.CurrentNetworkStatus = NetStatusType.RegisterNotCon;
            }
            else if (frame.Data[0] == 3)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_ConnNetGetIP");
                DataModel.CurrentNetworkStatus = NetStatusType.ConnNetGetIP;
            }
            else if (frame.Data[0] == 4)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_ConnectCloud");
                DataModel.CurrentNetworkStatus = NetStatusType.ConnectCloud;
            }
            else if (frame.Data[0] == 5)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_SimRefuseRegister");
                DataModel.CurrentNetworkStatus = NetStatusType.SimRefuseRegister;
            }
            else
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_Unknown");
                DataModel.CurrentNetworkStatus = NetStatusType.None;
                msg.MsgType = MsgType.Error;
            }

            SendToShowControl(msg);
        }

        /// <summary>
        /// 上报接收到心跳包
        /// </summary>
        private void ReportCloseHeart(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendCloseHeartbeat"].ToString(),
            };
            SendToShowControl(msg);
        }

        /// <summary>
        /// 获取信号强度
        /// </summary>
        private void GetSignalStrength(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendCurrentRSSI"].ToString(),
            };
            if (frame.Data[0] == 0)
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_Fail");
                msg.MsgType = MsgType.Error;
            }
            else
            {
                msg.Details = string.Format("RSSI: {0}", frame.Data[0]);
            }

            SendToShowControl(msg);
        }

        /// <summary>
        /// 获取本地时间
        /// </summary>
        private void GetLocalTime(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendLocalTime"].ToString(),
            };

            if (frame.Data[0] != 1)
            {
                msg.Details = GetResultString(frame.Data[0], "Cmd_GetLocalTimeFail");
                msg.MsgType = MsgType.Error;
            }
            else
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_Success");
                msg.Details += ", LocalTime: " + GetDateStr(frame.Data.Skip(1).Take(7).ToArray());
            }
            SendToShowControl(msg);
        }

        /// <summary>
        /// 获取绿色时段
        /// </summary>
        private void GetSystemTime(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendGreenTime"].ToString(),
            };

            if (frame.Data[0] != 1)
            {
                msg.Details = GetResultString(frame.Data[0], "Cmd_GetGreenTimeFail");
                msg.MsgType = MsgType.Error;
            }
            else
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_Success");
                msg.Details += ", GreenTime: " + GetTimeStr(frame.Data.Skip(1).Take(6).ToArray());
            }
            SendToShowControl(msg);
        }

        /// <summary>
        ///进入产测模式会通知mcu工作模式
        /// </summary>
        private void SetCatWorkMode(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendSetWorkMode"].ToString(),
            };
            if (frame.Data[0] == 0)
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_Success");
            }
            else if (frame.Data[0] == 1)
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_Fail");
                msg.MsgType = MsgType.Error;
            }
            else
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_Unknown");
                msg.MsgType = MsgType.Error;
            }

            SendToShowControl(msg);
        }

        /// <summary>
        ///重置模组
        /// </summary>
        private void Reset(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModuleResetRsp"].ToString(),
            };
            SendToShowControl(msg);
        }

        #endregion

        #region 单片机

        /// <summary>
        /// 获取MCU工作模式
        /// </summary>
        private void GetMCUWorkModel(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSenWorkMode"].ToString(),
            };
            SendToShowControl(msg);

            if (DataModel.ModWorkModel.Key == ModuleWorkModel.MCUandModule)
            {
                PortSever.SendData(2, null, PortVer);
            }
            else
            {
                if (DataModel.LedPort == null || DataModel.LedPort < 0 || DataModel.LedPort > 255)
                {
                    Messenger.Default.Send((string)SingletonInfo.GetInstance().globalresdic["Msg_LEDPortError"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                }
                else if (DataModel.ResetPort == null || DataModel.ResetPort < 0 || DataModel.ResetPort > 255)
                {
                    Messenger.Default.Send((string)SingletonInfo.GetInstance().globalresdic["Msg_ResetPortError"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                }
                else
                {
                    byte[] data = new byte[2];
                    data[0] = (byte)DataModel.LedPort;
                    data[1] = (byte)DataModel.ResetPort;
                    PortSever.SendData(2, data, PortVer);
                }
            }
        }

        /// <summary>
        /// 获取联网状态
        /// 上报设备联网状态
        /// </summary>
        private void ReportDevConnectStatus(ComFrameModel frame)
        {

            ComFrameMsgModel msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModuleSendDevNetStatus"].ToString(),
            };

            if (DataModel.ModWorkModel.Key != ModuleWorkModel.MCUandModule)
            {
                msg.Details = SingletonInfo.GetInstance().globalresdic["Cmd_NoSupportNotInMCUandModule"].ToString();
                msg.MsgType = MsgType.Error;
                SendToShowControl(msg);
                return;
            }

            if (frame.Data[0] == 0)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_SIMNotConnect");
                DataModel.CurrentNetworkStatus = NetStatusType.SIMNotConnect;
            }
            else if (frame.Data[0] == 1)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_SearchNet");
                DataModel.CurrentNetworkStatus = NetStatusType.SearchNet;
            }
            else if (frame.Data[0] == 2)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_RegisterNotCon");
                DataModel.CurrentNetworkStatus = NetStatusType.RegisterNotCon;
            }
            else if (frame.Data[0] == 3)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_ConnNetGetIP");
                DataModel.CurrentNetworkStatus = NetStatusType.ConnNetGetIP;
            }
            else if (frame.Data[0] == 4)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_ConnectCloud");
                DataModel.CurrentNetworkStatus = NetStatusType.ConnectCloud;
            }
            else if (frame.Data[0] == 5)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_SimRefuseRegister");
                DataModel.CurrentNetworkStatus = NetStatusType.SimRefuseRegister;
            }
            else
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_Unknown");
                DataModel.CurrentNetworkStatus = NetStatusType.None;
                msg.MsgType = MsgType.Error;
            }

            SendToShowControl(msg);
            PortSever.SendData(3, null, PortVer);
        }

        /// <summary>
        /// 获取产品信息
        /// </summary>
        private void GetProductInfo(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_QueryProductInfoReq"].ToString(),
            };
            SendToShowControl(msg);

            //发送反馈给MCU
            CatPrdInfoModel deviceInfo = new CatPrdInfoModel()
            {
                Pid = DataModel.PID,
                Ver = DataModel.ProVer,
                Power = DataModel.PowerType.Key==PowerConsumptionMode.NormalPower?0:1,
            };
            if (!string.IsNullOrEmpty(DataModel.ConfigApn))
                deviceInfo.Apn = DataModel.ConfigApn;

            PortSever.SendData(1, GetRemoveNullJosnStr(deviceInfo), PortVer);
        }
        #endregion

    }


}
