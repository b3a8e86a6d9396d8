/*
 * Handles frames received from the MCU. Each handler shows the frame in the display control with a
 * localized description, and most then answer through SendData with a reply frame. The map handler
 * appends incoming chunks, as hex text, to a file under specifyProtocolDir. The file download
 * relies on shared state in fileOffset, FileBytes and DataModel.FilePackSize: RecvFileSizeNotify
 * sets the pack size and sends the first chunk, then each RecvFileTrans sends the next chunk. Once
 * all bytes are sent, RecvFileTrans sends the total length and resets fileOffset to -1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading.Tasks;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Model.Frame;

namespace Calrebex.Debugging.WiFi.BLL
{
    public partial class WiFiModuleBLL : BaseBLL
    {
        #region 接收消息

        private void RecvGetDevNetStatus(ComFrameModel frame)
        {
            ComFrameMsgModel showMsg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendCurrentWiFiNetStatus"].ToString()
            };
            SendToShowControl(showMsg);
            // The reply is the key of the current DevNetStatus, narrowed to a single byte.
            SendData(PortSever, (int)FrameFlagEnum.GetNetStatus, (byte)DataModel.DevNetStatus.Key, PortVer);
        }

        private void RecvFuncTestEx(ComFrameModel frame)
        {
            ComFrameMsgModel showMsg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendSpecifiedWiFiFuncTest"].ToString()
            };
            // The payload is read as UTF-8 JSON carrying the SSID and password to test.
            FunctionalTestModel model = Newtonsoft.Json.JsonConvert.DeserializeObject<FunctionalTestModel>(Encoding.UTF8.GetString(frame.Data));
            // The reply byte is 1 when both SSID and password are non-empty, and 0 when the model
            // is null or either field is empty; the 0 case is also shown as an error.
            byte errorCode = 1;
            if (!(model != null && !string.IsNullOrEmpty(model.SSID) && !string.IsNullOrEmpty(model.Password)))
            {
                errorCode = 0;
                showMsg.MsgType = MsgType.Error;
            }
            else
            {
                showMsg.Details = "SSID: " + model.SSID + ", Password: " + model.Password;
            }
            SendToShowControl(showMsg);
            SendData(PortSever, (int)FrameFlagEnum.overseaTestFunction, errorCode, PortVer);
        }

        private void RecvGetMac(ComFrameModel frame)
        {
            ComFrameMsgModel showMsg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendGetModuleMac"].ToString()
            };
            SendToShowControl(showMsg);
            List<byte> sendData = new List<byte>();
            try
            {
                // Because of the break, only the physical address of the first adapter returned is
                // used.
                NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
                foreach (NetworkInterface adapter in nics)
                {
                    sendData.AddRange(adapter.GetPhysicalAddress().GetAddressBytes());
                    break;
                }
            }
            catch (Exception err)
            {
                sendData.Clear();
                GlobalParas.Log.Error(GlobalParas.DebugModuleName + "-获取MAC错误：" + err);
            }
            // The reply is a status byte followed by the address: 0 plus the adapter bytes on
            // success, or 1 plus six zero bytes (seven bytes in all) when nothing was read or an
            // exception occurred.
            if (sendData.Count > 0)
            {
                sendData.Insert(0, (byte)0);
            }
            else
            {
                sendData.Add((byte)1);
                sendData.AddRange(new byte[6]);
            }
            SendData(PortSever, (int)FrameFlagEnum.GetMac, sendData.ToArray(), PortVer);
        }
        private void RecvInfraredStatus(ComFrameModel frame)
        {
            ComFrameMsgModel showMsg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendInfraredStatus"].ToString()
            };
            SendToShowControl(showMsg);
        }
        private void RecvInfraredTest(ComFrameModel frame)
        {
            ComFrameMsgModel showMsg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendInfraredTest"].ToString()
            };
            SendToShowControl(showMsg);
            SendData<byte>(PortSever, (int)FrameFlagEnum.InfraredTest, 0, PortVer);
        }
        private void RecvMultiMapFile(ComFrameModel frame)
        {
            ComFrameMsgModel showMsg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendTransMultipleMap"].ToString()
            };
            // Payload layout: byte 0 is the map version, bytes 1-2 the session id, byte 3 the
            // sub-map id, byte 4 the processing mode, bytes 5-8 the chunk offset, and the rest is
            // map data.
            var sMapVersion = frame.Data[0].ToString("d");
            var sSessionID = Function.Byte2int(frame.Data.Skip(1).Take(2).ToArray()).ToString();
            var sSubMapID = frame.Data[3].ToString("d");
            var sProcessingMode = frame.Data[4].ToString("d");
            showMsg.Details = "MapVersion: " + sMapVersion + ", SessionID: " + sSessionID + ", SubMapID: " + sSubMapID + ", ProcessingMode: " + sProcessingMode;
            SendToShowControl(showMsg);
            byte errorCode = 0;
            try
            {
                // The offset is only tested for zero, which marks the first chunk and opens a new
                // file named from the header fields plus a millisecond timestamp. Every other
                // chunk is appended to the mapFile chosen by an earlier call, so chunks must
                // arrive in order, starting with offset 0.
                int offset = Function.BytetoIn32(frame.Data.Skip(5).Take(4).ToArray());
                // 写文件
                if (offset == 0)
                {
                    mapFile = System.IO.Path.Combine(specifyProtocolDir, "map_" + sMapVersion + "_" + sSessionID + "_" + sSubMapID + "_" + sProcessingMode + "_" + DateTime.Now.ToString("yyyyMMddHHmmssfff"));
                }
                using (System.IO.StreamWriter sw = new System.IO.StreamWriter(mapFile, true))
                {                    
                    // Each data byte is stored as hex text with any spaces removed.
                    var hexBytes = Function.ByteToHexStr(frame.Data.Skip(9).Take(frame.Data.Length - 9).ToArray());
                    sw.Write(hexBytes.Replace(" ", ""));
                    sw.Close();
                }
            }
            catch (Exception err)
            {
                // Any exception while building the name or writing the file turns the reply into
                // 1; the reply is sent either way.
                errorCode = 1;
                GlobalParas.Log.Error(GlobalParas.DebugModuleName + "-多地图写入文件失败：" + err);
            }
            SendData(PortSever, (int)FrameFlagEnum.UpgradeMultiMap, errorCode, PortVer);
        }
        private void RecvFileSizeNotify(ComFrameModel frame)
        {
            ComFrameMsgModel showMsg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendDownloadFileSize"].ToString()
            };
            // A size code of 0x01 selects 512 bytes, 0x02 selects 1024, and any other value falls
            // back to 256.
            if (frame.Data[0] == 0x01)
                DataModel.FilePackSize = 512;
            else if (frame.Data[0] == 0x02)
                DataModel.FilePackSize = 1024;
            else
                DataModel.FilePackSize = 256;
            showMsg.Details = string.Format("PackSize: {0} Byte", DataModel.FilePackSize);
            SendToShowControl(showMsg);
            // The first chunk is sent on a background task, prefixed by four zero bytes as its
            // offset. For example, with a 1000-byte FileBytes and 512-byte packs, bytes 0-511 are
            // sent and fileOffset becomes 512.
            Task.Run(() => {
                List<byte> sendData = new List<byte>();
                sendData.AddRange(new byte[4]);
                if (DataModel.FilePackSize < FileBytes.Length)
                {
                    sendData.AddRange(FileBytes.Take(DataModel.FilePackSize));
                    fileOffset = DataModel.FilePackSize;
                }
                else
                {
                    sendData.AddRange(FileBytes);
                    fileOffset = FileBytes.Length;
                }
                SendData(PortSever, (int)FrameFlagEnum.UpgradeFile, sendData.ToArray(), PortVer);
            });
        }
        private void RecvFileTrans(ComFrameModel frame)
        {
            ComFrameMsgModel showMsg = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendTransDownloadFile"].ToString()
            };
            SendToShowControl(showMsg);
            // A value of -1 means no download is in progress, either because none was started or
            // because the last one finished, so the request is ignored.
            if (fileOffset == -1) return;
            // Once every byte has been sent, the next request is answered with only the 4-byte
            // total length, which ends the transfer.
            if (fileOffset >= FileBytes.Length)
            {
                SendData(PortSever, (int)FrameFlagEnum.UpgradeFile, Function.Int32toByte(FileBytes.Length), PortVer);
                fileOffset = -1;
            }
            else
            {
                Task.Run(() => {
                    List<byte> sendData = new List<byte>();
                    // The offset prefix is the chunk's start position, taken before fileOffset is
                    // advanced.
                    sendData.AddRange(Function.Int32toByte(fileOffset));

                    // For example, with 1000 bytes, 512-byte packs and fileOffset 512, 512+512 is
                    // not below 1000, so the last 488 bytes are sent and fileOffset becomes 1000.
                    // An exact fit also takes the else branch and gives the same result.
                    if (fileOffset + DataModel.FilePackSize < FileBytes.Length)
                    {
                        sendData.AddRange(FileBytes.Skip(fileOffset).Take(DataModel.FilePackSize));
                        fileOffset += DataModel.FilePackSize;
                    }
                    else
                    {
                        sendData.AddRange(FileBytes.Skip(fileOffset).Take(FileBytes.Length - fileOffset));
                        fileOffset = FileBytes.Length;
                    }
                    SendData(PortSever, (int)FrameFlagEnum.UpgradeFile, sendData.ToArray(), PortVer);
                });
            }
        }
        #endregion
    }
}
