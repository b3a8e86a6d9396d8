/*
 * Shows a live, colour-coded log of frame messages for either the MCU or the module side. On load
 * it subscribes through MvvmLight's Messenger, picking the token from the control's Name and the
 * message type from FuncType. Each message is kept in a typed list, turned into hex text, logged
 * if it was sent, and then built on the UI thread into a Paragraph of the FlowDocument. A
 * plain-text copy goes into saveMsgList at the same time. The document, saveMsgList and the typed
 * list are trimmed together once GlobalParas.MaxShowNum is reached. Buttons clear all three, save
 * the text copy to a file on a background task, or open ShowDataWin with the typed list.
 */
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Util;

namespace Calrebex.Debugging.Common.View.Controls
{
    /// <summary>
    /// 主界面左侧展示区域的内容
    /// </summary>
    public partial class MainShowMsgUC : UserControl
    {
        /// <summary>
        /// Set by MainPage.SetMainShowMsgDataType before Loaded. While it stays None the control
        /// subscribes to nothing and both typed lists stay null.
        /// </summary>
        public DebugHelperType FuncType = DebugHelperType.None;
        /// <summary>
        /// 保存n条消息
        /// </summary>
        private List<string> saveMsgList = new List<string>();

        /// <summary>
        /// Only one of these two lists is created, in UserControl_Loaded, and the other stays null;
        /// later code tells them apart by that null check. The oldest entry is removed together
        /// with the oldest document block and saveMsgList entry.
        /// </summary>
        private List<FrameShowModel<ComFrameModel>> comList;
        private List<FrameShowModel<ZigBeeFrameModel>> zigBeeList;
        //是MCU还是Module
        bool isUsedByMCU = true;
        //把构造Inlines的过程集中统一放在这块
        private StringBuilder runBuilder = new StringBuilder();
        public MainShowMsgUC()
        {
            InitializeComponent();
        }

        #region 监听串口窗口传过来的数据
        /// <summary>
        /// 窗口加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            if (FuncType == DebugHelperType.None)
                return;
            // Case-insensitive "starts with mcu" test. For "MCUShowMsgUC" IndexOf returns 0, so
            // the result is true. For "ModuleMCUShowMsgUC" IndexOf returns 6, so the result is
            // false and the module token is used.
            isUsedByMCU = this.Name.ToLower().IndexOf("mcu") == 0;
            string regStr = isUsedByMCU ? GlobalMessageCmd.MCUMainShowMsgCmd : GlobalMessageCmd.ModuleMainShowMsgCmd;
            if (FuncType == DebugHelperType.ZigBee)
            {
                // The token limits delivery to messages sent with regStr. Registering with this as
                // recipient lets Unloaded remove the subscription.
                Messenger.Default.Register<ZigBeeFrameMsgModel>(this, regStr, (msg) => ShowZigBeeFrameMsg(msg));
                zigBeeList = new List<FrameShowModel<ZigBeeFrameModel>>();
            }
            else
            {
                Messenger.Default.Register<ComFrameMsgModel>(this, regStr, (msg) => ShowFrameMsg(msg));
                comList = new List<FrameShowModel<ComFrameModel>>();
            }
        }

        /// <summary>
        /// 展示ZIBBEE消息
        /// </summary>
        /// <param name="msg"></param>
        private void ShowZigBeeFrameMsg(ZigBeeFrameMsgModel msg)
        {
            zigBeeList.Add(msg);
            // A null Data means the raw BareData bytes are shown as hex. Otherwise the frame is
            // re-serialised with the Length and Crc field flags before being converted to hex and
            // trimmed.
            string frame = msg.Data == null ? Function.ByteToHexStr(msg.BareData) : Function.ByteToHexStr(CommunicationHelper.ConvertFrameToBytes(msg.Data, Calrebex.Module.FrameFieldType.Length | Calrebex.Module.FrameFieldType.Crc)).Trim();
            ShowMsg(frame, msg.Description, msg.Details, msg.Timestamp, msg.MsgType, msg.State == DataState.Send, msg.IsFileTransfer);
        }

        /// <summary>
        /// 展示AT消息
        /// </summary>
        /// <param name="msg"></param>
        private void ShowFrameMsg(ComFrameMsgModel msg)
        {
            comList.Add(msg);
            // Same hex conversion as the ZigBee path, applied to a ComFrameMsgModel.
            string frame = msg.Data == null ? Function.ByteToHexStr(msg.BareData) : Function.ByteToHexStr(CommunicationHelper.ConvertFrameToBytes(msg.Data, Calrebex.Module.FrameFieldType.Length | Calrebex.Module.FrameFieldType.Crc)).Trim();
            ShowMsg(frame, msg.Description, msg.Details, msg.Timestamp, msg.MsgType, msg.State == DataState.Send, msg.IsFileTransfer);
        }

        /// <summary>
        /// 展示
        /// </summary>
        /// <param name="frame"></param>
        /// <param name="description"></param>
        /// <param name="details"></param>
        /// <param name="time"></param>
        /// <param name="type"></param>
        /// <param name="isSend"></param>
        /// <param name="isFileTransfer"></param>
        private void ShowMsg(string frame, string description, string details, DateTime time, MsgType type, bool isSend, bool isFileTransfer)
        {
            // Only outgoing frames are written to the log, prefixed with the MCU or module debug
            // name.
            if (isSend)
            {
                GlobalParas.Log.Info((isUsedByMCU ? GlobalParas.DebugMCUName : GlobalParas.DebugModuleName) + "-发送的串口数据为：" + frame);
            }
            // Formats the time to hundredths of a second with the ff specifier.
            string timeStr = "[" + time.ToString("yyyy/MM/dd HH:mm:ss.ff") + "]";
            // The sleep blocks the thread that delivered the message, before any UI work is
            // queued. It spaces successive messages by 20 ms during file transfer and by 5 ms
            // otherwise.
            if (isFileTransfer)
                Thread.Sleep(20);
            else
                Thread.Sleep(5);
            // InvokeAsync queues the rendering onto the control's dispatcher, so messages can
            // arrive on any thread. Work queued at the same priority runs in order.
            this.Dispatcher.InvokeAsync(() =>
            {
                // Plain-text form kept for saving: description and timestamp, then details and
                // frame when present. A blank line is appended to separate entries.
                string str = description + "           " + timeStr + "\r\n";
                if (!string.IsNullOrEmpty(details))
                    str += details + "\r\n";
                if (!string.IsNullOrEmpty(frame))
                    str += frame + "\r\n";

                saveMsgList.Add(str + "\r\n");

                // Colour choice used throughout: Default gives the normal brush, Waring gives the
                // warning brush, and every other MsgType gives the error brush.
                var para = new Paragraph()
                {
                    Foreground = type == MsgType.Default ? GlobalParas.FrameNormalColor : (type == MsgType.Waring ? GlobalParas.FrameWarnColor : GlobalParas.FrameErrorColor),
                    FontWeight = FontWeights.Regular,
                    FontSize = 12,
                    Padding = new System.Windows.Thickness(0, 10, 0, 0),
                    LineHeight = 1
                };
                var circle = new Run("●")
                {
                    Foreground = type == MsgType.Default ? GlobalParas.CircleNormalColor : (type == MsgType.Waring ? GlobalParas.DescWarnColor : GlobalParas.DescErrorColor),
                    FontSize = 14,
                    FontWeight = FontWeights.Regular
                };
                para.Inlines.Add(circle);
                // TitleTxt acts as a measuring box: setting Text lets its wrapped lines be read
                // back with LineCount and GetLineText. The first line gets one leading space and
                // continuation lines get three.
                TitleTxt.Text = description;
                for (int i = 0; i < TitleTxt.LineCount; i++)
                {
                    var run = new Run((i == 0 ? " " : "   ") + TitleTxt.GetLineText(i))
                    {
                        FontSize = 14,
                        Foreground = type == MsgType.Default ? GlobalParas.DescNormalColor : (type == MsgType.Waring ? GlobalParas.DescWarnColor : GlobalParas.DescErrorColor)
                    };
                    para.Inlines.Add(run);
                    // After the last title line the timestamp run is added, plus an extra
                    // LineBreak, so the header ends with two breaks.
                    if (i + 1 == TitleTxt.LineCount)
                    {
                        var timerun = new Run("             " + timeStr)
                        {
                            FontSize = 10,
                            Foreground = type == MsgType.Default ? GlobalParas.TimeNormalColor : (type == MsgType.Waring ? GlobalParas.TimeWarnColor : GlobalParas.TimeErrorColor)
                        };
                        para.Inlines.Add(timerun);
                        para.Inlines.Add(new LineBreak());
                    }

                    para.Inlines.Add(new LineBreak());
                }

                // Starts the body text from an empty builder.
                ClearRunBuilder();
                if (!string.IsNullOrEmpty(details))
                {
                    ContentTxt.Text = details;
                    for (int i = 0; i < ContentTxt.LineCount; i++)
                    {
                        runBuilder.Append("    " + ContentTxt.GetLineText(i));
                        // GetLineText keeps a hard line end, so a newline is added only for lines
                        // that ended by wrapping. Frame lines below always get one.
                        if (!ContentTxt.GetLineText(i).EndsWith("\r\n"))
                            runBuilder.Append("\r\n");
                    }
                }
                if (!string.IsNullOrEmpty(frame))
                {
                    ContentTxt.Text = frame;
                    for (int i = 0; i < ContentTxt.LineCount; i++)
                    {
                        runBuilder.Append("    " + ContentTxt.GetLineText(i));
                        runBuilder.Append("\r\n");
                    }
                }
                if (runBuilder.Length > 0)
                    para.Inlines.Add(new Run(runBuilder.ToString()));

                MsgRtx.BeginChange();
                // When the cap is reached, the oldest block, text copy and typed entry are removed
                // together so their indexes stay aligned.
                if (FlowDocumentBox.Blocks.Count >= GlobalParas.MaxShowNum)
                {
                    FlowDocumentBox.Blocks.Remove(FlowDocumentBox.Blocks.FirstBlock);
                    saveMsgList.RemoveAt(0);
                    if (comList != null)
                        comList.RemoveAt(0);
                    else if (zigBeeList != null)
                        zigBeeList.RemoveAt(0);
                }
                FlowDocumentBox.Blocks.Add(para);
                // Scrolls to the newly added paragraph. BeginChange and EndChange group the edits
                // into one change.
                MsgRtx.ScrollToEnd();
                MsgRtx.EndChange();
                // Empties the builder again so it holds no text between messages.
                ClearRunBuilder();
            });
        }

        /// <summary>
        /// 窗口关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Removes every Messenger registration held by this control.
            Messenger.Default.Unregister(this);
        }
        #endregion

        #region 左侧操作
        /// <summary>
        /// 清空左侧数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CleanBtn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Clears the text copies, the displayed blocks and whichever typed list exists.
            saveMsgList.Clear();
            MsgRtx.Document.Blocks.Clear();
            comList?.Clear();
            zigBeeList?.Clear();
        }

        /// <summary>
        /// 左侧数据保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SaveBtn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (saveMsgList.Count == 0)
            {
                // Sends the localised "nothing to save" text under the common message-show token.
                Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_NoRecordToSave"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }
            System.Windows.Forms.SaveFileDialog FileDialog = new System.Windows.Forms.SaveFileDialog()
            {
               Filter= "|*.txt",
            };
            if (FileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The snapshot lets the background write proceed while the UI thread keeps adding
                // to saveMsgList.
                List<string> msgList = new List<string>(saveMsgList);
                Task.Run(() =>
                {
                    FileStream fs = null;
                    StreamWriter sw = null;
                    try
                    {
                        // FileMode.Create creates or truncates the file. The StreamWriter then
                        // appends to the now-empty file, so the result overwrites any earlier
                        // contents.
                        fs = new FileStream(FileDialog.FileName, FileMode.Create);
                        fs.Close();
                        fs = null;
                        sw = new StreamWriter(FileDialog.FileName, true);
                        // Each entry already ends with its own line breaks, so entries are written
                        // as-is.
                        msgList.ForEach(p => sw.Write(p));
                        sw.Close();
                        sw = null;
                        Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_SaveSuccess"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                    }
                    catch (Exception ex)
                    {
                        GlobalParas.Log.Error("保存左侧展示信息错误：" + ex);
                        Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_SaveError"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                    }
                    finally
                    {
                        // Closes whichever stream is still open if an exception interrupted the
                        // try block.
                        if (sw != null)
                        {
                            sw.Close();
                            sw = null;
                        }
                        if (fs != null)
                        {
                            fs.Close();
                            fs = null;
                        }
                    }
                });
            }
        }

        /// <summary>
        /// 解析数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShowDataBtn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Non-modal window owned by the containing window and centred on it. The ZigBee list
            // is passed if it has entries, otherwise the Com list. If both are empty the window
            // opens without a list.
            View.Windows.ShowDataWin win = new Windows.ShowDataWin();
            win.Owner = Window.GetWindow(this);
            win.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            if (zigBeeList?.Count > 0)
                win.ShowList(zigBeeList);
            else if (comList?.Count > 0)
                win.ShowList<FrameShowModel<ComFrameModel>>(comList);
            win.Show();
        }
        #endregion

        /// <summary>
        /// Clears the shared StringBuilder used to build body runs. It does nothing when the
        /// builder is null or already empty.
        /// </summary>
        private void ClearRunBuilder()
        {
            if (runBuilder == null)
                return;
            if (runBuilder.Length > 0)
            {
                runBuilder.Clear();
            }
        }
    }
}
