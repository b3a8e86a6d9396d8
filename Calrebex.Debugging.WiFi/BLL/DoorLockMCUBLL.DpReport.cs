/*
 * Builds DP report payloads for a door-lock MCU simulator and sends them through SendData, using a
 * command byte chosen per feature: 5 or 8 for DP reports, 18 for dynamic passwords, 28 for storage
 * mode, 99, 112 and 113 for other queries. Timed DP reports put a time-format flag and encoded
 * time bytes in front of the DP bytes. Modal windows and message boxes collect the simulated
 * user's answers for temporary passwords and unlock-method enrolment, and the answers are returned
 * with SendDpReply. PwdBaseService sets DataModel.PwdBaseService to Open, and that setting then
 * changes the layout CheckDynamicPassword builds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Messaging;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Enum.WiFi;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.WiFi.Model;
using Calrebex.Debugging.WiFi.View.DoorLock;

namespace Calrebex.Debugging.WiFi.BLL
{
    public partial class DoorLockMCUBLL : BaseBLL
    {
        private List<NeedUploadPhotoModel> photoList = new List<NeedUploadPhotoModel>();
        private UploadPhotoWifiLockModel uploadPhotoWifiLock = new UploadPhotoWifiLockModel();
        private DataPointModel DpModel = new DataPointModel();
        private int currentPackageNo = 0;

        public bool bDPFlag = false;

        /// <summary>
        /// Guards RecordingOpenAuthentication against a second enrolment. A second call while this
        /// is true stops the running enrolment instead of starting a new one.
        /// </summary>
        private bool isInInputUnlock = false;

        /// <summary>
        /// 设置wifi锁的相关数据源
        /// </summary>
        /// <returns></returns>
        public bool ReportCmdWifi(dynamic data, DpDataType dType, int tType, string devId)
        {
            // Normal DPs go out with command byte 5. Every other DpDataType uses 8, and
            // GetReportByteWifiLock then puts a time header in front of its bytes.
            byte ver = dType == DpDataType.NormalDp ? (byte)5 : (byte)8;
            if (data is DPCmdInfo)
            {
                DPCmdInfo val = data as DPCmdInfo;
                // A DPCmdInfo carries its bytes in DpCmdBytes and is also passed to SendData as
                // the last argument.
                return SendData(PortSever, ver, GetReportByteWifiLock(val.DpCmdBytes, dType, (WiFiDoorLockDpTimeType)tType), PortVer, val);
            }
            // Any other value is cast with "as", so anything that is not a byte[] becomes null
            // here.
            return SendData(PortSever, ver, GetReportByteWifiLock(data as byte[], dType, (WiFiDoorLockDpTimeType)tType), PortVer);
        }



        /// <summary>
        /// 获取需要上报固件的DP指令集数据
        /// </summary>
        /// <returns></returns>
        private byte[] GetReportByteWifiLock(byte[] bytes, DpDataType dType, WiFiDoorLockDpTimeType tType)
        {
            // Normal DPs are sent unchanged. Only timed DPs get the flag and time prefix.
            if (dType == DpDataType.NormalDp)
            {
                return bytes;
            }
            // The layout is one flag byte (0 none, 1 local, 2 GMT), then the bytes from
            // GetTimeByte, then the DP bytes. The time bytes are written even when the flag is 0.
            var datas = new List<byte>();
            if (tType == WiFiDoorLockDpTimeType.None)//不带时间
            {
                datas.Add((byte)0);
            }
            else if (tType == WiFiDoorLockDpTimeType.LocalTime)//有时间:格式本地（年月日时分秒周）
            {
                datas.Add((byte)1);
            }
            else//GMT格式，本地转GMT格式
            {
                datas.Add((byte)2);
                // This overwrites the shared dateTime field with the converted value. Later timed
                // reports therefore read the converted time, not the original.
                dateTime = Function.LocalToGreenwishTime(dateTime);//格式转为格林威治本地时间默认8h
            }
            // The time always comes from the dateTime field, not from a parameter.
            datas.AddRange(GetTimeByte(dateTime, 2000));
            datas.AddRange(bytes);
            return datas.ToArray();
        }

        /// <summary>
        /// Works like GetReportByteWifiLock, but the caller passes the time. The GMT conversion
        /// goes into the local final, so no shared field is changed.
        /// </summary>
        private byte[] GetReportByte(byte[] bytes, DateTime time, DpDataType dType, WiFiDoorLockDpTimeType tType)
        {
            if (dType == DpDataType.NormalDp)
            {
                return bytes;
            }
            var datas = new List<byte>();
            DateTime final;
            if (tType == WiFiDoorLockDpTimeType.None)//不带时间
            {
                datas.Add((byte)0);
                final = time;
            }
            else if (tType == WiFiDoorLockDpTimeType.LocalTime)//有时间:格式本地（年月日时分秒周）
            {
                datas.Add((byte)1);
                final = time;
            }
            else//GMT格式，本地转GMT格式
            {
                datas.Add((byte)2);
                final = Function.LocalToGreenwishTime(time);//格式转为格林威治本地时间默认8h
            }
            datas.AddRange(GetTimeByte(final, 2000));
            datas.AddRange(bytes);
            return datas.ToArray();
        }

        /// <summary>
        /// 动态密码校验
        /// </summary>
        /// <returns></returns>
        public void CheckDynamicPassword(DynamicPasswordModel pwd)
        {
            // The check always uses the current time converted to GMT, whatever time format is set
            // for DPs.
            DateTime dt = Function.LocalToGreenwishTime(DateTime.Now);
            List<byte> data = new List<byte>();
            data.AddRange(GetTimeByte(dt, 2000));
            var pwdTemp = Encoding.UTF8.GetBytes(pwd.InputDynamicPassword);
            // With the Open storage mode, every password gets a one-byte length prefix. In the
            // other mode the password bytes follow the time directly.
            if (DataModel.PwdBaseService.Key == DoorLockPwdServiceEnum.Open)
            {
                data.Add((byte)pwdTemp.Length);
            }
            data.AddRange(pwdTemp);
            // The admin count is cast to a byte, so 256 or more admins wrap around. With no
            // admins, a single 0 count byte is written instead.
            if (pwd.AdminList != null && pwd.AdminList.Count > 0)
            {
                data.Add((byte)pwd.AdminList.Count);
                if (DataModel.PwdBaseService.Key == DoorLockPwdServiceEnum.Open)
                {
                    // Open mode writes a length-then-bytes pair for each admin. For example,
                    // admins "1111" and "2222" give 2, 4, '1111', 4, '2222'.
                    pwd.AdminList.Cast<AdminPwdModel>().ToList().ForEach(p =>
                    {
                        data.Add((byte)Encoding.UTF8.GetBytes(p.Password).Length);
                        data.AddRange(Encoding.Default.GetBytes(p.Password)); 
                    });
                }
                else
                {
                    // In the other mode only the first admin's length is written, followed by all
                    // admin passwords joined together. The same admins give 2, 4, '11112222'.
                    data.Add((byte)Encoding.UTF8.GetBytes(pwd.AdminList[0].Password).Length);
                    pwd.AdminList.Cast<AdminPwdModel>().ToList().ForEach(p => data.AddRange(Encoding.Default.GetBytes(p.Password)));
                }
            }
            else
            {
                data.Add(0);
            }
            // Command 18 carries the time, the password and the admin block.
            SendData(PortSever, 18, data.ToArray(), PortVer);

        }


        /// <summary>
        /// 对指令初始化
        /// </summary>
        public void DelCmd(string cmd)
        {
            // Sends this instance to any Messenger listener registered under the token made of cmd
            // plus DpDelMsgEndPart.
            Messenger.Default.Send<DoorLockMCUBLL>(this, cmd + GlobalMessageCmd.DpDelMsgEndPart);
        }

        //获取图片的上传状态
        public void GetPicUploadStatus()
        {
            // Command 99 is sent with no payload.
            SendData(PortSever, 99, null, PortVer);
        }

        /// <summary>
        /// 运营商信息
        /// </summary>
        public void OperatorReport()
        {
            // Every operator type except Custom needs a company code. Without one, a localized
            // message is shown and nothing is sent.
            if (DataModel.OperatorType.Key != OperatorType.Custom && DataModel.CompanyCode == null)
            {
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_CompanyCodeNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }
            DoorLockOperatorModel oper = new DoorLockOperatorModel()
            {
                OperatorType = DataModel.OperatorType.Key.ToString(),
                CompanyCode = DataModel.CompanyCode,
                AppKey = DataModel.AppKey,
                AesKey = DataModel.Aeskey,
                DeviceType = DataModel.DeviceType,
            };
            // The operator fields are serialized to JSON by GetRemoveNullJsonStr and sent as
            // command 112.
            SendData(PortSever, 112, GetRemoveNullJsonStr(oper), PortVer);
        }

        /// <summary>
        /// 心跳包上报
        /// </summary>
        public void HeartbeatReport()
        {
            // The heartbeat is command 113 and has no payload.
            SendData(PortSever, 113, null, PortVer);
        }

        /// <summary>
        /// 设置存储方式
        /// </summary>
        public void PwdBaseService()
        {
            // Forcing Open here makes later CheckDynamicPassword calls use the length-prefixed
            // layout.
            DataModel.PwdBaseService.Key = DoorLockPwdServiceEnum.Open;
            List<byte> send = new List<byte>();
            send.Add((byte)DataModel.PwdBaseValue.Key);
            send.Add((byte)DataModel.PwdStartValue.Key);
            // Command 28 carries two bytes, the base value key and then the start value key.
            SendData(PortSever, 28, send.ToArray(), PortVer);

        }

        /// <summary>
        /// 创建临时密码
        /// </summary>
        /// <param name="data"></param>
        private void AddTempPassword(byte[] data, bool isBhLock)
        {
            try
            {
                List<byte> send = new List<byte>();
                // The reply starts with the first two bytes of the incoming data and a fixed 0, 4
                // pair. The fixed pair does not depend on how many bytes follow.
                send.AddRange(data.Take(2));
                send.AddRange(new byte[] {0,4});//按之前返回长度违规
                AddTemporaryPwdWin win = new AddTemporaryPwdWin();
                win.ShowDialog();
                // BH locks take the id as one byte and then the status. A cancelled dialog is
                // padded with two zero bytes.
                if (isBhLock)
                {
                    if (win.DialogResult == true)
                    {
                        send.Add((byte)win.id);
                        send.Add((byte)win.returnStatus.Key);
                    }
                    else
                    {
                        send.AddRange(new byte[2]);
                    }
                }
                else
                {
                    if (win.DialogResult == true)
                    {
                        // Other locks take the id through Int2ByteArray and then the status. A
                        // cancel adds three zero bytes instead.
                        send.AddRange(Function.Int2ByteArray(win.id));
                        send.Add((byte)win.returnStatus.Key);
                    }
                    else
                    {
                        send.AddRange(new byte[3]);
                    }
                }
                // The last two bytes of the incoming data are copied to the end in their original
                // order.
                send.AddRange(data.Reverse().Take(2).Reverse());//附加信息 用于区分是哪个dp点
                SendDpReply(send.ToArray());
            }
            catch (Exception ex)
            {
                // If an exception is caught here, no reply has been sent.
                GlobalParas.Log.Error(string.Format("{0}-添加临时密码异常：{1}", GlobalParas.DebugMCUName, ex));
            }
        }


        /// <summary>
        /// 录入开锁方式
        /// </summary>
        /// <param name="data"></param>
        /// <param name="typeName"></param>
        /// <returns></returns>
        private void RecordingOpenAuthentication(byte[] data, string typeName, string[] DpMethodConfiguration, bool isBhLock, List<byte> unlockValue)
        {
            // The first call starts an enrolment and clears any earlier interruption.
            if (!isInInputUnlock)
            {
                isInInputUnlock = true;
                GlobalParas.IsInterruptionLin = false;
            }
            else
            {
                // A call during an enrolment sets the interruption flag and returns. The running
                // loop checks this flag only at the start of each attempt, before it shows the
                // window.
                GlobalParas.IsInterruptionLin = true;
                isInInputUnlock = false;
                return;
            }
            byte admin = 0;
            // On BH locks, data[4] is a 1-based index into DpMethodConfiguration, and an entry of
            // "Short" asks whether the user is an admin. On other locks the question is asked only
            // when data[4] is 1.
            if ((isBhLock && data[4] != 1 && DpMethodConfiguration[(data[4] - 1)] == "Short") || (!isBhLock && data[4] == 1))
            {
                var result = MessageBox.Show(SingletonInfo.GetInstance().globalresdic["Msg_IsAdmin"].ToString(), "", MessageBoxButton.OKCancel) == MessageBoxResult.OK;
                admin = result ? (byte)1 : (byte)0;
            }
            byte[] sendData;
            List<byte> value = new List<byte>();
            if (isBhLock)
            {
                value.Add(data[2]);//id
                value.Add((byte)0x00);//总录入次数
                value.Add((byte)0x00);//录入次数
                value.Add(data[5]);//开锁方式
                value.Add(admin);//管理员标志位
                value.Add(0x00);//录入状态
                value.Add(0x00);//返回状态
            }
            else
            {
                value.AddRange(Function.Int2ByteArray(data[2]));//id
                value.Add((byte)0x00);//录入次数
                value.Add(data[4]);//开锁方式
                value.Add(admin);//管理员标志位
                value.Add((byte)0x00);//录入状态
                value.Add((byte)0x00);//返回状态
            }
            //录入阶段、次数、返回状态按开锁方式录入DP的格式（方式、阶段、管理员、用户、硬件编号、次数、状态）写入
            value = unlockValue;
            // The unlock value is reported once as it stands, before any attempt.
            SendDpReply(GetDPReportBytes(data[0], data[1], value.ToArray()));

            bool isEnd = false;
                // The work item gives the pool thread a dispatcher context and posts the loop to
                // the UI dispatcher. The windows can then be shown on the UI thread, and this
                // method returns before enrolment ends.
                ThreadPool.QueueUserWorkItem(new WaitCallback(delegate(object e)
                {
                    SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext(Application.Current.Dispatcher));
                    SynchronizationContext.Current.Post(new SendOrPostCallback(delegate(object p)
                    {
                        try
                        {
                            // Runs up to EnteryTimes attempts. In every branch that writes a
                            // status, value[1] holds the stage code and value[7] the attempt or
                            // stage. value[8] holds the failure reason, and BH locks mirror these
                            // into value[5] and value[6]. If EnteryTimes is 0, no attempt runs.
                            for (byte times = 1; times < DataModel.EnteryTimes + 1; times++)
                            {
                       

                                customResultWin = new CustomUnlockMethodWin(typeName + times.ToString());
                                // After an interruption, stage 254 is reported with the current
                                // attempt number, and enrolment ends.
                                if (GlobalParas.IsInterruptionLin)
                                {
                                    value[1] = (byte)254;
                                    value[7] = (byte)times;
                                    if (isBhLock)
                                    {
                                        value[5] = (byte)times;
                                    }

                                    sendData = GetDPReportBytes(data[0], data[1], value.ToArray());
                                    SendDpReply(sendData);

                                    break;
                                }
                                customResultWin.ShowDialog();
                                // An OK result always ends enrolment and adds one row to
                                // UnlockMethodList. Its Index is the list count plus one.
                                if (customResultWin.DialogResult == true)
                                {
                                    UnlockMethodModel model = new UnlockMethodModel()
                                    {
                                        Index = DataModel.UnlockMethodList.Count() + 1,
                                        UnlockType = data[4],
                                        UnlockTypeShow = GetUnlockTypeShow(data[4]),
                                        HardwareID = DataModel.HardwareNo,
                                        Stage = customResultWin.Dp1Stage.DisplayName
                                    };
                                    // Stage 0xFD reports a failure with the chosen stage and
                                    // reason. For any other stage, value is reported unchanged.
                                    if ((int)customResultWin.Dp1Stage.Key == 0xFD)
                                    {
                                        value[1] = (byte)0xFD;
                                        value[7] = (byte)customResultWin.Dp1CurrentStage.Key;
                                        model.Times = customResultWin.Dp1CurrentStage.DisplayName;
                                        value[8] = (byte)customResultWin.Dp1FailedReason.Key;
                                        if (isBhLock)
                                        {
                                            value[5] = (byte)customResultWin.Dp1CurrentStage.Key;
                                            model.Times = customResultWin.Dp1CurrentStage.DisplayName;
                                            value[6] = (byte)customResultWin.Dp1FailedReason.Key;
                                        }
                                        model.ReturnStatus = customResultWin.Dp1FailedReason.DisplayName;
                                    }
                                    if (admin == 0)
                                        model.AdministratorFlagShow = SingletonInfo.GetInstance().globalresdic["Dict_OrdinaryMember"].ToString();
                                    else if (admin == 1)
                                        model.AdministratorFlagShow = SingletonInfo.GetInstance().globalresdic["Dict_Administrator"].ToString();

                                    DataModel.UnlockMethodList.Add(model);
                                    sendData = GetDPReportBytes(data[0], data[1], value.ToArray());
                                    SendDpReply(sendData);
                                    break;
                                }
                                // A cancelled attempt reports stage 0xFC with the attempt number.
                                // With EnteryTimes 3, cancelling every time sends 0xFC with 1, 2
                                // and 3.
                                value[1] = (byte)0xFC;
                                value[7] = (byte)times;
                                if (isBhLock)
                                {
                                    value[5] = (byte)times;
                                }
                                sendData = GetDPReportBytes(data[0], data[1], value.ToArray());
                                SendDpReply(sendData);
                                // After the last cancelled attempt, a finished row is added and a
                                // final stage 0xFF is sent with zeroed count and status.
                                if (times == DataModel.EnteryTimes)
                                {
                                    UnlockMethodModel model = new UnlockMethodModel()
                                    {
                                        Index = DataModel.UnlockMethodList.Count() + 1,
                                        UnlockType = data[4],
                                        UnlockTypeShow = GetUnlockTypeShow(data[4]),
                                        HardwareID = DataModel.HardwareNo,
                                        Stage = SingletonInfo.GetInstance().globalresdic["Dict_EntryFinish"].ToString(),
                                        Times = "0x00",
                                        ReturnStatus = "0x00"
                                    };
                                    if (admin == 0)
                                        model.AdministratorFlagShow = SingletonInfo.GetInstance().globalresdic["Dict_OrdinaryMember"].ToString();
                                    else if (admin == 1)
                                        model.AdministratorFlagShow = SingletonInfo.GetInstance().globalresdic["Dict_Administrator"].ToString();

                                    // These zeros overwrite the attempt number just sent with
                                    // 0xFC.
                                    value[1] = (byte)0xFF;
                                    value[7] = (byte)0x00;
                                    value[8] = (byte)0x00;
                                    if (isBhLock)
                                    {
                                        value[5] = (byte)0x00;
                                        value[6] = (byte)0x00;
                                    }
                                    DataModel.UnlockMethodList.Add(model);
                                    sendData = GetDPReportBytes(data[0], data[1], value.ToArray());
                                    SendDpReply(sendData);
                                    break;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            GlobalParas.Log.Error(string.Format("{0}-录入异常：{1}", GlobalParas.DebugMCUName, ex));
                        }
                        finally
                        {
                            // Clearing isInInputUnlock here, even after an exception, lets the
                            // next call start a new enrolment.
                            isEnd = true;
                            isInInputUnlock = false;
                        }
                    }), null);
                }));
        }

    }

}
