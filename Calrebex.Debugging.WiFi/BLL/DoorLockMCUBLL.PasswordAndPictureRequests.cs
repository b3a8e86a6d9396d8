/*
 * Decodes lock MCU replies to password, data-point, sync and picture commands into localized
 * messages for the display log, and runs a picture upload that moves one packet per
 * acknowledgement. Three fields carry the upload between calls: photoList, the queue of pending
 * photos; photoByte, the cached file bytes of the head photo; and currentPackageNo, the next
 * packet to send. A successful event-status reply with queued photos starts TransPictureInfo. Each
 * successful picture-upload reply advances the packet number, removes a photo once its packets are
 * all sent, and starts the next send. A failed upload reply resets the packet number and cache.
 */
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Enum.WiFi;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Debugging.WiFi.Model;

namespace Calrebex.Debugging.WiFi.BLL
{
    public partial class DoorLockMCUBLL : BaseBLL
    {

        /// <summary>
        /// 接收设置周期临时密码响应
        /// </summary>
        /// <param name="frame"></param>
        private void RecvScheduleTempPwd(ComFrameModel frame)
        {
            // The message keeps the raw frame; Details and MsgType are filled from the status byte
            // Data[0] below, where 0 means failure, 1 success and any other value unknown.
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[EnumLanguage.检测固件类型.Cmd_ModSendTempPwdMultipleSchedule].ToString()// "门锁密码管理"
            };

            // The list is published at the end even on failure or unknown status, so subscribers
            // then get an empty list.
            List<TempPwdModel> tempPwdList = new List<TempPwdModel>();
            if (frame.Data[0] == 0x00)
            {
                msg.MsgType = MsgType.Error;
                msg.Details = GetResultString(frame.Data[0], EnumLanguage.检测固件类型.Dict_Fail);// "下发周期性临时密码响应失败"
            }
            else if (frame.Data[0] == 0x01)
            {
                msg.Details = GetResultString(frame.Data[0], EnumLanguage.检测固件类型.Dict_Success);// "下发周期性临时密码响应成功" 
                msg.Details += string.Format(", PasswordGroupNum: {0}", frame.Data[1]);
                // The header layout depends on the password service. When it is Close, byte 2 is a
                // password length shared by every record and byte 3 holds the flag and packet
                // number. Otherwise byte 2 holds them. Bit 7 set is shown as IsEnd False.
                if (frame.Data.Length > 2)
                {
                    //Calrebex2.0 Lock
                    if (DataModel.PwdBaseService.Key == DoorLockPwdServiceEnum.Close)
                    {
                        msg.Details += string.Format(", PasswordLen: {0}", frame.Data[2]);
                        msg.Details += ", IsEnd: " + ((frame.Data[3] & 0x80) == 0x80 ? "False" : "True");
                        msg.Details += string.Format(", PackageNo.: {0}", frame.Data[3] << 1 >> 1);
                    }
                    else
                    {
                        msg.Details += ", IsEnd: " + ((frame.Data[2] & 0x80) == 0x80 ? "False" : "True");
                        msg.Details += string.Format(", PackageNo.: {0}", frame.Data[2] << 1 >> 1);
                    }
                }

                // Records are parsed from index 4 in both modes. In Close mode each record is
                // number, times, status, 6-byte start, 6-byte end, password, schedule count, then
                // 6 bytes per schedule. With a length of 6 and one schedule, that is
                // 1+1+1+6+6+6+1+6 = 28 bytes.
                int scheduleCount = 0;
                int length = 1;
                for (int i = 4; i < frame.Data.Length; i++)
                {
                    // In Open mode each record is preceded by its own length byte, read at i-1.
                    // For the first record that is index 3, and for later ones it is the byte
                    // skipped by the extra increment at the end of the loop body.
                    if (DataModel.PwdBaseService.Key == DoorLockPwdServiceEnum.Close)
                    {
                        length = frame.Data[2]; //Calrebex1.0的密码长度
                    }
                    else
                    {
                        length = frame.Data[i - 1];
                    }
                    TempPwdModel tempPwd = new TempPwdModel();
                    tempPwd.Index = tempPwdList.Count + 1;
                    tempPwd.ScheduleList = new List<ScheduleModel>();
                    // Password numbers are offset by 900, so a record byte of 0x05 shows as "905".
                    tempPwd.PasswordNo = (900 + frame.Data[i]).ToString();
                    tempPwd.EffectiveTimes = frame.Data[++i];
                    // Zero effective times shows Dict_No and any other value shows Dict_Yes; on
                    // the next line, status 0 shows Valid and anything else shows Invalid.
                    tempPwd.EffectiveTimesShow = tempPwd.EffectiveTimes == 0 ? SingletonInfo.GetInstance().globalresdic[EnumLanguage.检测固件类型.Dict_No].ToString() : SingletonInfo.GetInstance().globalresdic[EnumLanguage.检测固件类型.Dict_Yes].ToString();
                    tempPwd.CurrentStatus = frame.Data[++i];
                    tempPwd.CurrentStatusShow = tempPwd.CurrentStatus == 0 ? SingletonInfo.GetInstance().globalresdic[EnumLanguage.检测固件类型.Dict_Valid].ToString() : SingletonInfo.GetInstance().globalresdic[EnumLanguage.检测固件类型.Dict_Invalid].ToString();
                    // Skip uses i + 1 because i points at the last byte consumed, so i is advanced
                    // by 6 only after each date has been read.
                    tempPwd.StartDate = GetTimeStr(frame.Data.Skip(i + 1).Take(6).ToArray());
                    i += 6;
                    tempPwd.EndDate = GetTimeStr(frame.Data.Skip(i + 1).Take(6).ToArray());
                    i += 6;
                    // The password text is the next length bytes decoded as UTF-8, and i then
                    // moves onto its last byte so the following pre-increment reads the schedule
                    // count.
                    tempPwd.Password = Encoding.UTF8.GetString(frame.Data.Skip(i + 1).Take(length).ToArray());
                    i += length;
                    scheduleCount = frame.Data[++i];
                    // Each schedule takes six bytes: a type byte, four time bytes and a week byte.
                    // Type 1 shows the times, so 8, 30, 18, 0 becomes "08:30-18:00". Any other
                    // type skips the four time bytes and shows Dict_Yes.
                    for (int j = 0; j < scheduleCount; j++)
                    {
                        ScheduleModel schedule = new ScheduleModel();
                        if (frame.Data[++i] == 1)
                        {
                            schedule.EffectiveTypeShow = SingletonInfo.GetInstance().globalresdic[EnumLanguage.检测固件类型.Dict_No].ToString();
                            schedule.EffectiveTimeShow = frame.Data[++i].ToString("d2") + ":" + frame.Data[++i].ToString("d2");
                            schedule.EffectiveTimeShow += "-" + frame.Data[++i].ToString("d2") + ":" + frame.Data[++i].ToString("d2");
                        }
                        else
                        {
                            schedule.EffectiveTypeShow = SingletonInfo.GetInstance().globalresdic[EnumLanguage.检测固件类型.Dict_Yes].ToString();
                            i += 4;
                        }
                        schedule.WeekCycleShow = GetWeekCycleStr(frame.Data[++i]);
                        schedule.Index = j + 1;
                        tempPwd.ScheduleList.Add(schedule);
                    }
                    tempPwdList.Add(tempPwd);

                    // Skipping one byte here leaves i on the next record's length byte, so the
                    // loop's own i++ puts i - 1 on it at the next record's start.
                    if (DataModel.PwdBaseService.Key == DoorLockPwdServiceEnum.Open)
                    {
                        i++;
                    }
                }
            }
            else
            {
                msg.MsgType = MsgType.Error;
                msg.Details = GetResultString(frame.Data[0], EnumLanguage.检测固件类型.Dict_Unknown);
            }
            this.SendToShowControl(msg);
            // The parsed list goes out over the MVVM messenger under the schedule message id.
            Messenger.Default.Send<List<TempPwdModel>>(tempPwdList, DataModel.SendMultipleScheduleTempPwdMessageId);
        }

        /// <summary>
        /// 接收获取DP要求响应
        /// </summary>
        /// <param name="frame"></param>
        private void RecvGetDpCache(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[EnumLanguage.检测固件类型.Cmd_ModSendGetDpCache].ToString()
            };
            // Unlike the other handlers in this group, status 0x01 means success here. Byte 1 is
            // the data-point count.
            if (frame.Data[0] != 0x01)
            {
                msg.Details = GetResultString(frame.Data[0], EnumLanguage.检测固件类型.Dict_Fail);// get dp fail
                msg.MsgType = MsgType.Error;
            }
            else
            {
                msg.Details = string.Format("{0}, DPNum: {1}", GetResultString(frame.Data[0], EnumLanguage.检测固件类型.Dict_Success), frame.Data[1]);
                if (frame.Data[1] > 0)
                {
                    msg.Details += "\r\n\r\n";
                    bool flag;
                    // Everything after the two header bytes goes to the data-point parser with
                    // DpInfo; if it reports false through flag, the whole message is marked as an
                    // error.
                    msg.Details += this.dataPointBLL.GetDpShowText(frame.Data.Skip(2).Take(frame.Data.Length - 2).ToArray<byte>(), DpInfo, out flag);
                    if (!flag)
                        msg.MsgType = MsgType.Error;
                }
            }
            this.SendToShowControl(msg);
        }

        /// <summary>
        /// 接收下发离线动态密码校验响应
        /// </summary>
        /// <param name="frame"></param>
        private void RecvOffLineDynamicPwdCheck(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[EnumLanguage.检测固件类型.Cmd_ModSendOfflineDynamicPwd].ToString() // 下发离线动态密码校验
            };
            // Status 0 means success here, and byte 1 gives the password type: 0 limited, 1
            // single, 2 clear, anything else shown as unknown.
            if (frame.Data[0] != 0x00)
            {
                msg.MsgType = MsgType.Error;
                msg.Details = GetResultString(frame.Data[0], EnumLanguage.检测固件类型.Dict_Fail); // 下发离线动态密码校验响应失败
            }
            else
            {
                msg.Details = GetResultString(frame.Data[0], EnumLanguage.检测固件类型.Dict_Success); // 下发离线动态密码校验响应成功
                if (frame.Data[1] == 0x00)
                {
                    msg.Details += ", " + GetTypeString(frame.Data[1], EnumLanguage.检测固件类型.Dict_LimitedPassword);// 类型: 有限密码(多次)
                }
                else if (frame.Data[1] == 0x01)
                {
                    msg.Details += ", " + GetTypeString(frame.Data[1], EnumLanguage.检测固件类型.Dict_SinglePassword);// 类型: 单次密码
                }
                else if (frame.Data[1] == 0x02)
                {
                    msg.Details += ", " + GetTypeString(frame.Data[1], EnumLanguage.检测固件类型.Dict_ClearPassword); // 类型: 清空
                }
                else
                {
                    msg.Details += ", " + GetTypeString(frame.Data[1], EnumLanguage.检测固件类型.Dict_Unknown);
                }
            }
            this.SendToShowControl(msg);
        }

        /// <summary>
        /// 接收WiFi模块将mcu的sn数据上报响应
        /// </summary>
        /// <param name="frame"></param>
        private void RecvReportMcuSn(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[EnumLanguage.检测固件类型.Cmd_ModSendReportMcuSn].ToString() // WIFI 门锁mcu sn上报
            };
            // Status 0 is success; any nonzero status is logged as a failure.
            if (frame.Data[0] == 0x00)
            {
                msg.Details = GetResultString(frame.Data[0], EnumLanguage.检测固件类型.Dict_Success);
            }
            else
            {
                msg.Details = GetResultString(frame.Data[0], EnumLanguage.检测固件类型.Dict_Fail);
                msg.MsgType = MsgType.Error;
            }
            this.SendToShowControl(msg);
        }

        /// <summary>
        /// 接收WiFi模块将事件状态信息上报响应
        /// </summary>
        /// <param name="frame"></param>
        private void RecvEventStatusNotify(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[EnumLanguage.检测固件类型.Cmd_ModSendEventInfo].ToString()
            };
            if (frame.Data[0] == 0x00)
            {
                msg.Details = GetResultString(frame.Data[0], EnumLanguage.检测固件类型.Dict_Success);
            }
            else
            {
                msg.Details = GetResultString(frame.Data[0], EnumLanguage.检测固件类型.Dict_Fail);
                msg.MsgType = MsgType.Error;
            }
            this.SendToShowControl(msg);

            // A picture transfer starts only after a successful event report with photos queued.
            // Task.Run lets this handler return before the first packet goes out.
            if (frame.Data[0] != 0x00)
                return;

            if (photoList.Count <= 0)
                return;
            System.Threading.Tasks.Task.Run(() =>
            {
                TransPictureInfo();
            });
        }

        /// <summary>
        /// 接收WiFi模块触发信息拍照上报响应
        /// </summary>
        /// <param name="frame"></param>
        private void RecvCaptureNotify(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[EnumLanguage.检测固件类型.Cmd_ModSendCaptureNodify].ToString() // WIFI触发门锁拍照
            };
            if (frame.Data[0] == 0x00)
            {
                msg.Details = GetResultString(frame.Data[0], EnumLanguage.检测固件类型.Dict_Success);
            }
            else
            {
                msg.Details = GetResultString(frame.Data[0], EnumLanguage.检测固件类型.Dict_Fail);
                msg.MsgType = MsgType.Error;
            }
            this.SendToShowControl(msg);

            // On success the tool answers with command 99: one byte that is 0 when TimeType is
            // None and 1 otherwise, then five reserved zero bytes, six bytes in all.
            if (frame.Data[0] == 0x00)
            {
                List<byte> buff = new List<byte>();
                uploadPhotoWifiLock = (UploadPhotoWifiLockModel)this.DataModel.UploadPhotoWifiLock; // TimeType
                buff.Add((byte)(uploadPhotoWifiLock.TimeType.Key == WiFiDoorLockDpTimeType.None ? 0 : 1));
                buff.AddRange(new byte[5] { 0x00, 0x00, 0x00, 0x00, 0x00 }); // reserve
                this.PortSever.SendData(99, buff.ToArray(), this.PortVer);
            }

            // Clears bDPFlag; a cleared flag stays cleared.
            if (bDPFlag) { bDPFlag = !bDPFlag; }
        }

        /// <summary>
        /// Builds and sends, as command 97, the packet numbered currentPackageNo of the photo at
        /// the head of photoList. The file is read once per photo and cached in photoByte until the
        /// photo finishes or fails.
        /// </summary>
        private void TransPictureInfo()
        {
            if (photoByte == null)
            {
                photoByte = FileHelp.GetFileContent(photoList[0].PhotoFile);
            }
            List<byte> buff = new List<byte>();
            buff.AddRange(Function.Int2ByteArray(int.Parse(photoList[0].PhotoID)));
            // Ceiling division: a 2500-byte photo with PackSize 1024 gives 2 + 1 = 3 packets.
            // Those are tagged 1 (start), 2 (middle) and 3 (end), while a photo that fits one
            // packet is tagged 0.
            int totalPackageCount = photoByte.Length / photoList[0].PackSize + (photoByte.Length % photoList[0].PackSize > 0 ? 1 : 0);
            if (totalPackageCount == 1)
            {
                buff.Add(0); // 拍完直传
            }
            else
            {
                if (currentPackageNo == 0)
                {
                    buff.Add(1); // 分包传输起始包
                }
                else if (currentPackageNo == totalPackageCount - 1)
                {
                    buff.Add(3); // 分包传输结束包
                }
                else
                {
                    buff.Add(2); // 分包传输中间包
                }
            }
            // The packet number is written as a single byte.
            buff.Add((byte)currentPackageNo); //包序号
            buff.Add(1);
            //是否带拍照时间及时间（年月日时分秒周），图片数据从第13字节起
            bool withTime = photoList[0].WithTime?.Key == BoolType.Yes;
            buff.Add((byte)(withTime ? 1 : 0));
            // Without a photo time, seven zero bytes keep the picture data at the same offset as
            // when the time is included.
            buff.AddRange(withTime ? GetDateByte(photoList[0].PhotoTime) : new byte[7]);
            // The last packet carries only the remainder. For packet 2 of 2500 bytes at 1024, 3 ×
            // 1024 = 3072 exceeds 2500, so 2500 - 2048 = 452 bytes are sent.
            if ((currentPackageNo + 1) * photoList[0].PackSize > photoByte.Length)
            {
                buff.AddRange(photoByte.Skip(currentPackageNo * photoList[0].PackSize).Take(photoByte.Length - (currentPackageNo * photoList[0].PackSize)));
            }
            else
            {
                buff.AddRange(photoByte.Skip(currentPackageNo * photoList[0].PackSize).Take(photoList[0].PackSize));
            }
            this.PortSever.SendData(97, buff.ToArray(), this.PortVer);
        }

        /// <summary>
        /// 接收上传图片响应
        /// </summary>
        /// <param name="frame"></param>
        private void RecvPictureUpload(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[EnumLanguage.检测固件类型.Cmd_ModSendUploadImage].ToString()
            };
            // A failed reply resets the packet number and cache but leaves the photo queued, so
            // the next successful event report restarts it from packet 0.
            if (frame.Data[0] != 0x00)
            {
                msg.Details = GetResultString(frame.Data[0], EnumLanguage.检测固件类型.Dict_Fail);
                msg.MsgType = MsgType.Error;
                currentPackageNo = 0;
                photoByte = null;
            }
            else
            {
                msg.Details = GetResultString(frame.Data[0], EnumLanguage.检测固件类型.Dict_Success);
            }
            this.SendToShowControl(msg);

            if (frame.Data[0] != 0x00)
                return;

            if (photoList.Count <= 0)
            {
                currentPackageNo = 0;
                photoByte = null;
                return;
            }

            // Increments first, then compares with the packet count computed as in
            // TransPictureInfo. Reaching it means every packet was acknowledged, so the photo is
            // dropped and the state reset, and the next photo starts at packet 0 with a fresh file
            // read.
            if (++currentPackageNo == (photoByte.Length / photoList[0].PackSize + (photoByte.Length % photoList[0].PackSize > 0 ? 1 : 0)))
            {
                photoList.RemoveAt(0);
                currentPackageNo = 0;
                photoByte = null;
            }

            if (photoList.Count <= 0)
            {
                currentPackageNo = 0;
                photoByte = null;
                return;
            }
            // Sends the next packet, of the same photo or of the new head photo, on a background
            // task as in RecvEventStatusNotify.
            System.Threading.Tasks.Task.Run(() =>
            {
                TransPictureInfo();
            });
        }
    }
}
