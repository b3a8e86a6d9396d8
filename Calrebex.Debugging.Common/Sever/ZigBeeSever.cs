/*
 * Writes data to the serial link, first publishing each outgoing item under SendMessageId so
 * listeners can show it. Raw bytes go out unframed through DataHandler; the generic path converts
 * a payload to bytes, wraps it in a ZigBeeFrameModel and writes through FrameHandler, turning
 * failures into a logged false.
 */
using System;
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Util;

namespace Calrebex.Debugging.Common.Sever
{
    public class ZigBeeSever : BaseSever
    {
        /// <summary>
        /// Raw path has no try block, so an exception from the resource lookup or the write reaches
        /// the caller.
        /// </summary>
        public bool SendData(byte[] bytes)
        {
            var zigBeeFrameMsgModel = new ZigBeeFrameMsgModel
            {
                BareData = bytes,
                Description = SingletonInfo.GetInstance().globalresdic[messageShowId].ToString(),
                State = DataState.Send
            };
            Messenger.Default.Send(zigBeeFrameMsgModel, SendMessageId);
            return DataHandler.SendNoWait(bytes, 1);
        }
        public bool SendData(int cmd, byte[] req, byte[] version, byte[] serialNumber, DPCmdInfo cmdInfo = null, bool isActiveWakeUp = false) => SendData<byte[]>(cmd, req, version, serialNumber, cmdInfo, isActiveWakeUp);

        public bool SendData<TReq>(int cmd, TReq req, byte[] version, byte[] serialNumber, DPCmdInfo cmdInfo = null, bool isActiveWakeUp = false)
        {
            bool result;
            try
            {
                byte[] _data = null;
                // TReq picks the conversion: byte becomes a one-byte array, byte[] is used as
                // given, string is UTF-8 encoded, and any other type is serialized to JSON first,
                // so "ab" gives 0x61 0x62. A null request gives null data.
                if (typeof(TReq) == typeof(byte))
                {
                    _data = new[] { Convert.ToByte(req) };
                }
                else if (typeof(TReq) == typeof(byte[]))
                {
                    _data = req as byte[];
                }
                else if (typeof(TReq) == typeof(string))
                {
                    _data = req == null ? null : System.Text.Encoding.UTF8.GetBytes(req.ToString());
                }
                else
                {
                    _data = req == null ? null : System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(req));
                }

                // The wake-up flag puts seven 0x00 bytes before the 0x55 0xAA header. Only the low
                // byte of cmd is kept, so 0x153 becomes 0x53. Null data gives two zero length
                // bytes; otherwise the length comes from CalculateLength with 2.
                var zigBeeFrameModel = new ZigBeeFrameModel
                {
                    Header = isActiveWakeUp ? new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x55, 0xAA } : new byte[] { 0x55, 0xaa },
                    Version = version,
                    SerialNumber = serialNumber,
                    CMD = new[] { (byte)cmd },
                    DataLength = _data == null ? new byte[2] : _data.Length.CalculateLength(2),
                    Data = _data
                };
                var zigBeeFrameMsgModel = new ZigBeeFrameMsgModel
                {
                    Data = zigBeeFrameModel,
                    State = DataState.Send
                };
                // Details are added only when cmdInfo has a DP command with FunctionCmd set; both
                // branches set the same description.
                if (cmdInfo != null && cmdInfo.DpCmd?.FunctionCmd != null)
                {
                    zigBeeFrameMsgModel.Description = SingletonInfo.GetInstance().globalresdic[messageShowId].ToString();
                    zigBeeFrameMsgModel.Details = "dpid: " + cmdInfo.DpCmd.DataItem.Id + "\r\n" +
                        "name: " + cmdInfo.DpCmd.DataItem.Name + "\r\n" +
                        "type: " + cmdInfo.DpCmd.DataItem.Property.Type + "\r\n" +
                        "value: " + cmdInfo.PropertyShow;
                }
                else
                {
                    zigBeeFrameMsgModel.Description = SingletonInfo.GetInstance().globalresdic[messageShowId].ToString();
                }
                Messenger.Default.Send(zigBeeFrameMsgModel, SendMessageId);
                var sendRlt = FrameHandler.SendNoWait(zigBeeFrameModel, 1);
                // The command byte is appended in decimal, so 0x53 is logged as 83.
                if (!sendRlt)
                    GlobalParas.Log.Error((IsMcuDebug ? GlobalParas.DebugMCUName : GlobalParas.DebugModuleName) + "-向串口写入数据失败，命令字为：" + zigBeeFrameModel.CMD[0]);
                result = sendRlt;
            }
            catch (Exception ex)
            {
                // Any exception from conversion, framing or sending is logged here, its message is
                // sent for display under SendCommonMessageShow, and false is returned in place of
                // a throw.
                GlobalParas.Log.Error((IsMcuDebug ? GlobalParas.DebugMCUName : GlobalParas.DebugModuleName) + "-向串口写入数据异常：" + ex);
                Messenger.Default.Send(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
                result = false;
            }
            return result;
        }
    }
}
