/*
 * Builds the payloads for four expanding-service commands from values in DataModel and sends each
 * one through SendData with PortSever and PortVer. Passthrough data goes out as command 0x70. The
 * other three commands share command 0x37 and are told apart by their leading bytes: 0x00 for the
 * new-function JSON, 0x06 for the file-upload JSON, and 0x05 0x04 for result feedback.
 * FileUploadCmd also resets the transfer fields (interrupt flags, fileList, currentPackageNo,
 * packSize) that the class's package-sending code reads.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.WiFi.Model;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Model.Frame;
using GalaSoft.MvvmLight.Messaging;
using Calrebex.Debugging.Common;
using System.Text;
using System.Windows;
using Newtonsoft.Json;
using Calrebex.Debugging.WiFi.View;

namespace Calrebex.Debugging.WiFi.BLL
{
    public partial class WiFiMCUBLL : BaseBLL
    {
        /// <summary>
        /// 透传服务
        /// </summary>
        public void CnIotServiceCmd()
        {
            List<Byte> byter = new List<Byte>();
            

            byter.Add(DataModel.CnIotSubCmd);
            // Removes all whitespace so that input like "0A 1B" becomes "0A1B" before hex
            // conversion.
            string CnIotData = System.Text.RegularExpressions.Regex.Replace(DataModel.CnIotData, @"\s", "");
            Byte[] CnIotDataByte = Function.HexStringToBytes(CnIotData);
            byter.AddRange(CnIotDataByte);

            // The payload is the sub-command byte followed by the decoded data bytes.
            this.SendData(PortSever, 0x70, byter.ToArray(), PortVer);
        }

        /// <summary>
        /// 新功能通知
        /// </summary>
        public void NewFuncNotifyCmd()
        {
            ComFrameMsgModel msgmodel = new ComFrameMsgModel();
            
            WiFiNewFuncSetModel param = new WiFiNewFuncSetModel();
            // outIRInfo is set only when text is entered, and Convert.ToInt32 throws on
            // non-numeric text.
            if (!string.IsNullOrEmpty(DataModel.OutIRValue))
            {
                param.outIRInfo = Convert.ToInt32(DataModel.OutIRValue);

                msgmodel.Details += ", outIRInfo: " + param.outIRInfo.ToString();
            }
            param.OTAMethod = (int)DataModel.McuOTAMethod.Key;
            // Packs three switches into one value weighted 4, 2 and 1. For example, BLE key 1, RF
            // key 0 and NewFuncSet key 1 give 4+0+1 = 5.
            param.Abv = (int)DataModel.BleRemoteCtrl.Key * 4 + (int)DataModel.RfControl.Key * 2 + (int)DataModel.NewFuncSet.Key;
            param.Buff = Convert.ToInt32(DataModel.BufValue);

            msgmodel.Details += ", OTAMethod: " + param.OTAMethod.ToString()
                 + ", Abv: " + param.Abv.ToString()
                 + ", Buff: " + param.Buff.ToString()
                ;
            this.SendToShowControl(msgmodel);

            List<byte> byter = new List<byte>();
            byter.Add(0x00);
            // The payload is a 0x00 marker followed by the UTF-8 JSON text that
            // GetRemoveNullJsonStr returns for param.
            byter.AddRange(Encoding.UTF8.GetBytes(GetRemoveNullJsonStr(param)));
            this.SendData(PortSever, 0x37, byter.ToArray(), PortVer);
        }

        /// <summary>
        /// 文件传输开始通知
        /// </summary>
        public void FileUploadCmd()
        {
            List<byte> byter = new List<byte>();
            byter.Add(0x06);

            // Transfer state is reset before the selection check, so it is cleared even when the
            // method returns early.
            interruptTransfer = false;
            interruptCurrTransfer = false;
            fileList.Clear();
            currentPackageNo = 0;
            // The package size is parsed from the display text of the selected option, so that
            // text must be numeric.
            packSize = Convert.ToInt32(DataModel.UploadPackSize.DisplayName);

            DataModel.FileList.ToList().ForEach(p =>
            {
                if (p.IsChecked) fileList.Add(p);
            });
            // Nothing is sent if no files are checked; only a prompt message is shown.
            if (fileList.Count <= 0)
            {
                Messenger.Default.Send("请选择需要传输的文件!", GlobalMessageCmd.SendCommonMessageShow);
                return;
            }

            FileUploadModel fileupload = new FileUploadModel();
            fileupload.Files = new List<FileInfoModel>();
            foreach (var item in fileList)
            {
                FileInfoModel fileinfo = new FileInfoModel
                {
                    ID = item.FileID,
                    Length = item.FileSize,
                    Name = item.FileName,
                    Type = (int)item.FileType.Key
                };
                if (!string.IsNullOrEmpty(item.FileCustom))
                    fileinfo.FileInfo = item.FileCustom;
                fileupload.Files.Add(fileinfo);
            }
            fileupload.Number = fileList.Count();
            if (!string.IsNullOrEmpty(DataModel.ExpandData))
                fileupload.ExtInfo = DataModel.ExpandData;

            // Serialized with JsonConvert defaults, so null properties such as an unset ExtInfo
            // stay in the JSON.
            byter.AddRange(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(fileupload)));

            this.SendData(PortSever, 0x37, byter.ToArray(), PortVer);
        }

        /// <summary>
        /// 执行结果反馈
        /// </summary>
        public void ExcuteResFeedBackCmd()
        {
            List<byte> byter = new List<byte>();
            byter.AddRange(new byte[] { 0x05, 0x04 });
            // The 4 bytes come from Function.Int32toByte, and a null FileID is sent as 0.
            byter.AddRange(Function.Int32toByte(DataModel.FileID.GetValueOrDefault()));

            byte excuteType = (byte)DataModel.ExcuteResultType.Key;
            byter.Add((byte)excuteType);
            // The final byte is 0 for type 0, the percent for type 1 and the failure reason for
            // type 2. Any other type sends no final byte.
            if (excuteType == 0)
                byter.Add(0x00);
            else if (excuteType == 1)
                byter.Add((byte)DataModel.ExcutePercent.Value);
            else if (excuteType == 2)
                byter.Add((byte)DataModel.ExcuteResFailReason.Key);

            this.SendData(PortSever, 0x37, byter.ToArray(), PortVer);
        }
    }
}
