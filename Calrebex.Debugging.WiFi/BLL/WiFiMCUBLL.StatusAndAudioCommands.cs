/*
 * Builds and sends MCU command frames through SendData on PortSever with PortVer, each method
 * picking a command byte and a payload from DataModel or DpInfo. Most methods send one frame and
 * return. ReportDpStatus is the exception: on a background task it walks the DP list and sends one
 * 0x22 frame per reportable item. After each send it polls isGetResult, a field it resets and that
 * other code must set when a reply arrives, and it stops on a timeout or when isClosePort becomes
 * true. Several commands share a code, such as 0x62 for both volume query and volume set, and 0x34
 * for time sync, status report and weather, and differ only by payload.
 */
using GalaSoft.MvvmLight.Messaging;
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Enum.WiFi;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Debugging.WiFi.Model;

namespace Calrebex.Debugging.WiFi.BLL
{
    public partial class WiFiMCUBLL : BaseBLL
    {
        #region 上报DP状态值，需要返回状态码

        /// <summary>
        /// 上报DP状态值（异步）
        /// </summary>
        public void ReportDpStatus()
        {
            // These checks run before the task starts, so a missing or empty DP list only logs and
            // sends nothing.
            if (DpInfo == null || DpInfo.Dp_Data == null || DpInfo.Dp_Data.Count <= 0)
            {
                GlobalParas.Log.Info(GlobalParas.DebugMCUName + "-状态上报（同步）无数据");
                return;
            }
            // The loop runs on a thread-pool thread so the waits of up to 5 seconds per item don't
            // block the caller, and the method returns before any frame is sent.
            Task.Run(() =>
            {
                List<byte> data = new List<byte>();

                foreach (DpDataItem dpItem in DpInfo.Dp_Data)
                {
                    // isClosePort is checked once per item and once per wait tick, so closing the
                    // port ends the task within about 100 ms.
                    if (isClosePort) return;
                    // Items whose Mode equals DpOnlyDown are skipped and never reported.
                    if (dpItem.Mode == GlobalParas.DpOnlyDown)
                    {
                        continue;
                    }


                    // The one list is reused for every item, so clearing it leaves only this
                    // item's bytes, which start with the DP id cast to a single byte.
                    data.Clear();
                    data.Add((byte)dpItem.Id);

                    // Only "raw" and "obj" add a payload. Raw appends the fixed bytes 00 00 01 01,
                    // and any other type is sent with the id byte alone.
                    switch (dpItem.Type)
                    {
                        case "raw":
                            data.Add(0x00);
                            data.Add(0x00);
                            data.Add(0x01);
                            data.Add(0x01);
                            break;
                        case "obj":
                            SetObjDpInfo(dpItem, data);
                            break;
                    }
                    // This is reset before sending so that a reply to an earlier item isn't taken
                    // as the answer for this one.
                    isGetResult = null;
                    //发送数据
                    SendData<byte[]>(PortSever, 0x22, data.ToArray(), PortVer);

                    //等5s钟
                    for (int i = 0; i < 50; i++)
                    {
                        if (isClosePort) return;
                        // There are 50 checks 100 ms apart, about 5 seconds in all, for
                        // isGetResult to become non-null.
                        if (isGetResult != null)
                            break;
                        Thread.Sleep(100);
                    }

                    // On a timeout a message is shown and the remaining items are not sent. Any
                    // non-null result counts as an answer, whatever its value.
                    if (isGetResult == null)
                    {
                        ComFrameMsgModel msg = new ComFrameMsgModel()
                        {
                            State = DataState.None,
                            MsgType = MsgType.Default,
                            Description = SingletonInfo.GetInstance().globalresdic["Cmd_StatusEscalationTimeOut"].ToString()
                        };
                        SendToShowControl(msg);
                        return;
                    }
                }
            });
        }
        #endregion

        public void GetNetStatus()
        {
            SendData<byte[]>(PortSever, 0x2b, null, PortVer);
        }

        #region 结束传输地图信息

        /// <summary>
        /// 结束传输地图信息
        /// </summary>
        public void EndTransMultiMapInfo()
        {
            // This only raises a cancel flag while a multi-map transfer is running, and the
            // transfer code has to read that flag to stop.
            if (isAtTransMulti)
                isCancelTransMulti = true;
        }
        #endregion



        #region 开启时光轴同步
        public void OpenTimeServer()
        {
            byte[] data = new byte[2];
            data[0] = 0x01;
            // The second byte is 0x01 for LocalTime and 0x00 for any other time type.
            if (DataModel.ServerTime.Key == WiFiDoorLockDpTimeType.LocalTime)
            {
                data[1] = 0x01;
            }
            else
            {
                data[1] = 0x00;
            }
            SendData<byte[]>(PortSever, 0x34, data, PortVer);
        }
        #endregion

        #region 蓝牙通道测试结果上报
        public void BleFuncTest()
        {
            SendData<byte>(PortSever, 0x35, 0x01, PortVer);
        }
        #endregion

        #region 获取状态码
        public void GetStatusCode()
        {
            SendData<byte[]>(PortSever, 0x60, null, PortVer);
        }
        #endregion

        #region 设置mic开关

        public void MuteMic()
        {
            SendData<byte>(PortSever, 0x61, (byte)DataModel.MicMuteSettings.Key, PortVer);
        }
        #endregion

        #region 查询speaker音量
        public void QuerySpeakerVolume()
        {
            // This shares command 0x62 with SetSpeakerVolume and differs only in sending the fixed
            // byte 0xa0 instead of a volume.
            SendData<byte>(PortSever, 0x62, 0xa0, PortVer);
        }
        #endregion

        #region 设置speaker音量
        public void SetSpeakerVolume()
        {
            // Negative volumes become 0, but values above 255 wrap when cast to byte, so 300 is
            // sent as 44.
            int speakerData = DataModel.SpeakerVolume >= 0 ? DataModel.SpeakerVolume : 0;

            SendData<byte>(PortSever, 0x62, (byte)speakerData, PortVer);
        }
        #endregion

        #region 单通道录音/播音测试
        public void AudioTest()
        {
            SendData<byte>(PortSever, 0x63, (byte)DataModel.AudioTest.Key, PortVer);
        }
        #endregion

        #region 语音唤醒通道测试
        public void WakeUpTest()
        {
            SendData<byte[]>(PortSever, 0x64, null, PortVer);
        }
        #endregion

        #region 设置mcu功能启动
        public void SetMcuFunc()
        {
            List<byte> data = new List<byte>();
            // The payload is a leading 0x00 byte followed by the settings serialized as UTF-8
            // JSON.
            data.Add(0x00);
            MCUFunctionSettingModel mCUFunctionSetting = new MCUFunctionSettingModel();
            mCUFunctionSetting.Play = DataModel.PlayStatus.Key == PlayStatus.Play;
            mCUFunctionSetting.BtPlay = DataModel.BleFuncStatus.Key;
            // Any PlayControl value other than Next is sent as "pre".
            mCUFunctionSetting.CtrlGroup = DataModel.PlayControl.Key == WiFiPlayControlType.Next ? "next" : "pre";

            data.AddRange(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(mCUFunctionSetting)));

            SendData<byte[]>(PortSever, 0x65, data.ToArray(), PortVer);
        }
        #endregion

        #region 成品mcu功能请求主动上报
        public void StatusReport()
        {
            // A null or empty StatusData sends nothing.
            if (string.IsNullOrEmpty(DataModel.StatusData))
            {
                return;
            }
            List<byte> data = new List<byte>();
            data.Add(0x11);


            // If the hex parse fails, the error is logged, a message is shown and the method
            // returns, so no partial frame goes out.
            try
            {
                data.AddRange(Function.HexStringToBytesEx(DataModel.StatusData));
            }
            catch (Exception exception)
            {
                GlobalParas.Log.Error(GlobalParas.DebugMCUName + "-Wi-Fi成品产测功能MCU主动上报时：" + exception.Message);
                Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_NoHexData"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }

            //发送数据 0x34是上报状态码头
            SendData<byte[]>(PortSever, 0x34, data.ToArray(), PortVer);
        }
        #endregion

        #region 主动获取天气
        public void ActiveGetWeather()
        {
            // This uses the same command 0x34 as OpenTimeServer and StatusReport, with the single
            // payload byte 0x03.
            SendData<byte>(PortSever, 0x34, 0x03, PortVer);
        }
        #endregion
    }
}
