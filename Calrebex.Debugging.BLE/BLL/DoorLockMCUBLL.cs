/*
 * Simulates the MCU side of a BLE door-lock serial protocol, so the module can be exercised and
 * every exchange shown on screen. Start sets the OTA file paths and registers DataReceived for
 * frames headed 0x55 0xAA. DataAnalysis then sends each frame to a Recv handler chosen by its
 * command byte. Each handler builds a ComFrameMsgModel for the display and often answers through
 * PortSever.SendData with the same command byte. DP downlinks go, on a background task, to
 * TransactionReport, whose replies go out as 0x07 frames. The OTA handlers share the package
 * counters and the temporary firmware file, so 0xEA, 0xEB, 0xEC, 0xED and 0xEE must arrive in that
 * order.
 */
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Calrebex.Debugging.BLE.Model;
using Calrebex.Debugging.BLE.View.DoorLock;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Enum.BLE;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Module;
using Calrebex.Util;

namespace Calrebex.Debugging.BLE.BLL
{
    /// <summary>
    /// 门锁MCU类
    /// </summary>
    public class DoorLockMCUBLL : BaseBLL
    {
        /// <summary>
        /// 数据模型
        /// </summary>
        public DoorLockMCUModel DataModel;
        /// <summary>
        /// OTA历史记录固件路径
        /// </summary>
        private string otaHistoryFileDir;
        /// <summary>
        /// OTA临时固件存储路径
        /// </summary>
        private string otaTempFilePath;
        /// <summary>
        /// 当前固件的分片序号
        /// </summary>
        private int currentFilePartNo;
        /// <summary>
        /// 收到的固件包序号
        /// </summary>
        private int recvPackageNo;
        /// <summary>
        /// 固件总长度
        /// </summary>
        private int otaFileLen;
        /// <summary>
        /// 固件CRC32校验和
        /// </summary>
        private uint otaCrc32;
        /// <summary>
        /// 固件版本号
        /// </summary>
        private string otaFileVer;
        /// <summary>
        /// 是否取消录入
        /// </summary>
        private bool isCancelInput = false;
        /// <summary>
        /// 密码录入窗口
        /// </summary>
        private PasswordInputWin passwordInputWin;
        /// <summary>
        /// 远程开锁密码校验状态
        /// </summary>
        public DoorLockDPStatusType DpReturnStatus;
        /// <summary>
        /// 是否正在录入开锁方式
        /// </summary>
        private bool isInInputUnlock = false;

        /// <summary>
        /// 启动类
        /// </summary>
        public void Start()
        {
            //判断文件路径是否为空
            if (string.IsNullOrEmpty(otaHistoryFileDir))
                otaHistoryFileDir = Path.Combine(this.specifyProtocolDir, "OtaHistory");
            // The temporary firmware file lives at one fixed path and is kept between transfers.
            // RecvOtaUpgradeFileInfo reports its length, CRC32 and MD5 so the module can resume a
            // partial transfer. RecvOtaUpgradeEnd moves it into the history folder once it
            // verifies.
            if (string.IsNullOrEmpty(otaTempFilePath))
                otaTempFilePath = Path.Combine(this.specifyProtocolDir, "OtaUpdateFile.bin");

            //判断文件夹是否存在
            if (!Directory.Exists(otaHistoryFileDir))
                Directory.CreateDirectory(otaHistoryFileDir);

            //设置帧格式，此处只需要帧头和版本号，因为需要显示整个帧
            this.framePattern = new ComFrameModel { Header = new byte[] { 0x55, 0xAA }, Version = this.PortVer };

            // Reset on every Start, so the first heartbeat after (re)starting is answered with
            // 0x00 and every later one with 0x01.
            isFirstStart = true;//收到心跳重置

            //注册事件：通讯连接已初始化且已打开
            if (this.PortSever != null && this.PortSever.ConnectEntity.IsOpen)
            {
                (this.PortSever as Common.Sever.CommonSever).FrameHandler.RegisterFrameReceivedHandler(this.framePattern, this.DataReceived);
            }
        }

        /// <summary>
        /// 接收数据事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="frame"></param>
        private void DataReceived(object sender, ComFrameModel frame)
        {
            // Any exception thrown while parsing or answering is caught here, logged and shown in
            // the UI. An example is an index past the end of a short frame.Data. This keeps one
            // malformed frame from breaking the registered receive handler for later frames.
            try
            {
                //收到的总数据
                var dataBytes = CommunicationHelper.ConvertFrameToBytes(frame, FrameFieldType.Cmd | FrameFieldType.Length | FrameFieldType.Data | FrameFieldType.Crc).ToArray();
                // dataBytes is used only for this log line: command, length, data and CRC, written
                // as hex.
                GlobalParas.Log.Info(GlobalParas.DebugMCUName + "-接收的串口数据为：" + Function.ByteToHexStr(dataBytes));

                // Parsing and replying happen synchronously on the receive callback. Handlers that
                // must wait on dialogs move that work onto a Task or the dispatcher.
                DataAnalysis(frame);
            }
            catch (Exception ex)
            {
                GlobalParas.Log.Error(GlobalParas.DebugMCUName + "-接收串口数据异常：" + ex);
                Messenger.Default.Send(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
            }
        }
        /// <summary>
        /// 数据分析方法
        /// </summary>
        /// <param name="frame"></param>
        private void DataAnalysis(ComFrameModel frame)
        {
            //在测试过程中，则不再 处理收到的指令
            if (testReplyType == Common.Enum.TestReplyType.ManualReply)
                return;

            //根据不同的命令进行转义
            switch (frame.CMD[0])
            {
                // The first byte of frame.CMD picks the handler. Lower-case hex cases such as 0xe0
                // are the same values as their upper-case forms. Most handlers only display a
                // result byte sent by the module; some also send a reply frame.
                case 0x00://获取MCU心跳
                    // The heartbeat handler both displays the frame and answers it.
                    RecvHeartbeat(frame);
                    break;
                case 0x01://获取MCU的信息
                    // Answered with the 8-byte PID, or not answered at all when the PID is
                    // unusable.
                    RecvGetMCUInfo(frame);
                    break;
                case 0x02://发送模块工作模式
                    // Answered only when the model is in MCUandModule mode.
                    RecvModuleWorkMode(frame);
                    break;
                case 0x03://获取模块工作状态
                    // Always answered with an empty 0x03 frame, whatever status byte arrived.
                    RecvModuleWorkStatus(frame);
                    break;
                case 0x04://复位模块
                    // Display only; no frame is sent back.
                    RecvResetModule(frame);
                    break;
                case 0x06://DP命令下发
                    // Valid DP downlinks are answered on a background task through
                    // TransactionReport.
                    RecvCmdDown(frame);
                    break;
                case 0x07://状态上报
                    // The module's acknowledgement of an earlier 0x07 report from this side.
                    RecvReportStatus(frame);
                    break;
                case 0x08://查询DP状态
                    // Answered by re-reporting every reportable obj DP as separate 0x07 frames.
                    RecvQueryStatus(frame);
                    break;
                case 0x09://模块解绑
                    // Display only; the module reports the unbind result in the first data byte.
                    RecvModuleUnbound(frame);
                    break;
                case 0x0E://通知模块进入射频测试模式
                    // Data is parsed as JSON text.
                    RecvRfTest(frame);
                    break;
                case 0xA0://查询模块固件信息
                    // Shows six version bytes as two dotted versions.
                    RecvQueryModuleVersion(frame);
                    break;
                case 0xA1://恢复出厂设置
                    // Display only.
                    RecvRestoreFactorySetting(frame);
                    break;
                case 0xA2://离线密码同步
                    // Shows the result and sub-type bytes of an offline password report.
                    RecvOfflinePassword(frame);
                    break;
                case 0xA3://设置蓝牙广播功能
                    // Display only of the result byte.
                    RecvBleBroadcastEnable(frame);
                    break;
                case 0xA5://请求模块联动上线
                    // Display only of the result byte.
                    RecvRequestOnline(frame);
                    break;
                case 0xA6://配件功能使能
                    // Display only of the result byte.
                    RecvAccessoriesFunc(frame);
                    break;
                case 0xB0://MCU唤醒配置
                    // Display only of the result byte.
                    RecvMCUWakeUpConfig(frame);
                    break;
                case 0xe0://记录上报
                    // Display only of the result byte for a record report.
                    RecvOffLineFlash(frame);
                    break;
                case 0xe1://实时时间下发
                    // Decodes one of several time formats chosen by the second data byte.
                    RecvRealTime(frame);
                    break;
                case 0xE2://修改广播间隔
                    // Display only of the result byte.
                    RecvModifyBroadcastInterval(frame);
                    break;
                case 0xE4://关闭整点报时功能
                    // Display only of the result byte.
                    RecvCloseCalcTime(frame);
                    break;
                case 0xE6://动态密码开锁
                    // Display only of the verification result.
                    RecvDynamicPassword(frame);
                    break;
                case 0xe8://MCU版本号绑定
                    // Answered with this MCU's firmware and hardware versions.
                    RecvMcuVersion(frame);
                    break;
                case 0xe7://解除蓝牙设备间连接
                    // Display only of the result byte.
                    RecvDisconnectBluetooth(frame);
                    break;
                case 0xe9://模块自动传输MCU的版本号
                    // Display only of the result byte.
                    RecvAutoMcuVersion(frame);
                    break;
                case 0xEA://OTA升级命令帧
                    // First OTA step: negotiates the package length.
                    RecvOtaUpgradeReq(frame);
                    break;
                case 0xEB://发送OTA文件信息
                    // Second OTA step: records the file length, CRC32 and version that later steps
                    // check against.
                    RecvOtaUpgradeFileInfo(frame);
                    break;
                case 0xEC://发送OTA文件偏移量的请求
                    // Third OTA step: sets the part counters from the module's offset.
                    RecvOtaUpgradeOffsetReq(frame);
                    break;
                case 0xED://回复OTA升级命令帧
                    // Fourth OTA step, repeated for each package: writes the package into the
                    // temporary file.
                    RecvOtaUpgradeData(frame);
                    break;
                case 0xEE://发送OTA升级结束命令帧
                    // Last OTA step: verifies the whole file and, on success, adopts the new
                    // version.
                    RecvOtaUpgradeEnd(frame);
                    break;

                // Commands not listed above are passed to DefaultSend with DebugHelperType.Ble
                // instead of being dropped.
                default:
                    DefaultSend(frame, DebugHelperType.Ble);
                    break;
            }
        }
        /// <summary>
        /// 接收心跳
        /// </summary>
        /// <param name="frame"></param>
        private void RecvHeartbeat(ComFrameModel frame)
        {
            //显示收到心跳
            var resultModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Cmd_HeartbeatInfoReq.ToString()].ToString()//接收MODULE心跳请求
            };
            // The received frame is shown before the reply goes out, so the log reads request
            // first, then answer.
            this.SendToShowControl(resultModel);

            // Heartbeat reply payload: 0x00 only for the first heartbeat after Start, 0x01 after
            // that. For example, three heartbeats after a Start are answered 00, 01, 01.
            byte data = 0x01;       //心跳同步初始值
            if (isFirstStart)
            {
                data = 0x00;
                isFirstStart = false;
            }
            // Replies with command 0x00 and the single-byte payload chosen above.
            this.PortSever.SendData(0x00, data, this.PortVer);
        }
        /// <summary>
        /// 接收MCU端查询信息
        /// </summary>
        /// <param name="frame"></param>
        private void RecvGetMCUInfo(ComFrameModel frame)
        {
            //显示状态
            var resultModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Cmd_ModSendGetMcuInfo.ToString()].ToString()//MCU端查询固件信息
            };
            // With no PID configured, the error is shown and the method returns without replying.
            // The module then gets no answer to its query.
            if (string.IsNullOrEmpty(this.DataModel.PID))
            {
                //产品PID不能为空
                resultModel.Details = "Error: " + SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Cmd_PIDIsNull.ToString()].ToString();
                resultModel.MsgType = MsgType.Error;
                this.SendToShowControl(resultModel);
                return;
            }
            // The PID must encode to exactly 8 UTF-8 bytes. "abcd1234" passes. A 9-character PID,
            // or one whose characters take several bytes each, is rejected with no reply.
            var productidBytes = Encoding.UTF8.GetBytes(this.DataModel.PID);
            if (productidBytes.Length != 8)
            {
                //产品PID长度不是8位，请检查
                resultModel.Details = "Error: " + SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Cmd_PIDLenMoreThan8.ToString()].ToString();
                resultModel.MsgType = MsgType.Error;
                this.SendToShowControl(resultModel);
                return;
            }
            // The valid query is shown without details, and only then is the answer sent.
            this.SendToShowControl(resultModel);

            //需要按照如下组装返回数据
            var vs = new List<byte>(13);
            // The reply payload is just the 8 PID bytes; the list's capacity does not change its
            // contents.
            vs.AddRange(productidBytes);
            this.PortSever.SendData(0x01, vs.ToArray(), this.PortVer);
        }
        /// <summary>
        /// 切换模块工作模式
        /// </summary>
        /// <param name="frame"></param>
        private void RecvModuleWorkMode(ComFrameModel frame)
        {
            //显示状态
            var resultModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Cmd_ModSenWorkMode.ToString()].ToString()//模式切换（配网模式）
            };
            // Any work mode other than MCUandModule is shown as an error. The check below then
            // skips the reply, so the module is left without a confirmation.
            if (this.DataModel.WorkModel != ModuleWorkModel.MCUandModule)
            {
                //只支持蓝牙模式
                resultModel.Details = SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Cmd_ModeNoSupport.ToString()].ToString();
                resultModel.MsgType = MsgType.Error;
            }
            this.SendToShowControl(resultModel);

            // In MCUandModule mode the command is confirmed with an empty 0x02 frame.
            if (this.DataModel.WorkModel == ModuleWorkModel.MCUandModule)
            {
                //返回数据
                this.PortSever.SendData(0x02, null, this.PortVer);
            }
        }
        /// <summary>
        /// 接收查看模块状态命令
        /// </summary>
        /// <param name="frame"></param>
        private void RecvModuleWorkStatus(ComFrameModel frame)
        {
            //显示状态
            var resultModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Cmd_ModuleWorkStatusReq.ToString()].ToString()//模块工作状态查询（模式）
            };

            //0 表示未绑定设备;  1 表示已绑定设备但是设备未上线; 2 表示已绑定设备且设备已上线
            if (frame.Data[0] == 0)
                resultModel.Details = this.GetStatusString(frame.Data[0], SingletonInfo.dicTempMCULanNames.Dict_Unbound.ToString());
            else if (frame.Data[0] == 1)
                resultModel.Details = this.GetStatusString(frame.Data[0], SingletonInfo.dicTempMCULanNames.Dict_BindUnconnect.ToString());
            else if (frame.Data[0] == 2)
                resultModel.Details = this.GetStatusString(frame.Data[0], SingletonInfo.dicTempMCULanNames.Dict_BindedConnected.ToString());
            else
            {
                // Status bytes other than 0, 1 and 2 are shown as unknown and marked as errors.
                // The empty 0x03 confirmation below is still sent.
                resultModel.Details = SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Dict_Unknown.ToString()].ToString();
                resultModel.MsgType = MsgType.Error;
            }
            this.SendToShowControl(resultModel);

            //返回数据
            this.PortSever.SendData(0x03, null, this.PortVer);
        }
        /// <summary>
        /// 重启模块命令
        /// </summary>
        /// <param name="frame"></param>
        private void RecvResetModule(ComFrameModel frame)
        {
            //显示状态
            var resultModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Cmd_ModuleResetRsp.ToString()].ToString()//收到模块重启回复
            };
            // The module's restart acknowledgement needs no answer.
            this.SendToShowControl(resultModel);
        }
        /// <summary>
        /// 接收下发命令
        /// </summary>
        /// <param name="frame"></param>
        private void RecvCmdDown(ComFrameModel frame)
        {
            //显示下发命令
            var resultModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Cmd_DownDpInfo.ToString()].ToString()//收到DP下发
            };
            // checkResult is set by GetDpShowText, which builds the display text and also
            // validates the DP payload against the loaded DpInfo.
            bool checkResult;
            // frame.Data is passed whole, so every DP in the frame is described and checked
            // together.
            resultModel.Details = this.dataPointBLL.GetDpShowText(frame.Data, this.DpInfo, out checkResult);
            if (!checkResult)
                resultModel.MsgType = MsgType.Error;
            // The downlink is displayed even when invalid, but marked as an error.
            this.SendToShowControl(resultModel);

            // An invalid downlink gets no reply. Only a valid one is handed to TransactionReport,
            // which runs on a Task so its waits on entry dialogs do not block the receive path.
            if (!checkResult)
                return;

            //回复DP下发
            Task.Run(() => TransactionReport(frame));
        }
        /// <summary>
        /// 接收模块应答状态上报命令
        /// </summary>
        /// <param name="frame"></param>
        private void RecvReportStatus(ComFrameModel frame)
        {
            //显示状态
            var resultModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Cmd_ModSendStatusReport.ToString()].ToString()//回复状态上报
            };

            // Result byte 0 means success and any other value means failure. GetResultString shows
            // the raw value next to the text. The same rule is used by most of the handlers below.
            if (frame.Data[0] == 0)
                resultModel.Details = this.GetResultString(frame.Data[0], SingletonInfo.dicTempMCULanNames.Dict_Success.ToString());
            else
            {
                resultModel.Details = this.GetResultString(frame.Data[0], SingletonInfo.dicTempMCULanNames.Dict_Fail.ToString());
                resultModel.MsgType = MsgType.Error;
            }
            this.SendToShowControl(resultModel);
        }
        /// <summary>
        /// 接收查询状态命令
        /// </summary>
        /// <param name="frame"></param>
        private void RecvQueryStatus(ComFrameModel frame)
        {
            //显示查询DP状态
            var resultModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Cmd_ModuleQueryStatusReq.ToString()].ToString()//查询设备状态
            };
            // The query is displayed first. The reports are then sent from a Task, so this handler
            // returns at once.
            this.SendToShowControl(resultModel);

            //异步上报状态
            Task.Run(() =>
            {
                //判断dp点是否可用
                if (this.DpInfo == null || this.DpInfo.Dp_Data == null || this.DpInfo.Dp_Data.Count <= 0)
                    return;

                //判断dp点并进行组帧上报
                this.DpInfo.Dp_Data.ForEach(p =>
                {
                    //目前只支持obj，其它不可用
                    if (p.Type == "obj" && p.Mode != Common.GlobalParas.DpOnlyDown)
                    {
                        //获取上报数据
                        var value = this.dataPointBLL.GetObjDpValue(p);
                        // A DP counts only when its type is obj and its mode is not down-only. A
                        // DP whose value GetObjDpValue returns as null is only logged. Each
                        // non-null value goes out as its own 0x07 frame, one per DP, in the order
                        // of Dp_Data.
                        if (value != null)
                        {
                            // The value from GetObjDpValue is sent as it is, with no further
                            // framing here.
                            this.PortSever.SendData(0x07, value, this.PortVer);
                        }
                        else
                        {
                            // The DP id and name are logged, so a DP missing from the report can
                            // be traced.
                            GlobalParas.Log.Info($"{GlobalParas.DebugMCUName}-状态上报时，DP数据为空，dp_id：{p.Id},dp_name：{p.Name}");
                        }
                    }
                });
            });
        }
        /// <summary>
        /// 接收模块解绑命令
        /// </summary>
        /// <param name="frame"></param>
        private void RecvModuleUnbound(ComFrameModel frame)
        {
            //显示状态
            var resultModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Cmd_ModSendUnbound.ToString()].ToString()//请求解绑
            };

            // Unbind result: 0 succeeds; any other value fails and is marked as an error.
            if (frame.Data[0] == 0)
                resultModel.Details = this.GetResultString(frame.Data[0], SingletonInfo.dicTempMCULanNames.Dict_Success.ToString());
            else
            {
                resultModel.Details = this.GetResultString(frame.Data[0], SingletonInfo.dicTempMCULanNames.Dict_Fail.ToString());
                resultModel.MsgType = MsgType.Error;
            }
            // No reply is sent for an unbind result.
            this.SendToShowControl(resultModel);
        }
        /// <summary>
        /// 接收射频测试
        /// </summary>
        /// <param name="frame"></param>
        private void RecvRfTest(ComFrameModel frame)
        {
            //显示状态
            var resultModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Cmd_ModSendRFTest.ToString()].ToString()//RF测试
            };
            //此处由厂商自行约定如何解析，下面仅作为示例
            string txt = Encoding.UTF8.GetString(frame.Data);
            // The payload is taken as UTF-8 JSON and logged in full before it is parsed.
            GlobalParas.Log.Info(GlobalParas.DebugMCUName + "-RF射频测试收到信息：" + txt);
            // JSON that reads as null gives a null object and is reported as a failure. Text that
            // is not valid JSON throws, and the exception ends up in DataReceived's catch.
            var testInfo = JsonConvert.DeserializeObject<RfTestInfo>(txt);
            // The test fails when nothing was parsed or when Ret is false; in both cases no RSSI
            // is shown.
            if (testInfo == null || !testInfo.Ret)
            {
                resultModel.Details = "Result: " + SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Dict_Fail.ToString()].ToString();
                resultModel.MsgType = MsgType.Error;
            }
            else
            {
                // On success the RSSI reported by the module is added to the details.
                resultModel.Details = "Result: " + SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Dict_Success.ToString()].ToString() + ", RSSI: " + testInfo.Rssi;
            }
            this.SendToShowControl(resultModel);
        }
        /// <summary>
        /// 接收查询模块版本命令
        /// </summary>
        /// <param name="frame"></param>
        private void RecvQueryModuleVersion(ComFrameModel frame)
        {
            //显示状态
            var resultModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Cmd_ModSendQueryModuleVersion.ToString()].ToString()//查询模块版本
            };
            // Bytes 0–2 are the software version and bytes 3–5 the hardware version, each byte
            // printed in decimal. For example, 01 02 03 04 05 06 shows as "SoftVer: 1.2.3,
            // HardVer: 4.5.6". Fewer than six bytes throws.
            resultModel.Details = $"SoftVer: {frame.Data[0]}.{frame.Data[1]}.{frame.Data[2]}";
            // Appended to the software version so both appear on one line.
            resultModel.Details += $", HardVer: {frame.Data[3]}.{frame.Data[4]}.{frame.Data[5]}";
            // Display only; no reply frame is sent.
            this.SendToShowControl(resultModel);
        }
        /// <summary>
        /// 恢复出厂设置
        /// </summary>
        /// <param name="frame"></param>
        private void RecvRestoreFactorySetting(ComFrameModel frame)
        {
            //显示状态
            var resultModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Cmd_ModSendRestoreFactorySettings.ToString()].ToString()//模块恢复出厂设
            };
            // Display only; the factory reset needs no answer from this side.
            this.SendToShowControl(resultModel);
        }
        /// <summary>
        /// 离线密码上报
        /// </summary>
        /// <param name="frame"></param>
        private void RecvOfflinePassword(ComFrameModel frame)
        {
            //显示状态
            var resultModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Cmd_ModSendOfflinePwdReport.ToString()].ToString()//离线密码上报
            };
            //判断是否成功
            if (frame.Data[0] == 0)
            {
                // Byte 1 is read only after a success result.
                resultModel.Details = this.GetResultString(frame.Data[0], SingletonInfo.dicTempMCULanNames.Dict_Success.ToString());
                // Byte 1 gives the sub-type: 0 is a successful check, 1 a single password cleared,
                // and any other value is shown as all passwords cleared.
                if (frame.Data[1] == 0)
                {
                    resultModel.Details += ", " + this.GetTypeString(frame.Data[1], SingletonInfo.dicTempMCULanNames.Dict_ValidationSuccessful.ToString());
                }
                else if (frame.Data[1] == 1)
                {
                    resultModel.Details += ", " + this.GetTypeString(frame.Data[1], SingletonInfo.dicTempMCULanNames.Dict_ClearSingleSuccessfully.ToString());
                }
                else
                {
                    resultModel.Details += ", " + this.GetTypeString(frame.Data[1], SingletonInfo.dicTempMCULanNames.Dict_ClearAllSuccessfully.ToString());
                }
            }
            else
            {
                // On failure byte 1 is not read, so a one-byte failure frame is still displayed.
                resultModel.MsgType = MsgType.Error;
                resultModel.Details = this.GetResultString(frame.Data[0], SingletonInfo.dicTempMCULanNames.Dict_Fail.ToString());
            }
            this.SendToShowControl(resultModel);
        }
        /// <summary>
        /// 接收设置蓝牙广播功能
        /// </summary>
        /// <param name="frame"></param>
        private void RecvBleBroadcastEnable(ComFrameModel frame)
        {
            //显示状态
            var resultModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Cmd_ModSendBleBroadcastEnable.ToString()].ToString()//配置模块蓝牙广播
            };
            // Broadcast setting result: 0 succeeds; any other value is an error. No reply is sent.
            if (frame.Data[0] == 0)
                resultModel.Details = this.GetResultString(frame.Data[0], SingletonInfo.dicTempMCULanNames.Dict_Success.ToString());
            else
            {
                resultModel.Details = this.GetResultString(frame.Data[0], SingletonInfo.dicTempMCULanNames.Dict_Fail.ToString());
                resultModel.MsgType = MsgType.Error;
            }
            this.SendToShowControl(resultModel);
        }
        /// <summary>
        /// 接收请求模块联动上线事件
        /// </summary>
        /// <param name="frame"></param>
        private void RecvRequestOnline(ComFrameModel frame)
        {
            //显示状态
            var resultModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Cmd_ModSendRequestOnline.ToString()].ToString()//请求联动上线
            };
            // Linked-online request result: 0 succeeds; anything else fails. Display only.
            if (frame.Data[0] == 0)
                resultModel.Details = this.GetResultString(frame.Data[0], SingletonInfo.dicTempMCULanNames.Dict_Success.ToString());
            else
            {
                resultModel.Details = this.GetResultString(frame.Data[0], SingletonInfo.dicTempMCULanNames.Dict_Fail.ToString());
                resultModel.MsgType = MsgType.Error;
            }
            this.SendToShowControl(resultModel);
        }
        /// <summary>
        /// 接收配件功能使能
        /// </summary>
        /// <param name="frame"></param>
        private void RecvAccessoriesFunc(ComFrameModel frame)
        {
            //显示状态
            var resultModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Cmd_ModSendAccessoriesFunc.ToString()].ToString()//配件功能使能
            };
            // Accessory enable result: 0 succeeds; anything else fails. Display only.
            if (frame.Data[0] == 0)
                resultModel.Details = this.GetResultString(frame.Data[0], SingletonInfo.dicTempMCULanNames.Dict_Success.ToString());
            else
            {
                resultModel.Details = this.GetResultString(frame.Data[0], SingletonInfo.dicTempMCULanNames.Dict_Fail.ToString());
                resultModel.MsgType = MsgType.Error;
            }
            this.SendToShowControl(resultModel);
        }
        /// <summary>
        /// 收到配置MCU唤醒时长命令
        /// </summary>
        /// <param name="frame"></param>
        private void RecvMCUWakeUpConfig(ComFrameModel frame)
        {
            //显示状态
            var resultModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Cmd_ModSendMCUWakeUpConfig.ToString()].ToString()//配置MCU唤醒时长
            };
            // Wake-up configuration result: 0 succeeds; anything else fails. Display only.
            if (frame.Data[0] == 0)
                resultModel.Details = this.GetResultString(frame.Data[0], SingletonInfo.dicTempMCULanNames.Dict_Success.ToString());
            else
            {
                resultModel.Details = this.GetResultString(frame.Data[0], SingletonInfo.dicTempMCULanNames.Dict_Fail.ToString());
                resultModel.MsgType = MsgType.Error;
            }
            this.SendToShowControl(resultModel);
        }
        /// <summary>
        /// 记录上报
        /// </summary>
        /// <param name="frame"></param>
        private void RecvOffLineFlash(ComFrameModel frame)
        {
            //显示状态
            var resultModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Cmd_ModSendRecordReport.ToString()].ToString()//MCU端上报离线记录
            };

            // Record report result: 0 succeeds; anything else fails. Display only.
            if (frame.Data[0] == 0)
                resultModel.Details = this.GetResultString(frame.Data[0], SingletonInfo.dicTempMCULanNames.Dict_Success.ToString());
            else
            {
                resultModel.Details = this.GetResultString(frame.Data[0], SingletonInfo.dicTempMCULanNames.Dict_Fail.ToString());
                resultModel.MsgType = MsgType.Error;
            }
            this.SendToShowControl(resultModel);
        }
        /// <summary>
        /// 实时时间下发
        /// </summary>
        /// <param name="frame"></param>
        private void RecvRealTime(ComFrameModel frame)
        {
            //显示状态
            var resultModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Cmd_ModSendRealTime.ToString()].ToString()//模块发送实时时间
            };
            // A non-zero result byte is shown as a failure and ends the handler, so no time fields
            // are parsed.
            if (frame.Data[0] != 0)
            {
                resultModel.MsgType = MsgType.Error;
                resultModel.Details = this.GetResultString(frame.Data[0], SingletonInfo.dicTempMCULanNames.Dict_Fail.ToString());
                this.SendToShowControl(resultModel);
                return;
            }

            // From here Details starts with the success text; the decoded time is appended after
            // it.
            resultModel.Details = this.GetResultString(frame.Data[0], SingletonInfo.dicTempMCULanNames.Dict_Success.ToString());

            // The time text is built separately and joined to Details with a comma at the end.
            StringBuilder sb = new StringBuilder();

            // Byte 1 picks the format. 0 is the custom layout read by GetTimeStrByOldMethod. 1 is
            // a Unix millisecond string. 2 is the recommended custom layout read by GetTimeStr. In
            // both custom layouts bytes 2–7 hold the date and time, byte 8 the weekday (0 is
            // passed on as 7), and bytes 9–10 the time zone.
            if (frame.Data[1] == 0)
            {
                //Custom timezone
                sb.Append("CustomTime: ");

                //年月日
                sb.Append($"{GetTimeStrByOldMethod(frame.Data.Skip(2).Take(6).ToArray())} ");
                //星期
                sb.Append($"{GetWeekStr(frame.Data[8] == 0 ? (byte)7 : frame.Data[8])} ");
                //时区
                sb.Append($"{GetTimeZoneStr(frame.Data.Skip(9).Take(2).ToArray())}");
            }
            else if (frame.Data[1] == 1)
            {
                // Unix layout: 13 ASCII digits of milliseconds at offsets 2–14, then 2 time-zone
                // bytes at 15–16.
                sb.Append("UnixTime: ");

                //Unix时间戳
                var s = Encoding.UTF8.GetString(frame.Data, 2, 13);
                // The epoch is turned into local time with the process time zone, and the offset
                // is added to that local start.
                var dateTimeStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
                // Milliseconds × 10,000 gives ticks, because one tick is 100 ns. For example
                // "0000000001500" is 1500 ms, which becomes 15,000,000 ticks, or 1.5 s after the
                // epoch. Non-digit text makes long.Parse throw.
                TimeSpan toNow = new TimeSpan(long.Parse(s) * 10000);
                // Printed as year/month/day and 24-hour time, followed by a space before the time
                // zone.
                sb.Append($"{dateTimeStart.Add(toNow).ToString("yyyy/MM/dd HH:mm:ss")} ");
                //时区
                sb.Append($"{GetTimeZoneStr(frame.Data.Skip(15).Take(2).ToArray())}");
            }
            else if (frame.Data[1] == 2)
            {
                //Custom timezone for APP recommended
                sb.Append("CustomTime(Recommended): ");

                //年月日
                sb.Append($"{GetTimeStr(frame.Data.Skip(2).Take(6).ToArray())} ");
                //星期
                sb.Append($"{GetWeekStr(frame.Data[8] == 0 ? (byte)7 : frame.Data[8])} ");
                //时区
                sb.Append($"{GetTimeZoneStr(frame.Data.Skip(9).Take(2).ToArray())}");
            }
            else
            {
                // An unknown time type is shown with its raw value and flagged as an error, but
                // the success prefix written earlier is kept.
                sb.Append($"TimeType: {frame.Data[1]}({SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Cmd_UnknownTimeType.ToString()].ToString()})");
                resultModel.MsgType = MsgType.Error;
            }
            // The time text always follows a comma, so the detail reads "result, time".
            resultModel.Details += ", " + sb.ToString();
            //显示
            this.SendToShowControl(resultModel);
        }
        /// <summary>
        /// 修改广播间隔
        /// </summary>
        /// <param name="frame"></param>
        private void RecvModifyBroadcastInterval(ComFrameModel frame)
        {
            //显示状态
            var resultModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Cmd_ModSendBroadcastInterval.ToString()].ToString()//发送修改低功耗蓝牙广播间隔回复
            };
            // Broadcast-interval result: non-zero is a failure and flagged; 0 is a success. No
            // reply is sent.
            if (frame.Data[0] != 0)
            {
                resultModel.Details = this.GetResultString(frame.Data[0], SingletonInfo.dicTempMCULanNames.Dict_Fail.ToString());
                resultModel.MsgType = MsgType.Error;
            }
            else
                resultModel.Details = this.GetResultString(frame.Data[0], SingletonInfo.dicTempMCULanNames.Dict_Success.ToString());
            //显示
            this.SendToShowControl(resultModel);
        }
        /// <summary>
        /// 关闭整点报时功能回复
        /// </summary>
        /// <param name="frame"></param>
        private void RecvCloseCalcTime(ComFrameModel frame)
        {
            //显示状态
            var resultModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Cmd_ModSendCloseCalcTime.ToString()].ToString()//关闭自动计时功能
            };
            // Hourly-timing result: non-zero is flagged as a failure; 0 is a success.
            if (frame.Data[0] != 0)
            {
                resultModel.Details = this.GetResultString(frame.Data[0], SingletonInfo.dicTempMCULanNames.Dict_Fail.ToString());
                resultModel.MsgType = MsgType.Error;
            }
            else
                resultModel.Details = this.GetResultString(frame.Data[0], SingletonInfo.dicTempMCULanNames.Dict_Success.ToString());
            //显示
            this.SendToShowControl(resultModel);
        }
        /// <summary>
        /// 动态密码回复
        /// </summary>
        /// <param name="frame"></param>
        private void RecvDynamicPassword(ComFrameModel frame)
        {
            //显示状态
            var resultModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Cmd_ModSendReqDynamicPassword.ToString()].ToString()//请求动态密码开锁
            };
            // Dynamic password result: non-zero means the check failed and is flagged; 0 means it
            // passed.
            if (frame.Data[0] != 0)
            {
                resultModel.Details = this.GetResultString(frame.Data[0], SingletonInfo.dicTempMCULanNames.Dict_PasswordVerificationFailed.ToString());
                resultModel.MsgType = MsgType.Error;
            }
            else
            {
                // The raw result byte stays visible next to the text through GetResultString.
                resultModel.Details = this.GetResultString(frame.Data[0], SingletonInfo.dicTempMCULanNames.Dict_PassCodeVerification.ToString());
            }
            //显示
            this.SendToShowControl(resultModel);
        }

        /// <summary>
        /// 接收MCU版本绑定通知命令
        /// </summary>
        /// <param name="frame"></param>
        private void RecvMcuVersion(ComFrameModel frame)
        {
            //显示状态
            var resultModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Cmd_ModSendQueryMCUVersion.ToString()].ToString()//查询MCU版本信息
            };
            //显示数据
            this.SendToShowControl(resultModel);

            // Replies to 0xE8 with the same version payload that SendMcuVer sends under 0xE9; only
            // the command byte differs.
            SendMcuVerInfo(0xE8);
        }
        /// <summary>
        /// 解除蓝牙设备间连接回复
        /// </summary>
        /// <param name="frame"></param>
        private void RecvDisconnectBluetooth(ComFrameModel frame)
        {
            //显示状态
            var resultModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Cmd_ModSendDisconnectBluetooth.ToString()].ToString()//解除蓝牙设备间连接
            };
            // Disconnect result: 0 succeeds; anything else fails. Display only.
            if (frame.Data[0] == 0)
                resultModel.Details = this.GetResultString(frame.Data[0], SingletonInfo.dicTempMCULanNames.Dict_Success.ToString());
            else
            {
                resultModel.Details = this.GetResultString(frame.Data[0], SingletonInfo.dicTempMCULanNames.Dict_Fail.ToString());
                resultModel.MsgType = MsgType.Error;
            }
            //显示数据
            this.SendToShowControl(resultModel);
        }
        /// <summary>
        /// 接收模块自动传输MCU版本命令回复
        /// </summary>
        /// <param name="frame"></param>
        private void RecvAutoMcuVersion(ComFrameModel frame)
        {
            //显示状态
            var resultModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Cmd_ModSendAutoMcuVersion.ToString()].ToString()//自动版本号传输模式
            };
            // Auto version-transfer result: 0 succeeds; anything else fails. Display only.
            if (frame.Data[0] == 0)
                resultModel.Details = this.GetResultString(frame.Data[0], SingletonInfo.dicTempMCULanNames.Dict_Success.ToString());
            else
            {
                resultModel.Details = this.GetResultString(frame.Data[0], SingletonInfo.dicTempMCULanNames.Dict_Fail.ToString());
                resultModel.MsgType = MsgType.Error;
            }
            this.SendToShowControl(resultModel);
        }
        /// <summary>
        /// 接收模块ota升级命令帧
        /// </summary>
        /// <param name="frame"></param>
        private void RecvOtaUpgradeReq(ComFrameModel frame)
        {
            //显示状态
            var resultModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Cmd_ModSendOta.ToString()].ToString()//OTA升级请求
            };
            // The request must carry exactly 2 bytes, the module's largest package length.
            // Anything else is shown as a length error and not answered, so the OTA session does
            // not start.
            if (frame.Data == null || frame.Data.Length != 2)
            {
                resultModel.MsgType = MsgType.Error;
                resultModel.Details = SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Cmd_DataLenError.ToString()].ToString();
                this.SendToShowControl(resultModel);
                return;
            }

            // Reply layout: the OTA support key as one byte, one byte per dotted part of ProVer,
            // then the agreed package length.
            var data = new List<byte>();
            // The OtaSupport key is sent first as a single byte.
            data.Add((byte)this.DataModel.OtaSupport.Key);
            // Each part of ProVer becomes one byte, so "1.2.3" adds 01 02 03. A part that is not a
            // number from 0 to 255 makes byte.Parse throw.
            this.DataModel.ProVer.Split('.').ToList().ForEach(p => data.Add(byte.Parse(p)));
            // The module's largest package length is read from the first two data bytes.
            var otaMaxPackageLen = Function.Byte2int(frame.Data.Take(2).ToArray());
            // MaxSinglePackageLen is the largest package length this side will accept.
            var systemMaxPackageLen = this.DataModel.MaxSinglePackageLen;
            // The smaller limit wins. For example, a module offering 512 against a setting of 256
            // gives 256; a module offering 128 gives 128.
            var singlePackageLen = otaMaxPackageLen > systemMaxPackageLen ? systemMaxPackageLen : otaMaxPackageLen;
            // The agreed length is appended after the version bytes.
            data.AddRange(Function.Int2ByteArray(singlePackageLen));

            // OtaTransEveryLen must be set before 0xEC and 0xED arrive. Offset rounding, file
            // positions and the package-size check all rely on it.
            this.DataModel.OtaTransEveryLen = singlePackageLen;

            //显示状态
            this.SendToShowControl(resultModel);

            //返回数据
            this.PortSever.SendData(0xEA, data.ToArray(), this.PortVer);
        }
        /// <summary>
        /// 接收发送ota文件信息
        /// </summary>
        /// <param name="frame"></param>
        private void RecvOtaUpgradeFileInfo(ComFrameModel frame)
        {
            //显示状态
            var resultModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Cmd_ModSendOtaFileInfo.ToString()].ToString()//发送OTA文件信息
            };

            // File-info layout: bytes 0–7 PID, 8–10 version, 11–26 MD5, 27–30 total length, 31–34
            // CRC32. The PID is decoded with the system default encoding.
            var otaProductId = Encoding.Default.GetString(frame.Data.Take(8).ToArray());
            // Each version byte is printed in decimal, so 01 00 05 becomes "1.0.5". It is stored
            // in otaFileVer, which becomes ProVer after a successful 0xEE.
            otaFileVer = frame.Data[8].ToString("d") + "." + frame.Data[9].ToString("d") + "." + frame.Data[10].ToString("d");
            // The MD5 is only displayed: spaces removed and upper-cased. It is not checked against
            // the received file.
            var otaMd5 = Function.ByteToHexStr(frame.Data.Skip(11).Take(16).ToArray()).Trim().Replace(" ", "").ToUpper();
            // otaFileLen and otaCrc32 are kept for RecvOtaUpgradeEnd, which compares the finished
            // file against them.
            otaFileLen = Function.BytetoIn32(frame.Data.Skip(27).Take(4).ToArray());
            otaCrc32 = Function.ByteToUint(frame.Data.Skip(31).Take(4).ToArray());

            // All parsed fields are shown together before any decision is made.
            resultModel.Details = $"PID: {otaProductId}, Version: V{otaFileVer}, MD5: {otaMd5}, FileLen: {otaFileLen}, CRC32: {otaCrc32}";
            this.SendToShowControl(resultModel);


            // Status byte, checked in order: 1 means the PID differs (the expected PID is also
            // sent to the UI), 2 means the current ProVer is already at or above the offered
            // version, 3 means the file is longer than OtaMaxLen KB, and 0 accepts. For example,
            // ProVer "1.0.5" against an offer of "1.0.5" gives 2. An OtaMaxLen of 200 allows up to
            // 204,800 bytes.
            var data = new List<byte>();
            if (otaProductId != DataModel.PID)
            {
                Messenger.Default.Send($"\nMCU PID:{DataModel.PID}", GlobalMessageCmd.ShowCorrectDataCmd);
                // The expected PID is pushed to the UI before the rejection code is added, so the
                // user can compare the two.
                data.Add(0x01);
            }
            else if (new Version(DataModel.ProVer) >= new Version(otaFileVer))
                data.Add(0x02);
            else if (otaFileLen > DataModel.OtaMaxLen * 1024)
                data.Add(0x03);
            else
                data.Add(0x00);

            // The details of any existing temporary file follow the status byte, even on a
            // rejection. They let the module resume from a partial earlier transfer: its length,
            // CRC32, then MD5 as 16 bytes.
            if (File.Exists(otaTempFilePath))
            {
                // The file length is cast to int, so the reported length fits a 4-byte field.
                var fileLen = (int)new FileInfo(otaTempFilePath).Length;
                data.AddRange(Function.Int32toByte((int)fileLen));
                // The CRC32 is worked out over the whole temporary file each time file info is
                // received.
                data.AddRange(Function.UintToByte(Function.GetFileCrc32Value(otaTempFilePath)));
                // The MD5 hex string is turned back into raw bytes for the frame.
                data.AddRange(Function.HexStringToBytes(Function.GetFileMd5(otaTempFilePath).Trim()));
            }
            else
            {
                // With no temporary file, zeros stand in for the length, the CRC and a 16-byte
                // MD5, which tells the module there is nothing to resume.
                data.AddRange(Function.Int32toByte(0));
                data.AddRange(Function.Int32toByte(0));
                data.AddRange(new byte[16]);
            }

            //返回数据
            this.PortSever.SendData(0xEB, data.ToArray(), this.PortVer);
        }
        /// <summary>
        /// 接收发送OTA文件偏移量的请求
        /// </summary>
        /// <param name="frame"></param>
        private void RecvOtaUpgradeOffsetReq(ComFrameModel frame)
        {
            //显示状态
            var resultModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Cmd_ModSendOtaFileOffset.ToString()].ToString()//模块发送OTA文件偏移量
            };

            //判断偏移量
            var fileOffset = Function.BytetoIn32(frame.Data.Take(4).ToArray());
            // The requested offset is shown as the module sent it, before any rounding.
            resultModel.Details = $"Offset: {fileOffset}";
            this.SendToShowControl(resultModel);

            //判断偏移量是否正确
            var singlePackageLen = this.DataModel.OtaTransEveryLen;
            // The offset becomes a part number by integer division by the agreed package length.
            // For example, offset 1000 with length 256 gives part 3. The module must finish 0xEA
            // before this step.
            currentFilePartNo = fileOffset / singlePackageLen;     //计算将要发送的块
            // The package counter restarts at 0, so the first 0xED packet after this must be
            // numbered 0.
            recvPackageNo = 0;      //接收包的序号
            // An offset that is not on a package boundary is rounded down to the start of its
            // part. In the example above the remainder is 232, so 768 is sent back and the module
            // resends from there.
            if (fileOffset % singlePackageLen != 0)
            {
                //强转偏移量，这样MCU会自动丢弃原始状态
                fileOffset = currentFilePartNo * singlePackageLen;
            }

            //返回数据
            this.PortSever.SendData(0xEC, Function.Int32toByte(fileOffset), this.PortVer);
        }
        /// <summary>
        /// 接收回复OTA升级命令帧
        /// </summary>
        /// <param name="frame"></param>
        private void RecvOtaUpgradeData(ComFrameModel frame)
        {
            //显示状态
            var resultModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Cmd_ModSendOtaData.ToString()].ToString()//模块发送OTA数据
            };
            // A data packet needs 6 header bytes and at least one payload byte. A shorter one is
            // answered with failure 0x04, and neither counter moves.
            if (frame.Data == null || frame.Data.Length < 7)
            {
                resultModel.Details = SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Cmd_DataLenError.ToString()].ToString();
                resultModel.MsgType = MsgType.Error;
                this.SendToShowControl(resultModel);

                //固件升级失败
                this.PortSever.SendData(0xED, (byte)0x04, this.PortVer);
                // No counters change on this path, so the module may resend the same package.
                return;
            }

            // Header: bytes 0–1 package number, 2–3 declared payload length, 4–5 CRC16.
            var sendPackageNo = Function.Byte2int(frame.Data.Take(2).ToArray());
            // The declared length is later compared with the bytes actually received.
            var fileLen = Function.Byte2int(frame.Data.Skip(2).Take(2).ToArray());
            //高低转换
            var crcBytes = frame.Data.Skip(4).Take(2).ToArray();
            // The two CRC bytes are reversed before BitConverter reads them. On a little-endian
            // host, wire bytes 12 34 therefore read as 0x1234, high byte first.
            crcBytes = crcBytes.Reverse().ToArray();
            var fileCrc16 = BitConverter.ToUInt16(crcBytes, 0);

            // Everything after the 6-byte header is payload.
            var filedata = frame.Data.Skip(6).Take(frame.Data.Length - 6).ToArray();
            // The parsed header is shown before it is checked.
            resultModel.Details = $"PackageNo: {sendPackageNo}, PackageLen: {fileLen}, CRC16: {fileCrc16}";
            this.SendToShowControl(resultModel);

            //是否有异常
            byte failReason = 0x00;
            // Checks run in order and the first failure wins: 1 means the package is out of
            // sequence, 2 a length mismatch, 3 a CRC16 mismatch, 4 a payload longer than the
            // agreed size. A rejected package is neither written nor counted, so resending the
            // same number can succeed.
            if (sendPackageNo != recvPackageNo)
                failReason = 0x01;
            else if (fileLen != frame.Data.Length - 6)
                failReason = 0x02;
            else if (fileCrc16 != Function.GetCrc16Value(filedata))
                failReason = 0x03;
            else if (fileLen > DataModel.OtaTransEveryLen)
                failReason = 0x04;
            // Only a package that passed every check is written.
            if (failReason == 0)
            {
                try
                {
                    // Writing part 0 deletes the old temporary file first. A transfer restarted
                    // from offset 0 therefore starts a fresh file instead of overwriting part of a
                    // stale one.
                    if (currentFilePartNo == 0 && File.Exists(otaTempFilePath))//如果是第一分块要写则删除旧文件
                        File.Delete(otaTempFilePath);

                    // OpenOrCreate keeps earlier parts. The write position is part × agreed
                    // length; for example part 3 with length 256 writes at byte 768, so a resumed
                    // transfer lands in place.
                    using (var fs = new FileStream(otaTempFilePath, FileMode.OpenOrCreate))
                    {
                        // The seek uses the part number, not the package number. That lets a
                        // resume from an offset continue writing where the file left off.
                        fs.Seek(currentFilePartNo * DataModel.OtaTransEveryLen, SeekOrigin.Begin);//移动文件流中的当前指针
                        // Only the payload is written; the 6-byte header is left out.
                        fs.Write(filedata, 0, filedata.Length);	//向文件写入block块内容
                        // Flushed to disk so the file is complete if the next 0xEB reports it for
                        // resuming.
                        fs.Flush();                                     //把文件流冲入磁盘
                        fs.Close();
                    }
                    // Both counters advance only after the write succeeds. The part number tracks
                    // the file position; the package number tracks the next sequence number
                    // expected.
                    currentFilePartNo++;                            //文件块序号+1，发送下一个块
                    // The next packet from the module must carry this new package number.
                    recvPackageNo++;                                //接收块的序号+1
                }
                catch (Exception ex)
                {
                    // The exception is logged with the module name, so a disk error can be told
                    // apart from a protocol error.
                    GlobalParas.Log.Error($"{GlobalParas.DebugMCUName}-将OTA数据保存为文件失败：{ex}");
                    // A file error is reported with the same code as an oversized package.
                    failReason = 0x04;
                }
            }

            //休眠
            Thread.Sleep(5);

            //返回数据
            this.PortSever.SendData(0xED, failReason, this.PortVer);
        }
        /// <summary>
        /// 接收MCU回复OTA升级命令帧
        /// </summary>
        /// <param name="frame"></param>
        private void RecvOtaUpgradeEnd(ComFrameModel frame)
        {
            //显示状态
            var resultModel = new ComFrameMsgModel
            {
                Data = frame,
                Description = SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Cmd_ModSendOtaEnd.ToString()].ToString()//模块发送OTA结束
            };

            // The end request is shown before the file is checked.
            this.SendToShowControl(resultModel);
            //是否有异常
            byte failReason = 0x00;
            // End check, in order: 3 means no temporary file, 1 means its length differs from the
            // length given in 0xEB, 2 means its CRC32 differs from the CRC32 given in 0xEB. The
            // reply is sent before any file is moved.
            if (!File.Exists(otaTempFilePath))
                failReason = 0x03;
            else if (new FileInfo(otaTempFilePath).Length != otaFileLen)
                failReason = 0x01;
            else if (otaCrc32 != Function.GetFileCrc32Value(otaTempFilePath))
                failReason = 0x02;

            //返回数据
            this.PortSever.SendData(0xEE, failReason, this.PortVer);

            // On success ProVer takes the new version, so later version checks and 0xEA replies
            // use it. The file is moved into the history folder under a name stamped to the
            // millisecond. The next 0xEB then finds no temporary file and reports zeros.
            if (failReason == 0x00)
            {
                //固件升级成功
                DataModel.ProVer = otaFileVer;

                //保存固件
                File.Move(otaTempFilePath, Path.Combine(otaHistoryFileDir, "OtaUpdateFile_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".bin"));
            }
        }
        /// <summary>
        /// 发送MCU版本信息
        /// </summary>
        /// <param name="cmd"></param>
        private void SendMcuVerInfo(byte cmd)
        {
            // An empty firmware version falls back to "1.0.0", and the fallback is logged.
            var p_ver = DataModel.ProVer;
            if (string.IsNullOrEmpty(p_ver))
            {
                p_ver = "1.0.0";
                GlobalParas.Log.Info($"{GlobalParas.DebugMCUName}-发送查询MCU版本号信息时，固件版本号为空，采用默认值：1.0.0");
            }
            // An empty hardware version falls back to "1.0.0" in the same way.
            var h_ver = DataModel.HardwareVer;
            if (string.IsNullOrEmpty(h_ver))
            {
                h_ver = "1.0.0";
                GlobalParas.Log.Info($"{GlobalParas.DebugMCUName}-发送查询MCU版本号信息时，硬件版本号为空，采用默认值：1.0.0");
            }

            //组装数据
            var data = new List<byte>();
            // Each dotted part is parsed as an int and cast to a byte, so a part of 256 is sent as
            // 0. For example "1.2.3" with hardware "1.0.0" gives the payload 01 02 03 01 00 00.
            p_ver.Split('.').ToList().ForEach(p => data.Add((byte)int.Parse(p)));
            // The hardware version bytes follow the firmware bytes directly, with no separator or
            // count.
            h_ver.Split('.').ToList().ForEach(p => data.Add((byte)int.Parse(p)));

            //返回数据
            this.PortSever.SendData(cmd, data.ToArray(), this.PortVer);
        }
        /// <summary>
        /// 交易上报
        /// </summary>
        /// <param name="frame"></param>
        private void TransactionReport(ComFrameModel frame)
        {
            //data由结构体组成，第一位是功能号，第二位是状态，第三~四位是长度
            if (frame.Data == null || frame.Data.Length < 4)
                return;

            // Byte 0 is the DP id, and it picks the reply builder. Ids with no builder of their
            // own fall to DefaultCmdDownReply.
            switch (frame.Data[0])
            {
                case 0x01:
                    // Creating an unlock method may wait on dialogs, which is why this method runs
                    // on a background task.
                    CreateUnlockMethod(frame.Data);
                    break;
                case 0x02:
                    // Deletes matching entries from the UI list and confirms the deletion.
                    DelUnlockMethod(frame.Data);
                    break;
                case 0x03:
                    // Updates matching entries and confirms with the new effective count.
                    ModifyUnlockMethod(frame.Data);
                    break;
                case 0x06:
                    // Confirms a Bluetooth unlock.
                    BluetoothUnlock(frame.Data);
                    break;
                case 0x23:
                    // Echoes back the list of unlock methods to sync.
                    SyncUnlockMethod(frame.Data);
                    break;
                case 0x3C:
                    // Confirms with a fixed status of 0.
                    ConfigRemoteUnlock(frame.Data);
                    break;
                case 0x3D:
                    // Confirms with DpReturnStatus as the check result.
                    RemoteUnlock(frame.Data);
                    break;
                case 0x46:
                    // Confirms a pair or unpair request.
                    PairOrUnpair(frame.Data);
                    break;
                case 0x47:
                    // Confirms a lock switch.
                    SwitchLock(frame.Data);
                    break;
                case 0x49:
                    // Confirms the remote-unlock password setting.
                    RemoteUnlockConfig(frame.Data);
                    break;

                default:
                    // Any other DP is echoed, or rewritten for DPs 4 and 5.
                    DefaultCmdDownReply(frame.Data);
                    break;
            }
        }
        /// <summary>
        /// 设置远程开锁时是否使用密码校验回复
        /// </summary>
        /// <param name="data"></param>
        private void RemoteUnlockConfig(byte[] data)
        {
            // The header is built here rather than by GetDPReportBytes. It is the DP id and type,
            // a fixed length of 0x0010, then bytes 6–7 and bytes 4–5 in swapped order, then 11
            // bytes from offset 8 and a status byte. 2 + 2 + 11 + 1 = 16 matches the declared
            // length.
            var sendBytes = new List<byte>();
            // Id and type are copied unchanged from the downlink.
            sendBytes.AddRange(data.Take(2));
            // The fixed length of 0x0010 stands for the 16 payload bytes that follow.
            sendBytes.AddRange(new byte[] { 0x00, 0x10 });
            // Bytes 6–7 go first in the reply.
            sendBytes.AddRange(data.Skip(6).Take(2).ToArray());
            // Bytes 4–5 go second, swapped with the pair before.
            sendBytes.AddRange(data.Skip(4).Take(2).ToArray());
            // Eleven bytes are copied from offset 8.
            sendBytes.AddRange(data.Skip(8).Take(11).ToArray());
            //是否成功
            sendBytes.Add(0x00);

            //返回数据
            SendDpReply(sendBytes.ToArray());
        }
        /// <summary>
        /// 被动锁开关状态回复
        /// </summary>
        /// <param name="data"></param>
        private void SwitchLock(byte[] data)
        {
            // Same layout as RemoteUnlockConfig, but 14 bytes are copied from offset 8. 2 + 2 + 14
            // + 1 = 19 matches the declared length 0x0013.
            var sendBytes = new List<byte>();
            // Id and type are copied unchanged.
            sendBytes.AddRange(data.Take(2));
            // The fixed length of 0x0013 stands for the 19 payload bytes.
            sendBytes.AddRange(new byte[] { 0x00, 0x13 });
            // Bytes 6–7 come before bytes 4–5, as in the other swapped replies.
            sendBytes.AddRange(data.Skip(6).Take(2).ToArray());
            // Bytes 4–5 follow bytes 6–7.
            sendBytes.AddRange(data.Skip(4).Take(2).ToArray());
            // Fourteen bytes are copied from offset 8.
            sendBytes.AddRange(data.Skip(8).Take(14).ToArray());
            //是否成功
            sendBytes.Add(0x00);

            //返回数据
            SendDpReply(sendBytes.ToArray());
        }
        /// <summary>
        /// 设备配对或解除配对回复
        /// </summary>
        /// <param name="data"></param>
        private void PairOrUnpair(byte[] data)
        {
            // The layout is the same as RemoteUnlockConfig: a length of 16, two swapped byte
            // pairs, 11 copied bytes and a success status.
            var sendBytes = new List<byte>();
            // Id and type are copied unchanged.
            sendBytes.AddRange(data.Take(2));
            // The fixed length of 0x0010 stands for the 16 payload bytes.
            sendBytes.AddRange(new byte[] { 0x00, 0x10 });
            // Bytes 6–7 come before bytes 4–5.
            sendBytes.AddRange(data.Skip(6).Take(2).ToArray());
            // Bytes 4–5 follow bytes 6–7.
            sendBytes.AddRange(data.Skip(4).Take(2).ToArray());
            // Eleven bytes are copied from offset 8.
            sendBytes.AddRange(data.Skip(8).Take(11).ToArray());
            //是否成功
            sendBytes.Add((byte)0x00);

            //返回数据
            SendDpReply(sendBytes.ToArray());
        }
        /// <summary>
        /// 远程开锁回复
        /// </summary>
        /// <param name="data"></param>
        private void RemoteUnlock(byte[] data)
        {
            // The payload has length 3: one check-result byte, then bytes 5–6 of the downlink.
            // Byte 4 is not echoed.
            var sendBytes = new List<byte>();
            // Id and type are copied unchanged.
            sendBytes.AddRange(data.Take(2));
            // The fixed length of 0x0003 covers the status byte and two echoed bytes.
            sendBytes.AddRange(new byte[] { 0x00, 0x03 });
            //开锁方式验证
            sendBytes.Add((byte)this.DpReturnStatus);
            // Bytes 5–6 are copied after the check result.
            sendBytes.AddRange(data.Skip(5).Take(2).ToArray());

            //返回数据
            SendDpReply(sendBytes.ToArray());
        }
        /// <summary>
        /// 紧急开锁设置
        /// </summary>
        /// <param name="data"></param>
        private void ConfigRemoteUnlock(byte[] data)
        {
            // Same 3-byte layout as RemoteUnlock, but the check result is always 0 instead of
            // DpReturnStatus.
            var sendBytes = new List<byte>();
            // Id and type are copied unchanged.
            sendBytes.AddRange(data.Take(2));
            // The fixed length of 0x0003 covers the status byte and two echoed bytes.
            sendBytes.AddRange(new byte[] { 0x00, 0x03 });
            //开锁方式验证
            sendBytes.AddRange(new byte[] { 0x00 });
            // Bytes 5–6 are copied after the fixed status.
            sendBytes.AddRange(data.Skip(5).Take(2).ToArray());

            //返回数据
            SendDpReply(sendBytes.ToArray());
        }
        /// <summary>
        /// 创建开锁方式
        /// </summary>
        /// <param name="data"></param>
        private void CreateUnlockMethod(byte[] data)
        {
            // model stays null unless a full entry request is parsed, and ShowUnlockMethodToUI
            // ignores a null model.
            UnlockMethodModel model = null;
            // Stage byte 0xFE marks a cancel request. The shared flag is polled by any entry still
            // in progress on another task and by the dialog callbacks, which then send the cancel
            // sequence.
            isCancelInput = data[5] == 0xFE;
            // A full request has more than 28 bytes. Layout: 4 type, 6 admin flag, 7 member id, 8
            // hardware id, 9–12 start time, 13–16 end time, 26 effective count, 27 password
            // length, 28 onward password digits.
            if (data.Length > 28 && !isCancelInput)
            {
                //组装开锁方式实体
                model = new UnlockMethodModel();
                // The raw type byte is kept alongside its display text.
                model.UnlockType = data[4];
                model.UnlockTypeShow = GetUnlockTypeShow(data[4]);
                // The admin flag is kept raw and as display text.
                model.AdministratorFlag = data[6];
                model.AdministratorFlagShow = GetAdministratorFlagShow(data[6]);
                model.MemberID = data[7];
                model.HardwareID = data[8];
                // Start and end times are each read from 4 bytes by ByteToDateTimeStr.
                model.StartTime = Function.ByteToDateTimeStr(data.Skip(9).Take(4).ToArray());
                model.EndTime = Function.ByteToDateTimeStr(data.Skip(13).Take(4).ToArray());
                // The effective count comes from byte 26; GetEffectiveTimesShow gives the text for
                // 0 and 0xFF.
                model.EffectTimes = data[26];
                model.EffectTimesShow = GetEffectiveTimesShow(model.EffectTimes);
                // Each password byte is added as a decimal number. For example 01 02 03 gives
                // "123", and a byte of 0x0A adds "10".
                data.Skip(28).Take(data[27]).ToList().ForEach(p => model.Password += p.ToString("d"));
                // Marks an entry as in progress, so a later cancel frame goes on to the type
                // dispatch below instead of returning early.
                isInInputUnlock = true;
            }

            // Reply value layout: 0 type, 1 stage, 2 admin flag, 3 member id, 4 hardware number, 5
            // step, 6 status. Bytes 1, 5 and 6 are filled by the entry method that runs.
            var val = new byte[7];
            // The unlock type is echoed from byte 4.
            val[0] = data[4];
            // The admin flag is echoed from byte 6.
            val[2] = data[6];
            // The member id is echoed from byte 7.
            val[3] = data[7];
            // The configured HardwareNo, when set, replaces the id from the frame.
            val[4] = GetHardwareNo(data[8]);
            // A cancel frame with no entry in progress sends nothing. A cancel during an entry
            // goes on, so the entry method for that type sends its cancel sequence.
            if (!isInInputUnlock && isCancelInput)
                return;
            // Stays false for types other than 1–4, in which case nothing is sent or shown.
            var result = false;
            // The type byte picks the entry method: 1 password, 2 card, 3 fingerprint, 4 face. The
            // card, fingerprint and face methods block this task until their dialog closes.
            if (data[4] == 1)
            {
                // The password entry runs straight through with no dialog.
                result = CreateUnlockMethodByPassword(data[0], data[1], val);
            }
            else if (data[4] == 2)
            {
                // The card entry waits for the user to confirm a card dialog.
                result = CreateUnlockMethodByCard(data[0], data[1], val);
            }
            else if (data[4] == 3)
            {
                // The fingerprint entry waits for one dialog per required press.
                result = CreateUnlockMethodByFinger(data[0], data[1], val);
            }
            else if (data[4] == 4)
            {
                // The face entry waits for the user to confirm a face dialog.
                result = CreateUnlockMethodByFace(data[0], data[1], val);
            }
            // The in-progress flag is cleared once the entry method returns, whatever its result.
            isInInputUnlock = false;
            //状态上报
            if (result)
                ShowUnlockMethodToUI(model);
        }
        /// <summary>
        /// 开锁方式显示到UI
        /// </summary>
        /// <param name="model"></param>
        private void ShowUnlockMethodToUI(UnlockMethodModel model)
        {
            // Nothing is shown for cancel frames or short requests, because model is only built
            // for full requests.
            if (model == null)
                return;
            // A pool thread sets a DispatcherSynchronizationContext and posts the change. The list
            // bound to the UI is therefore only changed on the WPF dispatcher thread.
            ThreadPool.QueueUserWorkItem(e =>
            {
                SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext(Application.Current.Dispatcher));
                SynchronizationContext.Current.Post(pl =>
                {
                    // The new entry goes first in the list.
                    DataModel.UnlockMethodList.Insert(0, model);
                    // Index is renumbered from 1 in list order. For example, a new entry added to
                    // two existing ones becomes 1, and the others become 2 and 3.
                    int index = 1;
                    DataModel.UnlockMethodList.ToList().ForEach(p =>
                    {
                        p.Index = index++;
                    });
                }, null);
            });
        }
        /// <summary>
        /// 删除开锁方式
        /// </summary>
        /// <param name="data"></param>
        private void DelUnlockMethod(byte[] data)
        {
            // The ids are copied out first so the posted callback uses these bytes, not the array.
            var unlockType = data[4];
            var memberID = data[7];
            var hardwareID = data[8];
            // The removal is posted to the dispatcher without waiting for it, so the reply below
            // may go out before the list changes.
            ThreadPool.QueueUserWorkItem(e =>
            {
                // Changes to the bound list must run on the dispatcher thread.
                SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext(Application.Current.Dispatcher));
                SynchronizationContext.Current.Post(pl =>
                {
                    //移除输入的密码
                    if (unlockType == 0)
                    {
                        // Type 0 removes every entry for this member and hardware id, whatever its
                        // type. Walking backwards keeps RemoveAt from skipping the entry after
                        // each removed one.
                        for (int i = DataModel.UnlockMethodList.Count - 1; i >= 0; i--)
                        {
                            if (DataModel.UnlockMethodList[i].MemberID == memberID && DataModel.UnlockMethodList[i].HardwareID == hardwareID)
                            {
                                DataModel.UnlockMethodList.RemoveAt(i);
                            }
                        }
                    }
                    else
                    {
                        // Any other type removes only entries that match member, hardware id and
                        // type.
                        for (int i = DataModel.UnlockMethodList.Count - 1; i >= 0; i--)
                        {
                            if (DataModel.UnlockMethodList[i].MemberID == memberID && DataModel.UnlockMethodList[i].HardwareID == hardwareID &&
                                DataModel.UnlockMethodList[i].UnlockType == unlockType)
                            {
                                DataModel.UnlockMethodList.RemoveAt(i);
                            }
                        }
                    }
                }, null);
            });

            // The reply uses the same 7-byte value layout as entry creation, with stage 0.
            var val = new byte[7];
            val[0] = data[4];
            val[1] = 0;
            val[2] = data[6];
            val[3] = data[7];
            // The configured HardwareNo, when set, replaces the id from the frame.
            val[4] = GetHardwareNo(data[8]);

            //组装成功失败值
            if (val[0] == 0)
            {
                // Step byte 0 answers a delete-all-types request; step 1 answers a single-type
                // delete. The status byte is 0xFF in both cases.
                val[5] = 0;
                val[6] = 0xff;
            }
            else
            {
                val[5] = 1;
                val[6] = 0xff;
            }

            // GetDPReportBytes adds the id, type and length for the DP type echoed from the
            // downlink.
            var sendByte = GetDPReportBytes(data[0], data[1], val);
            //返回数据
            SendDpReply(sendByte);
        }
        /// <summary>
        /// 修改开锁方式
        /// </summary>
        /// <param name="data"></param>
        private void ModifyUnlockMethod(byte[] data)
        {
            //此处用于解析修改的日期时间，因测试设备无此类型的开锁方式，故无法确认是否变更
            var unlockType = data[4];
            // Same byte layout as a create request: member id at 7, hardware id at 8, times at
            // 9–16, effective count at 26.
            var memberID = data[7];
            var hardwareID = data[8];
            // The updates go to the entries of this list, which is taken from UnlockMethodList.
            var modifyList = DataModel.UnlockMethodList.ToList();
            // Start and end times are read exactly as in CreateUnlockMethod.
            var startTime = Function.ByteToDateTimeStr(data.Skip(9).Take(4).ToArray());
            var endTime = Function.ByteToDateTimeStr(data.Skip(13).Take(4).ToArray());
            // The effective count is kept as an int for the display text and the model.
            var effectTimes = (int)data[26];
            var effectTimesShow = GetEffectiveTimesShow(effectTimes);
            // The password digits are read the same way as in CreateUnlockMethod.
            var password = "";
            data.Skip(28).Take(data[27]).ToList().ForEach(p => password += p.ToString("d"));

            //变更UI界面
            if (unlockType == 0)
            {
                // Type 0 updates every entry whose member and hardware ids match, whatever its
                // type.
                for (int i = 0; i < modifyList.Count; i++)
                {
                    if (modifyList[i].MemberID == memberID && DataModel.UnlockMethodList[i].HardwareID == hardwareID)
                    {
                        // The time window, the effective count and its display text are replaced
                        // together.
                        modifyList[i].StartTime = startTime;
                        modifyList[i].EndTime = endTime;
                        modifyList[i].EffectTimes = effectTimes;
                        modifyList[i].EffectTimesShow = effectTimesShow;
                    }
                }
            }
            else
            {
                // Any other type also has to match the unlock type.
                for (int i = 0; i < modifyList.Count; i++)
                {
                    if (DataModel.UnlockMethodList[i].MemberID == memberID && DataModel.UnlockMethodList[i].HardwareID == hardwareID &&
                        DataModel.UnlockMethodList[i].UnlockType == unlockType)
                    {
                        modifyList[i].StartTime = startTime;
                        modifyList[i].EndTime = endTime;
                        modifyList[i].EffectTimes = effectTimes;
                        modifyList[i].EffectTimesShow = effectTimesShow;
                    }
                }
            }

            //回复数据
            var val = new byte[7];
            // The reply uses the entry-creation layout, with stage 0.
            val[0] = data[4];
            val[1] = 0;
            val[2] = data[6];
            val[3] = data[7];
            // The configured HardwareNo, when set, replaces the id from the frame.
            val[4] = GetHardwareNo(data[8]);
            // Step byte 5 carries the new effective count from byte 26; the status byte is 0xFF.
            val[5] = data[26];
            val[6] = 0xff;

            // Framed under the DP id and type from the downlink.
            var sendByte = GetDPReportBytes(data[0], data[1], val);
            //返回数据
            SendDpReply(sendByte);
        }
        /// <summary>
        /// 蓝牙开锁回复
        /// </summary>
        /// <param name="data"></param>
        private void BluetoothUnlock(byte[] data)
        {
            // The value is 0x01 followed by byte 5 of the downlink, framed under the same DP id
            // and type.
            var sendByte = GetDPReportBytes(data[0], data[1], new byte[] { 0x01, data[5] });
            //返回数据
            SendDpReply(sendByte);
        }
        /// <summary>
        /// 开锁方式同步
        /// </summary>
        /// <param name="data"></param>
        private void SyncUnlockMethod(byte[] data)
        {
            // Byte 4 is the number of entries, each 3 bytes long starting at offset 5. With fewer
            // bytes than that the request is ignored. For example, 2 entries need at least 11
            // bytes.
            var l = data[4];
            if (data.Length < 5 + l * 3)
                return;

            // The reply starts with the entry count.
            var sendBytes = new List<byte>();
            sendBytes.Add(data[4]);
            // Each entry is echoed with a 0x00 byte in front. Two entries give a 9-byte value:
            // count plus 2 × 4.
            for (int i = 0; i < l; i++)
            {
                // The three bytes of each entry keep their order.
                sendBytes.AddRange(new byte[] { 0x00, data[5 + i * 3], data[6 + i * 3], data[7 + i * 3] });
            }

            // The value is framed under the downlink's DP id and type.
            var sendByte = GetDPReportBytes(data[0], data[1], sendBytes.ToArray());
            //返回数据
            SendDpReply(sendByte);
        }
        /// <summary>
        /// 默认命令回复
        /// </summary>
        /// <param name="data"></param>
        private void DefaultCmdDownReply(byte[] data)
        {
            // By default the downlink is sent back unchanged as its own reply.
            byte[] sendByte = data;
            //管理员密码 和 用户密码
            if (data[0] == 0x04 || data[0] == 0x05)
            {
                // For DPs 4 and 5, when HardwareNo is set, the reply becomes the HardwareNo parsed
                // as an int and converted by Int32toByte, framed under the same id and type.
                if (!string.IsNullOrEmpty(this.DataModel.HardwareNo))
                {
                    //硬件号待配置
                    sendByte = GetDPReportBytes(data[0], data[1], Function.Int32toByte(int.Parse(this.DataModel.HardwareNo)));
                }
            }
            //返回数据
            SendDpReply(sendByte);
        }
        /// <summary>
        /// 密码写开锁方式
        /// </summary>
        /// <param name="dpId"></param>
        /// <param name="dpType"></param>
        /// <returns></returns>
        private bool CreateUnlockMethodByPassword(int dpId, int dpType, byte[] value)
        {
            // Stage 0x00, step 1, status 0 starts the entry. Password entry then sends stage 0xFC
            // and 0xFF at once, with no dialog.
            value[1] = 0x00;
            value[5] = 0x01;
            value[6] = 0x00;
            // value is changed in place, so each frame is built from the bytes as they are just
            // before it is sent.
            var sendByte = GetDPReportBytes(dpId, dpType, value);
            //返回数据
            SendDpReply(sendByte);

            // The cancel flag is checked between stages. A cancel sends the 0xFE/0xFF cancel
            // frames and returns false, so nothing is added to the UI.
            if (isCancelInput)
            {
                CancelCreateUnlockMethod(dpId, dpType, value);
                return false;
            }

            // Stage 0xFC is the middle stage, sent while step and status stay the same.
            value[1] = 0xFC;
            sendByte = GetDPReportBytes(dpId, dpType, value);
            //返回数据
            SendDpReply(sendByte);

            // The second check catches a cancel that arrived after the middle stage was sent.
            if (isCancelInput)
            {
                CancelCreateUnlockMethod(dpId, dpType, value);
                return false;
            }

            // Stage 0xFF completes the entry, and true lets the caller show the model.
            value[1] = 0xFF;
            sendByte = GetDPReportBytes(dpId, dpType, value);
            //返回数据
            SendDpReply(sendByte);
            return true;
        }
        /// <summary>
        /// 门卡写开锁方式
        /// </summary>
        /// <param name="dpId"></param>
        /// <param name="dpType"></param>
        /// <returns></returns>
        private bool CreateUnlockMethodByCard(int dpId, int dpType, byte[] value)
        {
            // The start frame is sent from the calling task; the dialog runs later on the
            // dispatcher.
            value[1] = 0x00;
            value[5] = 0x01;
            value[6] = 0x00;
            var sendByte = GetDPReportBytes(dpId, dpType, value);
            //返回数据
            SendDpReply(sendByte);

            // result and isEnd are set by the dispatcher callback and read by this thread after
            // the wait.
            var result = false;
            var isEnd = false;
            //状态上报
            ThreadPool.QueueUserWorkItem(e =>
            {
                SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext(Application.Current.Dispatcher));
                SynchronizationContext.Current.Post(p =>
                {
                    try
                    {
                        // A cancel that arrived before the dialog opened sends the cancel frames,
                        // and no dialog is shown.
                        if (isCancelInput)
                        {
                            CancelCreateUnlockMethod(dpId, dpType, value);
                            return;
                        }
                        // The dialog is modal, so the callback waits here until the user closes
                        // it.
                        var inputWin = new PasswordInputWin(SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Dict_DoorCardEntry.ToString()].ToString());
                        inputWin.ShowDialog();
                        // Confirming sends stage 0xFF with step and status cleared, and the entry
                        // counts as done.
                        if (inputWin.DialogResult == true)
                        {
                            value[1] = 0xFF;
                            value[5] = 0x00;
                            value[6] = 0x00;
                            sendByte = GetDPReportBytes(dpId, dpType, value);
                            //返回数据
                            SendDpReply(sendByte);
                            result = true;
                        }
                        else
                        {
                            // Closing without confirming sends stage 0xFD and leaves result false.
                            value[1] = 0xFD;
                            value[5] = 0x00;
                            value[6] = 0x00;
                            sendByte = GetDPReportBytes(dpId, dpType, value);
                            //返回数据
                            SendDpReply(sendByte);
                            result = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A dialog exception is logged; result stays false.
                        GlobalParas.Log.Error($"{GlobalParas.DebugMCUName}-门卡录入异常：{ex}");
                    }
                    finally
                    {
                        // Set in finally so the wait below always ends, even after a cancel or an
                        // exception.
                        isEnd = true;
                    }
                }, null);
            });

            // The calling task checks every 100 ms until the dialog callback finishes, then
            // returns its result.
            while (!isEnd)
            {
                Thread.Sleep(100);
            }
            return result;
        }
        /// <summary>
        /// 指纹写开锁方式
        /// </summary>
        /// <param name="dpId"></param>
        /// <param name="dpType"></param>
        /// <returns></returns>
        private bool CreateUnlockMethodByFinger(int dpId, int dpType, byte[] value)
        {
            // The start frame gives the number of presses needed, FingerprintEnterTimes, in the
            // step byte.
            value[1] = 0x00;
            value[5] = (byte)this.DataModel.FingerprintEnterTimes;
            value[6] = 0x00;
            var sendByte = GetDPReportBytes(dpId, dpType, value);
            //返回数据
            SendDpReply(sendByte);

            // Both values are written by the dispatcher callback and read after the wait.
            var result = false;
            var isEnd = false;
            //状态上报
            ThreadPool.QueueUserWorkItem(e =>
            {
                SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext(Application.Current.Dispatcher));
                SynchronizationContext.Current.Post(p =>
                {
                    try
                    {
                        if (isCancelInput)
                        {
                            // The open fingerprint dialog is kept in a field, so a cancel can
                            // close it before sending the cancel frames.
                            if (passwordInputWin != null)
                            {
                                passwordInputWin.Close();
                                passwordInputWin = null;
                            }
                            // The cancel frames are sent after any open dialog is closed.
                            CancelCreateUnlockMethod(dpId, dpType, value);
                            return;
                        }
                        //模拟录入指纹次数==>按一次成功一次
                        for (int i = 1; i < this.DataModel.FingerprintEnterTimes + 1; i++)
                        {
                            // The loop runs i from 1 to FingerprintEnterTimes, and the cancel flag
                            // is checked before and after each resend. With FingerprintEnterTimes
                            // 0 the loop does not run and result stays false.
                            if (isCancelInput)
                            {
                                // A cancel sends the cancel frames and leaves the loop.
                                CancelCreateUnlockMethod(dpId, dpType, value);
                                break;
                            }
                            //回复每一步成功
                            SendDpReply(sendByte);

                            // A cancel arriving after the resend also ends the loop.
                            if (isCancelInput)
                            {
                                CancelCreateUnlockMethod(dpId, dpType, value);
                                break;
                            }
                            // One modal dialog per press, numbered by i.
                            passwordInputWin = new PasswordInputWin(SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Dict_FingerprintInput.ToString()].ToString() + i.ToString());
                            passwordInputWin.ShowDialog();
                            // A confirmed press gets stage 0xFC with step i. That frame is sent at
                            // the top of the next pass. For example, with 3 presses the frames are
                            // start, start, 0xFC/1, 0xFC/2 and then 0xFF, because the third 0xFC
                            // is replaced before it is sent.
                            if (passwordInputWin.DialogResult == true)
                            {
                                value[1] = 0xFC;
                                // Converting i to text and back to a byte gives the step number i
                                // as one byte.
                                value[5] = Convert.ToByte(i.ToString());
                                value[6] = 0x00;
                                sendByte = GetDPReportBytes(dpId, dpType, value);
                                // result turns true only when the last press is confirmed.
                                result = i == this.DataModel.FingerprintEnterTimes;
                            }
                            else
                            {
                                //有一步没有录入成功
                                value[1] = 0xFD;
                                // A press that is not confirmed sends 0xFD and ends the loop;
                                // result stays false unless the last press was already confirmed.
                                value[5] = 0x00;
                                value[6] = 0x00;
                                sendByte = GetDPReportBytes(dpId, dpType, value);
                                //返回数据
                                SendDpReply(sendByte);
                                // One failed press ends the whole entry.
                                break;
                            }
                            //所有步骤成功
                            if (i == this.DataModel.FingerprintEnterTimes)
                            {
                                // After the last press, stage 0xFF is sent with step and status
                                // cleared.
                                value[1] = 0xFF;
                                value[5] = 0x00;
                                value[6] = 0x00;
                                sendByte = GetDPReportBytes(dpId, dpType, value);
                                //返回数据
                                SendDpReply(sendByte);
                                // The loop stops once the completion frame is sent.
                                break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception is logged, and result keeps whatever value it had reached.
                        GlobalParas.Log.Error($"{GlobalParas.DebugMCUName}-指纹录入异常：{ex}");
                    }
                    finally
                    {
                        // Set in finally so the waiting task is always released.
                        isEnd = true;
                    }
                }, null);
            });

            // The calling task checks every 100 ms until all dialogs are done, then returns its
            // result.
            while (!isEnd)
            {
                Thread.Sleep(100);
            }
            return result;
        }
        /// <summary>
        /// 人脸写开锁方式
        /// </summary>
        /// <param name="dpId"></param>
        /// <param name="dpType"></param>
        /// <returns></returns>
        private bool CreateUnlockMethodByFace(int dpId, int dpType, byte[] value)
        {
            // The flow is the same as card entry: start frame, one modal dialog, then 0xFF when
            // confirmed or 0xFD otherwise.
            value[1] = 0x00;
            value[5] = 0x01;
            value[6] = 0x00;
            var sendByte = GetDPReportBytes(dpId, dpType, value);
            //返回数据
            SendDpReply(sendByte);

            // Both values are set by the dispatcher callback and read after the wait.
            var result = false;
            var isEnd = false;
            //状态上报
            ThreadPool.QueueUserWorkItem(e =>
            {
                SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext(Application.Current.Dispatcher));
                SynchronizationContext.Current.Post(p =>
                {
                    try
                    {
                        // A cancel before the dialog opens sends the cancel frames, and no dialog
                        // is shown.
                        if (isCancelInput)
                        {
                            CancelCreateUnlockMethod(dpId, dpType, value);
                            return;
                        }
                        // The modal dialog holds the callback until it closes.
                        var inputWin = new PasswordInputWin(SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Dict_FaceEntry.ToString()].ToString());
                        inputWin.ShowDialog();
                        if (inputWin.DialogResult == true)
                        {
                            // A confirmed face entry completes with stage 0xFF.
                            value[1] = 0xFF;
                            value[5] = 0x00;
                            value[6] = 0x00;
                            sendByte = GetDPReportBytes(dpId, dpType, value);
                            //返回数据
                            SendDpReply(sendByte);
                            result = true;
                        }
                        else
                        {
                            // An entry that is not confirmed ends with stage 0xFD.
                            value[1] = 0xFD;
                            value[5] = 0x00;
                            value[6] = 0x00;
                            sendByte = GetDPReportBytes(dpId, dpType, value);
                            //返回数据
                            SendDpReply(sendByte);
                            result = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception is logged, and result stays false.
                        GlobalParas.Log.Error($"{GlobalParas.DebugMCUName}-人脸录入异常：{ex}");
                    }
                    finally
                    {
                        // Set in finally so the waiting task is always released.
                        isEnd = true;
                    }
                }, null);
            });
            // The calling task checks every 100 ms until the dialog callback finishes.
            while (!isEnd)
            {
                Thread.Sleep(100);
            }
            return result;
        }

        /// <summary>
        /// 获取硬件号
        /// </summary>
        /// <param name="no"></param>
        /// <returns></returns>
        private byte GetHardwareNo(byte no)
        {
            // With no HardwareNo configured, the id from the frame is used unchanged.
            if (string.IsNullOrEmpty(this.DataModel.HardwareNo))
                return no;
            // A configured HardwareNo replaces every frame id. It is parsed as an int and cast to
            // a byte, so 300 becomes 44.
            return (byte)int.Parse(this.DataModel.HardwareNo);
        }
        /// <summary>
        /// 获取DP回复默认数据
        /// </summary>
        private byte[] GetDPReportBytes(int dpId, int dpType, byte[] value)
        {
            // Output: DP id, DP type, the length from Int2ByteArray, then the value. For example a
            // RAW DP with a 7-byte value gives id, type, length 7 and the 7 bytes.
            var data = new List<byte>();
            data.Add((byte)dpId);
            data.Add((byte)dpType);
            // dpType picks how the length is written and whether the value is changed.
            switch (dpType)
            {
                // RAW, STRING and BITMAP use the real value length and copy the value unchanged.
                case (int)CommonTools.AGDPDataType.RAW:
                    data.AddRange(Function.Int2ByteArray(value.Length));
                    data.AddRange(value);
                    break;
                // BOOL always has length 1, and any non-zero first byte becomes 0x01.
                case (int)CommonTools.AGDPDataType.BOOL:
                    data.AddRange(Function.Int2ByteArray(1));
                    data.Add((byte)(value[0] == 0 ? 0x00 : 0x01));
                    break;
                // VALUE always declares 4 bytes, whatever length value has.
                case (int)CommonTools.AGDPDataType.VALUE:
                    //value类型强制4字节
                    data.AddRange(Function.Int2ByteArray(4));
                    data.AddRange(value);
                    break;
                case (int)CommonTools.AGDPDataType.STRING:
                    data.AddRange(Function.Int2ByteArray(value.Length));
                    data.AddRange(value);
                    break;
                // ENUM always declares 1 byte and appends the whole value.
                case (int)CommonTools.AGDPDataType.ENUM:
                    data.AddRange(Function.Int2ByteArray(1));
                    data.AddRange(value);
                    break;
                case (int)CommonTools.AGDPDataType.BITMAP:
                    data.AddRange(Function.Int2ByteArray(value.Length));
                    data.AddRange(value);
                    break;
                // An unknown type is logged and gives null, which SendDpReply then drops, so no
                // frame goes out.
                default:
                    GlobalParas.Log.Error($"{GlobalParas.DebugMCUName}-接收命令下发回复时，类型错误：DpID：{dpId}，DpType：{dpType}");
                    return null;
            }
            return data.ToArray();
        }
        /// <summary>
        /// 发送DP回复
        /// </summary>
        /// <param name="data"></param>
        private void SendDpReply(byte[] data)
        {
            // A null array from GetDPReportBytes is skipped without error.
            if (data == null)
                return;
            //透传7
            this.PortSever.SendData(0x07, data, this.PortVer);
        }
        /// <summary>
        /// 取消录入
        /// </summary>
        /// <param name="dpId"></param>
        /// <param name="dpType"></param>
        /// <param name="value"></param>
        private void CancelCreateUnlockMethod(int dpId, int dpType, byte[] value)
        {
            // Cancelling sends stage 0xFE, then 0xFF, both with step and status cleared. It writes
            // into the caller's value array, so later frames built from it keep these bytes.
            value[1] = 0xFE;
            value[5] = 0x00;
            value[6] = 0x00;
            // The 0xFE frame announces the cancel.
            var sendByte = GetDPReportBytes(dpId, dpType, value);
            //返回数据
            SendDpReply(sendByte);

            // The 0xFF frame closes the cancelled entry.
            value[1] = 0xFF;
            sendByte = GetDPReportBytes(dpId, dpType, value);
            //返回数据
            SendDpReply(sendByte);
        }
        /// <summary>
        /// 开锁方式转换
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public string GetUnlockTypeShow(int type)
        {
            // Types 1–4 map to the password, card, fingerprint and face text; any other value is
            // shown as its number.
            switch (type)
            {
                case 0x01:
                    return SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Dict_Password.ToString()].ToString();
                case 0x02:
                    return SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Dict_DoorCard.ToString()].ToString();
                case 0x03:
                    return SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Dict_Fingerprint.ToString()].ToString();
                case 0x04:
                    return SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Dict_HumanFace.ToString()].ToString();
                default:
                    return type.ToString();
            }
        }
        /// <summary>
        /// 管理员类型
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public string GetAdministratorFlagShow(int type)
        {
            // 0 maps to an ordinary member and 1 to an administrator; other values are shown as
            // numbers.
            switch (type)
            {
                case 0x00:
                    return SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Dict_OrdinaryMember.ToString()].ToString();
                case 0x01:
                    return SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Dict_Administrator.ToString()].ToString();
                default:
                    break;
            }
            return type.ToString();
        }
        /// <summary>
        /// 有效次数
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public string GetEffectiveTimesShow(int type)
        {
            // 0 means permanent and 0xFF means expired; any other count is shown as its number.
            switch (type)
            {
                case 0x00:
                    return SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Dict_PermanentValidity.ToString()].ToString();
                case 0xff:
                    return SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Dict_TimeExpired.ToString()].ToString();
                default:
                    break;
            }
            return type.ToString();
        }

        #region 主动发送
        /// <summary>
        /// 重启模块
        /// </summary>
        public void ResetModule()
        {
            // Sends an empty 0x04 frame; the module's answer is handled by RecvResetModule.
            this.PortSever.SendData(0x04, null, this.PortVer);
        }
        /// <summary>
        /// 模块解绑
        /// </summary>
        public void ModuleUnbound()
        {
            // Sends an empty 0x09 frame; the result comes back through RecvModuleUnbound.
            this.PortSever.SendData(0x09, null, this.PortVer);
        }
        /// <summary>
        /// 主动发送实时时间
        /// </summary>
        public void GetRealTime()
        {
            // The selected RealTime key is sent as one byte naming the time format the module
            // should send back.
            this.PortSever.SendData(0xE1, (byte)this.DataModel.RealTime.Key, this.PortVer);
        }
        /// <summary>
        /// 发送查询模块连接状态
        /// </summary>
        public void QueryConnectStatus()
        {
            // Sends an empty 0x0A frame. 0x0A has no case in DataAnalysis, so any answer goes to
            // DefaultSend.
            this.PortSever.SendData(0x0A, null, this.PortVer);
        }
        /// <summary>
        /// 发送射频测试模式
        /// </summary>
        public void RfTest()
        {
            // Sends an empty 0x0E frame; the JSON answer is parsed by RecvRfTest.
            this.PortSever.SendData(0x0E, null, this.PortVer);
        }
        /// <summary>
        /// 发送MCU版本
        /// </summary>
        public void SendMcuVer()
        {
            // Sent under 0xE9; the same payload answers 0xE8 queries.
            SendMcuVerInfo(0xE9);
        }
        /// <summary>
        /// 模拟主动上报
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool ReportCmd(object data, Common.Enum.DpDataType dType, int tType, string devId)
        {
            //获取引用ID
            var reportId = dType == Common.Enum.DpDataType.NormalDp ? (byte)0x07 : (byte)0xE0;
            // Normal DPs are sent under 0x07 and record DPs under 0xE0. A DPCmdInfo is passed on
            // to SendData together with its bytes; a raw byte array is sent without it.
            if (data is DPCmdInfo)
            {
                DPCmdInfo info = data as DPCmdInfo;
                // tType is cast to BleDoorLockDpTimeType, which picks the time prefix for record
                // DPs.
                return this.PortSever.SendData(reportId, GetReportByte(info.DpCmdBytes, dType, (BleDoorLockDpTimeType)tType), this.PortVer, info);
            }
            else
            {
                // Data that is not a DPCmdInfo is treated as a byte array.
                return this.PortSever.SendData(reportId, GetReportByte(data as byte[], dType, (BleDoorLockDpTimeType)tType), this.PortVer);
            }
        }
        /// <summary>
        /// 清理历史记录
        /// </summary>
        public void ClearHistoryFile()
        {
            // Any IO error in the steps below is logged and shown as a failure message.
            try
            {
                //判断文件夹是否存在
                if (!Directory.Exists(otaHistoryFileDir))
                {
                    // A missing folder is created and the method returns with no message.
                    Directory.CreateDirectory(otaHistoryFileDir);
                    return;
                }

                //获取文件夹信息，文件夹中是否存在文件
                var files = Directory.GetFiles(otaHistoryFileDir);
                // An empty folder also returns without a message.
                if (files.Length == 0)
                    return;

                // The folder is deleted with everything in it and then created again, so later OTA
                // runs can still save into it.
                Directory.Delete(otaHistoryFileDir, true);
                Directory.CreateDirectory(otaHistoryFileDir);
                //清空OTA升级历史文件成功
                Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Msg_ClearHistorySuccess.ToString()].ToString(), GlobalMessageCmd.SendCommonMessageShow);
            }
            catch (Exception ex)
            {
                // The failure is logged with the exception and shown to the user.
                GlobalParas.Log.Error($"{GlobalParas.DebugMCUName}-清空OTA升级历史文件失败：{ex}");
                //清空OTA升级历史文件失败
                Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Msg_ClearHistoryFail.ToString()].ToString(), GlobalMessageCmd.SendCommonMessageShow);
            }
        }
        /// <summary>
        /// 修改广播间隔
        /// </summary>
        public void ModifyBroadcastInterval()
        {
            // The configured interval is sent as a single byte.
            this.PortSever.SendData(0xE2, (byte)this.DataModel.LowPowerBroadcastInterval, this.PortVer);
        }
        /// <summary>
        /// 关闭整点报时功能
        /// </summary>
        public void SystemTiming(SystemTimingEnabledType type)
        {
            // The chosen SystemTimingEnabledType value is sent as one byte.
            this.PortSever.SendData(0xE4, (byte)type, this.PortVer);
        }
        /// <summary>
        /// 接收解除蓝牙设备间连接
        /// </summary>
        public void DisconnectBluetooth()
        {
            // Sends an empty 0xE7 frame; the result returns through RecvDisconnectBluetooth.
            this.PortSever.SendData(0xE7, null, this.PortVer);
        }
        /// <summary>
        /// 设置MCU唤醒时长
        /// </summary>
        public void SetWakeUpTime()
        {
            // The wake-up time is sent as a single byte.
            this.PortSever.SendData(0xB0, (byte)this.DataModel.WakeUpTime, this.PortVer);
        }
        /// <summary>
        /// 动态密码开锁
        /// </summary>
        public void OpenByDynamicPassword()
        {
            // With no password entered, the user is asked for one and nothing is sent.
            if (string.IsNullOrEmpty(this.DataModel.DynamicPassword))
            {
                //动态密码开锁:请输入6位数字密码
                Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Msg_EnterPwd.ToString()].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }
            // Payload: the password's UTF-8 bytes, then one 0x00 byte. For example "123456" gives
            // 31 32 33 34 35 36 00.
            List<byte> data = new List<byte>();
            data.AddRange(Encoding.UTF8.GetBytes(this.DataModel.DynamicPassword));
            data.Add(0x00);
            //固定时间为0
            this.PortSever.SendData(0xE6, data.ToArray(), this.PortVer);
        }

        /// <summary>
        /// 发送请求在线事件
        /// </summary>
        public void RequestOnline()
        {
            this.PortSever.SendData(0xA5, null, this.PortVer);
        }
        /// <summary>
        /// 离线时间密码开锁
        /// </summary>
        public void OpenByOfflinePassword()
        {
            // With no password, the user is prompted and nothing is sent.
            if (string.IsNullOrEmpty(this.DataModel.OfflinePassword))
            {
                Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic[SingletonInfo.dicTempMCULanNames.Msg_EnterPwd.ToString()].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }

            var data = new List<byte>();
            // With MCUUpload, a 0x00 marker comes first, then the chosen time converted to GMT as
            // six bytes (year − 2000, month, day, hour, minute, second). A year of 2000 + n is
            // sent as n.
            if (this.DataModel.BleOfflineTimeType.Key == BleOfflineTimeType.MCUUpload)
            {
                data.Add(0x00);
                //格林威治时间
                var offlineTime = Function.LocalToGreenwishTime(this.DataModel.OfflinePasswordTime);
                data.Add((byte)(offlineTime.Year - 2000));
                data.Add((byte)offlineTime.Month);
                data.Add((byte)offlineTime.Day);
                data.Add((byte)offlineTime.Hour);
                data.Add((byte)offlineTime.Minute);
                data.Add((byte)offlineTime.Second);
            }
            else
            {
                // Otherwise a 0x01 marker is followed by six zero time bytes, keeping the frame
                // layout the same.
                data.Add(0x01);
                data.Add(0x00);
                data.Add(0x00);
                data.Add(0x00);
                data.Add(0x00);
                data.Add(0x00);
                data.Add(0x00);
            }

            // Then the password length, then one byte per character parsed as a single digit. For
            // example "1234" gives 04 01 02 03 04. A non-digit character makes byte.Parse throw.
            data.Add((byte)this.DataModel.OfflinePassword.Length);
            this.DataModel.OfflinePassword.ToList().ForEach(p => data.Add(byte.Parse(p.ToString())));
            this.PortSever.SendData(0xA2, data.ToArray(), this.PortVer);
        }
        /// <summary>
        /// 设置蓝牙功能IO使能
        /// </summary>
        /// <param name="type"></param>
        public void BleBroadcastEnable(BoolType type)
        {
            // Yes sends 0x01 and anything else sends 0x00.
            var val = (byte)(type == BoolType.Yes ? 0x01 : 0x00);
            this.PortSever.SendData(0xA3, val, this.PortVer);
        }
        /// <summary>
        /// 查询模块版本信息
        /// </summary>
        public void QueryModuleVersion()
        {
            // Sends an empty 0xA0 frame; the six version bytes come back through
            // RecvQueryModuleVersion.
            this.PortSever.SendData(0xA0, null, this.PortVer);
        }
        /// <summary>
        /// 协议配件功能使能
        /// </summary>
        /// <param name="type"></param>
        public void AccessoryFuncEnable(BoolType type)
        {
            //配件功能只支持门铃配件，又只有一个节点，所以就只配置门铃使能
            var data = new byte[4];
            // Only the first of the four bytes is ever set. Yes sends 01 00 00 00, and No sends
            // four zeros.
            if (type == BoolType.Yes) data[0] = 0x01;
            this.PortSever.SendData(0xA6, data, this.PortVer);
        }
        #endregion

        /// <summary>
        /// 获取上报数据
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        private byte[] GetReportByte(byte[] bytes, DpDataType dType, BleDoorLockDpTimeType tType)
        {
            //raw类型直接返回原数据
            if (dType == DpDataType.NormalDp)
                return bytes;

            // Record DPs start with a time-type byte: 0x01 for module time, 0x03 followed by the
            // current local milliseconds since the epoch as ASCII digits for MCU time, and 0x02
            // otherwise. For example 1500 ms would add 31 35 30 30.
            var result = new List<byte>();
            if (tType == BleDoorLockDpTimeType.ModuleSelfTime)
            {
                result.Add(0x01);
            }
            else if (tType == BleDoorLockDpTimeType.McuSelfTime)
            {
                result.Add(0x03);
                result.AddRange(Encoding.UTF8.GetBytes(((long)(DateTime.Now - TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1))).TotalMilliseconds).ToString()));
            }
            else
            {
                result.Add(0x02);
            }
            // The DP bytes follow the time prefix unchanged.
            result.AddRange(bytes);
            return result.ToArray();
        }
    }
}
