/*
 * Decodes the file-transfer frames that the module forwards, in the WiFi MCU debugging logic, and
 * answers some of them. The sub-command byte at frame.Data[0] picks a case, and each case builds a
 * display record with a localized description and details and passes it to SendToShowControl.
 * Download frames (notify, info sync, transfer) are answered over PortSever with command 55, using
 * reply values the user chose in DataModel, and the transfer packets are appended to a file under
 * specifyProtocolDir. Upload frames drive TransFileInfo on background tasks through shared state:
 * fileList, fileByte, currentPackageNo, currentPackageOffset, packSize and the two interrupt flags
 * that UpdateStatusNotify sets.
 */
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Enum.WiFi;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Model.Frame;

namespace Calrebex.Debugging.WiFi.BLL
{
    public partial class WiFiMCUBLL : BaseBLL
    {
        /// <summary>
        /// 接受文件传输转发来的数据
        /// </summary>
        /// <param name="frame"></param>
        private void RecvFileTransfer(ComFrameModel frame)
        {
            // Wraps the raw frame so the display can show the bytes beside the Description and
            // Details text that each case fills in.
            ComFrameMsgModel showModel = new ComFrameMsgModel()
            {
                Data = frame
            };

            // While an MCU OTA is running, no frame is decoded, shown or answered; only a common
            // message is broadcast through the MVVM Light Messenger.
            if (isMCUOTA)
            {
                Messenger.Default.Send("MCU在OTA中......",GlobalMessageCmd.SendCommonMessageShow);
                return;
            }

            // The sub-command is shown as two uppercase hex digits, so byte 10 gives "SubCmd:
            // 0x0A"; every case then appends ", ..." segments to this text.
            showModel.Details = "SubCmd: 0x" + frame.Data[0].ToString("x2").ToUpper();
            // Each case reads fixed indexes after the sub-command and assumes the frame is long
            // enough for them. A sub-command that matches no case falls through the switch, so
            // nothing is shown and nothing is sent back.
            switch (frame.Data[0])
            {
                // Result bytes 0, 1 and 2 get their own labels; any other value is shown with its
                // raw code under the unknown label. No reply is sent for this sub-command.
                case (byte)FileTransSubCmd.SetEnableTransfer:
                    showModel.Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendNewFuncSetNotify"].ToString();

                    if (frame.Data[1] == 0x00)
                    {
                        showModel.Details += ", " + GetResultString(0x00, "Dict_Success");
                    }
                    else if (frame.Data[1] == 0x01)
                    {
                        showModel.Details += ", " + GetResultString(0x01, "Dict_IllegalData");
                    }
                    else if (frame.Data[1] == 0x02)
                    {
                        showModel.Details += ", " + GetResultString(0x02, "Dict_SetFailed");
                    }
                    else
                    {
                        showModel.Details += ", " + GetResultString(frame.Data[1], "Dict_Unknown");
                    }

                    SendToShowControl(showModel);
                    break;
                case (byte)FileTransSubCmd.FirmwareFunDownloadNotify:
                    // Clearing the path makes the next transfer packet open a new file, even when
                    // its file ID matches the previous download.
                    filePath = string.Empty;
                    showModel.Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendDownloadNotify"].ToString();
                    SendToShowControl(showModel);
                    // The reply is [0x01, start type], followed by the pack size for Agree or by
                    // the fail reason for Refuse. So it is three bytes for those two types and two
                    // bytes for any other start type.
                    List<byte> bw = new List<byte>();
                    bw.Add(0x01);
                    bw.Add((byte)DataModel.DownloadStartType.Key);
                    if ((FileDownloadType)DataModel.DownloadStartType.Key == FileDownloadType.Agree)
                    {
                        bw.Add((byte)DataModel.DownloadPackSize.Key);
                    }
                    else if ((FileDownloadType)DataModel.DownloadStartType.Key == FileDownloadType.Refuse)
                    {
                        bw.Add((byte)DataModel.DownloadFailReason.Key);
                    }
                    // Every reply in this method goes out with command 55, and the first payload
                    // byte identifies which download step it answers.
                    PortSever.SendData<byte[]>(55, bw.ToArray(), PortVer);

                    break;
                case (byte)FileTransSubCmd.FirmwareFunDownloadInfoSyn:
                    showModel.Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendDownloadInfoSyn"].ToString();
                    // Everything after the sub-command byte is UTF-8 JSON that is deserialized
                    // into FileTransferModel; text that is not valid JSON makes JsonConvert throw
                    // here.
                    FileTransferModel model = JsonConvert.DeserializeObject<FileTransferModel>(Encoding.UTF8.GetString(frame.Data.Skip(1).ToArray().ToArray()));
                    showModel.Details += string.Format(", File Number:{0}", model.Number);
                    if (!string.IsNullOrEmpty(model.ExtInfo))
                        showModel.Details += ", Ext Info:" + model.ExtInfo;
                    if (model.Operate != 0)
                        showModel.Details += string.Format(", Act:{0}", model.Operate);
                    showModel.Details += "\r\n";
                    // Writes one line per file up to model.Number. Each list is checked with
                    // ?.Count() > i, so a missing or shorter list only drops that field. For
                    // example, Number 2 with a single name leaves the second line without a File
                    // Name.
                    for (int i = 0; i < model.Number; i++)
                    {
                        if (model.ID?.Count() > i)
                            showModel.Details += string.Format("File ID: {0}", model.ID[i]);
                        if (model.Names?.Count() > i)
                            showModel.Details += ", File Name: " + model.Names[i];
                        if (model.Lengths?.Count() > i)
                            showModel.Details += string.Format(", File Length: {0}", model.Lengths[i]);
                        if (model.Types?.Count() > i)
                            showModel.Details += string.Format(", File Type:{0}", model.Types[i]);
                        if (model.FileInfo?.Count > i)
                            showModel.Details += ", File Info:" + model.FileInfo[i];

                        showModel.Details += "\r\n";

                    }
                    SendToShowControl(showModel);
                    // The sync reply [0x02, DownloadSynResult] is sent after the display, whatever
                    // the JSON contained.
                    PortSever.SendData<byte[]>(55, new byte[2] { 0x02, (byte)DataModel.DownloadSynResult.Key }, PortVer);

                    break;
                case (byte)FileTransSubCmd.FirmwareFunDownloadTransfer:
                    showModel.Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendDownloadTransfer"].ToString();
                    // Packet layout: Data[1] is the file ID, Data[2..5] is the package offset
                    // converted by Function.BytetoIn32, and Data[6..] is the file content.
                    showModel.Details += string.Format(", File ID:{0}, Current Package Offset:{1}", frame.Data[1],Function.BytetoIn32((frame.Data.Skip(2).Take(4).ToArray())));
                    SendToShowControl(showModel);
                    // Names built below have the form File_<id>_<timestamp>, so element 1 of the
                    // split is the file ID. An empty path splits into a single element, which is
                    // why the IsNullOrEmpty test must come before path[1] is read.
                    string[] path = Path.GetFileName(filePath)?.Split('_');
                    // A new file is started when there is none yet or when the ID changes. For
                    // example, a packet for ID 3 while File_2_... is open creates
                    // File_3_<timestamp with milliseconds>, and later packets for ID 3 keep
                    // appending to it.
                    if (string.IsNullOrEmpty(filePath) || path[1] != frame.Data[1].ToString())
                        filePath = Path.Combine(specifyProtocolDir, "File_" + frame.Data[1].ToString() + "_" + DateTime.Now.ToString("yyyyMMddHHmmssfff"));

                    // Content is stored only when the user set the sync result to Success;
                    // otherwise the packet is still acknowledged below but discarded.
                    if (DataModel.DownloadSynResult.Key == FileResultType.Success)
                    {
                        // FileMode.Append creates the file if it is absent and writes at its end,
                        // so packets are stored in arrival order and the received offset is not
                        // used to position them.
                        using (FileStream fs = new FileStream(filePath, FileMode.Append))
                        {
                            fs.Write(frame.Data.Skip(6).ToArray(), 0, frame.Data.Length - 6);
                            fs.Flush();
                            fs.Close();
                        }
                    }
                    // The transfer acknowledgement [0x03, DownloadTranResult] is sent whether or
                    // not the content was written.
                    PortSever.SendData<byte[]>(55, new byte[2] { 0x03, (byte)DataModel.DownloadTranResult.Key }, PortVer);

                    break;
                case (byte)FileTransSubCmd.UpdateStatusNotify:
                    // Data[1] is the requested operation. For a status query Data[2] is the
                    // transfer status; operation 0x04 shows only the description; for any other
                    // operation Data[2] is the result.
                    showModel.Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendInterUpdate"].ToString();
                    //如果是获取状态则不涉及传输失败和成功
                    if (frame.Data[1] == (int)FileInterruptUpdateType.GetCurrentStatus)
                    {
                        // The status byte is matched against the TransferStatusType values; a
                        // value outside them adds no status text.
                        showModel.Details += ", " + SingletonInfo.GetInstance().globalresdic["Dict_GetCurrentStatus"].ToString();
                        if (frame.Data[2] == (int)TransferStatusType.NoFile)
                            showModel.Details += string.Format(", Transfer Status: {0}", SingletonInfo.GetInstance().globalresdic["Dict_NoFile"]);
                        else if (frame.Data[2] == (int)TransferStatusType.StartUpFile)
                            showModel.Details += string.Format(", Transfer Status: {0}", SingletonInfo.GetInstance().globalresdic["Dict_StartUpFile"]);
                        else if (frame.Data[2] == (int)TransferStatusType.Transfering)
                            showModel.Details += string.Format(", Transfer Status: {0}", SingletonInfo.GetInstance().globalresdic["Dict_Transfering"]);
                        else if (frame.Data[2] == (int)TransferStatusType.Finish)
                            showModel.Details += string.Format(", Transfer Status: {0}", SingletonInfo.GetInstance().globalresdic["Dict_Finish"]);
                        else if (frame.Data[2] == (int)TransferStatusType.UploadCloudSuccessfully)
                            showModel.Details += string.Format(", Transfer Status: {0}", SingletonInfo.GetInstance().globalresdic["Dict_UploadCloudSuccessfully"]);
                        else if (frame.Data[2] == (int)TransferStatusType.FileTimeOut)
                            showModel.Details += string.Format(", Transfer Status: {0}", SingletonInfo.GetInstance().globalresdic["Dict_FileTimeOut"]);
                        else if (frame.Data[2] == (int)TransferStatusType.GetUrlFailed)
                            showModel.Details += string.Format(", Transfer Status: {0}", SingletonInfo.GetInstance().globalresdic["Dict_GetUrlFailed"]);
                        else if (frame.Data[2] == (int)TransferStatusType.UploadCloudFailed)
                            showModel.Details += string.Format(", Transfer Status: {0}", SingletonInfo.GetInstance().globalresdic["Dict_UploadCloudFailed"]);
                        else if (frame.Data[2] == (int)TransferStatusType.DownloadCloudDataFailed)
                            showModel.Details += string.Format(", Transfer Status: {0}", SingletonInfo.GetInstance().globalresdic["Dict_DownloadCloudDataFailed"]);
                    }
                    else if (frame.Data[1] != 0x04)
                    {
                        // These flags are read by the UploadReply case: interruptTransfer empties
                        // the whole upload queue, and interruptCurrTransfer drops only the file at
                        // its head.
                        if (frame.Data[1] == (int)FileInterruptUpdateType.Interrupt)
                        {
                            showModel.Details += ", " + SingletonInfo.GetInstance().globalresdic["Dict_Interrupt"].ToString();
                            interruptTransfer = true;
                        }
                        else if (frame.Data[1] == (int)FileInterruptUpdateType.InterruptCurrFile)
                        {
                            showModel.Details += ", " + SingletonInfo.GetInstance().globalresdic["Dict_InterruptCurrFile"].ToString();
                            interruptCurrTransfer = true;
                        }

                        // A result that is neither Success nor Fail is shown with the Fail code
                        // under the unknown label, and it leaves the interrupt flags as they were
                        // just set.
                        if (frame.Data[2] == (int)FileResultType.Success)
                            showModel.Details += ", " + GetResultString((int)FileResultType.Success, "Dict_Success");
                        else if (frame.Data[2] == (int)FileResultType.Fail)
                        {
                            showModel.Details += ", " + GetResultString((int)FileResultType.Fail, "Dict_Fail");
                            // A Fail result is shown as an error.
                            showModel.MsgType = MsgType.Error;//改变显示的颜色
                                                              //中断失败，不清空文件缓存队列
                            interruptTransfer = false;
                            interruptCurrTransfer = false;
                        }
                        else
                            showModel.Details += ", " + GetResultString((int)FileResultType.Fail, "Dict_Unknown");
                    }

                    SendToShowControl(showModel);
                    break;
                case (byte)FileTransSubCmd.FirmwareFunExecResults:
                    // Only the three listed result values add text; any other byte shows just the
                    // sub-command.
                    showModel.Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendExcuteResFeedback"].ToString();
                    if (frame.Data[1] == (int)FileExcuteResultType.Success)
                        showModel.Details += ", " + GetResultString((int)FileExcuteResultType.Success, "Dict_Success");
                    else if (frame.Data[1] == (int)FileExcuteResultType.IllegalData)
                        showModel.Details += ", " + GetResultString((int)FileExcuteResultType.IllegalData, "Dict_IllegalData");
                    else if (frame.Data[1] == (int)FileExcuteResultType.ReportFailed)
                        showModel.Details += ", " + GetResultString((int)FileExcuteResultType.ReportFailed, "Dict_ReportFailed");

                    SendToShowControl(showModel);
                    break;
                case (byte)FileTransSubCmd.UploadNotify:
                    // Data[1] is the module's answer to the upload request. Only Success starts
                    // sending, and only when files are already queued.
                    showModel.Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendUploadNotify"].ToString();
                    if (frame.Data[1] == (int)FileResultType.Success)
                    {
                        showModel.Details += ", " + GetResultString((int)FileResultType.Success, "Dict_Success");
                    }
                    else if (frame.Data[1] == (int)FileResultType.Fail)
                    {
                        showModel.Details += ", " + GetResultString((int)FileResultType.Fail, "Dict_Fail");
                    }
                    else
                    {
                        showModel.Details += ", " + GetResultString(frame.Data[1], "Dict_Unknown");

                    }
                    SendToShowControl(showModel);
                    // Any result other than Success stops here, after the display, without
                    // starting TransFileInfo.
                    if (frame.Data[1] != (int)FileResultType.Success)
                        return;
                    if (fileList.Count > 0)
                    {
                        // TransFileInfo runs on a thread-pool task, so the handler returns without
                        // waiting for the first package to be sent.
                        Task.Run(() =>
                        {
                            TransFileInfo();
                        });
                    }
                    break;
                case (byte)FileTransSubCmd.UploadReply:
                    // Each UploadReply acknowledges one sent package, and the next package is sent
                    // only from here. IsFileTransfer marks the display record as part of a file
                    // transfer.
                    showModel.Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendUploadReply"].ToString();
                    showModel.IsFileTransfer = true;
                    if (frame.Data[1] != (int)FileResultType.Success)
                    {
                        showModel.Details += ", " + GetResultString(frame.Data[1], "Dict_Fail");
                        // A failure reason is decoded from Data[2] only for the Fail code; other
                        // non-success codes show their raw value under the Fail label.
                        if (frame.Data[1] == (int)FileResultType.Fail)
                        {
                            if (frame.Data[2] == (int)TransferStatusType.NoFile)
                                showModel.Details += string.Format(", Failed Reason: {0}", SingletonInfo.GetInstance().globalresdic["Dict_NoFile"]);
                            else if (frame.Data[2] == (int)TransferStatusType.StartUpFile)
                                showModel.Details += string.Format(", Failed Reason: {0}", SingletonInfo.GetInstance().globalresdic["Dict_StartUpFile"]);
                            else if (frame.Data[2] == (int)TransferStatusType.Transfering)
                                showModel.Details += string.Format(", Failed Reason: {0}", SingletonInfo.GetInstance().globalresdic["Dict_Transfering"]);
                            else if (frame.Data[2] == (int)TransferStatusType.Finish)
                                showModel.Details += string.Format(", Failed Reason: {0}", SingletonInfo.GetInstance().globalresdic["Dict_Finish"]);
                            else if (frame.Data[2] == (int)TransferStatusType.UploadCloudSuccessfully)
                                showModel.Details += string.Format(", Failed Reason: {0}", SingletonInfo.GetInstance().globalresdic["Dict_UploadCloudSuccessfully"]);
                            else if (frame.Data[2] == (int)TransferStatusType.FileTimeOut)
                                showModel.Details += string.Format(", Failed Reason: {0}", SingletonInfo.GetInstance().globalresdic["Dict_FileTimeOut"]);
                            else if (frame.Data[2] == (int)TransferStatusType.GetUrlFailed)
                                showModel.Details += string.Format(", Failed Reason: {0}", SingletonInfo.GetInstance().globalresdic["Dict_GetUrlFailed"]);
                            else if (frame.Data[2] == (int)TransferStatusType.UploadCloudFailed)
                                showModel.Details += string.Format(", Failed Reason: {0}", SingletonInfo.GetInstance().globalresdic["Dict_UploadCloudFailed"]);
                            else if (frame.Data[2] == (int)TransferStatusType.DownloadCloudDataFailed)
                                showModel.Details += string.Format(", Failed Reason: {0}", SingletonInfo.GetInstance().globalresdic["Dict_DownloadCloudDataFailed"]);

                        }
                        // A failed reply resets the package counters and fileByte but keeps the
                        // file in fileList, and the return below sends nothing further.
                        showModel.MsgType = MsgType.Error;//改变显示的颜色
                        currentPackageNo = 0;
                        currentPackageOffset = 0;
                        //清空当前正在传送的文件
                        fileByte = null;
                    }
                    else
                    {
                        showModel.Details += ", " + GetResultString(frame.Data[1], "Dict_Success");
                    }
                    SendToShowControl(showModel);
                    if (frame.Data[1] != (int)FileResultType.Success)
                        return;
                    // An empty queue only resets the counters and stops.
                    if (fileList.Count <= 0)
                    {
                        currentPackageNo = 0;
                        currentPackageOffset = 0;
                        fileByte = null;
                        return;
                    }
                    else
                    {
                        // The checks run in order of priority: interrupt the current file, then
                        // interrupt everything, then count the package that has just been
                        // acknowledged.
                        if (interruptCurrTransfer)
                        {
                            // The interrupted head file is dropped, and the counters and fileByte
                            // are reset so that the next file starts from package 0.
                            fileList.RemoveAt(0);
                            currentPackageNo = 0;
                            currentPackageOffset = 0;
                            //清空当前正在传送的文件
                            fileByte = null;

                        }
                        else if (interruptTransfer)
                        {
                            // Once the queue is cleared, the empty-queue check below resets the
                            // counters and returns, so no further package is sent.
                            fileList.Clear();
                        }
                        else if ((++currentPackageNo) == fileByte?.Length / packSize + (fileByte?.Length % packSize > 0 ? 1 : 0))
                        {
                            //从缓存队列中移除已传输完成的文件
                            fileList.RemoveAt(0);
                            // Reached when the incremented package number equals the ceiling of
                            // fileByte.Length / packSize. For example, 2500 bytes with packSize
                            // 1024 gives 2 + 1 = 3, so the head file is removed after its third
                            // successful reply. When fileByte is null the comparison is false and
                            // only the counter advances.
                            currentPackageNo = 0;
                            currentPackageOffset = 0;
                            //清空当前正在传送的文件
                            fileByte = null;
                        }
                        // If removing the last file emptied the queue, the transfer ends here.
                        if (fileList.Count <= 0)
                        {
                            currentPackageNo = 0;
                            currentPackageOffset = 0;
                            fileByte = null;
                            return;
                        }

                    }
                    // Otherwise the next package, or the first package of the next file, is sent
                    // in the background. The shared counters are already updated before the task
                    // starts.
                    Task.Run(() =>
                    {
                        TransFileInfo();
                    });
                    break;
                case (byte)FileTransSubCmd.ReportResult:
                    // Data[1] gives the direction (0x01 download, 0x02 upload), Data[2] the
                    // result, and Data[3] the failure reason when the result is Fail.
                    showModel.Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendTransferFeedback"].ToString();
                    if (frame.Data[1] == 0x01)
                        showModel.Details += string.Format(", Type:{0}", SingletonInfo.GetInstance().globalresdic["Dict_FileDownload"]);
                    else if (frame.Data[1] == 0x02)
                        showModel.Details += string.Format(", Type:{0}", SingletonInfo.GetInstance().globalresdic["Dict_FileUpload"]);
                    // A result other than Success or Fail adds no result text and is not marked as
                    // an error.
                    if (frame.Data[2] == (int)FileResultType.Success)
                        showModel.Details += ", " + GetResultString((int)FileResultType.Success, "Dict_Success");
                    else if (frame.Data[2] == (int)FileResultType.Fail)
                    {

                        showModel.Details += ", " + GetResultString((int)FileResultType.Fail, "Dict_Fail");
                        if (frame.Data[3] == (int)TransferStatusType.NoFile)
                            showModel.Details += string.Format(", Failed Reason: {0}", SingletonInfo.GetInstance().globalresdic["Dict_NoFile"]);
                        else if (frame.Data[3] == (int)TransferStatusType.StartUpFile)
                            showModel.Details += string.Format(", Failed Reason: {0}", SingletonInfo.GetInstance().globalresdic["Dict_StartUpFile"]);
                        else if (frame.Data[3] == (int)TransferStatusType.Transfering)
                            showModel.Details += string.Format(", Failed Reason: {0}", SingletonInfo.GetInstance().globalresdic["Dict_Transfering"]);
                        else if (frame.Data[3] == (int)TransferStatusType.Finish)
                            showModel.Details += string.Format(", Failed Reason: {0}", SingletonInfo.GetInstance().globalresdic["Dict_Finish"]);
                        else if (frame.Data[3] == (int)TransferStatusType.UploadCloudSuccessfully)
                            showModel.Details += string.Format(", Failed Reason: {0}", SingletonInfo.GetInstance().globalresdic["Dict_UploadCloudSuccessfully"]);
                        else if (frame.Data[3] == (int)TransferStatusType.FileTimeOut)
                            showModel.Details += string.Format(", Failed Reason: {0}", SingletonInfo.GetInstance().globalresdic["Dict_FileTimeOut"]);
                        else if (frame.Data[3] == (int)TransferStatusType.GetUrlFailed)
                            showModel.Details += string.Format(", Failed Reason: {0}", SingletonInfo.GetInstance().globalresdic["Dict_GetUrlFailed"]);
                        else if (frame.Data[3] == (int)TransferStatusType.UploadCloudFailed)
                            showModel.Details += string.Format(", Failed Reason: {0}", SingletonInfo.GetInstance().globalresdic["Dict_UploadCloudFailed"]);
                        else if (frame.Data[3] == (int)TransferStatusType.DownloadCloudDataFailed)
                            showModel.Details += string.Format(", Failed Reason: {0}", SingletonInfo.GetInstance().globalresdic["Dict_DownloadCloudDataFailed"]);

                        showModel.MsgType = MsgType.Error;//改变显示的颜色
                    }

                    SendToShowControl(showModel);
                    // Unlike the other replies, this acknowledgement is the single byte 8, sent
                    // through the byte overload and not as an array.
                    PortSever.SendData<byte>(55, 8, PortVer);
                    break;
            }
        }
    }
}
