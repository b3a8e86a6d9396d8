/*
 * Handles frames sent by the module. Each Recv handler builds a ComFrameMsgModel whose Description
 * comes from the globalresdic resource table, decodes the leading data bytes into Details, and
 * passes the message to SendToShowControl. Some handlers also act on the frame. The picture upload
 * status handler rebuilds the shared photoList from checked photos and starts TransPictureInfo in
 * the background. The product info query replies with a JSON model that uses GetEquipmentCapacity.
 * The network status report updates DataModel.CurrentNetworkStatus and acknowledges with command
 * 2.
 */
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Threading.Tasks;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Debugging.WiFi.Model;


namespace Calrebex.Debugging.WiFi.BLL
{
    public partial class DoorLockMCUBLL : BaseBLL
    {
        /// <summary>
        /// 收到图片状态命令
        /// </summary>
        /// <param name="frame"></param>
        void RecvPicUploadStatus(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendGetPicUploadStatus"].ToString() };
            // Frame layout: byte 0 is the status (0x02 finished, 0x04 failed), byte 1 is skipped,
            // bytes 2–5 hold the maximum packet size and bytes 6–13 hold the pack time. Any other
            // status leaves Details null, and the appends below then start from an empty string.
            if (frame.Data[0] == 0x02)
            {
                msg.Details = GetStatusString(frame.Data[0], "DictcurrentStatusFinish");
            }
            else if (frame.Data[0] == 0x04)
            {
                msg.Details = GetStatusString(frame.Data[0], "DictcurrentStatusFail");
            }

            //支持最大包长
            msg.Details += string.Format(", PackgeSize: {0}", (frame.Data.Skip(2).Take(4).ToArray().Byte2int()));
            //图片打包时间
            msg.Details += ", Time: " + GetTimeStr(frame.Data.Skip(6).Take(8).ToArray());

            // photoList is rebuilt from scratch on every status frame so it holds only the photos
            // currently checked in DataModel.PhotoList. TransPictureInfo reads it after this
            // method returns, so it must be filled before the task starts.
            photoList.Clear();
            DataModel.PhotoList.ToList().ForEach(p =>
            {
                if (p.IsChecked)
                    photoList.Add(p);
            });

            // With no checked photos the message gets an error note appended and the method
            // returns early, so no transfer starts even when the status is finished.
            if (photoList.Count <= 0)
            {
                msg.Details += " ErroR No photoList Pleaese cheack";
                SendToShowControl(msg);
                return;
            }

            SendToShowControl(msg);

            //传输点，
            if (frame.Data[0] == 0x02)
            {
                // Only a finished status (0x02) starts the transfer. Task.Run lets the receive
                // handler return at once instead of blocking while the pictures are sent.
                Task.Run(new Action(() =>
                {
                    TransPictureInfo();
                }));
            }
        }

        /// <summary>
        /// 收到开锁记录上报命令
        /// </summary>
        /// <param name="frame"></param>
        void RecvRecordDataFastReport(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendRecordFastReport"].ToString() };
            // Byte 0 is the result: 0 success, 1 detained and still to be reported, 2 failure.
            // Failure and any unlisted value are shown as errors.
            if (frame.Data[0] == 0)
                msg.Details = GetResultString(frame.Data[0], "Dict_Success");
            else if (frame.Data[0] == 1)
                msg.Details = GetResultString(frame.Data[0], "Dict_DetentionNeedReport");
            else if (frame.Data[0] == 2)
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_Fail");
                msg.MsgType = Common.Enum.MsgType.Error;
            }
            else
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_Unknown");
                msg.MsgType = Common.Enum.MsgType.Error;
            }

            SendToShowControl(msg);
        }

        /// <summary>
        /// 收到极速实时上报命令
        /// </summary>
        /// <param name="frame"></param>
        void RecvFastRealTimeReport(ComFrameModel frame)
        {
            // Only shown; no reply is sent and no state changes.
            ComFrameMsgModel msg = new ComFrameMsgModel { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendRealTimeFastReport"].ToString() };

            SendToShowControl(msg);
        }

        /// <summary>
        /// 收到查询产品信息命令
        /// </summary>
        /// <param name="frame"></param>
        void RecvQueryPrdInfo(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_QueryProductInfoReq"].ToString() };

            // The incoming query is shown first, then answered with command 1 carrying the product
            // info as JSON.
            SendToShowControl(msg);

            //配网模式为null_netcfg时不上报设备联网模式，否则上报设备联网模式
            PrdInfoModel model = new PrdInfoModel
            {
                Pid = DataModel.PID,
                Ver = DataModel.ProVer,
                Capacity = GetEquipmentCapacity()
            };
            // NetMode is assigned only when a distribution network mode is selected. Otherwise it
            // stays unassigned and is passed through GetRemoveNullJsonStr with the rest of the
            // model, as is a null Capacity.
            if (DataModel.DistributionNetworkMode.Key != DistributionNetworkMode.Null)
            {
                model.NetMode = (int)DataModel.DistributionNetworkMode.Key;
            }
            PortSever.SendData(1, GetRemoveNullJsonStr(model), PortVer);
        }

        /// <summary>
        /// 收到上报设备网络状态命令
        /// </summary>
        /// <param name="frame"></param>
        void RecvReportDevNetStatus(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModuleSendDevNetStatus"].ToString() };

            // Byte 0 is compared against each DevNetStatus value. The match is both shown and
            // stored in DataModel.CurrentNetworkStatus, so later code sees the module's last
            // reported state.
            if (frame.Data[0] == (byte)DevNetStatus.EZ)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_EZ");
                DataModel.CurrentNetworkStatus = DevNetStatus.EZ;
            }
            else if (frame.Data[0] == (byte)DevNetStatus.AP)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_AP");
                DataModel.CurrentNetworkStatus = DevNetStatus.AP;
            }
            else if (frame.Data[0] == (byte)DevNetStatus.NotConnectedRoute)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_NotConnectedRoute");
                DataModel.CurrentNetworkStatus = DevNetStatus.NotConnectedRoute;
            }
            else if (frame.Data[0] == (byte)DevNetStatus.ConnectedRoute)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_ConnectedRoute");
                DataModel.CurrentNetworkStatus = DevNetStatus.ConnectedRoute;
            }
            else if (frame.Data[0] == (byte)DevNetStatus.ConnectedCloud)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_ConnectedCloud");
                DataModel.CurrentNetworkStatus = DevNetStatus.ConnectedCloud;
            }
            else if (frame.Data[0] == (byte)DevNetStatus.LowPowerMode)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_LowPowerMode");
                DataModel.CurrentNetworkStatus = DevNetStatus.LowPowerMode;
            }
            else if (frame.Data[0] == (byte)DevNetStatus.SmartconfigAndAPMode)
            {
                msg.Details = GetStatusString(frame.Data[0], "Dict_SmartconfigAndAPMode");
                DataModel.CurrentNetworkStatus = DevNetStatus.SmartconfigAndAPMode;
            }
            else
            {
                // An unlisted status resets the stored state to None and marks the message as an
                // error.
                msg.Details = SingletonInfo.GetInstance().globalresdic["Dict_Unknown"].ToString();
                DataModel.CurrentNetworkStatus = DevNetStatus.None;
                msg.MsgType = Common.Enum.MsgType.Error;
            }

            // After showing the report, it is acknowledged with command 2 and no payload,
            // whichever status arrived.
            SendToShowControl(msg);

            //回复上报
            PortSever.SendData<byte[]>(2, null, PortVer);
        }

        /// <summary>
        /// Builds the capacity bit field sent in the product info reply. -1 marks "nothing
        /// configured"; if all four settings are None the result is null. Any setting that is not
        /// None first turns -1 into 0. SPI upload sets bit 1, a supported operator lock sets bit 2,
        /// and supported reset notification sets bit 3. Example: picture upload None, method SPI,
        /// operator lock Support, reset notification None gives 0 | 0b10 | 0b100 = 6.
        /// </summary>
        int? GetEquipmentCapacity()
        {
            int capacityInt = -1;
            if (DataModel.PictureUploadFunc.Key != FuncSupportType.None)
            {
                // The picture upload setting's enum value becomes the starting value itself, and
                // later bits are OR-ed onto it.
                capacityInt = (int)DataModel.PictureUploadFunc.Key;
            }

            if (DataModel.UploadPictureMethod.Key != UploadPictureType.None)
            {
                // A non-SPI method still yields 0 rather than null, so a configured but non-SPI
                // method is reported as capacity 0.
                if (capacityInt == -1)
                    capacityInt = 0;
                if (DataModel.UploadPictureMethod.Key == UploadPictureType.SPI)
                    capacityInt |= 0b10;
            }

            if (DataModel.OperatorLockFunc.Key != FuncSupportType.None)
            {
                if (capacityInt == -1)
                    capacityInt = 0;
                if (DataModel.OperatorLockFunc.Key == FuncSupportType.Support)
                    capacityInt |= 0b100;
            }

            if (DataModel.ResetNotificationFunc.Key != FuncSupportType.None)
            {
                if (capacityInt == -1)
                    capacityInt = 0;

                if (DataModel.ResetNotificationFunc.Key == FuncSupportType.Support)
                    capacityInt |= 0b1000;
            }

            if (capacityInt == -1)
            {
                return null;
            }

            return capacityInt;
        }

        /// <summary>
        /// 收到重置Wifi模组命令
        /// </summary>
        /// <param name="frame"></param>
        void RecvResetWiFi(ComFrameModel frame)
        {
            // Only shown; the frame is not decoded.
            ComFrameMsgModel msg = new ComFrameMsgModel { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModuleResetRsp"].ToString() };

            SendToShowControl(msg);
        }

        /// <summary>
        /// 收到设置连接状态命令
        /// </summary>
        /// <param name="frame"></param>
        void RecvSetConfMode(ComFrameModel frame)
        {
            // Only shown; the frame is not decoded.
            ComFrameMsgModel msg = new ComFrameMsgModel { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendConfMode"].ToString() };
            SendToShowControl(msg);
        }

        /// <summary>
        /// 收到上报实时状态命令
        /// </summary>
        /// <param name="frame"></param>
        void RecvReportRealTimeStatus(ComFrameModel frame)
        {
            // Only shown; the frame is not decoded.
            ComFrameMsgModel msg = new ComFrameMsgModel { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendRealTimeReport"].ToString() };

            SendToShowControl(msg);
        }

        /// <summary>
        /// 收到查询本地时间命令
        /// </summary>
        /// <param name="frame"></param>
        void RecvQueryLocalTime(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendLocalTime"].ToString() };
            // Byte 0 equal to 1 means the module has a time. Bytes 1–7 then hold the date passed
            // to GetDateStr. Any other value is reported as a failed time query.
            if (frame.Data[0] != 1)
            {
                msg.Details = GetResultString(frame.Data[0], "Cmd_GetLocalTimeFail");
                msg.MsgType = Common.Enum.MsgType.Error;
            }
            else
            {
                msg.Details = "LocalTime: " + GetDateStr(frame.Data.Skip(1).Take(7).ToArray());
            }

            SendToShowControl(msg);
        }

        /// <summary>
        /// 收到功能测试命令
        /// </summary>
        /// <param name="frame"></param>
        void RecvFuncTest(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendFuncTest"].ToString() };
            // The message starts as an error and is switched back to Default only on success, so
            // both the failure and the unknown branches stay errors.
            msg.MsgType = Common.Enum.MsgType.Error;
            // Both known outcomes read byte 1, so those frames need at least two data bytes. On
            // success byte 1 is a value shown as a number. On failure it is an error code: 0 no
            // SSID, 1 no key, anything else unknown.
            if (frame.Data[0] == 0x01)
            {
                msg.MsgType = Common.Enum.MsgType.Default;
                msg.Details = GetResultString(frame.Data[0], "Dict_Success");
                msg.Details += string.Format(", Value: {0}", frame.Data[1]);
            }
            else if (frame.Data[0] == 0x00)
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_Fail");
                if (frame.Data[1] == 0x00)
                {
                    msg.Details += ", " + GetErrorString(frame.Data[1], "Dict_NoSsid");
                }
                else if (frame.Data[1] == 0x01)
                {
                    msg.Details += ", " + GetErrorString(frame.Data[1], "Dict_NoKey");
                }
                else
                {
                    msg.Details += ", " + GetErrorString(frame.Data[1], "Dict_Unknown");
                }
            }
            else
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_Unknown");
                msg.MsgType = Common.Enum.MsgType.Error;
            }

            SendToShowControl(msg);
        }

        /// <summary>
        /// 收到上报记录类型
        /// </summary>
        /// <param name="frame"></param>
        void RecvReportRecordType(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel { Data = frame, Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendRecordReport"].ToString() };
            // Same result decoding as the fast record report: 0 success, 1 detained and still to
            // be reported, 2 failure, and failure or any other value shown as an error.
            if (frame.Data[0] == 0)
                msg.Details = GetResultString(frame.Data[0], "Dict_Success");
            else if (frame.Data[0] == 1)
                msg.Details = GetResultString(frame.Data[0], "Dict_DetentionNeedReport");
            else if (frame.Data[0] == 2)
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_Fail");
                msg.MsgType = Common.Enum.MsgType.Error;
            }
            else
            {
                msg.Details = GetResultString(frame.Data[0], "Dict_Unknown");
                msg.MsgType = Common.Enum.MsgType.Error;
            }

            SendToShowControl(msg);
        }

    }
}
