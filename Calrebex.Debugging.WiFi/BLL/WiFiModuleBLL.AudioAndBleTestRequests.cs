/*
 * Answers MCU frames for the Bluetooth function test, voice status code, MIC mute, speaker volume,
 * audio loop test and wake-up test, using the simulated device state held in DataModel. Each
 * handler wraps the frame in a ComFrameMsgModel described by a globalresdic resource string and
 * passes it to SendToShowControl for display. Where a reply is due, it calls SendData on PortSever
 * with PortVer under a fixed command number (53, 96 to 100). A 0xA0 byte queries the stored state,
 * and set values overwrite that state before being echoed back.
 */
using GalaSoft.MvvmLight.Messaging;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Debugging.WiFi.Model;
using Calrebex.Debugging.Common.Enum;
using Newtonsoft.Json;

namespace Calrebex.Debugging.WiFi.BLL
{
    public partial class WiFiModuleBLL : BaseBLL
    {
        #region 蓝牙功能测试
        /// <summary>
        /// Dispatches on the sub-command in the first payload byte. Only 0x01 and 0x02 reply under
        /// command 53, 0x03 is only displayed, and any other value is neither displayed nor
        /// answered.
        /// </summary>
        private void RecvBleFuncTest(ComFrameModel frame)
        {
            ComFrameMsgModel model = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_RecvMCUSendData"].ToString()
            };
            // Records the sub-command as two upper-case hex digits, e.g. byte 10 gives "SubCmd:
            // 0x0A".
            model.Details += $"SubCmd: 0x{ frame.Data[0].ToString("x2").ToUpper()}";
            switch (frame.Data[0])
            {
                //查询
                case 0x01:
                    model.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendBleFuncTest"].ToString();
                    SendToShowControl(model);
                    List<byte> dataList1 = new List<byte>();
                    dataList1.Add(0x01);
                    // The reply is [0x01, status, value]. On success the status is 0x01 followed
                    // by the RSSI as a byte; otherwise it is 0x00 followed by the error key.
                    if (DataModel.BleFuncResult.Key == ResultType.Success)
                    {
                        dataList1.Add(0x01);
                        dataList1.Add((byte)DataModel.BleRssiValue);
                    }
                    else
                    {
                        dataList1.Add(0x00);
                        dataList1.Add((byte)DataModel.BleFuncError.Key);
                    }
                    this.SendData(PortSever, 53, dataList1.ToArray(), PortVer);
                    break;
                //设置
                case 0x02:
                    model.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendOpenBleRemCtrl"].ToString();
                    SendToShowControl(model);
                    // Sends [0x02, 0x00] when opening remote control is set to succeed and [0x02,
                    // 0x01] otherwise. Here 0x00 means success, the reverse of the query reply's
                    // status byte.
                    this.SendData(PortSever, 53, new byte[] { 2, (byte)(DataModel.OpenRemoteCtrl.Key == ResultType.Success ? 0x00 : 0x01) }, PortVer);
                    break;
                case 0x03:
                    model.Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendBleDataNotice"].ToString();
                    SendToShowControl(model);
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region 获取状态码
        private void RecvGetStatusCode(ComFrameModel frame)
        {
            ComFrameMsgModel model = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendVoiceStatusCode"].ToString()
            };
            SendToShowControl(model);
            // Replies with the configured status-code key as one byte; the frame's content is not
            // read.
            this.SendData(PortSever, 96, (byte)DataModel.VoiceStatusCode.Key, PortVer);
        }
        #endregion

        #region MIC静音设置
        private void RecvMicMuteSettings(ComFrameModel frame)
        {
            ComFrameMsgModel model = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendMicSlientSet"].ToString(),
            };
            // type is the mute state to store and echo: 0x00 open, 0x01 mute, or, for a 0xA0
            // query, the state already stored.
            int type = 0;
            if (frame.Data[0] == 0x00)
            {
                model.Details = GetTypeString(frame.Data[0], "Dict_MICOpen");
                type = 0x00;
            }
            else if (frame.Data[0] == 0x01)
            {
                model.Details = GetTypeString(frame.Data[0], "Dict_MICMute");
                type = 0x01;
            }
            else if (frame.Data[0] == 0xA0)
            {
                model.Details = GetTypeString(frame.Data[0], "Dict_QueryMuteStatus");
                type = (byte)DataModel.MicMuteSettings.Key;
            }
            else
            {
                // Unrecognized values are shown as errors and get no reply, so the stored state
                // stays as it was.
                model.Details = GetTypeString(frame.Data[0], "Dict_Unknown");
                model.MsgType = MsgType.Error;
                SendToShowControl(model);
                return;
            }
            SendToShowControl(model);
            if ((int)DataModel.MicMuteSettings.Key != type)
            {
                // Switches the selected entry to the one whose key matches; FirstOrDefault gives
                // the default value if the list has no such key.
                DataModel.MicMuteSettings = DataModel.MicMuteSettingsList.ToList().FirstOrDefault(p => (int)p.Key == type);
            }
            this.SendData(PortSever, 97, (byte)type, PortVer);
        }
        #endregion

        #region 喇叭音量设置
        private void RecvSpeakerVolume(ComFrameModel frame)
        {
            ComFrameMsgModel model = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendSpeakerVolume"].ToString()
            };
            SendToShowControl(model);
            int value;
            if (frame.Data[0] == 0XA0)
            {
                // A 0xA0 query returns the stored volume, sending 0 in place of a negative value.
                // Any other byte becomes the new volume, e.g. 0x32 stores and echoes 50, so 160
                // itself can never be set.
                value = DataModel.SpeakerVolume < 0 ? 0 : DataModel.SpeakerVolume;
            }
            else
            {
                value = frame.Data[0];
                DataModel.SpeakerVolume = value;
            }
            this.SendData(PortSever, 98, (byte)value, PortVer);
        }
        #endregion

        #region 音频测试
        private void RecvAudioTest(ComFrameModel frame)
        {
            ComFrameMsgModel model = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendAudioTest"].ToString()
            };
            // Follows the MIC mute pattern: 0x00 closes the test, 0x01 and 0x02 pick the MIC1 and
            // MIC2 loops, 0xA0 queries, and other values are errors with no reply.
            int type = 0x00;
            if (frame.Data[0] == 0x00)
            {
                model.Details = GetTypeString(frame.Data[0], "Dict_CloseAudioTest");
                type = 0x00;
            }
            else if (frame.Data[0] == 0x01)
            {
                model.Details = GetTypeString(frame.Data[0], "Dict_Mic1AudioLoopTest");
                type = 0x01;
            }
            else if (frame.Data[0] == 0x02)
            {
                model.Details = GetTypeString(frame.Data[0], "Dict_Mic2AudioLoopTest");
                type = 0x02;
            }
            else if (frame.Data[0] == 0xA0)
            {
                model.Details = GetTypeString(frame.Data[0], "Dict_QueryCurrentStatus");
                type = (byte)DataModel.AudioTest.Key;
            }
            else
            {
                model.Details = GetTypeString(frame.Data[0], "Dict_Unknown");
                model.MsgType = MsgType.Error;
                SendToShowControl(model);
                return;
            }
            SendToShowControl(model);
            if ((int)DataModel.AudioTest.Key != type)
            {
                // Keeps the selected audio-test entry in step with the mode being echoed under
                // command 99.
                DataModel.AudioTest = DataModel.AudioTestList.ToList().FirstOrDefault(p => (int)p.Key == type);
            }
            this.SendData(PortSever, 99, (byte)type, PortVer);
        }
        #endregion

        #region WIFI唤醒测试
        private void RecvWakeUpTest(ComFrameModel frame)
        {
            ComFrameMsgModel model = new ComFrameMsgModel()
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_McuSendWakeUpTest"].ToString()
            };
            SendToShowControl(model);
            // The reply byte is 0x00 when the wake-up result is set to success and 0x01 otherwise.
            byte data = (DataModel.WakeUpResult.Key == ResultType.Success ? (byte)0x00 : (byte)0x01);
            this.SendData(PortSever, 100, data, PortVer);
        }
        #endregion
    }
}
