/*
 * Turns reply frames from the lock's communication module into log entries and model updates.
 * Handled frames cover RSSI, firmware upgrade status and package transfer, green time, single and
 * multiple cloud temporary passwords, and dynamic password checks. Each handler labels the frame
 * with a localized description, reads result codes and fields at fixed byte offsets of frame.Data,
 * and passes the entry to SendToShowControl, marking failures as MsgType.Error. Upgrade start must
 * come before package transfer, because it sets otaSavedFilePath, which the transfer handler
 * appends to.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Enum.WiFi;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Debugging.WiFi.Model;
using GalaSoft.MvvmLight.Messaging;
using Calrebex.Debugging.Common.BLL;

namespace Calrebex.Debugging.WiFi.BLL
{
    /// <summary>
    /// DoorLockMCU
    /// </summary>
    public partial class DoorLockMCUBLL : BaseBLL
    {
        #region Read Parrten


        #region Rssi Query

        private void RecvQueryRssi(ComFrameModel frame)
        {
            ComFrameMsgModel data = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendQueryRssi"].ToString(),
            };
            // A result byte of 0x01 means success, and Data[1] is then printed as an unsigned byte
            // from 0 to 255. Every path here reads two bytes.
            if (frame.Data[0] == 0x01)
            {
                data.Details = GetResultString(frame.Data[0], "Dict_Success") + ", RSSI: " + frame.Data[1].ToString();
                SendToShowControl(data);
            }
            else
            {
                data.Details = GetResultString(frame.Data[0], "Dict_Fail");
                data.MsgType = MsgType.Error;
                // Only the exact pair 0x00, 0x00 is reported as not connected to a router. Any
                // other failure pair gets the generic unknown error.
                if (frame.Data[0] == 0x00 && frame.Data[1] == 0x00)
                {
                    data.Details += ", "+ GetErrorString(frame.Data[1], "Dict_DevNoConnectedRoute");
                }
                else
                {
                    data.Details += ", Error: " + SingletonInfo.GetInstance().globalresdic["Dict_Unknown"].ToString();
                }
                SendToShowControl(data);
            }
        }



        #endregion

        #region Upgrade Query

        private void RecvFirmwareUpgradeReq(ComFrameModel frame)
        {
            ComFrameMsgModel data = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendMcuUpgrade"].ToString(),
            };
            // Result codes 0x00 to 0x04 each select their own localized power-off hint. Only an
            // unlisted code is marked as an error.
            if (frame.Data[0] == 0x00)
            {
                data.Details = GetResultString(frame.Data[0], "Dict_NoPowerOffWhenStartCheck");
            }
            else if (frame.Data[0] == 0x01)
            {
                data.Details = GetResultString(frame.Data[0], "Dict_PowerOffWhenNewest");
            }
            else if (frame.Data[0] == 0x02)
            {

                data.Details = GetResultString(frame.Data[0], "Dict_NoPowerOffWhenUpgrading");
            }
            else if (frame.Data[0] == 0x03)
            {
                data.Details = GetResultString(frame.Data[0], "Dict_PowerOffWhenUpgradeSuccess");
            }
            else if (frame.Data[0] == 0x04)
            {

                data.Details = GetResultString(frame.Data[0], "Dict_PowerOffWhenUpgradeFail");
            }
            else
            {
                data.Details = GetResultString(frame.Data[0], "Dict_Unknown");
                data.MsgType = MsgType.Error;
            }
            SendToShowControl(data);
        }

        private void RecvFirmwareUpgradeStart(ComFrameModel frame)
        {
            ComFrameMsgModel data = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendStartUpgrade"].ToString(),
            };
            // The first four bytes hold the package size, converted by Function.BytetoIn32.
            data.Details = string.Format("PackageSize: {0} Byte", Function.BytetoIn32(frame.Data.Take(4).ToArray()));
            SendToShowControl(data);
            // Acknowledges the start with command 0x0D and no payload.
            PortSever.SendData<byte[]>(0x0D, null, PortVer);
            // Each upgrade session gets a new file name stamped to the millisecond, so a later
            // session does not reuse an earlier file.
            otaSavedFilePath = Path.Combine(specifyProtocolDir, "ota_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".bin");
        }

        private void RecvUpgradePackageTrans(ComFrameModel frame)
        {
            ComFrameMsgModel data = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendMcuFileInfo"].ToString(),
            };
            // The first four bytes carry the offset, which is only displayed. SaveFile receives
            // just the payload bytes.
            data.Details = string.Format("Offset: {0}", Function.BytetoIn32(frame.Data.Take(4).ToArray()));
            SendToShowControl(data);

            // All bytes after the four-byte offset are the package data. A frame of exactly four
            // bytes has no data, and the last argument is then true. For example, a 260-byte frame
            // passes 256 bytes and false.
            SaveFile(otaSavedFilePath, frame.Data.Skip(4).Take(frame.Data.Length - 4).ToArray(), frame.Data.Length == 4);

            // Every transfer frame is acknowledged with command 0x0E, including the empty final
            // one.
            PortSever.SendData<byte[]>(0x0E, null, PortVer);

            // The empty final frame is the only point where the displayed protocol version becomes
            // the upgraded version.
            if (frame.Data.Length == 4)
            {
                DataModel.ProVer = DataModel.ProUpgradedVer;
            }
        }


        #endregion







        #endregion

        #region Temporary Password

        #region Green Time

        private void RecvQueryGreenTime(ComFrameModel frame)
        {
            ComFrameMsgModel data = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendGreenTime"].ToString(),
            };
            if (frame.Data[0] == 0x01)
            {
                data.Details = GetResultString(frame.Data[0], "Dict_Success");
                // Seven bytes after the result byte (indices 1 to 7) form the green time that
                // GetDateStr formats.
                data.Details += "GreenTime: " + GetDateStr(frame.Data.Skip(1).Take(7).ToArray());
            }
            else
            {
                data.Details = GetResultString(frame.Data[0], "Cmd_GetGreenTimeFail");
                data.MsgType = MsgType.Error;
            }

            SendToShowControl(data);
        }

        #endregion


        #region Cloud Password

        private void RecvGetCloudPwd(ComFrameModel frame)
        {
            ComFrameMsgModel data = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendTempPwdSingle"].ToString(),
            };
            if (frame.Data[0] != 0x01)
            {

                data.Details = GetResultString(frame.Data[0], "Dict_Fail");
                data.MsgType = MsgType.Error;
            }
            else
            {
                data.Details = GetResultString(frame.Data[0], "Dict_Success");
                // The password is every byte from index 7 to the end, decoded as UTF-8, so its
                // length comes from the frame length alone.
                DataModel.TempPwd = Encoding.UTF8.GetString(frame.Data.Skip(7).Take(frame.Data.Length - 7).ToArray());
                // Bytes 1 to 6 hold the end time. Both values go into DataModel, not into Details.
                DataModel.TempPwdEndTime = GetTimeStr(frame.Data.Skip(1).Take(6).ToArray());
            }
            SendToShowControl(data);
        }

        #endregion

        private void RecvDynamicPwdCheck(ComFrameModel frame)
        {
            ComFrameMsgModel data = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendDynamicPwdCheck"].ToString(),
            };
            // The type starts as Error so that every code except 0x00, including unknown ones, is
            // shown as an error.
            data.MsgType = MsgType.Error;
            if (frame.Data[0] == 0x00)
            {
                data.Details = GetResultString(frame.Data[0], "Dict_PassCodeVerification");
                data.MsgType = MsgType.Default;
            }
            else if (frame.Data[0] == 1)
            {
                data.Details = GetResultString(frame.Data[0], "Dict_PasswordVerificationFailed");
            }
            else if (frame.Data[0] == 2)
            {
                data.Details = GetResultString(frame.Data[0], "Dict_DeviceIsNotActivated");
            }
            else if (frame.Data[0] == 3)
            {
                data.Details = GetResultString(frame.Data[0], "Dict_DataLengthError");
            }
            else
            {
                data.Details = GetResultString(frame.Data[0], "Dict_Unknown");
            }
            SendToShowControl(data);
        }

        #region Cloud Password (Multi)

        private void RecvGetCloudPwdMulti(ComFrameModel frame)
        {
            ComFrameMsgModel data = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendTempPwdMultiple"].ToString(),
            };
            // The list is sent at the end even on failure or with zero groups, so listeners then
            // receive an empty list.
            List<TempPwdModel> pwdList = new List<TempPwdModel>();
            if (frame.Data[0] != 0x01)
            {
                data.MsgType = MsgType.Error;
                data.Details = GetResultString(frame.Data[0], "Dict_Fail");
            }
            else if (frame.Data[1] == 0)
            {
                data.Details = GetResultString(frame.Data[0], "Dict_Success");
                data.Details += ", PasswordGroupNum: 0";
            }

            else
            {
                data.Details = GetResultString(frame.Data[0], "Dict_Success");
                data.Details += string.Format(", PasswordGroupNum: {0}", frame.Data[1]);
                // Data[1] is the group count. Data[2] is the password length, which in Close mode
                // applies to every group.
                int pwdLen = frame.Data[2];
                int groupIndex = 0;
                for (int i = 0; i < frame.Data[1]; i++)
                {
                    // In Close mode the groups have a fixed stride of 15 plus pwdLen, starting at
                    // index 3. With pwdLen 6, group 1 starts at groupIndex 21 and its password
                    // number is at index 24.
                    if (DataModel.PwdBaseService.Key == DoorLockPwdServiceEnum.Close)
                    {
                        groupIndex = i * (0x0F + pwdLen);
                    }
                    else
                    {
                        // In the other mode, groupIndex is carried over from the previous group's
                        // increment, and the length byte sits at groupIndex + 2.
                        pwdLen = frame.Data[groupIndex + 2];//变长：每组以密码长度开头
                    }

                    // Relative to groupIndex, the fields are: number at +3, times at +4, status at
                    // +5, start time at +6 to +11, end time at +12 to +17, and the password from
                    // +18. A number byte of 5 gives "905". A zero times byte shows "No", and a
                    // zero status shows "Valid". Index is 1-based.
                    TempPwdModel model = new TempPwdModel()
                    {
                        Index = pwdList.Count + 1,
                        PasswordNo = (900 + frame.Data[groupIndex + 3]).ToString(), //密码号 密码号 = （密码号 + 900）
                        EffectiveTimes = frame.Data[groupIndex + 4],
                        EffectiveTimesShow = frame.Data[groupIndex + 4] == 0 ? SingletonInfo.GetInstance().globalresdic["Dict_No"].ToString() : SingletonInfo.GetInstance().globalresdic["Dict_Yes"].ToString(),
                        CurrentStatus = frame.Data[groupIndex + 5],
                        CurrentStatusShow = frame.Data[groupIndex + 5] == 0 ? SingletonInfo.GetInstance().globalresdic["Dict_Valid"].ToString() : SingletonInfo.GetInstance().globalresdic["Dict_Invalid"].ToString(),
                        StartDate = GetTimeStr(frame.Data.Skip(groupIndex + 6).Take(6).ToArray()),
                        EndDate = GetTimeStr(frame.Data.Skip(groupIndex + 12).Take(6).ToArray()),
                        Password = Encoding.UTF8.GetString(frame.Data.Skip(groupIndex + 18).Take(pwdLen).ToArray()),
                    };
                    pwdList.Add(model);

                    // The variable stride adds 16 plus pwdLen, one more than the fixed stride, to
                    // cover the length byte. With a first length of 6, the next group's length
                    // byte is at index 24.
                    if (DataModel.PwdBaseService.Key == DoorLockPwdServiceEnum.Open)
                    {
                        groupIndex += (0x10 + pwdLen);//长度、序号、次数、状态、起止时间和密码
                    }

                }

            }

            SendToShowControl(data);
            // The list is published through MvvmLight's Messenger with
            // DataModel.SendMultipleTempPwdMessageId as the token, so only receivers registered
            // with that token get it.
            Messenger.Default.Send(pwdList, DataModel.SendMultipleTempPwdMessageId);
        }


        #endregion


        #endregion
    }
}
