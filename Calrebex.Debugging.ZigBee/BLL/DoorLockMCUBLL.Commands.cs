/*
 * Builds the command frames that the door-lock side sends to the module over the serial port and
 * hands each one to SendData with a command byte, a payload and a sequence. Most public commands
 * first call WakeUp, which sends command 0 with no payload and then pauses 20 ms, so the real
 * command follows the wake frame. Payloads are built by appending bytes to a list in a fixed field
 * order. OTA and report payloads read shared state: DataModel and the fields for the current OTA
 * offset and chunk size.
 */
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.ZigBee.Model;

namespace Calrebex.Debugging.ZigBee.BLL
{
    public partial class DoorLockMCUBLL : BaseBLL
    {
        /// <summary>
        /// Payload is the result code as one byte, the product id bytes, then one version byte,
        /// sent as command 0x0D.
        /// </summary>
        private void ReportOtaResult(int ret)
        {
            List<byte> list = new List<byte>();
            list.Add((byte)ret);
            list.AddRange(Encoding.UTF8.GetBytes(DataModel.OTAPid));
            list.Add(Function.GetVersionByStr(DataModel.OTAUpgradedVersion));

            SendData(PortSever, 0x0D, list.ToArray(), PortVer, Function.GetSeq());
        }

        /// <summary>
        /// Requests the next firmware chunk: product id bytes, version byte, the current offset as
        /// the bytes from Int32toByte, then the chunk size truncated to one byte. It is sent with a
        /// zeroed two-byte sequence.
        /// </summary>
        private void ReqOtaFirmwareContent()
        {
            List<byte> list = new List<byte>();
            list.AddRange(Encoding.Default.GetBytes(DataModel.OTAPid));
            list.Add(Function.GetVersionByStr(DataModel.OTAUpgradedVersion));
            list.AddRange(Function.Int32toByte(otaCurrentOffset));
            list.Add((byte)otaCurrentEverySize);

            SendData(PortSever, 0x0C, list.ToArray(), PortVer, new byte[2]);
        }

        public void WakeUp()
        {
            SendData<byte[]>(PortSever, 0, null, PortVer, new byte[2], null, true);

            // The 20 ms pause leaves time between the wake frame and the command that follows.
            Thread.Sleep(20);
        }

        /// <summary>
        /// ResetModule and ConfigModule both send command 0x03 and differ only in the one-byte
        /// payload, 0x00 or 0x01.
        /// </summary>
        public void ResetModule()
        {
            WakeUp();
            SendData<byte>(PortSever, 0x03, 0x00, PortVer, Function.GetSeq());
        }

        public void ConfigModule()
        {
            WakeUp();
            SendData<byte>(PortSever, 0x03, 0x01, PortVer, Function.GetSeq());
        }

        public void TimeSynchronization()
        {
            WakeUp();
            SendData<byte[]>(PortSever, 0x24, null, PortVer, Function.GetSeq());
        }

        public void WakeUpModule()
        {
            WakeUp();
        }

        public void QueryModuleNetwork()
        {
            WakeUp();
            SendData<byte[]>(PortSever, 0x02, null, PortVer, Function.GetSeq());
        }

        public void FunctionTest()
        {
            WakeUp();

            SendData<byte>(PortSever, 0x09, (byte)DataModel.ChannelValue, PortVer, Function.GetSeq());
        }

        public void TmpPasswordUnlock()
        {
            if (string.IsNullOrEmpty(DataModel.TemporaryPassword))
            {
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_EnterPwd"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }

            // Each matching entry that is not frozen triggers its own unlock call. A frozen match
            // stops the loop at once, but unlock calls already made for earlier matches stay sent.
            bool isContain = false;
            foreach (TemporaryPasswordModel item in DataModel.TemporaryPasswordList)
            {
                if (item.Password == DataModel.TemporaryPassword)
                {
                    if (item.OptAuthority != OperationAuthority.Freeze)
                    {
                        isContain = true;
                        TmpPasswordUnlock(item.PasswordID);
                    }
                    else
                    {
                        Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_FreezePassword"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                        return;
                    }
                }
            }

            if (isContain == false)
            {
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_PasswordNotInList"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
            }
        }

        public void OpenByDynamicPassword(DynamicPasswordModel dynamicPassword)
        {
            WakeUp();

            List<byte> data = new List<byte>();
            data.AddRange(Function.CalculateUTC(DateTime.UtcNow));

            data.AddRange(Encoding.UTF8.GetBytes(dynamicPassword.InputDynamicPassword));
            // The admin count is cast to a byte, so a count above 255 wraps, for example 300
            // becomes 44.
            data.Add((byte)dynamicPassword.AdminList.Count);

            // Each admin is written as a one-byte length followed by its UTF-8 bytes. With no
            // admins, a 0x00 byte follows the zero count, so the payload ends in 0x00 0x00.
            if (dynamicPassword.AdminList.Count > 0)
            {
                dynamicPassword.AdminList.ToList().ForEach(p =>
                {
                    byte[] pwd = Encoding.UTF8.GetBytes(p.Password);
                    data.Add((byte)pwd.Length);
                    data.AddRange(pwd);
                });
            }
            else
            {
                data.Add((byte)0x00);
            }

            SendData(PortSever, 0x07, data.ToArray(), PortVer, Function.GetSeq());
        }

        public bool ReportCmd(dynamic data, DpDataType dType, int tType, string devId)
        {
            WakeUp();

            // Normal data points use command 0x05. Every other DpDataType uses 0x23 and gets the
            // timed prefix from GetReportByte.
            byte reportCmd = dType == DpDataType.NormalDp ? (byte)0x05 : (byte)0x23;

            // Only a DPCmdInfo is passed on to SendData as the final argument. Any other input is
            // treated as a raw byte array.
            if (data is DPCmdInfo)
            {
                DPCmdInfo cmdInfo = data as DPCmdInfo;
                return SendData(PortSever, reportCmd, GetReportByte(cmdInfo.DpCmdBytes, dType, (DpTimeType)tType), PortVer, Function.GetSeq(), cmdInfo);
            }
            else
            {
                return SendData(PortSever, reportCmd, GetReportByte(data as byte[], dType, (DpTimeType)tType), PortVer, Function.GetSeq());
            }
        }

        byte[] GetReportByte(byte[] bytes, DpDataType dType, DpTimeType tType)
        {
            // Normal data points are returned unchanged. Other types get a time-source byte, 0x00
            // for GetWayTime and 0x01 otherwise, then the CalculateUTC bytes of local
            // DateTime.Now, then the original bytes.
            if (dType == DpDataType.NormalDp) return bytes;

            List<byte> data = new List<byte>();
            data.Add(tType == DpTimeType.GetWayTime ? (byte)0x00 : (byte)0x01);
            data.AddRange(Function.CalculateUTC(DateTime.Now));
            data.AddRange(bytes);
            return data.ToArray();
        }
    }
}
