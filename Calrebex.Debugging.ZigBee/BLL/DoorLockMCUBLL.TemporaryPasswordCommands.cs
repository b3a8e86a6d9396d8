/*
 * Handles temporary-password commands from the lock MCU. Each handler reads fixed-offset fields
 * from the incoming frame and updates the first entry in DataModel.TemporaryPasswordList whose
 * CalrebexNo matches. It then acknowledges over PortSever as command 0x05, echoing the first ten
 * request bytes with byte 3 set to 0x07 and a trailing 0x01. Clearing and remote unlock call
 * WakeUp between sends and finish with a 0x23 frame that carries the current UTC time.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using System.Security.Cryptography;
using System.Windows.Controls;
using Calrebex.Debugging.ZigBee.Model;

namespace Calrebex.Debugging.ZigBee.BLL
{
    public partial class DoorLockMCUBLL : BaseBLL
    {
        /// <summary>
        /// Frame layout read here: bytes 4–5, 6–7 and 8–9 are the three numbers, 10–13 and 14–17
        /// are the start and end times, byte 18 is the one-time flag, and bytes 19–24 are the
        /// password. The data must have at least 19 bytes, or the indexing of byte 18 throws
        /// IndexOutOfRangeException.
        /// </summary>
        private void ModifyTemporaryPassword(byte[] data)
        {
            TemporaryPasswordModel tempPwd = new TemporaryPasswordModel();
            tempPwd.CalrebexNo = Function.Byte2int(data.Skip(4).Take(2).ToArray()).ToString();
            tempPwd.ServerNo = Function.Byte2int(data.Skip(6).Take(2).ToArray()).ToString();
            tempPwd.ClockFactoryNo = Function.Byte2int(data.Skip(8).Take(2).ToArray()).ToString();
            tempPwd.StartTime = Function.ByteToDateTime(data.Skip(10).Take(4).ToArray()).ToString("yyyy/MM/dd HH:mm:ss");
            tempPwd.EndTime = Function.ByteToDateTime(data.Skip(14).Take(4).ToArray()).ToString("yyyy/MM/dd HH:mm:ss");
            tempPwd.OperationTypeShow = SingletonInfo.GetInstance().globalresdic["Dict_Modify"].ToString();
            // Only the value 1 marks one-time use; any other byte, 0 included, is stored as
            // reusable.
            if (data.Skip(18).Take(1).ToArray()[0] == 1)
            {
                tempPwd.IsDisposable = true;
                tempPwd.IsDisposableShow = SingletonInfo.GetInstance().globalresdic["Dict_Yes"].ToString();
            }
            else
            {
                tempPwd.IsDisposable = false;
                tempPwd.IsDisposableShow = SingletonInfo.GetInstance().globalresdic["Dict_No"].ToString();
            }
            // With fewer than 25 bytes, Take just returns what is there, so the password comes out
            // shorter instead of raising an error.
            tempPwd.Password = Encoding.UTF8.GetString(data.Skip(19).Take(6).ToArray());

            // The lookup compares the decimal strings produced above. ToList searches a snapshot,
            // so only the first match is updated and later duplicates are left as they are.
            // CalrebexNo is the key, so it is never overwritten.
            TemporaryPasswordModel findModel = DataModel.TemporaryPasswordList.ToList().FirstOrDefault(p => p.CalrebexNo == tempPwd.CalrebexNo);
            // A missing entry is only logged; the acknowledgement below is still sent.
            if (findModel == null)
            {
                GlobalParas.Log.Info(string.Format("{0}-修改临时密码时，未找到对应项：CalrebexNo: {1}", GlobalParas.DebugMCUName, tempPwd.CalrebexNo) );
            }
            else
            {
                findModel.ServerNo = tempPwd.ServerNo;
                findModel.ClockFactoryNo = tempPwd.ClockFactoryNo;
                findModel.StartTime = tempPwd.StartTime;
                findModel.EndTime = tempPwd.EndTime;
                findModel.IsDisposable = tempPwd.IsDisposable;
                findModel.IsDisposableShow = tempPwd.IsDisposableShow;
                findModel.Password = tempPwd.Password;
                findModel.OptAuthority = OperationAuthority.Modify;
                findModel.OperationTypeShow = tempPwd.OperationTypeShow;
            }


            List<byte> snd = new List<byte>();
            // Worked example: request bytes b0…b9 give the reply b0 b1 b2 0x07 b4…b9 0x01, eleven
            // bytes that echo the three numbers back. Writing index 3 needs a request of at least
            // 4 bytes, or List throws ArgumentOutOfRangeException.
            snd.AddRange(data.Take(10).ToArray());
            snd.Add(0x01);

            snd[3] = 0x07;
            PortSever.SendData(0x05, snd.ToArray(), PortVer, Function.GetSeq());

            return;
        }

        /// <summary>
        /// Uses the same first ten bytes as modify. Only the two numbers, the authority and the
        /// display text change; times, password and one-time flag keep their earlier values.
        /// </summary>
        private void FreezeTemporaryPassword(byte[] data)
        {
            TemporaryPasswordModel tempPwd = new TemporaryPasswordModel();
            tempPwd.CalrebexNo = Function.Byte2int(data.Skip(4).Take(2).ToArray()).ToString();
            tempPwd.ServerNo = Function.Byte2int(data.Skip(6).Take(2).ToArray()).ToString();
            tempPwd.ClockFactoryNo = Function.Byte2int(data.Skip(8).Take(2).ToArray()).ToString();

            TemporaryPasswordModel findModel = DataModel.TemporaryPasswordList.ToList().FirstOrDefault(p => p.CalrebexNo == tempPwd.CalrebexNo);
            if (findModel == null)
            {
                GlobalParas.Log.Info(string.Format("{0}-冻结临时密码时，未找到对应项：CalrebexNo: {1}",GlobalParas.DebugMCUName,tempPwd.CalrebexNo));
            }
            else
            {
                findModel.ServerNo = tempPwd.ServerNo;
                findModel.ClockFactoryNo = tempPwd.ClockFactoryNo;
                findModel.OptAuthority = OperationAuthority.Freeze;
                findModel.OperationTypeShow = SingletonInfo.GetInstance().globalresdic["Dict_Freeze"].ToString();
            }

            List<byte> snd = new List<byte>();
            snd.AddRange(data.Take(10).ToArray());
            snd.Add(0x01);
            snd[3] = 0x07;
            PortSever.SendData(0x05, snd.ToArray(), PortVer, Function.GetSeq());

            return;
        }

        /// <summary>
        /// Mirrors the freeze handler, setting the Unfreeze authority and text on the matched
        /// entry.
        /// </summary>
        private void UnFreezeTemporaryPassword(byte[] data)
        {
            TemporaryPasswordModel tempPwd = new TemporaryPasswordModel();
            tempPwd.CalrebexNo = Function.Byte2int(data.Skip(4).Take(2).ToArray()).ToString();
            tempPwd.ServerNo = Function.Byte2int(data.Skip(6).Take(2).ToArray()).ToString();
            tempPwd.ClockFactoryNo = Function.Byte2int(data.Skip(8).Take(2).ToArray()).ToString();

            TemporaryPasswordModel findModel = DataModel.TemporaryPasswordList.ToList().FirstOrDefault(p => p.CalrebexNo == tempPwd.CalrebexNo);
            if (findModel == null)
            {
                GlobalParas.Log.Info(string.Format("{0}-解冻临时密码时，未找到对应项：CalrebexNo: {1}", GlobalParas.DebugMCUName, tempPwd.CalrebexNo));
            }
            else
            {
                findModel.ServerNo = tempPwd.ServerNo;
                findModel.ClockFactoryNo = tempPwd.ClockFactoryNo;
                findModel.OptAuthority = OperationAuthority.Unfreeze;
                findModel.OperationTypeShow = SingletonInfo.GetInstance().globalresdic["Dict_Unfreeze"].ToString();
            }

            List<byte> snd = new List<byte>();
            snd.AddRange(data.Take(10).ToArray());
            snd.Add(0x01);

            snd[3] = 0x07;
            PortSever.SendData(0x05, snd.ToArray(), PortVer, Function.GetSeq());

            return;
        }

        /// <summary>
        /// The list is not changed here. The command is only acknowledged and then followed by a
        /// time sync.
        /// </summary>
        private void ClearTemporaryPassword(byte[] data)
        {
            List<byte> snd = new List<byte>();
            snd.AddRange(data.Take(10).ToArray());
            snd.Add(0x01);
            snd[3] = 0x07;     //清空临时密码
            PortSever.SendData(0x05, snd.ToArray(), PortVer, Function.GetSeq());

            // WakeUp runs between the acknowledgement and the time-sync frame, so the second send
            // always follows it.
            WakeUp();

            //同步时间
            snd.Clear();
            snd.Add(0x01);
            snd.AddRange(Function.CalculateUTC(DateTime.UtcNow));   //当前UTC
            snd.AddRange(data.Take(10).ToArray());
            snd.Add(0x01);
            // Index 8 counts from the start of the whole frame, where the 0x01 type byte and the
            // CalculateUTC bytes come before the echoed request. If CalculateUTC returns four
            // bytes, index 8 is the echoed byte 3, which matches the 0x07 used in the
            // acknowledgement.
            snd[8] = 0x07;

            PortSever.SendData(0x23, snd.ToArray(), PortVer, Function.GetSeq());

            return;
        }

        /// <summary>
        /// Sends three frames in order. Only the first reuses the caller's seq, as a reply; the
        /// later two get fresh values from Function.GetSeq, with WakeUp before each.
        /// </summary>
        private void RemoteUnlockNoPassword(byte[] data, byte[] seq)
        {
            List<byte> snd = new List<byte>();
            snd.Add(0x16);    //蓝牙连接状态同步
            snd.Add(0x01);
            snd.Add(0x00);
            snd.Add(0x01);
            snd.Add(0x01);
            PortSever.SendData(0x05, snd.ToArray(), PortVer, seq);

            WakeUp();

            snd.Clear();
            snd.Add(0x26);    //远程免密码解锁
            snd.Add(0x01);
            snd.Add(0x00);
            snd.Add(0x01);
            snd.Add(0x01);
            PortSever.SendData(0x05, snd.ToArray(), PortVer, Function.GetSeq());

            WakeUp();

            snd.Clear();
            // Time-sync frame: type 0x01 and the current UTC, followed by a parameter block of tag
            // 0x29 and length byte 0x02, unlock mode 4 and a spare parameter of 1.
            snd.Add(0x01);     //同步时间类别
            snd.AddRange(Function.CalculateUTC(DateTime.UtcNow));
            snd.Add(0x29);     //远程免密码解锁需要传参数
            snd.Add(0x02);      //长度
            snd.AddRange(Function.Int2ByteArray(4));  //解锁方式
            snd.AddRange(Function.Int32toByte(1));     //备用参数
            PortSever.SendData(0x23, snd.ToArray(), PortVer, Function.GetSeq());
        }
    }
}
