/*
 * Sends data through DataHandler, and before each write posts a ComFrameMsgModel on the
 * SendMessageId token so a listener can show the outgoing data. The notice is labelled with the
 * resource text found under messageShowId. Raw byte arrays go out as given. The typed overloads
 * first turn the request into a payload, then wrap it in a frame with a fixed 0x55 0xAA header,
 * the version, one command byte and a length field, and send the frame's bytes. Failures are
 * logged with the MCU or module name chosen by IsMcuDebug.
 */
using System.IO.Ports;
using System.Text;
using System;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Util;

namespace Calrebex.Debugging.Common.Sever
{
    /// <summary>
    /// 公共服务类
    /// </summary>
    public class CommonSever : BaseSever
    {
        /// <summary>
        /// 发送数据
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public bool SendData(byte[] bytes)
        {
            // This notice carries the raw bytes unparsed and is posted before the write, so it
            // still appears if SendNoWait then returns false.
            ComFrameMsgModel para = new ComFrameMsgModel()
            {
                BareData = bytes,
                Description = SingletonInfo.GetInstance().globalresdic[messageShowId].ToString(),
                State = DataState.Send
            };
            Messenger.Default.Send<ComFrameMsgModel>(para, SendMessageId);
            return DataHandler.SendNoWait(bytes, 1);
        }

        /// <summary>
        /// 发送数据（数据为字节数组或null）
        /// </summary>
        public bool SendData(int cmd, byte[] req, byte[] version, DPCmdInfo cmdInfo = null) => SendData<byte[]>(cmd, req, version, cmdInfo);

        /// <summary>
        /// 发送数据
        /// </summary>
        /// <param name="cmd">命令</param>
        /// <param name="req">请求数据</param>
        /// <param name="version">版本</param>
        /// <returns></returns>
        public bool SendData<TReq>(int cmd, TReq req, byte[] version, DPCmdInfo cmdInfo = null)
        {
            try
            {
                bool result;
                byte[] data;
                // The payload depends on the type argument: a single byte becomes a one-byte
                // array, and byte[] is used as is, with null staying null. A string is UTF-8
                // encoded, and any other type is JSON-serialized and then UTF-8 encoded. A null
                // string or object gives a null payload.
                if (typeof(TReq) == typeof(byte))
                {
                    data = new byte[] { Convert.ToByte(req) };
                }
                else if (typeof(TReq) == typeof(byte[]))
                {
                    data = req as byte[];
                }
                else if (typeof(TReq) == typeof(string))
                {
                    data = req == null ? null : Encoding.UTF8.GetBytes(req.ToString());
                }
                else
                {
                    data = req == null ? null : Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(req));
                }
                var model = new ComFrameModel()
                {
                    Header = new byte[] { 0x55, 0xAA },
                    Version = version,
                    CMD = new byte[] { (byte)cmd },
                    DataLength = data == null ? new byte[2] : CommunicationHelper.CalculateLength(data.Length),
                    Data = data,

                };
                ComFrameMsgModel para = new ComFrameMsgModel()
                {
                    Data = model,
                    State = DataState.Send
                };

                // Details (the data point's id, name, type and shown value) are added only when
                // cmdInfo carries a DpCmd with a FunctionCmd. Description is the same resource
                // text in both branches.
                if (cmdInfo != null && cmdInfo.DpCmd?.FunctionCmd != null)
                {
                    para.Description = SingletonInfo.GetInstance().globalresdic[messageShowId].ToString();
                    para.Details = "dpid: " + cmdInfo.DpCmd.DataItem.Id + "\r\n" + "name: " + cmdInfo.DpCmd.DataItem.Name + "\r\n" + "type: " + cmdInfo.DpCmd.DataItem.Property.Type + "\r\n" + "value: " + cmdInfo.PropertyShow;
                }
                else
                {
                    para.Description = SingletonInfo.GetInstance().globalresdic[messageShowId].ToString();
                }
                Messenger.Default.Send<ComFrameMsgModel>(para, SendMessageId);
                result = DataHandler.SendNoWait(model.ConvertFrameToBytes().ToArray(), 1);
                if (!result)
                    GlobalParas.Log.Error((IsMcuDebug? GlobalParas.DebugMCUName: GlobalParas.DebugModuleName) + "-向串口写入数据失败，命令字为：" + model.CMD[0].ToString());
                return result;
            }
            catch (Exception ex)
            {
                // Any exception in building, labelling or sending the frame ends here, including a
                // resource key missing from globalresdic. It is logged, its message is posted for
                // display, and false is returned.
                GlobalParas.Log.Error((IsMcuDebug ? GlobalParas.DebugMCUName : GlobalParas.DebugModuleName) + $@"-向串口写入数据异常：{ex}");
                Messenger.Default.Send<string>(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
                return false;
            }

        }
    }
}
