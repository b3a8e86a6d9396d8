/*
 * Builds byte payloads for the door lock and sends each one through PortSever with PortVer and a
 * fresh sequence number, calling WakeUp before every send. The temporary-password unlock sends two
 * frames in order: command 35, which carries the current UTC time and the password ID, then a
 * fixed five-byte command 5. The offline-password sync checks the stored password, sends its time
 * in seconds followed by its UTF-8 text as command 8, and shows and logs any exception.
 */
using System;
using System.Collections.Generic;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Help;
using System.Text;
using Calrebex.Debugging.Common;
using System.Linq;
using Calrebex.Debugging.ZigBee.Model;
using Calrebex.Debugging.Common.Model;
using Newtonsoft.Json;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;

namespace Calrebex.Debugging.ZigBee.BLL
{
    public partial class DoorLockMCUBLL : BaseBLL
    {
        //临时密码开锁
        private void TmpPasswordUnlock(int pwdID)
        {
            WakeUp();

            List<byte> cmdBytes = new List<byte>();
            cmdBytes.Add((byte)0x01);
            cmdBytes.AddRange(Function.CalculateUTC(DateTime.UtcNow));
            cmdBytes.Add((byte)0x03);
            cmdBytes.Add((byte)0x02);
            cmdBytes.AddRange(Function.Int2ByteArray(4));
            cmdBytes.AddRange(Function.Int32toByte(pwdID));

            PortSever.SendData(35, cmdBytes.ToArray(), PortVer, Function.GetSeq());

            WakeUp();

            // Reuse the list for the second frame; without the clear, the command 5 payload would
            // start with the command 35 bytes.
            cmdBytes.Clear();
            cmdBytes.Add((byte)0x26);
            cmdBytes.Add((byte)0x01);
            cmdBytes.Add((byte)0x00);
            cmdBytes.Add((byte)0x01);
            cmdBytes.Add((byte)0x01);
            PortSever.SendData(5, cmdBytes.ToArray(), PortVer, Function.GetSeq());
        }

        //同步到设备-离线密码
        public void ReportOffLineDynamicPwd()
        {
            try
            {
                // A null or empty password shows the localized message and sends nothing.
                if (string.IsNullOrEmpty(DataModel.OffLineDynamicPwd))
                {
                    Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_OffLineDynamicPwdIsNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                    return;
                }

                WakeUp();

                List<byte> cmdBytes = new List<byte>();
                // Seconds from the epoch, converted to local time, up to the stored time, with
                // fractions cut off; a stored time 3600 seconds after that local epoch gives 3600.
                cmdBytes.AddRange(Function.Int32toByte((int)(DataModel.OffLineDynamicPwdTime - TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0))).TotalSeconds));
                cmdBytes.AddRange(Encoding.UTF8.GetBytes(DataModel.OffLineDynamicPwd));

                PortSever.SendData<byte[]>(8, cmdBytes.ToArray(), PortVer, Function.GetSeq());
            }
            catch (Exception ex)
            {
                Messenger.Default.Send(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
                GlobalParas.Log.Error(GlobalParas.DebugMCUName + "-上报离线密码失败：" + ex);
            }
        }
    }
}
