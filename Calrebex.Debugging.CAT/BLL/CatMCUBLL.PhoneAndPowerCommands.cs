/*
 * Builds and sends device commands over the serial port service for location, calls, text
 * messages, battery, charging, audio status and volume. Every method sends through
 * PortSever.SendData with PortVer and one of two leading numbers: 113 for most commands, 114 for
 * hardware volume. Parameterised commands read their arguments from DataModel at send time, so the
 * bound fields must be set before the call. No method here reads a reply.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.CAT.Model;
using Newtonsoft.Json;

namespace Calrebex.Debugging.CAT.BLL
{
    public partial class CatMCUBLL : BaseBLL
    {
        /// <summary>
        /// 是否关闭串口
        /// </summary>
        private bool isClosePort = false;

        /// <summary>
        /// 获取LBS定位信息
        /// </summary>
        public void GetLBSPosition()
        {
            PortSever.SendData<byte>(113, 0x21, PortVer);
        }

        /// <summary>
        /// GNSS主电源唤醒GNSS状态
        /// </summary>
        public void GNSSMainsStatus()
        {
            PortSever.SendData<byte>(113, 0x22, PortVer);
        }

        /// <summary>
        /// 拨打电话
        /// </summary>
        public void CallOut()
        {
            // The call-control commands share the 0x23 byte and differ by the second byte: 1
            // dials, 2 answers, 3 hangs up, 4 queries state.
            List<byte> dataList = new List<byte>();
            dataList.AddRange(new byte[] { 0x23, 1 });
            // The number follows the two header bytes as UTF-8 with no length or terminator, so
            // the end of the payload marks the end of the number.
            dataList.AddRange(Encoding.UTF8.GetBytes(DataModel.CallOutNumber));
            PortSever.SendData<byte[]>(113, dataList.ToArray(), PortVer);
        }

        /// <summary>
        /// 接听电话
        /// </summary>
        public void PhoneAnswer()
        {
            PortSever.SendData<byte[]>(113, new byte[] { 0x23, 2 }, PortVer);
        }

        /// <summary>
        /// 挂断电话
        /// </summary>
        public void PhoneHangUp()
        {
            PortSever.SendData<byte[]>(113, new byte[] { 0x23, 3 }, PortVer);
        }

        /// <summary>
        /// 电话状态查询
        /// </summary>
        public void PhoneStateQuery()
        {
            PortSever.SendData<byte[]>(113, new byte[] { 0x23, 4 }, PortVer);
        }

        /// <summary>
        /// 发送消息
        /// </summary>
        public void SendMessage()
        {
            List<byte> dataList = new List<byte>();
            dataList.AddRange(new byte[] { 0x24, 1 });
            SendMessageModel message = new SendMessageModel()
            {
                PhoneNumber = DataModel.SendPhoneNumber,
                Message = DataModel.SendMessage
            };
            // Unlike the other text payloads, the message goes as GB2312-encoded JSON with
            // PhoneNumber and Message properties, after the 0x24, 1 header.
            dataList.AddRange(Encoding.GetEncoding("gb2312").GetBytes(JsonConvert.SerializeObject(message)));
            PortSever.SendData<byte[]>(113, dataList.ToArray(), PortVer);
        }

        /// <summary>
        /// 电池电量查询
        /// </summary>
        public void ElectricityQuery()
        {
            PortSever.SendData<byte>(113, 0x25, PortVer);
        }

        /// <summary>
        /// 充电状态查询
        /// </summary>
        public void ChargeStateQuery()
        {
            PortSever.SendData<byte>(113, 0x26, PortVer);
        }

        /// <summary>
        /// 音频播放状态查询
        /// </summary>
        public void AudioPlayQuery()
        {
            PortSever.SendData<byte>(113, 0x28, PortVer);
        }

        /// <summary>
        /// 设置硬件音量
        /// </summary>
        public void SetVolume()
        {
            List<byte> dataList = new List<byte>();
            // The double casts keep only the low byte of each key, for example a key of 258 is
            // sent as 2.
            dataList.AddRange(new byte[] { 0x87, (byte)(ushort)DataModel.VolumeType.Key, (byte)DataModel.Volume });
            // Hardware volume is the only command here sent with 114 instead of 113.
            PortSever.SendData<byte[]>(114, dataList.ToArray(), PortVer);
        }

        /// <summary>
        /// 设置SDK音频文件音量
        /// </summary>
        public void SetSDKVolume()
        {
            List<byte> dataList = new List<byte>();
            // Four header bytes, then the UTF-8 file path with no terminator.
            dataList.AddRange(new byte[] { 0x27, (byte)(ushort)DataModel.Port.Key, (byte)(ushort)DataModel.ControlWord.Key, (byte)(ushort)DataModel.FileFormat.Key });
            dataList.AddRange(Encoding.UTF8.GetBytes(DataModel.VolumeFilePath));
            PortSever.SendData<byte[]>(113, dataList.ToArray(), PortVer);
        }
    }
}
