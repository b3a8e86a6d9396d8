/*
 * Builds command frames that the door-lock MCU side sends and hands each one to PortSever.SendData
 * with a one-byte command code and PortVer. Payloads are assembled byte by byte from the bound
 * DataModel: passwords, event keys, photo selections, timestamps and DP ids. NotifyEventStatus and
 * CaptureNotifyEvent also set class fields (photoList, currentPackageNo, photoByte,
 * uploadPhotoWifiLock, dateTime) that other parts of this partial class can read. Only
 * ReportOffLineDynamicPwd catches failures and shows them to the user; the other methods let
 * exceptions propagate.
 */
namespace Calrebex.Debugging.WiFi.BLL
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using GalaSoft.MvvmLight.Messaging;
    using Calrebex.Debugging.Common;
    using Calrebex.Debugging.Common.BLL;
    using Calrebex.Debugging.Common.Enum;
    using Calrebex.Debugging.Common.Enum.WiFi;
    using Calrebex.Debugging.Common.Help;
    using Calrebex.Debugging.Common.Model;
    using Calrebex.Debugging.WiFi.Model;

    public partial class DoorLockMCUBLL : BaseBLL
    {
        public void ReportOffLineDynamicPwd()
        {
            try
            {
                // An empty password is rejected with a localized message before anything is sent.
                if (string.IsNullOrEmpty(DataModel.OffLineDynamicPwd))
                {
                    Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_OffLineDynamicPwdIsNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                    return;
                }
                
                var data = new List<byte>();

                // The payload is the time bytes, then a length byte, then one byte per password
                // character.
                data.AddRange(GetTimeByte(DataModel.OffLineDynamicPwdTime, 2000));
                // The length is cast to a byte, so a password longer than 255 characters wraps
                // around.
                data.Add((byte)DataModel.OffLineDynamicPwd.Length);
                DataModel.OffLineDynamicPwd.ToList().ForEach(p =>
                {
                    // Each character is parsed as a digit, so "1234" becomes bytes 1, 2, 3, 4. A
                    // non-digit character throws FormatException, which the catch below shows to
                    // the user and logs.
                    data.Add((byte)int.Parse(p.ToString()));
                });


                PortSever.SendData<byte[]>(0x16, data.ToArray(), PortVer);
            }
            catch (Exception e)
            {
                Messenger.Default.Send(e.Message, GlobalMessageCmd.SendCommonMessageShow);

                GlobalParas.Log.Error(GlobalParas.DebugMCUName + "-上报离线密码失败：" + e?.ToString());

            }

        }

        // 发送提示，请求密码
        public void ReqTempPwd(TempPwdGroupType type)
        {
            // Single requests and any unlisted group type keep command 0x11. Unlisted types also
            // leave the stored passwords untouched.
            byte cmd = 0x11;
            switch (type)
            {
                case TempPwdGroupType.Single:
                    DataModel.TempPwd = "";
                    DataModel.TempPwdEndTime = "";
                    break;
                case TempPwdGroupType.Multi:
                    cmd = 0x13;
                    DataModel.TempPwdList?.Clear();
                    break;
                case TempPwdGroupType.Schedule:
                    cmd = 0x14;
                    DataModel.TempPwdScheduleList?.Clear();
                    break;
                default:
                    break;
            }



            // The request carries no payload; the matching stored list is cleared first.
            PortSever.SendData<byte[]>(cmd, null, PortVer);
        }
        //升级wifi固件
        public void UpgradeWiFiFirmware()
        {
            PortSever.SendData<byte[]>(0x0A, null, PortVer);
        }
        //升级MCU固件
        public void UpgradeMcuFirmware()
        {
            PortSever.SendData<byte[]>(0x0C, null, PortVer);
        }
        //触发告警/其它事件
        public void NotifyEventStatus()
        {
            var cmdByte = new List<byte>();

            cmdByte.AddRange(Function.Int2ByteArray((int)DataModel.EventInfo.Key));

            // The photo-upload state is reset before each event, so selections from an earlier
            // event are not carried over.
            photoList.Clear();
            currentPackageNo = 0;
            //是否需要上传图片
            photoByte = null;
            DataModel.PhotoList.ToList().ForEach(p =>
            {
                if (p.IsChecked)
                    photoList.Add(p);
            });

            // Both branches add exactly two bytes after the event key, so the frame length is the
            // same for either lock type.
            if (DataModel.ProtocolType.Key == PhotoLockType.Lock)   //门铃锁
            {
                if (photoList.Count > 0)
                {
                    // Any selected photos give 0x01 and the photo count as a byte; with no
                    // selection, two zero bytes are sent.
                    cmdByte.AddRange(new byte[] { 0x01, (byte)photoList.Count });
                }
                else
                {
                    cmdByte.AddRange(new byte[2]);
                }
            }
            else //语音锁
            {
                cmdByte.Add((byte)DataModel.AccessChannelNumber.Key);
                cmdByte.Add(0x00);
            }

            PortSever.SendData<byte[]>(0x60, cmdByte.ToArray(), PortVer);

        }
        //上传图片+通知
        public void CaptureNotifyEvent(bool bTimeTrriger)
        {

            var cmdByte = new List<byte>();

            // The settings and the chosen time are stored in fields rather than locals, so the
            // rest of the class can read them after this call.
            uploadPhotoWifiLock = DataModel.UploadPhotoWifiLock;

            // A timer-triggered call stamps the current time; a manual call uses the configured
            // photo time.
            dateTime = bTimeTrriger ? DateTime.Now : uploadPhotoWifiLock.PhotoTime;


            cmdByte.Add((byte)uploadPhotoWifiLock.SubCommand.Key);
            cmdByte.AddRange(Function.Int2ByteArray((int)DataModel.EventInfo.Key));

            cmdByte.Add((byte)uploadPhotoWifiLock.CaptureType.Key);
            // The payload so far is sub-command, event key bytes, capture type and two zero bytes.
            // A seven-byte time block follows.
            cmdByte.AddRange(new byte[2]);

            if (uploadPhotoWifiLock.TimeType.Key != WiFiDoorLockDpTimeType.None)
            {
                //本地时间
                if (uploadPhotoWifiLock.TimeType.Key == WiFiDoorLockDpTimeType.LocalTime)
                {
                    cmdByte.Add(0x01);
                }
                //GTM时间
                else
                {
                    cmdByte.Add(0x02);

                    // For GMT, 0x02 is sent and the local time is converted before its fields are
                    // encoded.
                    dateTime = Function.LocalToGreenwishTime(dateTime);
                }

                // The year is sent as its offset from 2000, so 2000+N goes out as N, followed by
                // month, day, hour, minute and second.
                cmdByte.Add((byte)(dateTime.Year - 2000));
                cmdByte.Add((byte)dateTime.Month);
                cmdByte.Add((byte)dateTime.Day);
                cmdByte.Add((byte)dateTime.Hour);
                cmdByte.Add((byte)dateTime.Minute);
                cmdByte.Add((byte)dateTime.Second);

            }
            else
            {
                // With no time type, seven zero bytes keep the frame the same length as a timed
                // one.
                cmdByte.AddRange(new byte[7]);
            }

            PortSever.SendData<byte[]>(0x64, cmdByte.ToArray(), PortVer);
        }
        //通知图片下载
        public void NotifyPictureDownload()
        {
            PortSever.SendData<byte>(0x65, (byte)DataModel.SingleDownloadSize.Key, PortVer);
        }
        //获取全体dp缓存
        public void GetAllDpCache()
        {
            PortSever.SendData<byte>(0x15, 0, PortVer);
        }
        //获取指定dp缓存
        public void GetDpCache(List<CommonCheckModel<int>> list)
        {
            var data = new List<byte>();

            // The payload is a count byte followed by one byte per DP id. An empty list sends just
            // 0x00, the same bytes that GetAllDpCache sends.
            data.Add((byte)list.Count);

            list.ForEach(p => data.Add((byte)p.Key));

            PortSever.SendData<byte[]>(0x15, data.ToArray(), PortVer);

        }
        //上报dp
        public bool ReportCmd(object data, DateTime time, DpDataType dType, int tType,string devId, DoorLockReportType rType = DoorLockReportType.GeneralReport)
        {
            byte cmd = 0;
            // The command follows from report type and data type: general plus normal gives 0x05,
            // general plus other gives 0x08, any other report type gives 0x18 for normal and 0x19
            // otherwise.
            if (rType == DoorLockReportType.GeneralReport)
            {
                if (dType == DpDataType.NormalDp)
                    cmd = 0x05;
                else
                    cmd = 0x08;
            }
            else
            {
                if (dType == DpDataType.NormalDp)
                    cmd = 0x18;
                else
                    cmd = 0x19;


            }

            if (data is DPCmdInfo)
            {
                var d = data as DPCmdInfo;

                // A DPCmdInfo sends its stored bytes and also passes itself to SendData. Any other
                // object is cast with "as", which yields null when it is not a byte array.
                return PortSever.SendData(cmd, GetReportByte(d.DpCmdBytes, time, dType, (WiFiDoorLockDpTimeType)tType), PortVer, d);
            }
            else
            {
                return PortSever.SendData(cmd, GetReportByte(data as byte[], time, dType, (WiFiDoorLockDpTimeType)tType), PortVer);
            }
        }

    }
}
