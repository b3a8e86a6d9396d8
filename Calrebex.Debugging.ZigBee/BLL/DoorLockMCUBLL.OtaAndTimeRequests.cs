/*
 * Handles frames that arrive from the ZigBee module for the door-lock MCU: firmware upgrade
 * offers, firmware chunk replies, upgrade results, ZigBee status, time sync, and transactions to
 * pass on. Each handler builds a ZigBeeFrameMsgModel with a localized description and decoded
 * details and pushes it to the display through SendToShowControl. The upgrade flow spans two
 * handlers that share state. OTAUpdateNotification checks the offer, replies, saves PID, version
 * and size in DataModel, and on acceptance sets otaCurrentOffset and otaCurrentEverySize and
 * requests the first chunk. Each OTAFirmwareContentRequest reply then advances the offset and
 * either asks for the next chunk or finishes the upgrade.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.Enum;
using Enum = Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Debugging.ZigBee.Model;

namespace Calrebex.Debugging.ZigBee.BLL
{
    public partial class DoorLockMCUBLL : BaseBLL
    {
        /// <summary>
        /// 模组升级请求
        /// </summary>
        /// <param name="frame">帧数据</param>
        private void OTAUpdateNotification(ZigBeeFrameModel frame)
        {
            //推送到主界面显示
            ZigBeeFrameMsgModel model = new ZigBeeFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[Calrebex.Debugging.Common.RES.Key.Cmd_ModSendOta].ToString(),
            };
            // Payload layout: bytes 0-7 are the PID as UTF-8, byte 8 the version, bytes 9-12 the
            // firmware size and bytes 13-16 the checksum, so the frame needs at least 17 data
            // bytes.
            model.Details = string.Format("PID: {0}, UpgradeVersion: {1}, FirmwareSize: {2}, CheckSum: {3}",
                Encoding.UTF8.GetString(frame.Data.Take(8).ToArray()),
                Function.GetVersionByByte(frame.Data[8]),
                Function.BytetoIn32(frame.Data.Skip(9).Take(4).ToArray()),
                Function.BytetoIn32(frame.Data.Skip(13).Take(4).ToArray()));
            this.SendToShowControl(model);

            //MCU升级请求时，是判断模块当前程序版本号比升级内容中的版本号小
            DataModel.OTAPid = Encoding.UTF8.GetString(frame.Data.Take(8).ToArray());
            DataModel.OTAUpgradedVersion = Function.GetVersionByByte(frame.Data[8]);
            DataModel.OTAFirmwareSize = Function.BytetoIn32(frame.Data.Skip(9).Take(4).ToArray()).ToString();

            // The reply byte means 1 for reject and 0 for accept. The offer is accepted only if
            // the current ProVer is strictly lower than the offered version and the PID matches.
            // For example, "1.0" against "1.1" gives 0, and equal versions give 1. System.Version
            // throws on a string that does not have at least major.minor form.
            byte result = 1;
            if (new Version(DataModel.ProVer) < new Version(Function.GetVersionByByte(frame.Data[8]))
                && DataModel.PID == Encoding.UTF8.GetString(frame.Data.Take(8).ToArray()))
            {
                result = 0;
            }
            // The accept or reject reply goes out before any transfer starts and echoes the serial
            // number of the incoming frame.
            PortSever.SendData(11, result, PortVer, frame.SerialNumber);

            //如果升级条件成功，开始启动传输线程
            if (result == 0)
            {
                // The transfer runs on the thread pool so this handler can return. The task writes
                // otaCurrentOffset and otaCurrentEverySize, which later content replies read.
                Task.Run(() =>
                {
                    // A negative start offset, or a chunk length of zero or less, ends the upgrade
                    // with failure code 1 before any chunk is requested.
                    if (DataModel.OTAOffset < 0)
                    {
                        ReportOtaResult(1);
                        return;
                    }

                    if (DataModel.OtaTransEveryLen <= 0)
                    {
                        ReportOtaResult(1);
                        return;
                    }

                    //初始化OTA传输时的参数
                    otaCurrentOffset = DataModel.OTAOffset;
                    otaCurrentEverySize = DataModel.OtaTransEveryLen;

                    // Chunk lengths from 1 to 255 are used as configured. A larger value, for
                    // example 300, is replaced by 10 and logged, while DataModel.OtaTransEveryLen
                    // keeps 300.
                    if (otaCurrentEverySize > 255)
                    {
                        otaCurrentEverySize = 10;
                        GlobalParas.Log.Info(GlobalParas.DebugMCUName + string.Format("-OTA内容请求时，包大小为：{0}，不符合要求，启用默认值{1}", DataModel.OtaTransEveryLen, otaCurrentEverySize));
                    }

                    // Only the first chunk request comes from here. Every later request is
                    // triggered by OTAFirmwareContentRequest.
                    ReqOtaFirmwareContent();
                });
            }

        }

        /// <summary>
        /// 获取模组升级文件请求
        /// </summary>
        /// <param name="frame">帧数据</param>
        private void OTAFirmwareContentRequest(ZigBeeFrameModel frame)
        {
            //推送到主界面显示
            ZigBeeFrameMsgModel model = new ZigBeeFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[Calrebex.Debugging.Common.RES.Key.Cmd_ModSendOtaContentReq].ToString(),
            };

            int offset = 0;
            int len = 0;

            // Reply layout: byte 0 is the status, bytes 1-8 the PID, byte 9 the version, bytes
            // 10-13 the chunk offset, and the rest is firmware data. A 24-byte reply therefore
            // carries 24 - 14 = 10 data bytes.
            if (frame.Data[0] == 0)
            {
                model.Details = base.GetResultString(frame.Data[0], Calrebex.Debugging.Common.RES.Key.Dict_Success);
                offset = Function.BytetoIn32(frame.Data.Skip(1 + 8 + 1).Take(4).ToArray());
                len = frame.Data.Length - (1 + 8 + 1 + 4);
                model.Details += string.Format(", PID: {0}, UpgradeVersion: {1}, Offset: {2}, DataLen: {3}",
                    Encoding.UTF8.GetString(frame.Data.Skip(1).Take(8).ToArray()),
                    Function.GetVersionByByte(frame.Data[9]),
                    offset,
                    len);
            }
            else
            {
                model.MsgType = MsgType.Error;
                model.Details = base.GetResultString(frame.Data[0], Calrebex.Debugging.Common.RES.Key.Dict_Fail);
            }
            this.SendToShowControl(model);

            //获取请求时的结果并判断结果，只有合法时，才触发传输线程
            if (frame.Data[0] != 0)
            {
                ReportOtaResult(1);
                return;
            }

            Task.Run(() =>
            {
                //比较下一个帧传输的起始地址，和全文件大小进行判断，决定下一个帧类型
                otaCurrentOffset = offset + len;


                int fileLen = int.Parse(DataModel.OTAFirmwareSize);
                // Completion is reached once the offset reaches or passes the stored firmware
                // size.
                if (otaCurrentOffset >= fileLen)
                {
                    //OTA结束
                    ReportOtaResult(0);
                    // ProVer is updated before the send so that GetVersionByStr encodes the new
                    // version. A later offer for that same version will then be rejected.
                    DataModel.ProVer = DataModel.OTAUpgradedVersion;
                    PortSever.SendData(10, Function.GetVersionByStr(DataModel.ProVer), PortVer, Function.GetSeq());
                }
                else
                {
                    //下一帧检测是否超过文件大小
                    if (otaCurrentOffset + otaCurrentEverySize >= fileLen)
                    {
                        // The last chunk is shortened to what is left of the file. For example,
                        // with size 100 and offset 95, a chunk of 10 becomes 5. The shortened
                        // value stays in otaCurrentEverySize.
                        otaCurrentEverySize = fileLen - otaCurrentOffset;
                    }
                    ReqOtaFirmwareContent();
                }
            });
        }

        /// <summary>
        /// 模组升级结果上报
        /// </summary>
        /// <param name="frame"></param>
        private void UpgradeResultresponse(ZigBeeFrameModel frame)
        {

            //推送到主界面显示
            ZigBeeFrameMsgModel model = new ZigBeeFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[Calrebex.Debugging.Common.RES.Key.Cmd_ModSendOtaResultReport].ToString(),
            };

            // Only the status byte is decoded and displayed. A non-zero value is marked as an
            // error, and no upgrade state is changed here.
            if (frame.Data[0] == 0)
            {
                model.Details = base.GetResultString(frame.Data[0], Calrebex.Debugging.Common.RES.Key.Dict_Success);
            }
            else
            {
                model.Details = base.GetResultString(frame.Data[0], Calrebex.Debugging.Common.RES.Key.Dict_Fail);
                model.MsgType = MsgType.Error;
            }
            this.SendToShowControl(model);
        }

        /// <summary>
        /// ZIGBEE状态上报
        /// </summary>
        /// <param name="frame"></param>
        private void ZigbeeState(ZigBeeFrameModel frame)
        {

            //推送到主界面显示
            ZigBeeFrameMsgModel model = new ZigBeeFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[Calrebex.Debugging.Common.RES.Key.Cmd_ModSendRecordReport].ToString(),
            };

            // Codes 0x00-0x05 describe gateway and server connection states, and the single-bit
            // codes 0x10, 0x20, 0x40 and 0x80 describe the outcome of a transmitted report. Any
            // other value is shown as unknown and flagged as an error.
            switch (frame.Data[0])
            {
                case 0x00:
                    //ZigBee状态指示函数，入参：ZigBee当前工作状态
                    model.Details = base.GetStatusString(frame.Data[0], Calrebex.Debugging.Common.RES.Key.Dict_GatewayNotConnected);
                    break;
                case 0x01:
                    //ZigBee状态指示函数，入参：ZigBee当前工作状态
                    model.Details = base.GetStatusString(frame.Data[0], Calrebex.Debugging.Common.RES.Key.Dict_GatewayConnected);
                    break;
                case 0x02:
                    //ZigBee状态指示函数，入参：ZigBee当前工作状态
                    model.Details = base.GetStatusString(frame.Data[0], Calrebex.Debugging.Common.RES.Key.Dict_ServerEntered);
                    break;
                case 0x03:
                    //ZigBee状态指示函数，入参：ZigBee当前工作状态
                    model.Details = base.GetStatusString(frame.Data[0], Calrebex.Debugging.Common.RES.Key.Dict_GatewayAndServerConnected);
                    break;
                case 0x04:
                    //ZigBee状态指示函数，入参：ZigBee当前工作状态
                    model.Details = base.GetStatusString(frame.Data[0], Calrebex.Debugging.Common.RES.Key.Dict_ServerNotConnected);
                    break;
                case 0x05:
                    //ZigBee状态指示函数，入参：ZigBee当前工作状态
                    model.Details = base.GetStatusString(frame.Data[0], Calrebex.Debugging.Common.RES.Key.Dict_GatewayConnectedNoServer);
                    break;
                case 0x10:
                    //ZigBee状态指示函数，入参：ZigBee当前工作状态
                    model.Details = base.GetStatusString(frame.Data[0], Calrebex.Debugging.Common.RES.Key.Dict_TransReportSucceeded);
                    break;
                case 0x20:
                    //ZigBee状态指示函数，入参：ZigBee当前工作状态
                    model.Details = base.GetStatusString(frame.Data[0], Calrebex.Debugging.Common.RES.Key.Dict_TransReportFailed);
                    break;
                case 0x40:
                    //ZigBee状态指示函数，入参：ZigBee当前工作状态
                    model.Details = base.GetStatusString(frame.Data[0], Calrebex.Debugging.Common.RES.Key.Dict_TransReportTimeOut);
                    break;
                case 0x80:
                    //ZigBee状态指示函数，入参：ZigBee当前工作状态
                    model.Details = base.GetStatusString(frame.Data[0], Calrebex.Debugging.Common.RES.Key.Dict_TransReportBusy);
                    break;
                default:
                    //ZigBee状态指示函数，入参：ZigBee当前工作状态
                    model.Details = base.GetStatusString(frame.Data[0], Calrebex.Debugging.Common.RES.Key.Dict_Unknown);
                    model.MsgType = MsgType.Error;
                    break;
            }
            this.SendToShowControl(model);
        }

        /// <summary>
        /// 校准时间
        /// </summary>
        /// <param name="frame"></param>
        private void SynchronizationTime(ZigBeeFrameModel frame)
        {

            //推送到主界面显示
            ZigBeeFrameMsgModel model = new ZigBeeFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[Calrebex.Debugging.Common.RES.Key.Cmd_ModSendTimeSync].ToString(),
            };

            // The payload holds two 4-byte time values, standard time first and then local time.
            // They are only displayed, and no reply is sent.
            model.Details = "StandardTime: " + Function.ByteToDateTimeStr(frame.Data.Take(4).ToArray());
            model.Details = model.Details + ", LocalTime: " + Function.ByteToDateTimeStr(frame.Data.Skip(4).Take(4).ToArray());
            this.SendToShowControl(model);
        }

        /// <summary>
        /// 转发给MCU
        /// </summary>
        /// <param name="frame"></param>
        /// <param name="seq"></param>
        public void TransactionReport(ZigBeeFrameModel frame,byte[] seq)
        {
            // WakeUp runs before routing, whatever the command byte is.
            WakeUp();

            // The first data byte selects how the transaction is handled.
            switch (frame.Data[0])
            {
                // These report-type commands are forwarded unchanged as a ConcentratorReport with
                // a fresh sequence number, which is the same path unmatched bytes take at the end
                // of the method.
                case (byte)Enum.CMDZigbeeType.ZigBeeClearAppKeyRespond:
                case (byte)Enum.CMDZigbeeType.ZigBeeDPReportRequest:
                case (byte)Enum.CMDZigbeeType.ZigBeeDPReportResponse:
                case (byte)Enum.CMDZigbeeType.ReportDataFromModule:
                case (byte)Enum.CMDZigbeeType.ReportDpData:
                case (byte)Enum.CMDZigbeeType.ReportSOSAlarm:
                case (byte)Enum.CMDZigbeeType.ReportCriticalElectricity:
                case (byte)Enum.CMDZigbeeType.ZigBeeDPReportResponse_ZONE2:
                case (byte)Enum.CMDZigbeeType.ReportDataFromModuleZone2:
                    PortSever.SendData((int)Enum.CMDZigbeeType.ConcentratorReport, frame.Data, PortVer, Function.GetSeq());
                    return;
                // Only the unlock handlers receive the caller's seq. The temporary-password
                // handlers get the frame data alone.
                case (byte)Enum.CMDZigbeeType.RemoteOpenDoorRequest:
                    RemoteOpenDoor(frame.Data,seq);
                    return;
                case (byte)Enum.CMDZigbeeType.CreateTemporaryPasswordRequest://创建临时密码
                    CreateTemporaryPassword(frame.Data);
                    return;
                case (byte)Enum.CMDZigbeeType.DelTemporaryPasswordRequest://删除临时密码
                    DelTemporaryPassword(frame.Data);
                    return;
                case (byte)Enum.CMDZigbeeType.ModifyTemporaryPasswordRequest://修改临时密码
                    ModifyTemporaryPassword(frame.Data);
                    return;
                case (byte)Enum.CMDZigbeeType.FreezeTemporaryPasswordRequest://冻结临时密码
                    FreezeTemporaryPassword(frame.Data);
                    return;
                case (byte)Enum.CMDZigbeeType.UnFreezeTemporaryPasswordRequest://解冻临时密码
                    UnFreezeTemporaryPassword(frame.Data);
                    return;
                case (byte)Enum.CMDZigbeeType.ClearTemporaryPasswordRequest://清空临时密码(新增)
                    ClearTemporaryPassword(frame.Data);
                    return;
                case (byte)Enum.CMDZigbeeType.AnonymousRemoteOpenDoorRequest://匿名授权解锁请求
                    RemoteUnlockNoPassword(frame.Data,seq);
                    return;
                case (byte)Enum.CMDZigbeeType.PasswordRemoteOpenDoorRequest://密码授权解锁请求
                case (byte)Enum.CMDZigbeeType.PasswordRemoteOpenDoorRequestV2:
                    RemoteUnlockPassword(frame.Data, seq);
                    return;
            }

            // Any command byte not listed above is forwarded as a ConcentratorReport with a new
            // sequence number.
            PortSever.SendData((int)Enum.CMDZigbeeType.ConcentratorReport, frame.Data, PortVer, Function.GetSeq());
        }
    }
}
