/*
 * Handles two device frames of a file download: a package-size notice, which is shown and
 * acknowledged, and file-data packets. Each data packet carries a 4-byte packet number followed by
 * payload. The payload is written to a timestamped .bin file, batched in fileBytes until the cache
 * would fill or the final frame arrives. Every frame is shown through SendToShowControl and
 * answered with an acknowledgement.
 */
using System;
using System.IO;
using System.Linq;

using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Debugging.WiFi.Model;

namespace Calrebex.Debugging.WiFi.BLL
{
    public partial class WiFiMCUBLL : BaseBLL
    {
        private void RecvPackageSizeNotify(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendDownloadFileSize"].ToString(),
                Details = string.Format("PackageSize: {0} Byte", Function.BytetoIn32(frame.Data.Take(4).ToArray()))
            };
            SendToShowControl(msg);

            // Acknowledges with command 0x31 and echoes the download pack size key.
            this.SendData(PortSever, 0x31/*49*/, (byte)DataModel.FileDownloadPackSize.Key, PortVer);
        }

        //传输文件至PC
        private void RecvFileTrans(ComFrameModel frame)
        {
            ComFrameMsgModel msg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendTransDownloadFile"].ToString()
            };
            SendToShowControl(msg);

            // Packet number 0 starts a new download with a fresh file name, and it drops any
            // cached bytes from the previous transfer.
            if (Function.BytetoIn32(frame.Data.Take(4).ToArray()) == 0) //若包号为0，则重新生成文件名
            {
                downPath = Path.Combine(specifyProtocolDir, "file_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".bin");
                fileBytes = null;
                fileIndex = 0;
            }
            if (File.Exists(downPath))
            {
                // Payload is cached only if it fits strictly below FileCacheLen and this is not
                // the final frame (DataLength bytes 0 and 4). Otherwise, the cache and the current
                // payload are flushed together.
                if (fileIndex + frame.Data.Length - 4 < FileCacheLen && (frame.DataLength[0] != 0 || frame.DataLength[1] != 4))
                {
                    Array.Copy(frame.Data, 4, fileBytes, fileIndex, frame.Data.Length - 4);
                    fileIndex += frame.Data.Length - 4;
                }
                else
                {
                    using (BinaryWriter bw = new BinaryWriter(File.Open(downPath, FileMode.Append)))
                    {           //把数组指定字节数从bytes 区存写到文件中
                        if (fileIndex > 0)
                            bw.Write(fileBytes, 0, fileIndex);
                        bw.Write(frame.Data, 4, frame.Data.Length - 4);
                        bw.Flush();
                        bw.Close();
                    }
                    fileIndex = 0;
                }
            }
            else
            {
                // The first packet creates the file directly, and the cache is allocated
                // afterwards for later packets.
                using (BinaryWriter bw = new BinaryWriter(File.Open(downPath, FileMode.Create)))
                {           //把数组指定字节数从bytes 区存写到文件中
                    bw.Write(frame.Data, 4, frame.Data.Length - 4);
                    bw.Flush();
                    bw.Close();
                }
                fileBytes = null;
                fileBytes = new byte[FileCacheLen];
                fileIndex = 0;
            }

            // A data length of 0x0004 marks the final frame, so the protocol version is taken from
            // the upgraded version and the cache is released.
            if (frame.DataLength[0] == 0 && frame.DataLength[1] == 4)
            {
                DataModel.ProVer = DataModel.ProUpgradedVer;
                fileBytes = null;
            }
            // Acknowledges each data packet with command 0x32 and no payload.
            this.SendData<byte[]>(PortSever, 0x32/*50*/, null, PortVer);
        }
    }
}
