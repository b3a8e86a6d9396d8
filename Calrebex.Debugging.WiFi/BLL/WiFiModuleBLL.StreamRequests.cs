/*
 * Handles incoming protocol frames: sync status reports, signal strength queries, heartbeat stop,
 * stream service and pass-through data transfer, and serial-port network configuration. Each
 * handler builds a ComFrameMsgModel whose description comes from the singleton resource dictionary
 * and pushes it to the display through SendToShowControl. It then answers through
 * PortSever.SendData with a fixed reply code, PortVer and a payload, which is usually a result Key
 * preset in DataModel. The transfer handlers read a 2-byte ID and a 4-byte offset from the frame
 * data. RecvTransStream appends each chunk to flowFile, which is chosen only on a zero-offset
 * chunk and reused by the chunks that follow.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.WiFi.Model;
using Newtonsoft.Json;
using Calrebex.Debugging.Common;

namespace Calrebex.Debugging.WiFi.BLL
{
    public partial class WiFiModuleBLL : BaseBLL
    {
        /// <summary>
        /// 接收_0x10_同步状态报告_发送同步状态报告
        /// </summary>
        /// <param name="frame"></param>
        private void RecvSyncReportStatus(ComFrameModel frame)
        {
            #region 1 描述帧接收值
            var msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendSynchronizedReport"].ToString(),
            };
            bool RwOrRo;//读写或者只读
            // GetDpShowText turns the data-point bytes into display text using DpInfo and reports
            // through RwOrRo whether they passed; a false value marks the message as an error and
            // changes the reply byte.
            msg.Details = dataPointBLL.GetDpShowText(frame.Data, DpInfo, out RwOrRo);
            // The reply defaults to 0x01 and is set to 0x00 only when RwOrRo comes back false.
            byte res = 0x01;
            if (RwOrRo == false)
            {
                msg.MsgType = MsgType.Error;
                res = 0x00;
            }
            base.SendToShowControl(msg);
            #endregion

            //发送帧
            PortSever.SendData<byte>(35, res, PortVer);
        }

        /// <summary>
        /// 接收_0x11_查询信号强度_发送无线信号强度
        /// </summary>
        /// <param name="frame"></param>
        private void RecvGetSignalStrength(ComFrameModel frame)
        {
            #region 1 描述帧接收值
            var msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendCurrentWiFiRSSI"].ToString(),
            };
            base.SendToShowControl(msg);
            #endregion

            //发送帧
            var data = DataModel.SignalStrengthResult.Key == ResultType.Success ?
                  //在标准协议中，规定范围是：-xxxdBm~0dBm。所以取第一个数值如果是非法的，那么需要直接发送0作为信号强度
                  (byte)((DataModel.SignalStrength < 0 && DataModel.SignalStrength >= -255) == false ? 0 : (0xff & DataModel.SignalStrength)) : (byte)0;

            // The byte sent is 0 unless SignalStrengthResult succeeded and the strength lies in
            // -255..-1. In that range the low byte of the two's complement value is sent; for
            // example, -60 & 0xff gives 0xC4 (196). A strength of 0 or -256 both fall outside the
            // range and send 0.
            PortSever.SendData<byte>(36, data, PortVer);
        }

        /// <summary>
        /// 接收_0x15_关闭心跳
        /// </summary>
        /// <param name="frame"></param>
        private void RecvStopHeartbeat(ComFrameModel frame)
        {
            #region 1 描述帧接收值
            var msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendCloseHeartbeat"].ToString(),
            };
            base.SendToShowControl(msg);
            #endregion
            //模块回复应答帧
            PortSever.SendData<byte[]>(37, null, PortVer);
            // The timer is stopped only after the reply is sent; the null-conditional makes this a
            // no-op when no heartbeat timer exists.
            heartbeatTimer?.Stop();
        }

        /// <summary>
        /// 接收_0x17
        /// </summary>
        /// <param name="frame"></param>
        private void RecvOpenStreamSever(ComFrameModel frame)
        {
            #region 1 描述帧接收值
            // Unlike the other handlers, this reply payload is a fixed 0x00 rather than a result
            // taken from DataModel.
            var msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendOpenStreamService"].ToString(),
            };
            base.SendToShowControl(msg);
            #endregion

            //发送帧
            PortSever.SendData<byte>(38, (byte)0x00, PortVer);
        }

        /// <summary>
        /// 接收_0x18_请求开始透传数据,_0x19_请求接收透传数据
        /// </summary>
        /// <param name="frame"></param>
        private void RecvOpenStreamTrans(ComFrameModel frame)
        {
            #region 1 描述帧接收值
            var msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendStartTransStreamingData"].ToString(),
            };
            // The first two data bytes are shown as the stream ID, converted by Function.Byte2int.
            msg.Details = $"ID: {Function.Byte2int(frame.Data.Take(2).ToArray())}";
            base.SendToShowControl(msg);
            #endregion

            //发送帧
            PortSever.SendData<byte>(39, (byte)DataModel.OpenTransStreamResult.Key, PortVer);
        }

        /// <summary>
        /// 接收_0x1A_传输透传数据,_0x1B_接收透传数据_模块回复_传输透传数据
        /// </summary>
        /// <param name="frame"></param>
        private void RecvTransStream(ComFrameModel frame)
        {
            #region 1 描述帧接收值
            var msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendTransStreamingData"].ToString(),
            };
            // Frame layout: bytes 0-1 hold the ID, bytes 2-5 hold the offset, and the payload
            // starts at byte 6.
            int id = Function.Byte2int(frame.Data.Take(2).ToArray());
            int offset = Function.BytetoIn32(frame.Data.Skip(2).Take(4).ToArray());
            msg.Details = $"ID: {id}, Offset: {offset}";
            base.SendToShowControl(msg);
            #endregion

            // The reply starts as the preset TransStreamResult key and is replaced by 0x04 only if
            // recording the chunk fails.
            var _flowResult = (byte)DataModel.TransStreamResult.Key;

            //记录协议数据包
            try
            {
                // A new file is named only for a zero-offset chunk, using the ID and a millisecond
                // timestamp. Every nonzero-offset chunk appends to the last chosen flowFile, so
                // the chunk at offset 0 must arrive first.
                if (offset == 0)
                {
                    flowFile = Path.Combine(specifyProtocolDir, $"map_{id}_{DateTime.Now.ToString("yyyyMMddHHmmssfff")}");
                }

                // Append mode lets successive chunks concatenate in one file across separate
                // calls.
                using (var sw = new StreamWriter(flowFile, true))
                {
                    // Take(Length - 6) after Skip(6) keeps every payload byte. Any spaces in the
                    // hex text are removed, so the file holds a continuous digit string; for
                    // example, two bytes 0A and 1B become 0A1B.
                    string datastr = Function.ByteToHexStr(frame.Data.Skip(6).Take(frame.Data.Length - 6).ToArray());
                    sw.Write(datastr.Replace(" ", ""));
                    sw.Close();
                }
            }
            catch (Exception e)
            {
                // Any exception from building the path or writing the file is logged and
                // swallowed, and the handler still sends a reply.
                _flowResult = 0x04;
                GlobalParas.Log.Error($"{GlobalParas.DebugModuleName}-单地图写入文件失败：{e?.ToString()}");
            }

            // 发送帧
            PortSever.SendData<byte>(40, _flowResult, PortVer);
        }

        /// <summary>
        /// 接收_0x20_结束传输透传数据,_0x21_接收TCP客户端结束传输透传数据
        /// </summary>
        /// <param name="frame"></param>
        private void RecvEndStreamTrans(ComFrameModel frame)
        {
            #region 1 描述帧接收值
            var msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendEndTransStreamingData"].ToString(),
            };
            int id = Function.Byte2int(frame.Data.Take(2).ToArray());
            int offset = Function.BytetoIn32(frame.Data.Skip(2).Take(4).ToArray());
            // The end frame uses the same ID and offset layout, with the offset shown as the total
            // transferred.
            msg.Details = $"ID: {id}, TotalOffset: {offset}";
            base.SendToShowControl(msg);
            #endregion

            //发送帧
            PortSever.SendData<byte>(41, (byte)DataModel.EndTransStreamResult.Key, PortVer);
        }

        /// <summary>
        /// 接收_0x22_发送串口配网信息
        /// </summary>
        /// <param name="frame"></param>
        private void RecvSerialPortNet(ComFrameModel frame)
        {
            #region 1 描述帧接收值
            var msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendSerialPortConfNet"].ToString(),
            };
            //解析串口配网json字符串
            var protocol = JsonConvert.DeserializeObject<SerialPortConfNetModel>(Encoding.UTF8.GetString(frame.Data));
            // The payload is decoded as UTF-8 JSON. A null result, such as one from an empty
            // string, sends reply code 42 with payload 2 and skips the normal result.
            if (protocol == null)
            {
                msg.MsgType = MsgType.Error;
                base.SendToShowControl(msg);
                //模块对此发送"响应异常"应答帧
                PortSever.SendData<byte>(42, 2, PortVer);
                return;
            }
            // The details show the SSID, password and token as plain text in the display.
            msg.Details = $"SSID: {protocol.SSID}, Password: {protocol.Password}, Token: {protocol.Token}";
            base.SendToShowControl(msg);
            //发送对应请求应答帧
            PortSever.SendData<byte>(42, (byte)DataModel.SerialPortNetResult.Key, PortVer);
            #endregion
        }
    }
}
