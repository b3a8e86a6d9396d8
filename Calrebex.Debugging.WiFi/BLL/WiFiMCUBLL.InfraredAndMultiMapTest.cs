/*
 * Builds test frames and sends them through PortSever: an infrared frame listing the checked
 * signal keys, and a multi-map transfer that splits each map file into fixed-size chunks. Both
 * payloads start with the map server version byte and the session ID bytes from DataModel. The
 * multi-map transfer runs on a background task and sends one chunk at a time, calling
 * IsContinueTrans after each chunk to decide whether to go on. The shared fields isAtTransMulti,
 * isTransMultiOk and isCancelTransMulti track that transfer, and the two flags are reset when it
 * ends.
 */
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.Enum.WiFi;
using Calrebex.Debugging.Common.Model;
using Help = Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.BLL;

namespace Calrebex.Debugging.WiFi.BLL
{
    public partial class WiFiMCUBLL : BaseBLL
    {
        #region  红外测试
        /// <summary>
        /// 发送红外信号
        /// </summary>
        /// <param name="needSend">发送的红外信号内容的集合</param>
        public void SendInfraredSignal(List<CommonCheckModel<WiFiModuleFunctionsEnum>> needSend)
        {
            var data = new List<byte>();//协议数据内容
            data.Add((byte)DataModel.MapSeverVer);//数据版本D2.0新增
            data.AddRange(Help.Function.Int2ByteArray(DataModel.SessionID));

            // Only checked entries add a byte, in list order, so an empty or all-unchecked list
            // sends just the version and session header.
            needSend.ForEach(p =>
            {
                if (p.IsChecked)
                {
                    if (p.Key == 0)//当时空信号时，用255代替
                        data.Add(255);
                    else
                        data.Add((byte)p.Key);
                }
            });

            SendData(PortSever, (byte)FrameFlagEnum.InfraredTest, data.ToArray(), PortVer);

            GlobalParas.Log.Info(GlobalParas.DebugMCUName + "-" + Help.SingletonInfo.GetInstance().globalresdic["WiFiLog_11"]);
        }
        #endregion

        #region 多地图传输
        /// <summary>
        /// Returns at once while the transfer runs on a thread-pool task, so the caller learns of
        /// problems only through the log and Messenger messages.
        /// </summary>
        public void ComunccTest_MultiMap(List<Model.MultiMapModel> list)
        {
            Task.Run(() =>
            {
                // One buffer is reused for every chunk and is cleared after each chunk that
                // IsContinueTrans accepts.
                var data = new List<byte>();
                isAtTransMulti = true;
                try
                {
                    foreach (var m in list)
                    {
                        // Cancellation is checked before each file and again before each chunk, so
                        // a cancel takes effect at the next frame boundary.
                        if (IsCancelMultiMap())
                        {
                            return;
                        }
                        // A missing, null or empty file ends the whole transfer, skipping every
                        // later map in the list, while maps already sent stay sent.
                        if (!File.Exists(m.FilePath))
                        {
                            GlobalParas.Log.Info($"{GlobalParas.DebugMCUName}-多地图文件传输时，文件不存在，路径：{m.FilePath}");
                            Messenger.Default.Send(m.FilePath + "\r\n" + Help.SingletonInfo.GetInstance().globalresdic["Msg_MapFileNoExist"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                            return;
                        }


                        var content = Help.FileHelp.GetMapContent(m.FilePath);

                        if (content == null)
                        {
                            GlobalParas.Log.Info($"{GlobalParas.DebugMCUName}-多地图文件传输时，文件内容为空，路径：{m.FilePath}");
                            Messenger.Default.Send(m.FilePath + "\r\n" + Help.SingletonInfo.GetInstance().globalresdic["Msg_TransFileNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                            return;
                        }

                        if (content.Length == 0)
                        {
                            GlobalParas.Log.Info($"{GlobalParas.DebugMCUName}-多地图文件传输时，文件内容长度不为2的倍数，路径：{m.FilePath}");
                            Messenger.Default.Send(m.FilePath + "\r\n" + Help.SingletonInfo.GetInstance().globalresdic["Msg_No2Times"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                            return;
                        }
                        // Rounds up. For example, with 10 bytes and EveryLen 4, this gives 10/4 =
                        // 2, and the remainder 2 raises the count to 3 frames.
                        int count = content.Length / m.EveryLen;              //计算次数，当数据不完全时，再加1
                        if (content.Length % m.EveryLen != 0)
                            count++;

                        for (int i = 0; i < count; i++)
                        {
                            if (IsCancelMultiMap())
                            {
                                return;
                            }
                            // The shared reply flag is set back to null before each frame is built
                            // and sent.
                            isTransMultiOk = null;
                            data.Add((byte)DataModel.MapSeverVer);//数据版本D2.0新增
                            data.AddRange(Help.Function.Int2ByteArray(DataModel.SessionID));


                            data.Add((byte)m.MapId);//对应的地图类型
                            data.Add((byte)m.ProcessingMode.Key);//处理方式
                            // This is true only for the last chunk when the length is not a
                            // multiple of EveryLen. Continuing the example, i=2 gives 12 > 10, so
                            // the offset is 8 and the frame takes the last 2 bytes.
                            if ((i + 1) * m.EveryLen > content.Length)//当剩余数据不足时
                            {
                                data.AddRange(Help.Function.Int32toByte((count - 1) * m.EveryLen));//偏移量
                                data.AddRange(content.Skip((count - 1) * m.EveryLen).Take(content.Length - (count - 1) * m.EveryLen).ToArray());//数据
                            }
                            else
                            {
                                data.AddRange(Help.Function.Int32toByte((i * m.EveryLen)));//偏移量
                                data.AddRange(content.Skip(i * m.EveryLen).Take(m.EveryLen).ToArray());//数据
                            }

                            PortSever.SendData<byte[]>(48, data.ToArray(), PortVer);
                            // IsContinueTrans receives the frame just sent, and a false result
                            // ends the whole transfer.
                            bool isConti = IsContinueTrans(data.ToArray());
                            if (!isConti)
                            {
                                return;
                            }
                            data.Clear();

                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception lands here, including the DivideByZeroException thrown above
                    // when EveryLen is 0. It is logged and its message is shown.
                    GlobalParas.Log.Error(GlobalParas.DebugMCUName + "-多地图传输文件失败：" + ex?.ToString());
                    Messenger.Default.Send(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
                }
                finally
                {
                    // The finally block runs on every exit, including cancel and early returns, so
                    // the busy flag and a pending cancel request do not carry over to the next
                    // transfer.
                    isAtTransMulti = false;
                    isCancelTransMulti = false;
                }
            });
        }
        #endregion
    }
}
