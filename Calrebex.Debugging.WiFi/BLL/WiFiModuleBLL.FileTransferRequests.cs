/*
 * Interprets the WiFi module's file-transfer frames, where the first data byte selects a
 * sub-command from 0 to 8. Each frame is shown as a decoded description, and many are answered
 * with a frame sent through SendData(PortSever, 55, ...) whose first byte names the reply's
 * sub-command. Download runs as a sequence: sub-command 1 fixes packSize and builds fileList from
 * the checked files, 2 makes the first TransFileInfo call, and every successful 3 advances
 * currentPackageNo and then either calls it again or reports the end. Sub-command 4 sets interrupt
 * flags that the next 3 acts on, and 6 and 7 receive an upload into a file under
 * specifyProtocolDir.
 */
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Enum.WiFi;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Debugging.WiFi.Model;

namespace Calrebex.Debugging.WiFi.BLL
{
    /// <summary>
    /// WiFi模块下层业务处理
    /// </summary>
    public partial class WiFiModuleBLL : BaseBLL
    {

        #region 文件传输
        /// <summary>
        /// 文件传输Frame解析
        /// </summary>
        /// <param name="frame">ComFrameModel</param>
        private void RecvFileTransferAsync(ComFrameModel frame)
        {
            // Details always starts with the sub-command in upper-case hex, e.g. 3 gives "SubCmd:
            // 0x03". Each branch appends to it and sets Description from the shared resource
            // dictionary.
            ComFrameMsgModel msg = new ComFrameMsgModel()
            {
                Data = frame,
                Details = $"SubCmd: 0x{frame.Data[0].ToString("x2").ToUpper()}"
            };
            // A sub-command outside 0–8 matches no branch, so the frame is neither shown nor
            // answered.
            if (frame.Data[0] == 0)
            {
                #region 功能集参数
                msg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendNewFuncSetNotify"].ToString();
                // The bytes after the sub-command are UTF-8 JSON for the function set. OTAMethod
                // and Abv values other than 0 and 1 add nothing to Details.
                WiFiNewFuncSetModel setInfo = JsonConvert.DeserializeObject<WiFiNewFuncSetModel>(Encoding.UTF8.GetString(frame.Data.Skip(1).ToArray()));
                if (setInfo.OTAMethod == 0)
                {
                    msg.Details += $", Ota Method:{SingletonInfo.GetInstance().globalresdic["Dict_HaveStorageCache"]}";
                }
                else if (setInfo.OTAMethod == 1)
                {
                    msg.Details += $", Ota Method:{SingletonInfo.GetInstance().globalresdic["Dict_NoStorageCache"]}";
                }
                if (setInfo.Abv == 0)
                {
                    msg.Details += $", Function:{SingletonInfo.GetInstance().globalresdic["Dict_BleStatusClose"]}";
                }
                else if (setInfo.Abv == 1)
                {
                    msg.Details += $", Function:{SingletonInfo.GetInstance().globalresdic["Dict_BleStatusOpen"]}";
                }
                msg.Details += $"Buf的最小值：{setInfo.Buff}";
                //// 发送功能集应答
                base.SendToShowControl(msg);
                // The reply is sub-command 0x00 followed by the result chosen in
                // DataModel.NewFuncSetResult, sent after the display message.
                SendData(PortSever, 55, new byte[] { 0x00, (byte)DataModel.NewFuncSetResult.Key }, PortVer);
                #endregion
            }
            else if (frame.Data[0] == 1)
            {
                #region 下载通知
                msg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendDownloadNotify"].ToString();
                // Data[1] is the device's start decision: 0 agrees, 1 refuses with a reason in
                // Data[2], and anything else is shown as unknown and flagged as an error.
                if (frame.Data[1] == 0)
                {
                    msg.Details += $", Whether to start: {SingletonInfo.GetInstance().globalresdic["Dict_Agree"]}";
                    #region 文件包大小
                    // Data[2] is a size code mapped to packSize in bytes: 0→256, 1→512, 2→1024,
                    // 3→2048, 4→3072, 5→4096, 6→5120, 7→10240. A code above 7 leaves packSize at
                    // its previous value, which is then used to split the files.
                    if (frame.Data[2] == 0)
                    {
                        msg.Details += $", Pack Size: {SingletonInfo.GetInstance().globalresdic["Dict_Size0"]}";
                        packSize = 256;
                    }
                    else if (frame.Data[2] == 1)
                    {
                        msg.Details += $", Pack Size: {SingletonInfo.GetInstance().globalresdic["Dict_Size1"]}";
                        packSize = 512;
                    }
                    else if (frame.Data[2] == 2)
                    {
                        msg.Details += $", Pack Size: {SingletonInfo.GetInstance().globalresdic["Dict_Size2"]}";
                        packSize = 1024;
                    }
                    else if (frame.Data[2] == 3)
                    {
                        msg.Details += $", Pack Size: {SingletonInfo.GetInstance().globalresdic["Dict_Size3"]}";
                        packSize = 2048;
                    }
                    else if (frame.Data[2] == 4)
                    {
                        msg.Details += $", Pack Size: {SingletonInfo.GetInstance().globalresdic["Dict_Size4"]}";
                        packSize = 3072;
                    }
                    else if (frame.Data[2] == 5)
                    {
                        msg.Details += $", Pack Size: {SingletonInfo.GetInstance().globalresdic["Dict_Size5"]}";
                        packSize = 4096;
                    }
                    else if (frame.Data[2] == 6)
                    {
                        msg.Details += $"Pack Size: {SingletonInfo.GetInstance().globalresdic["Dict_Size6"]}";
                        packSize = 5120;
                    }
                    else if (frame.Data[2] == 7)
                    {
                        msg.Details += $", Pack Size: {SingletonInfo.GetInstance().globalresdic["Dict_Size7"]}";
                        packSize = 10240;
                    }
                    #endregion
                    //// 发送下载通知响应
                    base.SendToShowControl(msg);
                    // A new download resets both interrupt flags, the queue and the package
                    // counter, so nothing from an earlier or aborted transfer carries over.
                    // currentPackageOffset and fileByte are cleared instead whenever a file
                    // finishes, fails or is skipped.
                    interruptCurrTransfer = false;
                    interruptTransfer = false;
                    fileList.Clear();
                    currentPackageNo = 0;
                    // Only checked entries are queued, in the order of DataModel.FileList.
                    // fileList[0] is the file currently being sent, and finished or skipped files
                    // are removed from the front.
                    DataModel.FileList.ToList().ForEach(p =>
                    {
                        if (p.IsChecked) fileList.Add(p);
                    });
                    // With nothing checked the user is prompted and no file list is sent, so the
                    // device gets no answer to this notification.
                    if (fileList.Count <= 0)
                    {
                        // 发送文件列表错误
                        Messenger.Default.Send<string>("请选择需要传输的文件", GlobalMessageCmd.SendCommonMessageShow);
                        return;
                    }
                    // The five lists are filled in step below, so index i of each list describes
                    // the same file.
                    FileTransferModel fileModel = new FileTransferModel()
                    {
                        Names = new List<string>(),
                        ID = new List<int>(),
                        Lengths = new List<int>(),
                        Types = new List<int>(),
                        FileInfo = new List<string>()
                    };
                    foreach (WiFiFileTransferModel item in fileList)
                    {
                        fileModel.ID.Add(item.FileID);
                        fileModel.Names.Add(item.FileName);
                        fileModel.Lengths.Add(item.FileSize);
                        fileModel.Types.Add((int)item.FileType.Key);
                        // A null FileCustom is sent as an empty string, so FileInfo keeps one
                        // entry per file.
                        fileModel.FileInfo.Add(item.FileCustom ?? string.Empty);
                    }
                    fileModel.Number = fileList.Count();
                    fileModel.Operate = (int)DataModel.DownloadOper.Key;
                    fileModel.ExtInfo = DataModel.ExpandData;
                    //// 发送下载文件列表
                    List<byte> fileListByte = new List<byte>();
                    // The file list goes out as sub-command 0x02 followed by the UTF-8 JSON of
                    // fileModel.
                    fileListByte.Add(0x02);
                    fileListByte.AddRange(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(fileModel)));
                    SendData(PortSever, 55, fileListByte.ToArray(), PortVer);
                }
                else
                {
                    if (frame.Data[1] == 1)
                    {
                        msg.Details += $", Whether to start: {SingletonInfo.GetInstance().globalresdic["Dict_Refuse"]}";
                        #region 失败原因
                        // Refusal reasons 0–6 map to dictionary texts, and any other reason code
                        // adds nothing.
                        if (frame.Data[2] == 0)
                            msg.Details += $", Failed Reason: {SingletonInfo.GetInstance().globalresdic["Dict_DeviceShutdown"]}";
                        else if (frame.Data[2] == 1)
                            msg.Details += $", Failed Reason: {SingletonInfo.GetInstance().globalresdic["Dict_TransmissionTimeout"]}";
                        else if (frame.Data[2] == 2)
                            msg.Details += $", Failed Reason: {SingletonInfo.GetInstance().globalresdic["Dict_LowBattery"]}";
                        else if (frame.Data[2] == 3)
                            msg.Details += $", Failed Reason: {SingletonInfo.GetInstance().globalresdic["Dict_Overheat"]}";
                        else if (frame.Data[2] == 4)
                            msg.Details += $",Failed Reason: {SingletonInfo.GetInstance().globalresdic["Dict_FileTooBig"]}";
                        else if (frame.Data[2] == 5)
                            msg.Details += $", Failed Reason: {SingletonInfo.GetInstance().globalresdic["Dict_InsufficientSpace"]}";
                        else if (frame.Data[2] == 6)
                            msg.Details += $", Failed Reason: {SingletonInfo.GetInstance().globalresdic["Dict_EquipmentAbnormal"]}";
                        #endregion
                    }
                    else
                    {
                        // The message is marked as an error because the decision byte was neither
                        // agree (0) nor refuse (1). GetResultString receives that raw byte
                        // together with a fallback key.
                        msg.Details += $", {GetResultString(frame.Data[1], "Dict_Unknown")}";
                        msg.MsgType = Common.Enum.MsgType.Error;
                    }
                    //// 发送文件下载状态返回
                    base.SendToShowControl(msg);
                }
                #endregion
            }
            else if (frame.Data[0] == 2)
            {
                #region 下载准备阶段反馈（中间）
                msg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendDownloadInfoSyn"].ToString();
                // Result 0 is shown as success, 1 as a failure (error) and any other value as a
                // warning.
                if (frame.Data[1] == 0)
                    msg.Details += $", {GetResultString(frame.Data[1], "Dict_Success")}";
                else if (frame.Data[1] == 1)
                {
                    msg.Details += $", {GetResultString(frame.Data[1], "Dict_Fail")}";
                    msg.MsgType = Common.Enum.MsgType.Error;
                }
                else
                {
                    msg.Details += $", {GetResultString(frame.Data[1], "Dict_Unknown")}";
                    msg.MsgType = Common.Enum.MsgType.Waring;
                }
                //// 发送信息同步反馈
                base.SendToShowControl(msg);
                // Sending starts on a pool thread whenever fileList still holds files. The result
                // byte only changes how the message is shown, and this handler returns at once.
                if (fileList.Count <= 0) return;
                //// 传输文件
                Task.Run(() =>
                {
                    TransFileInfo();
                });
                #endregion
            }
            else if (frame.Data[0] == 3)
            {
                #region 传输文件过程
                msg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendDownloadTransfer"].ToString();
                // A non-zero result drops the current file's progress: the package number, offset
                // and buffered bytes are cleared. fileList keeps the file and no further package
                // is started, because the handler returns right after showing the message.
                if (frame.Data[1] != 0)
                {
                    msg.Details += $", {GetResultString(frame.Data[1], "Dict_Fail")}";
                    msg.MsgType = Common.Enum.MsgType.Error;
                    currentPackageNo = 0;
                    currentPackageOffset = 0;
                    fileByte = null;
                }
                else
                {
                    msg.Details += $", {GetResultString(frame.Data[1], "Dict_Success")}";
                }
                //// 发送文件传输过程反馈
                base.SendToShowControl(msg);
                if (frame.Data[1] != 0) return;
                if (fileList.Count <= 0)
                {
                    currentPackageNo = 0;
                    currentPackageOffset = 0;
                    fileByte = null;
                }
                else
                {
                    // Interrupt flags set by sub-command 4 take effect here, at the next
                    // successful acknowledgement. interruptCurrTransfer drops only the head file,
                    // while interruptTransfer empties the whole list, which then leads to the
                    // end-of-transfer report below.
                    if (interruptCurrTransfer)
                    {
                        fileList.RemoveAt(0);
                        currentPackageNo = 0;
                        currentPackageOffset = 0;
                        fileByte = null;
                    }
                    else if (interruptTransfer) // 终止传输
                    {
                        fileList.Clear();
                    }
                    else
                    {
                        // currentPackageNo counts acknowledged packages and is compared with the
                        // package count, the ceiling of fileByte.Length / packSize. For a
                        // 1300-byte file and packSize 512, 1300 / 512 = 2 with remainder 276, so
                        // there are 3 packages and the third acknowledgement removes the file. If
                        // fileByte is null the lifted comparison is false, so the file stays at
                        // the head.
                        if (++currentPackageNo == (fileByte?.Length / packSize + (fileByte?.Length % packSize > 0 ? 1 : 0)))
                        {
                            fileList.RemoveAt(0);
                            currentPackageNo = 0;
                            currentPackageOffset = 0;
                            fileByte = null;
                        }
                    }
                    // When no file remains, the transfer result is reported as 0x08, 0x01 and the
                    // result key. Then comes 0x00 on Success or the failure reason on Fail, and
                    // any other result key sends no fourth byte.
                    if (fileList.Count <= 0)
                    {
                        currentPackageNo = 0;
                        currentPackageOffset = 0;
                        fileByte = null;
                        List<byte> data = new List<byte>();
                        data.AddRange(new byte[] {
                            0x08,
                            0x01
                        });
                        data.Add((byte)DataModel.TranFeedbackResult.Key);
                        if (DataModel.TranFeedbackResult.Key == FileResultType.Success)
                            data.Add(0x00);
                        else if (DataModel.TranFeedbackResult.Key == FileResultType.Fail)
                            data.Add((byte)DataModel.TranFeedbackFailed.Key);
                        //// 发送文件传输结果
                        SendData(PortSever, 55, data.ToArray(), PortVer);
                    }
                    else
                    {
                        //// 传输文件
                        Task.Run(() =>
                        {
                            // Otherwise the next package, of the same file or the following one,
                            // is sent from a pool thread.
                            TransFileInfo();
                        });
                    }
                }
                #endregion
            }
            else if (frame.Data[0] == 4)
            {
                #region 文件传输中断
                msg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendInterUpdate"].ToString();
                List<byte> data = new List<byte>();
                // The reply repeats sub-command 0x04 and the requested operation Data[1], followed
                // by a third byte. That byte is the status for a query (2) and the configured
                // update result otherwise.
                data.AddRange(new byte[] {
                    0x04,
                    frame.Data[1]
                });
                // Operation 2 only asks for status. It records the type as InterruptCurrFile but
                // sets no flag, so the transfer goes on.
                if (frame.Data[1] == 2)
                {
                    msg.Details += $", Ret: {SingletonInfo.GetInstance().globalresdic["Dict_GetCurrentStatus"]}";
                    DataModel.TranUpdateType.Key = FileInterruptUpdateType.InterruptCurrFile;
                    data.Add((byte)DataModel.TranUpdateStatus.Key);
                }
                else
                {
                    if (frame.Data[1] == 0)
                    {
                        msg.Details += $", Ret: {SingletonInfo.GetInstance().globalresdic["Dict_Interrupt"]}";
                        // Setting a flag stops nothing immediately; the sub-command 3 branch reads
                        // it at the next acknowledgement.
                        interruptTransfer = true;
                        DataModel.TranUpdateType.Key = FileInterruptUpdateType.Interrupt;
                    }
                    else if (frame.Data[1] == 1)
                    {
                        msg.Details += $", Ret: {SingletonInfo.GetInstance().globalresdic["Dict_InterruptCurrFile"]}";
                        interruptCurrTransfer = true;
                        DataModel.TranUpdateType.Key = FileInterruptUpdateType.InterruptCurrFile;
                    }
                    data.Add((byte)DataModel.TranUpdateResult.Key);
                    // If the configured answer is Fail the interrupt is refused, so both flags are
                    // cleared and the transfer continues as before.
                    if (DataModel.TranUpdateResult.Key == FileResultType.Fail)
                    {
                        interruptTransfer = false;
                        interruptCurrTransfer = false;
                    }
                    // Data[2] is shown as a reason using the same 0–6 codes as the refusal path,
                    // and other codes add nothing.
                    if (frame.Data[2] == 0)
                        msg.Details += $", Failed Reason: {SingletonInfo.GetInstance().globalresdic["Dict_DeviceShutdown"]}";
                    else if (frame.Data[2] == 1)
                        msg.Details += $", Failed Reason: {SingletonInfo.GetInstance().globalresdic["Dict_TransmissionTimeout"]}";
                    else if (frame.Data[2] == 2)
                        msg.Details += $", Failed Reason: {SingletonInfo.GetInstance().globalresdic["Dict_LowBattery"]}";
                    else if (frame.Data[2] == 3)
                        msg.Details += $", Failed Reason: {SingletonInfo.GetInstance().globalresdic["Dict_Overheat"]}";
                    else if (frame.Data[2] == 4)
                        msg.Details += $", Failed Reason: {SingletonInfo.GetInstance().globalresdic["Dict_FileTooBig"]}";
                    else if (frame.Data[2] == 5)
                        msg.Details += $", Failed Reason: {SingletonInfo.GetInstance().globalresdic["Dict_InsufficientSpace"]}";
                    else if (frame.Data[2] == 6)
                        msg.Details += $", Failed Reason: {SingletonInfo.GetInstance().globalresdic["Dict_EquipmentAbnormal"]}";
                }
                //// 发送文件传输中断返回
                base.SendToShowControl(msg);
                //// 发送文件传输中断反馈
                SendData(PortSever, 55, data.ToArray(), PortVer);
                #endregion
            }
            else if (frame.Data[0] == 5)
            {
                #region 指令执行返回
                msg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendExcuteResFeedback"].ToString();
                // The file ID is the four bytes at offsets 2–5, converted by Function.BytetoIn32;
                // byte 1 is not read.
                msg.Details += $", File ID: {Function.BytetoIn32(frame.Data.Skip(2).Take(4).ToArray())}";
                // Data[6] is the report type: 0 finished, 1 in progress, 2 failed. For type 1 the
                // percentage is Data[7], or 0 via FirstOrDefault if the frame is shorter. For type
                // 2 the reason is in Data[7].
                if (frame.Data[6] == 0)
                {
                    msg.Details += $", Type: {SingletonInfo.GetInstance().globalresdic["Dict_ExcuteFinish"]}";
                }
                else if (frame.Data[6] == 1)
                {
                    msg.Details += $", Type: {SingletonInfo.GetInstance().globalresdic["Dict_Excuting"]}, Percent:{frame.Data.Skip(7).Take(1).FirstOrDefault()}";
                }
                else if (frame.Data[6] == 2)
                {
                    msg.Details += $", Type: {SingletonInfo.GetInstance().globalresdic["Dict_ReportFailed"]}";
                    if (frame.Data[7] == 0)
                        msg.Details += $", Failed Reason: {SingletonInfo.GetInstance().globalresdic["Dict_DeviceShutdown"]}";
                    else if (frame.Data[7] == 1)
                        msg.Details += $", Failed Reason: {SingletonInfo.GetInstance().globalresdic["Dict_TransmissionTimeout"]}";
                    else if (frame.Data[7] == 2)
                        msg.Details += $", Failed Reason: {SingletonInfo.GetInstance().globalresdic["Dict_LowBattery"]}";
                    else if (frame.Data[7] == 3)
                        msg.Details += $", Failed Reason: {SingletonInfo.GetInstance().globalresdic["Dict_Overheat"]}";
                    else if (frame.Data[7] == 4)
                        msg.Details += $", Failed Reason: {SingletonInfo.GetInstance().globalresdic["Dict_FileTooBig"]}";
                    else if (frame.Data[7] == 5)
                        msg.Details += $", Failed Reason: {SingletonInfo.GetInstance().globalresdic["Dict_InsufficientSpace"]}";
                    else if (frame.Data[7] == 6)
                        msg.Details += $", Failed Reason: {SingletonInfo.GetInstance().globalresdic["Dict_EquipmentAbnormal"]}";
                }
                //// 发送指令执行返回
                base.SendToShowControl(msg);
                //// 发送指令执行返回响应
                SendData(PortSever, 55, new byte[] { 0x05, (byte)DataModel.ExcuteFeedbackRes.Key }, PortVer);
                #endregion
            }
            else if (frame.Data[0] == 6)
            {
                #region 文件上传通知
                // Clearing filePath makes the next sub-command 7 frame start a new file rather
                // than append to one left from an earlier upload.
                filePath = string.Empty;
                msg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendUploadNotify"].ToString();
                // The rest of the frame is UTF-8 JSON. The loop lists info.Number entries from
                // info.Files and puts a CRLF after each one, so every file appears on its own
                // line.
                var info = JsonConvert.DeserializeObject<FileUploadModel>(Encoding.UTF8.GetString(frame.Data.Skip(1).ToArray()));
                msg.Details += $", File Number:{info.Number}";
                if (!string.IsNullOrEmpty(info.ExtInfo)) msg.Details += $", Ext Info:{info.ExtInfo}";
                msg.Details += "\r\n";
                for (int i = 0; i < info.Number; i++)
                {
                    msg.Details += $"File ID: {info.Files[i].ID}, File Name: {info.Files[i].Name}, File Length:{info.Files[i].Length}, " +
                        $"File Type:{info.Files[i].Type}";
                    if (!string.IsNullOrEmpty(info.Files[i].FileInfo)) msg.Details += $", File Info:{info.Files[i].FileInfo}";
                    msg.Details += "\r\n";
                }
                //// 发送文件上传返回
                base.SendToShowControl(msg);
                // The answer is 0x06 plus DataModel.FileUploadResult, whatever files were
                // announced.
                SendData(PortSever, 55, new byte[] { 0x06, (byte)DataModel.FileUploadResult.Key }, PortVer);
                #endregion
            }
            else if (frame.Data[0] == 7)
            {
                #region 文件上传传输过程
                msg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendUploadTransfer"].ToString();
                // Data[1] is the file ID, Data[2..5] the package offset, and the payload starts at
                // byte 6. The offset is only displayed, because payloads are appended in the order
                // they arrive.
                msg.Details += $", File ID:{frame.Data[1]}, Current Package Offset:{Function.BytetoIn32(frame.Data.Skip(2).Take(4).ToArray())}";
                base.SendToShowControl(msg);
                List<byte> data = new List<byte>();
                data.Add(0x07);
                // Saved files are named File_{id}_{timestamp}, so splitting the name on '_' puts
                // the ID at index 1.
                var fn = Path.GetFileName(filePath)?.Split('_');
                // The empty check must come first: an empty path splits into a single element and
                // fn[1] would throw. A different ID starts a new file, e.g. a current File_3_…
                // path with Data[1] = 4 gives a new File_4_… path.
                if (string.IsNullOrEmpty(filePath) || fn[1] != frame.Data[1].ToString())
                    filePath = Path.Combine(specifyProtocolDir, $"File_{frame.Data[1]}_{DateTime.Now.ToString("yyyyMMddHHmmssfff")}");
                // The payload is written only when the configured result is Success. It is
                // appended, with the file created on the first write, and acknowledged with 0x07
                // 0x00 0x00. Otherwise nothing is written and the reply is 0x07 0x01 plus the
                // failure reason.
                if (DataModel.FileTransferResult.Key == FileResultType.Success)
                {
                    using (FileStream fs = new FileStream(filePath, FileMode.Append))
                    {
                        fs.Write(frame.Data.Skip(6).ToArray(), 0, frame.Data.Length - 6);
                        fs.Flush(); fs.Close();
                    }
                    data.AddRange(new byte[] { 0x00, 0x00 });
                }
                else
                {
                    data.AddRange(new byte[] { 0x01, (byte)DataModel.TranFailedReason.Key });
                }
                //// 发送文件上传传输响应
                SendData(PortSever, 55, data.ToArray(), PortVer);
                #endregion
            }
            else if (frame.Data[0] == 8)
            {
                // Sub-command 8 is only shown; no reply is sent.
                msg.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendDownloadTransferFeedback"].ToString();
                base.SendToShowControl(msg);
            }
        }
        #endregion
    }
}
