/*
 * Turns incoming frames about picture upload and picture download into display messages, replies
 * to some of them, and sends simple outbound commands. Each receive handler reads fixed byte
 * offsets from frame.Data, builds a ComFrameMsgModel with a localized description, and passes it
 * to SendToShowControl. Two of the handlers then reply with a SendData frame. Download chunks
 * share the picturePath field: the first chunk creates the file name, later chunks append to that
 * file, and RecvPictureDownload clears the field so the next transfer starts a new file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.WiFi.Model;
using System.IO;

namespace Calrebex.Debugging.WiFi.BLL
{
    public partial class DoorLockMCUBLL : BaseBLL
    {
        #region Receive Methods
        /// <summary>
        /// Layout read here: bytes 0-1 are the ID, bytes 2-7 the time, and byte 8 a status code
        /// from 0 to 5. Any other status value is reported as unknown, and the frame must hold at
        /// least 9 data bytes.
        /// </summary>
        private void RecvPictureUploadResult(ComFrameModel frame)
        {
            ComFrameMsgModel msgModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendUploadImageResult"].ToString(),
                Details = string.Format("ID: {0}", frame.Data.Take(2).ToArray().Byte2int()),
                MsgType = Common.Enum.MsgType.Default
            };
            msgModel.Details += ", Time: " + GetTimeStr(frame.Data.Skip(2).Take(6).ToArray());
            if (frame.Data[8] == 0)
            {
                msgModel.Details += ", " + GetResultString(frame.Data[8], "Dict_UploadSuccess");
                msgModel.MsgType = Common.Enum.MsgType.Default;
            }
            else if (frame.Data[8] == 1)
                msgModel.Details += ", " + GetResultString(frame.Data[8], "Dict_FailByDisconnectedNet");
            else if (frame.Data[8] == 2)
                msgModel.Details += ", " + GetResultString(frame.Data[8], "Dict_FailByTooLarge");
            else if (frame.Data[8] == 3)
                msgModel.Details += ", " + GetResultString(frame.Data[8], "Dict_FailByTimeout");
            else if (frame.Data[8] == 4)
                msgModel.Details += ", " + GetResultString(frame.Data[8], "Dict_FailByOther");
            else if (frame.Data[8] == 5)
                msgModel.Details += ", " + GetResultString(frame.Data[8], "Dict_PushFinish");
            else
                msgModel.Details += ", " + GetResultString(frame.Data[8], "Dict_Unknown");
            SendToShowControl(msgModel);
            // Replies with command 98 carrying the photoList count as one byte; the cast keeps
            // only the low byte, so 256 photos would send 0.
            SendData<byte>(PortSever, 98, (byte)photoList.Count, PortVer);
        }

        private void RecvPictureDownload(ComFrameModel frame)
        {
            ComFrameMsgModel msgModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendDownloadImage"].ToString()
            };
            // Byte 0 is the status: zero means success, and any nonzero value is reported as a
            // failure.
            if (frame.Data[0] != 0)
            {
                msgModel.MsgType = Common.Enum.MsgType.Default;
                msgModel.Details = GetResultString(frame.Data[0], "Dict_Fail");
            }
            else
            {
                msgModel.Details = GetResultString(frame.Data[0], "Dict_Success");
            }
            SendToShowControl(msgModel);
            // Clearing the path ends the current transfer, so the next chunk frame opens a new
            // file.
            picturePath = null;
        }

        private void RecvTransPictureDownload(ComFrameModel frame)
        {
            ComFrameMsgModel msgModel = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_ModSendDownloadImageTrans"].ToString()
            };
            // Chunk layout: bytes 0-1 are the picture ID, bytes 2-3 the total packages, bytes 4-5
            // this package's number, and everything from byte 6 on is image data.
            int id = frame.Data.Take(2).ToArray().Byte2int();
            msgModel.Details = string.Format("ID: {0}, TotalPackages: {1}, CurrentPackageNo.: {2}",
                id, frame.Data.Skip(2).Take(2).ToArray().Byte2int(), frame.Data.Skip(4).Take(2).ToArray().Byte2int());
            SendToShowControl(msgModel);
            // Only the first chunk after a reset names the file, from the ID and a millisecond
            // timestamp; for example, ID 5 gives Download_Picture_5_ followed by the time.
            if (string.IsNullOrEmpty(picturePath))
                picturePath = Path.Combine(specifyProtocolDir, "Download_Picture_" + id.ToString() + "_" + DateTime.Now.ToString("yyyyMMddHHmmssfff"));
            // Append mode writes each chunk to the end in arrival order; chunks are not reordered
            // by their package number.
            using (FileStream fs = new FileStream(picturePath,FileMode.Append))
            {
                fs.Write(frame.Data.Skip(6).Take(frame.Data.Length - 6).ToArray(), 0, frame.Data.Length - 6);
                fs.Flush();
                fs.Close();
            }
            // Acknowledges each chunk with command 102 and a zero byte.
            SendData<byte>(PortSever, 102, 0, PortVer);
        }
        #endregion

        #region Public Methods
        public void ResetWiFi()
        {
            // Commands without a payload pass null as the data.
            SendData<byte[]>(PortSever, 3, null, PortVer);
        }
        public void SetAPModel()
        {
            // Command 4 selects the mode: 1 here, 0 in SetEZModel.
            SendData<byte>(PortSever,4,1,PortVer);
        }
        public void SetEZModel()
        {
            SendData<byte>(PortSever, 4, 0, PortVer);
        }
        public void GetLocalTime()
        {
            SendData<byte[]>(PortSever, 6, null, PortVer);
        }
        public void GetGreenTime()
        {
            SendData<byte[]>(PortSever, 16, null, PortVer);
        }
        public void FuncTest()
        {
            SendData<byte[]>(PortSever, 7, null, PortVer);
        }
        public void QueryRssi()
        {
            SendData<byte[]>(PortSever, 11, null, PortVer);
        }

        /// <summary>
        /// The payload is a length prefix followed by the UTF-8 bytes of the serial, and an empty
        /// or null serial sends the single byte 0. For example, "AB" sends 02 41 42. The prefix is
        /// inserted after the bytes are added, so it counts bytes, not characters.
        /// </summary>
        public void ReportSn()
        {
            List<byte> data = new List<byte>();
            if (string.IsNullOrEmpty(DataModel.McuSn))
            {
                data.Add(0x00);
            }
            else
            {
                data.AddRange(Encoding.UTF8.GetBytes(DataModel.McuSn));
                data.Insert(0, (byte)data.Count);
            }
            SendData<byte[]>(PortSever, 23, data.ToArray(), PortVer);
        }
        #endregion
    }
}
