/*
 * Handles DP download frames that the port service delivers to the simulated door-lock MCU and
 * answers them. Each frame is shown in the UI and acknowledged with command 0x09. Then, depending
 * on the DP id and on the configured DP type and category in DataModel, a command 0x05 report may
 * follow. RecvCmdDown passes most ids to GetDpReportInfo or GetBhDpReportInfo, which rebuild the
 * payload and hand it to SendDpReply. Unlock-record and temporary-password ids go to
 * AddUnlockMethod and AddTempPwdDpReport, which send their own replies. A firmware-upgrade status
 * frame is only decoded into a localized message and displayed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Debugging.WiFi.Model;
using Calrebex.Debugging.Common.Enum.WiFi;
using CommonTools;

namespace Calrebex.Debugging.WiFi.BLL
{
    public partial class DoorLockMCUBLL : BaseBLL
    {
        #region DP点下发
        /// <summary>
        /// Processes one DP download frame in a fixed order: display, then the 0x09
        /// acknowledgement, then any 0x05 report, and the Dp4Unlock handling last, after every
        /// reply for the frame has been sent.
        /// </summary>
        private void RecvCmdDown(ComFrameModel frame)
        {
            // Wraps the raw frame for the display control; Details is filled in below from the
            // parsed DP.
            ComFrameMsgModel cmdDownModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_DownDpInfo"].ToString(), //"DP点下发",         
            };

            bool isRealData;
            // GetDpShowText formats the DP for display and reports through isRealData whether the
            // bytes matched the configured DpInfo. A false result gives the message the default
            // style and, once it is shown, ends processing, so no acknowledgement or report is
            // sent.
            cmdDownModel.Details = dataPointBLL.GetDpShowText(frame.Data, this.DpInfo, out isRealData);
            if (!isRealData)
            {
                cmdDownModel.MsgType = MsgType.Default;
            }
            SendToShowControl(cmdDownModel);
            if (!isRealData)
            {
                return;
            }
            
            // Only PowerOnOffConfig and VoicePrompt echo the received DP bytes in the 0x09
            // acknowledgement. Every other id sends 0x09 with a null payload, so the
            // acknowledgement always goes out before any report below.
            byte[] replyData = null;
            if (frame.Data[0] == (int)DoorLockDpId.PowerOnOffConfig || frame.Data[0] == (int)DoorLockDpId.VoicePrompt)
            {
                replyData = frame.Data;
            }
            //timestamp	2	2	0	555F
            //dpId	1	1	2	00
            //dpType	1	1	3	00
            //dpValueLen	2	2	4	0700
            //dpValue	可变	7	6	07062710121314
            PortSever.SendData<byte[]>(0x09, replyData, PortVer);//恢复下发类DP点

            // Each of the next three branches builds a seven-byte report: bytes 0–1 of the
            // download, a length of 0x00 0x03, one status byte in place of index 4, and bytes 5–6,
            // so the length matches the three value bytes. Here the status byte is
            // Dp50ReturnStatus cast to a byte.
            if (frame.Data[0] == (int)DoorLockDpId.BleAutoRapidPwd)
            {
                List<byte> sendData = new List<byte>();
                sendData.AddRange(frame.Data.Take(2));
                sendData.AddRange(new byte[] { 0x00, 0x03 });
                sendData.Add((byte)this.Dp50ReturnStatus);
                sendData.AddRange(frame.Data.Skip(5).Take(2).ToArray());
                //下发后上报DP点数据更新
                PortSever.SendData<byte[]>(0x05, sendData.ToArray(), PortVer);
            }
            else if (frame.Data[0] == (int)DoorLockDpId.BleWifiNet)
            {
                // For BleWifiNet the status byte is always DoorLockDpStatus.Success, whatever
                // value was downloaded.
                List<byte> sendData = new List<byte>();
                sendData.AddRange(frame.Data.Take(2));
                sendData.AddRange(new byte[] { 0x00, 0x03 });
                sendData.Add((byte)DoorLockDpStatus.Success);
                sendData.AddRange(frame.Data.Skip(5).Take(2).ToArray());
                //下发后上报DP点数据更新
                PortSever.SendData<byte[]>(0x05, sendData.ToArray(), PortVer);
            }
            else if (DataModel.DpCategory.Key == DoorLockDpCategoryType.Lock && (frame.Data[0] == (int)DoorLockDpId.MusicVolume
                || frame.Data[0] == (int)(DoorLockDpId.DoorV3Volume) ||
                frame.Data[0] == (byte)DoorLockDpId.VolumeSettings) || frame.Data[0] == (byte)DoorLockDpId.VoiceSettings)
            {
                // Because of where the parentheses sit, the Lock category check covers only
                // MusicVolume, DoorV3Volume and VolumeSettings; VoiceSettings enters this branch
                // for any category. The status byte is fixed at 0x00.
                List<byte> dpData = new List<byte>();
                dpData.AddRange(frame.Data.Take(2));
                dpData.AddRange(new byte[] { 0x00, 0x03 });
                dpData.Add(0x00);
                dpData.AddRange(frame.Data.Skip(5).Take(2).ToArray());
                //下发后上报DP点数据更新
                PortSever.SendData<byte[]>(0x05, dpData.ToArray(), PortVer);
            }
            else
            {
                // The remaining ids depend on the configured DP type. Access echoes the download
                // unchanged as the 0x05 report, BLLock uses the Bh rebuild, and every other type
                // uses the standard rebuild.
                if (DataModel.DpType.Key == DoorLockDpType.Access)
                {
                    PortSever.SendData<byte[]>(0x05, frame.Data, PortVer);
                }
                else if (DataModel.DpType.Key == DoorLockDpType.BLLock)
                {
                    // The payload is cut to the frame's declared DataLength before rebuilding;
                    // Take stops at the array end, so a larger declared length keeps all the
                    // bytes.
                    int intLen = Function.Byte2int(frame.DataLength);
                    byte[] Dpdata = frame.Data?.Take(intLen)?.ToArray();
                    GetBhDpReportInfo(Dpdata);
                }
                else
                {
                    int intLen = Function.Byte2int(frame.DataLength);
                    byte[] Dpdata = frame.Data?.Take(intLen)?.ToArray();
                    GetDpReportInfo(Dpdata);
                }
            }
            // This runs even when the id also matched a report branch above, and only after those
            // replies were sent.
            if (frame.Data[0] == (int)DoorLockDpId.Dp4Unlock)
            {
                bDPFlag = true;
                CaptureNotifyEvent(false);
            }
        }

        /// <summary>
        /// Rebuilds a downloaded DP into the standard lock's report. Most cases keep the first four
        /// bytes and overwrite index 3 with the new value length, so the list needs at least four
        /// bytes. UnlockInfo and AddTempPassword go to helpers that send by themselves, which is
        /// why the final send skips those two ids.
        /// </summary>
        private void GetDpReportInfo(byte[] data)
        {
            List<byte> sendData = new List<byte>();

            switch (data[0])
            {
                case (int)DoorLockDpId.UnlockInfo:
                    AddUnlockMethod(data, false);
                    break;
                case (int)DoorLockDpId.LockAlarm:
                    // Twelve bytes plus 0xFF make thirteen, and the 9 written into byte 3 equals
                    // the 13 − 4 value bytes after the header.
                    sendData.AddRange(data.Take(12));
                    sendData.AddRange(new byte[] { 0xFF });
                    sendData[3] = 0x09;
                    break;
                case (int)DoorLockDpId.UnlockFailAlarm:
                    // Eleven download bytes plus 0x00 0xFF also make thirteen, so the length byte
                    // is again 9.
                    sendData.AddRange(data.Take(11));
                    sendData.AddRange(new byte[] { 0x00, 0xFF });
                    sendData[3] = 0x09;
                    break;
                case (int)DoorLockDpId.PhoneRemoteUnlockConfig:
                    //data=0x2 0000 1 0000 0 00 01 1F22
                    sendData.AddRange(data.Take(4));
                    // The value becomes the constant pair 0x01 0x01, whatever was downloaded, with
                    // length 2.
                    sendData.AddRange(new byte[] { 0x01, 0x01 });
                    sendData[3] = 0x02;
                    break;
                case (int)DoorLockDpId.AddTempPassword:
                    AddTempPwdDpReport(data, false);
                    break;
                case (int)DoorLockDpId.DeleteTempPassword:
                case (int)DoorLockDpId.ModifyTempPassword:
                    // Keeps the header and the value bytes at indexes 4–5 and appends 0x00, giving
                    // three value bytes; delete and modify share this shape.
                    sendData.AddRange(data.Take(4));
                    sendData.AddRange(data.Skip(4).Take(2));
                    sendData.Add(0x00);
                    sendData[3] = 0x03;
                    break;
                case (int)DoorLockDpId.DatabaseID:
                    //0 10 0 
                    //03 5F 0502 00 030B 1A0C0C1B0C2410
                    //021D28260000 01 0000 0000
                    sendData.AddRange(data.Take(4));
                    // Byte 4 becomes 0x00 and bytes 5–6 follow, three value bytes in all.
                    sendData.Add(0x00);
                    sendData.AddRange(data.Skip(5).Take(2));
                    sendData[3] = 0x03;
                    break;
                case (int)DoorLockDpId.PowerInfo:
                    // Starts like DatabaseID, then appends the last two download bytes. Reverse,
                    // Take(2), Reverse keeps them in their original order, so the value length is
                    // 1 + 2 + 2 = 5.
                    sendData.AddRange(data.Take(4));
                    sendData.Add(0x00);
                    sendData.AddRange(data.Skip(5).Take(2));
                    sendData.AddRange(data.Reverse().Take(2).Reverse());
                    sendData[3] = 0x05;
                    break;
                case (int)DoorLockDpId.EmergencyUnlock:
                    // Unlike the other cases, the four-byte header is skipped, so index 3 written
                    // below is the fourth value byte, not a length. The write succeeds only if at
                    // least three bytes follow index 4 before the 0x01 is appended.
                    sendData.AddRange(data.Skip(4));
                    sendData.Add(0x01);
                    sendData[3] = 0x01;
                    break;
                default:
                    // Ids with no case are echoed back unchanged.
                    sendData.AddRange(data);
                    break;
            }
            if (data[0] != (int)DoorLockDpId.UnlockInfo && data[0] != (int)DoorLockDpId.AddTempPassword)
            {
                SendDpReply(sendData.ToArray());
            }
        }

        /// <summary>
        /// Does the same rebuild as GetDpReportInfo for the BLLock DP type. Several ids are matched
        /// through BhDoorLockDpId instead of DoorLockDpId, and PwdUnlockConfig and BatteryLevel get
        /// their own shortened replies.
        /// </summary>
        private void GetBhDpReportInfo(byte[] data)
        {
            List<byte> sendData = new List<byte>();

            switch (data[0])
            {
                case (int)DoorLockDpId.UnlockInfo:
                    AddUnlockMethod(data, true);
                    break;
                case (int)DoorLockDpId.LockAlarm:
                    //0 10 0
                    //09 6660 06F5 000FFF
                    sendData.AddRange(data.Take(12));
                    sendData.AddRange(new byte[] { 0xFF });
                    sendData[3] = 0x09;
                    break;
                case (int)DoorLockDpId.UnlockFailAlarm:
                    //0 10 0 
                    //09 6660 06B5 0000FF
                    sendData.AddRange(data.Take(11));
                    sendData.AddRange(new byte[] { 0x00, 0xFF });
                    sendData[3] = 0x09;
                    break;
                case (int)DoorLockDpId.PhoneRemoteUnlockConfig:
                    //data=0x2 0000 1 0000 0 00 01 1F22
                    sendData.AddRange(data.Take(4));
                    sendData.AddRange(new byte[] { 0x01, 0x01 });
                    sendData[3] = 0x02;
                    break;
                case (int)BhDoorLockDpId.AddTempPassword:
                    AddTempPwdDpReport(data, true);
                    break;
                case (int)DoorLockDpId.PwdUnlockConfig:
                    // Keeps five bytes (the header plus the first value byte), appends 0x00 and
                    // sets the length to 2, dropping the rest of the value.
                    sendData.AddRange(data.Take(5));
                    sendData.Add(0x00);
                    sendData[3] = 0x02;//去掉lock_type				
                    break;
                case (int)BhDoorLockDpId.DeleteTempPassword:
                    //0 10 0 
                    //20 157A 0201  04   <-数据格式
                    //21 1531 0304 01 0015   01 3101  
                    sendData.AddRange(data.Take(4));
                    sendData.AddRange(data.Skip(4).Take(2));
                    sendData.Add(0x00);
                    sendData[3] = 0x03;
                    break;
                case (int)BhDoorLockDpId.DatabaseID:
                    //0 10 0 
                    //03 5F 0502 00 030B 1A0C0C1B0C2410
                    //021D28260000 01 0000 0000
                    sendData.AddRange(data.Take(4));
                    sendData.Add(0x00);
                    sendData.AddRange(data.Skip(5).Take(2));
                    sendData[3] = 0x03;
                    break;
                case (int)BhDoorLockDpId.PowerInfo:
                    //0 10 0 
                    //06 4e3f 0502 01 00  02  000B 0800 		
                    sendData.AddRange(data.Take(4));
                    sendData.Add(0x00);
                    sendData.AddRange(data.Skip(5).Take(2));
                    sendData.AddRange(data.Reverse().Take(2).Reverse());
                    sendData[3] = 0x05;
                    break;
                case (int)DoorLockDpId.EmergencyUnlock:
                    //data=0x27 0000 00 0000 00 
                    sendData.AddRange(data.Skip(4));
                    sendData.Add((byte)0x01);
                    sendData[3] = 0x01;
                    break;
                case (int)DoorLockDpId.BatteryLevel:
                    //电量
                    sendData.AddRange(data.Take(5));
                    sendData.Add(0x00);
                    sendData[3] = 0x02;
                    break;
                default:
                    sendData.AddRange(data);
                    break;
            }

            // The skip check uses BhDoorLockDpId.AddTempPassword to match the case above, while
            // UnlockInfo still comes from DoorLockDpId.
            if (data[0] != (int)DoorLockDpId.UnlockInfo && data[0] != (int)BhDoorLockDpId.AddTempPassword)
            {
                SendDpReply(sendData.ToArray());
            }
        }

        /// <summary>
        /// 处理添加临时密码的DP上报
        /// </summary>
        /// <param name="data"></param>
        private void AddTempPwdDpReport(byte[] data, bool isBhLock)
        {
            //0 10 0 01 1401 19C2 0000 00000000 09 0211 5557 ac76b474 64a0385b4d7f3a6a e096af53e0061ee51b9225e6b740d835 0803 030 1 3117 5557
            //data = 01 1401 19C2 0000 00000000 09 0211 5557 ac76b474 64a0385b4d7f3a6a e096af53e0061ee51b9225e6b740d835
            List<byte> send = new List<byte>();
            //已删除  已挂起                       cascade_password_id       随机因子                         密文
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Dispatcher.Invoke blocks until the UI thread has run this block, so
                // AddTempPassword has finished and send is filled before SendDpReply reads it.
                // Both lock kinds build the same reply; isBhLock only changes what AddTempPassword
                // receives.
                AddTempPassword(data, isBhLock);
                if (!isBhLock)
                {
                    // The delete-flag byte at index 16 picks the layout, and every matched case
                    // also reads data[18], so the download must reach at least that index.
                    switch (data[16])
                    {
                        case (int)TempPasswordDeleteFlagType.EffectTime:
                            // Keeps ten bytes, writes 0x00 at index 10, then copies data[18] + 1
                            // bytes from index 11, and sets byte 3 to 7 plus the copied byte at
                            // index 9. With data[9] = 9 and data[18] = 4, the reply is 10 + 1 + 5
                            // = 16 bytes and byte 3 becomes 16; the byte cast wraps sums above
                            // 255.
                            send.AddRange(data.Take(10));
                            send.AddRange(new byte[] { 0x00 });
                            send.AddRange(data.Skip(11).Take((byte)data[18] + 1));
                            send[3] = (byte)(7 + send[9]);

                            break;
                        case (int)TempPasswordDeleteFlagType.Cycle:
                            //发送的数据：01 1401 19C2 0000 00000000 09 0211 5557 
                            send.AddRange(data.Take(10));
                            send.AddRange(new byte[] { 0x00 });
                            send.AddRange(data.Skip(11).Take((byte)data[18] + 1));
                            send[3] = (byte)(7 + send[9]);
                            break;
                        case (int)TempPasswordDeleteFlagType.Once:
                            // Keeps eighteen bytes, puts 0x01 where data[18] was, then copies
                            // data[18] + 2 bytes from index 19; byte 3 stays as downloaded. With
                            // data[18] = 4 that is 18 + 1 + 6 = 25 bytes.
                            send.AddRange(data.Take(18));
                            send.AddRange(new byte[] { 0x01 });
                            send.AddRange(data.Skip(19).Take((byte)data[18] + 2));
                            break;
                        case (int)TempPasswordDeleteFlagType.Clean:
                            send.AddRange(data.Take(18));
                            send.AddRange(new byte[] { 0x01 });
                            send.AddRange(data.Skip(19).Take((byte)data[18] + 2));
                            break;
                        // An unmatched flag leaves send empty, and SendDpReply skips only null, so
                        // an empty payload still goes out with 0x05.
                        default:
                            break;
                    }
                }
                else
                {
                    // The BLLock branch matches the branch above case for case.
                    switch (data[16])
                    {
                        case (int)TempPasswordDeleteFlagType.EffectTime:
                            send.AddRange(data.Take(10));
                            send.AddRange(new byte[] { 0x00 });
                            send.AddRange(data.Skip(11).Take((byte)data[18] + 1));
                            send[3] = (byte)(7 + send[9]);
                            break;
                        case (int)TempPasswordDeleteFlagType.Cycle:
                            //发送的数据：01 1401 19C2 0000 00000000 09 0211 5557 
                            send.AddRange(data.Take(10));
                            send.AddRange(new byte[] { 0x00 });
                            send.AddRange(data.Skip(11).Take((byte)data[18] + 1));
                            send[3] = (byte)(7 + send[9]);
                            break;
                        case (int)TempPasswordDeleteFlagType.Once:
                            send.AddRange(data.Take(18));
                            send.AddRange(new byte[] { 0x01 });
                            send.AddRange(data.Skip(19).Take((byte)data[18] + 2));
                            break;
                        case (int)TempPasswordDeleteFlagType.Clean:
                            send.AddRange(data.Take(18));
                            send.AddRange(new byte[] { 0x01 });
                            send.AddRange(data.Skip(19).Take((byte)data[18] + 2));
                            break;
                        default:
                            break;
                    }
                }
            });
            SendDpReply(send.ToArray());
        }



        //        1231390223400004710000000118066001030184C0A800400D3131312E3134312E3231342E31333403110011031D05001F2200001F220502500001000640990003002F0627101213DD061306
        //0502 5000 01000640990003002F0627101213DD0613
        private void AddUnlockMethod(byte[] data, bool isBhLock)
        {
            // Builds the value bytes of an unlock record from the download and the simulated
            // lock's settings. It then runs RecordingOpenAuthentication on a pool thread while the
            // caller waits.
            DoorLockMCUModel model = DataModel;
            List<byte> value = new List<byte>();
            //data=0x02 0000 01 0028 42C0A80021 01A0 04 06000000 0607D007A4 00 
            byte bytType = data[4];
            // The unlock method byte at index 4 is both copied into the record and turned into its
            // display name.
            string strType = GetUnlockTypeShow(data[4]);
            byte[] tempAdmin = data.Skip(6).Take(1).ToArray();
            //======================================================================
            byte[] user, hardNo;
            // BLLock records carry a one-byte user id and a one-byte hardware number, the cast
            // keeping only the low eight bits of HardwareNo. Otherwise the user id is two bytes
            // from indexes 7–8, and the hardware number comes from Function.Int2ByteArray.
            if (isBhLock)
            {
                user = data.Skip(7).Take(1).ToArray();
                hardNo = new byte[] { (byte)model.HardwareNo };
            }
            else
            {
                user = data.Skip(7).Take(2).ToArray();
                hardNo = Function.Int2ByteArray(model.HardwareNo);
            }

            // The entry count is cast to a byte, so values above 255 wrap.
            byte times = (byte)model.EnteryTimes;
            // The record is the method byte, 0x00, the admin byte, the user id, the hardware
            // number, the entry count, 0x00, and the last two download bytes in their original
            // order. For a BLLock that is 3 + 1 + 1 + 2 + 2 = 9 bytes.
            value.AddRange(new byte[] { bytType, 0x00, tempAdmin[0] });
            value.AddRange(user);
            value.AddRange(hardNo);
            value.AddRange(new byte[] { times, 0x00 });
            value.AddRange(data.Reverse().Take(2).Reverse());

            bool isEnd = false;
            // RecordingOpenAuthentication gets a fresh string array of byte.MaxValue (255) slots
            // and the prepared value list; isEnd is set once it returns.
            System.Threading.ThreadPool.QueueUserWorkItem(delegate
            {
                //上报开始阶段并逐次弹出录入窗口（BLLock各开锁方式未配置Short，不询问管理员）
                RecordingOpenAuthentication(data, strType, new string[byte.MaxValue], isBhLock, value);
                isEnd = true;
            });

            // The calling thread polls every 100 ms until the pool work finishes, so
            // AddUnlockMethod, and with it RecvCmdDown, does not return before the recording is
            // done.
            while (!isEnd)
            {
                System.Threading.Thread.Sleep(100);
            }

        }

        /// <summary>
        /// Packs a DP report as id, type, length bytes from Function.Int2ByteArray, then the value.
        /// RAW, STRING and BITMAP use the value's real length. BOOL declares 1 and reduces the
        /// first byte to 0x00 or 0x01. VALUE declares 4 and ENUM declares 1, but both append the
        /// value as given. An unknown type is logged and returns null.
        /// </summary>
        private byte[] GetDPReportBytes(int dpId, int dpType, byte[] value)
        {
            List<byte> send = new List<byte>();
            send.Add((byte)dpId);
            send.Add((byte)dpType);
            switch (dpType)
            {
                case (int)AGDPDataType.RAW:
                    send.AddRange(Function.Int2ByteArray(value.Length));
                    send.AddRange(value);
                    break;
                case (int)AGDPDataType.BOOL:
                    send.AddRange(Function.Int2ByteArray(1));
                    send.Add((byte)(value[0] == 0x00 ? 0x00 : 0x01));
                    break;
                case (int)AGDPDataType.VALUE:
                    send.AddRange(Function.Int2ByteArray(4));
                    send.AddRange(value);
                    break;
                case (int)AGDPDataType.STRING:
                    send.AddRange(Function.Int2ByteArray(value.Length));
                    send.AddRange(value);
                    break;
                case (int)AGDPDataType.ENUM:
                    send.AddRange(Function.Int2ByteArray(1));
                    send.AddRange(value);
                    break;
                case (int)AGDPDataType.BITMAP:
                    send.AddRange(Function.Int2ByteArray(value.Length));
                    send.AddRange(value);
                    break;
                default:
                    GlobalParas.Log.Error($"{ GlobalParas.DebugMCUName}-接收命令下发回复时，类型错误：DpID：{dpId}，DpType：{dpType}");
                    return null;
            }
            return send.ToArray();
        }

        /// <summary>
        /// 发送主动上报数据
        /// </summary>
        /// <param name="data"></param>
        private void SendDpReply(byte[] data)
        {
            // A null payload, such as GetDPReportBytes returns for an unknown type, is dropped
            // without sending; an empty array is still sent.
            if (data == null)
            {
                return;
            }
            PortSever.SendData<byte[]>(0x05, data, PortVer);//开锁类事件主动上报
        }

        /// <summary>
        /// Maps an unlock method code to its localized name from the global resource dictionary. A
        /// code with no case is shown as its decimal number, so 7 becomes "7" when 7 is none of the
        /// listed methods.
        /// </summary>
        public string GetUnlockTypeShow(int type)
        {
            switch (type)
            {
                case (int)UnlockMethodType.Password:
                    return SingletonInfo.GetInstance().globalresdic["Dict_Password"].ToString();// "密码开锁";
                case (int)UnlockMethodType.DoorCard:
                    return SingletonInfo.GetInstance().globalresdic["Dict_DoorCard"].ToString(); //"门卡";
                case (int)UnlockMethodType.Fingerprint:
                    return SingletonInfo.GetInstance().globalresdic["Dict_Fingerprint"].ToString(); //"指纹";
                case (int)UnlockMethodType.HumanFace:
                    return SingletonInfo.GetInstance().globalresdic["Dict_HumanFace"].ToString(); //"人脸";
                case (int)UnlockMethodType.RemoteControl:
                    return SingletonInfo.GetInstance().globalresdic["Dict_RemoteControl"].ToString(); //"遥控";
                default:
                    return type.ToString();
            }
        }
        #endregion
        #region 【0x23】 固件升级回复
        /// <summary>
        /// 处理固件升级回复数据
        /// </summary>
        /// <param name="frame"></param>
        private void RecvWifiFirmwareUpgradeReq(ComFrameModel frame)
        {
            // Decodes and displays only the status byte at index 0; nothing is sent back for this
            // frame. Statuses 0x00–0x04 each pick their own resource key for GetResultString,
            // which also receives the raw byte.
            ComFrameMsgModel afterCheckTimeModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendModUpgrade"].ToString(), //"通用-模组请求MCU升级回复。"
            };

            //0x00，代表开始检测期间无断电，
            //0x01 代表最新固件，无需升级

            //0x02，代表固件升级发送期间，无断电；
            //0x03 代表固件升级成功，断电重启；
            //0x04 代表固件升级失败；
            if (frame.Data[0] == 0x00)
            {
                afterCheckTimeModel.Details = this.GetResultString(frame.Data[0], "Dict_NoPowerOffWhenStartCheck");
            }
            else if (frame.Data[0] == 0x01)
            {
                afterCheckTimeModel.Details = this.GetResultString(frame.Data[0], "Dict_PowerOffWhenNewest");
            }
            else if (frame.Data[0] == 0x02)
            {
                afterCheckTimeModel.Details = this.GetResultString(frame.Data[0], "Dict_NoPowerOffWhenUpgrading");
            }
            else if (frame.Data[0] == 0x03)
            {
                afterCheckTimeModel.Details = this.GetResultString(frame.Data[0], "Dict_PowerOffWhenUpgradeSuccess");
            }
            else if (frame.Data[0] == 0x04)
            {
                afterCheckTimeModel.Details = this.GetResultString(frame.Data[0], "Dict_PowerOffWhenUpgradeFail");
            }
            else
            {
                // Any other status gets the unknown key and is shown in the default message style.
                afterCheckTimeModel.Details  = this.GetResultString(frame.Data[0], "Dict_Unknown");
                afterCheckTimeModel.MsgType = MsgType.Default;
            }

            SendToShowControl(afterCheckTimeModel);
        }

        #endregion
    }
}
