/*
 * Handles door-lock MCU frames for remote unlocking and temporary passwords. Each method reads
 * fields at fixed byte offsets and builds reply frames that it sends through SendData with
 * PortSever and PortVer. RemoteOpenDoor first checks the received password against
 * DataModel.RemotePasswordList. CreateTemporaryPassword and DelTemporaryPassword change
 * DataModel.TemporaryPasswordList on the WPF dispatcher, then echo the request's first ten bytes
 * back with a trailing 0x01. The first frame of a method reuses the incoming seq, except in the
 * two temporary-password methods; later frames take a new one from Function.GetSeq.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.ZigBee.Model;

namespace Calrebex.Debugging.ZigBee.BLL
{
    public partial class DoorLockMCUBLL : BaseBLL
    {
        /// <summary>
        /// 远程开门密码
        /// </summary>
        /// <param name="data"></param>
        /// <param name="seq"></param>
        private void RemoteUnlockPassword(byte[] data, byte[] seq)
        {
            #region 密码在线验证ACK
            // Seven-byte ACK: the request's first two bytes, 0x00 0x03, a result byte, then
            // request bytes 5 and 6. It is sent with the request's seq.
            List<byte> lst = new List<byte>();
            lst.AddRange(data.Take(2).ToArray());
            lst.AddRange(new byte[] { 0x00, 0x03 });
            lst.Add(0x00);//0成功 1失败
            // Take does not throw on short input, so a request shorter than seven bytes gives a
            // shorter ACK.
            lst.AddRange(data.Skip(5).Take(2).ToArray());
            SendData(PortSever, 5, lst.ToArray(), PortVer, seq);
            #endregion

            // Only a request whose first byte is 0x31 gets the two extra frames. An empty data
            // array throws here, after the ACK has gone out.
            if (data[0] == 0x31)
            {
                #region 禁止上报锁
                List<byte> first = new List<byte>();
                first.Add(0x01);
                // Captured once so both frames carry the same local-time stamp. RemoteOpenDoor
                // uses UtcNow instead.
                var now = DateTime.Now;
                first.AddRange(Function.CalculateUTC(now));
                first.AddRange(new byte[] { 0x16, 0x01, 0x00, 0x01, 0x01 });
                SendData(PortSever, (int)TagType.T_23byte, first.ToArray(), PortVer, seq);
                #endregion

                #region 禁止上报锁状态
                List<byte> second = new List<byte>();
                second.Add(0x01);
                second.AddRange(Function.CalculateUTC(now));
                second.AddRange(new byte[] { 0x29, 0x02, 0x00, 0x04, 0x00, 0x00, 0x00, 0x00 });
                // The second frame needs its own sequence number because the first one already
                // used the request's seq.
                SendData(PortSever, (int)TagType.T_23byte, second.ToArray(), PortVer, Function.GetSeq());
                #endregion
            }
        }

        /// <summary>
        /// 远程开门
        /// </summary>
        /// <param name="data"></param>
        /// <param name="seq"></param>
        private void RemoteOpenDoor(byte[] data, byte[] seq)
        {
            List<byte> lst = new List<byte>();

            //截取远程开锁密码
            string inputString = Encoding.UTF8.GetString(data.Skip(4).Take(6).ToArray());
            // Searches a snapshot of the list and takes the first entry whose Password equals the
            // six bytes at offsets 4–9 decoded as UTF-8. If none matches, the method logs and
            // returns without sending any frame.
            var pm = DataModel.RemotePasswordList.ToList().FirstOrDefault(p => p.Password == inputString);//根据远程开门密码找出对应的PasswordID
            if (pm == null)
            {
                GlobalParas.Log.Info(GlobalParas.DebugMCUName + "-远程开门时，无法获取对应密码ID");
                return;
            }

            //开锁事件记录上报关
            WakeUp();
            // Five-byte frame that matches the tail of the first frame in RemoteUnlockPassword. It
            // is sent as type 5 with the request's seq.
            lst.Add(0x16);
            lst.Add(0x01);
            lst.Add(0x00);
            lst.Add(0x01);
            lst.Add(0x01);
            SendData(PortSever, 5, lst.ToArray(), PortVer, seq);

            #region 禁止上报锁状态
            WakeUp();
            // The list is reused, so it must be cleared or the new bytes would be appended after
            // the previous frame.
            lst.Clear();
            lst.Add(0x26);
            lst.Add(0x01);
            lst.Add(0x00);
            lst.Add(0x01);
            lst.Add(0x01);
            SendData(PortSever, 5, lst.ToArray(), PortVer, Function.GetSeq());
            #endregion

            #region DpSend锁状态->已开锁
            WakeUp();
            lst.Clear();
            lst.Add(0x01);
            lst.AddRange(Function.CalculateUTC(DateTime.UtcNow));
            lst.Add(0x29);
            lst.Add(0x02);
            // A length value of 4, followed by the matched entry's PasswordID, so the lock state
            // names the password that opened it.
            lst.AddRange(Function.Int2ByteArray(4));
            lst.AddRange(Function.Int32toByte(pm.PasswordID));
            SendData(PortSever, (int)TagType.T_23byte, lst.ToArray(), PortVer, Function.GetSeq());
            #endregion
        }

        /// <summary>
        /// 创建临时密码
        /// </summary>
        /// <param name="data"></param>
        private void CreateTemporaryPassword(byte[] data)
        {
            TemporaryPasswordModel tempPwd = new TemporaryPasswordModel();
            // Index and PasswordID both become the current count plus one. For example, three
            // stored entries give 4.
            int rn = DataModel.TemporaryPasswordList.ToList().Count;
            tempPwd.Index = rn + 1;
            tempPwd.PasswordID = rn + 1;
            // Bytes 4–5, 6–7 and 8–9 become decimal strings. Together with the password they
            // identify an entry.
            tempPwd.CalrebexNo = Function.Byte2int(data.Skip(4).Take(2).ToArray()).ToString();
            tempPwd.ServerNo = Function.Byte2int(data.Skip(6).Take(2).ToArray()).ToString();
            tempPwd.ClockFactoryNo = Function.Byte2int(data.Skip(8).Take(2).ToArray()).ToString();
            tempPwd.StartTime = Function.ByteToDateTime(data.Skip(10).Take(4).ToArray()).ToString("yyyy/MM/dd HH:mm:ss");
            tempPwd.EndTime = Function.ByteToDateTime(data.Skip(14).Take(4).ToArray()).ToString("yyyy/MM/dd HH:mm:ss");
            tempPwd.OptAuthority = Common.Enum.OperationAuthority.Add;
            tempPwd.OperationTypeShow = SingletonInfo.GetInstance().globalresdic["Dict_Add"].ToString();
            // Only 0x01 at offset 18 marks the password as one-time. Any other value means
            // reusable.
            if (data.Skip(18).Take(1).ToArray()[0] == 0x01)
            {
                tempPwd.IsDisposable = true;
                tempPwd.IsDisposableShow = SingletonInfo.GetInstance().globalresdic["Dict_Yes"].ToString();
            }
            else
            {
                tempPwd.IsDisposable = false;
                tempPwd.IsDisposableShow = SingletonInfo.GetInstance().globalresdic["Dict_No"].ToString();
            }
            // The password is read from bytes 19–24, so a complete frame is at least 25 bytes
            // long.
            tempPwd.Password = Encoding.UTF8.GetString(data.Skip(19).Take(6).ToArray());

            // The list change is posted to the application dispatcher from a pool thread. This
            // method therefore returns, and the reply is sent, before the list is updated.
            System.Threading.ThreadPool.QueueUserWorkItem(delegate
            {
                System.Threading.SynchronizationContext.SetSynchronizationContext(new System.Windows.Threading.DispatcherSynchronizationContext(System.Windows.Application.Current.Dispatcher));
                System.Threading.SynchronizationContext.Current.Post((p) =>
                {
                    // An entry with the same password and all three numbers keeps its Index and
                    // PasswordID and gets only the new times and one-time flag. Otherwise the
                    // parsed model is added.
                    var localItem = DataModel.TemporaryPasswordList.FirstOrDefault(o => o.Password == tempPwd.Password && o.CalrebexNo == tempPwd.CalrebexNo && o.ServerNo == tempPwd.ServerNo && o.ClockFactoryNo == tempPwd.ClockFactoryNo);
                    if (localItem != null)
                    {
                        localItem.StartTime = tempPwd.StartTime;//开始时间
                        localItem.EndTime = tempPwd.EndTime;//结束时间
                        localItem.IsDisposable = tempPwd.IsDisposable;//是否一次性
                        localItem.IsDisposableShow = tempPwd.IsDisposableShow;
                    }
                    else
                    {
                        DataModel.TemporaryPasswordList.Add(tempPwd);
                    }
                }, null);
            });

            //写入II表
            List<byte> first = new List<byte>();
            // Copies bytes 0–9 and appends 0x01. Byte 3 is then set to 0x07, which requires at
            // least four copied bytes or the indexer throws.
            first.AddRange(data.Take(10).ToArray());
            first.Add(0x01);//设置只读
            first[3] = 0x07;//数据格式非纯数字

            SendData(PortSever, 5, first.ToArray(), PortVer, Function.GetSeq());
        }

        /// <summary>
        /// 删除临时密码
        /// </summary>
        /// <param name="data"></param>
        private void DelTemporaryPassword(byte[] data)
        {
            TemporaryPasswordModel tempPwd = new TemporaryPasswordModel();
            tempPwd.CalrebexNo = Function.Byte2int(data.Skip(4).Take(2).ToArray()).ToString();
            tempPwd.ServerNo = Function.Byte2int(data.Skip(6).Take(2).ToArray()).ToString();
            tempPwd.ClockFactoryNo = Function.Byte2int(data.Skip(8).Take(2).ToArray()).ToString();

            System.Threading.ThreadPool.QueueUserWorkItem(delegate
            {
                System.Threading.SynchronizationContext.SetSynchronizationContext(new System.Windows.Threading.DispatcherSynchronizationContext(System.Windows.Application.Current.Dispatcher));
                System.Threading.SynchronizationContext.Current.Post((p) =>
                {
                    // The match uses only the three numbers, not the password, and removes the
                    // first hit.
                    var localItem = DataModel.TemporaryPasswordList.FirstOrDefault(o => o.CalrebexNo == tempPwd.CalrebexNo && o.ServerNo == tempPwd.ServerNo && o.ClockFactoryNo == tempPwd.ClockFactoryNo);
                    if (localItem != null)
                    {
                        DataModel.TemporaryPasswordList.Remove(localItem);
                        int index = 1;
                        // Renumbers Index from 1 in list order; PasswordID is left unchanged. For
                        // example, removing the second of Index 1,2,3 leaves 1,2.
                        DataModel.TemporaryPasswordList.ToList().ForEach(o => o.Index = index++);
                    }
                    else
                    {
                        GlobalParas.Log.Info(GlobalParas.DebugMCUName + "-删除临时密码时，对应数据不存在：CalrebexNo: " + tempPwd.CalrebexNo + ", ServerNo: " + tempPwd.ServerNo + ", ClockFactoryNo: " + tempPwd.ClockFactoryNo);
                    }
                }, null);
            });

            //写入II表
            List<byte> first = new List<byte>();
            // Builds the same echo reply as CreateTemporaryPassword. It is sent whether or not a
            // matching entry exists.
            first.AddRange(data.Take(10).ToArray());
            first.Add(0x01);//设置只读
            first[3] = 0x07;//数据格式非纯数字

            SendData(PortSever, 5, first.ToArray(), PortVer, Function.GetSeq());
        }
    }
}
