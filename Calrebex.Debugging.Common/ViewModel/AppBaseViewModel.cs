/*
 * Base view model for debugging pages that opens a serial connection, starts and stops a debugging
 * session, and sends DP and hex data over it on background tasks. The constructor subscribes to
 * Messenger messages for language changes, send settings, port list changes, tool switches,
 * stopping the exception test, the test reply type and correct-data location. Derived classes
 * supply baseModel and baseBLL, and JoinView then wires in the control message IDs and fills the
 * port and baud lists. OpenOrCloseSerialPort creates and starts baseBLL.PortSever,
 * StartOrStopDebugging works only while a port is open, and the stop and close paths set
 * isStopSend, which every background send loop polls. Each send method reads sendDataSetModel, so
 * InitDataSet or a settings message must have set it before any send starts.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Sever;
using System.IO.Ports;
using System.Diagnostics;

namespace Calrebex.Debugging.Common.ViewModel
{
    /// <summary>
    /// 云调试基础类
    /// </summary>
    public class AppBaseViewModel : BaseViewModel
    {
        /// <summary>
        /// 成功获取DP数据后的回调句柄
        /// </summary>
        public delegate void SendDpInfoDelegate(DpModel dpInfo);
        /// <summary>
        /// Invoked only by ImportDPFile, after a DP file has been parsed and sent to the controls,
        /// and only when isHaveSubId is false.
        /// </summary>
        public SendDpInfoDelegate SendDpInfoHandler;

        /// <summary>
        /// 串口、DP准备完成的回调句柄
        /// </summary>
        public delegate void SendCanStartDebugDelegate();
        /// <summary>
        /// Invoked by OpenOrCloseSerialPort only after the port server has started, the port is
        /// open and the button states have been updated.
        /// </summary>
        public SendCanStartDebugDelegate SendCanStartDebugHandler;

        /// <summary>
        /// 生成DP下发数据的方法句柄
        /// </summary>
        public delegate bool DownDpInfoHandler (object data,string devId); 
        
        /// <summary>
        /// 生成DP上报数据的方法句柄
        /// </summary>
        public delegate bool ReportDpInfoHandler (object data, DpDataType dType, int tType, string devId); 

        /// <summary>
        /// 发送16进制命令的方法句柄
        /// </summary>
        public delegate bool SendHexCmdHandler (byte[] data);

        /// <summary>
        /// 发送DP消息的消息ID
        /// </summary>
        public string DataPointName=null;
        /// <summary>
        /// 发送DP异常消息的消息ID
        /// </summary>
        public string DPExceptionName=null;

        /// <summary>
        /// 发送16进制的消息ID
        /// </summary>
        public string HexSendName = null;

        /// <summary>
        /// 开关调试的回调句柄
        /// </summary>
        /// <param name="isStart">调试是否开始</param>
        public delegate void StartOrStopDebuggingDelegate (bool isStart);
        /// <summary>
        /// Receives true when debugging starts, and false from StopDebugging (always) and from the
        /// two port-closing paths (only while isDebugging is true).
        /// </summary>
        public StartOrStopDebuggingDelegate StartOrStopDebuggingHandler;

        /// <summary>
        /// 基础视图模型，用于继承供各个场景视图模型实现（共性实现类）
        /// </summary>
        protected BaseModel baseModel;          //基础模型
        /// <summary>
        /// Nothing in this class assigns baseModel or baseBLL, and most members use them without a
        /// null check, so a derived class must set both before JoinView, any command, or the
        /// BLL-related messages are handled.
        /// </summary>
        protected BaseBLL baseBLL;              //基础BLL

        //发送DP数据的设置信息
        protected SendDataSetModel sendDataSetModel;

        /// <summary>
        /// Every background send loop polls this flag. It is set by StopDebugging and the
        /// port-closing paths and is cleared only when debugging starts, so after a stop any new
        /// report, down or hex send finishes at once without sending.
        /// </summary>
        protected bool isStopSend = false;      //是否停止发送（上报，下发）和调试
        /// <summary>
        /// Blocks a second report task while one is running. It is set before Task.Run and cleared
        /// in the task's finally block, or directly when the data format matches neither branch.
        /// </summary>
        protected bool isReporting = false;     //是否正在上报
        /// <summary>
        /// Only SendDpExceptionCmd reads this flag. StopSendDpExceptionCmd sets it, and each new
        /// exception run clears it.
        /// </summary>
        protected bool isStopDpException = false;   //异常测试的DP异常指令按分段方式发送是否被强制停止
        /// <summary>
        /// Same role as isReporting, but for DownDpInfo.
        /// </summary>
        protected bool isDowning = false;       //是否正在下发
        protected bool isHaveSubId = false;     //是否有子设备
        protected bool isDebugging = false;     //是否正在调试
        protected bool isOpening = false;       //是否已打开串口

        /// <summary>
        /// Set inside the exception-test task and cleared in its finally block. A call made while
        /// it is true only shows the "sending" message.
        /// </summary>
        private bool isAtSendDpException = false;  //正处于发送DP异常中
        /// <summary>
        /// Defaults to the MCU tool until SetSendMessageId runs. When debugging starts, only the
        /// MCU tool enables IsCanFunc.
        /// </summary>
        private bool isMCU=true;                //为MCU工具或是模组工具
        //. ------------------公共方法（START）-----------------------
        /// <summary>
        /// 构造方法
        /// </summary>
        public AppBaseViewModel()
        {
            //语言改变通知的处理方法
            Messenger.Default.Register<LanguageType>(this, GlobalMessageCmd.LanguageChangeCmd, (msg) => ChangeLanguage(msg));

            //监听发送DP的信息参数改变
            Messenger.Default.Register<SendDataSetModel>(this, GlobalMessageCmd.NotifySetInfoChgCmd, (msg) =>
            {
                // Running send loops read DataSendmode from this field on every pass, so replacing
                // it changes whether their next cycle repeats. Their interval and timing stay as
                // read at start.
                sendDataSetModel = Calrebex.Debugging.Common.Help.Function.Clone<SendDataSetModel>(msg);
            });

            //收到串口变化通知
            Messenger.Default.Register<List<string>>(this, GlobalMessageCmd.SerialPortChangeCmd, (msg) => RecvSerialPortChange(msg));

            //工具切换，关闭串口
            Messenger.Default.Register<string>(this, GlobalMessageCmd.DebuggingAssistantChangeCmd, (msg) => CloseSerialPort(msg));

            //接收终止发送异常测试的消息
            Messenger.Default.Register<string>(this, GlobalMessageCmd.SendEndTestCmd, (msg) => StopSendDpExceptionCmd(true));

            //通知测试指令回复类型
            Messenger.Default.Register<TestReplyType>(this, GlobalMessageCmd.NotifyTestReplyTypeCmd, (msg) =>
            {
                // baseBLL is dereferenced when this message arrives, so it must already be
                // assigned.
                baseBLL.testReplyType = msg;
            });
            //正确数据定位
            Messenger.Default.Register<string>(this, GlobalMessageCmd.ShowCorrectDataCmd, (msg) =>
            {
                // Same requirement as above: baseBLL must already be set when this message
                // arrives.
                baseBLL.showCorrectData = msg;
            });
        }

        /// <summary>
        /// 语言类型改变
        /// </summary>
        /// <param name="language">语言类型</param>
        private void ChangeLanguage (LanguageType language)
        {
            // Re-reads both button captions from the resource dictionary for the current state, so
            // they switch language without changing state. Every key used must exist in
            // globalresdic.
            if (isOpening) //准备状态
            {
                baseModel.SerialPortButtonName = SingletonInfo.GetInstance().globalresdic["Button_Close"].ToString();
            }
            else
            {
                baseModel.SerialPortButtonName = SingletonInfo.GetInstance().globalresdic["Button_Open"].ToString();
            }
            if (isDebugging) //调试状态
            {
                baseModel.DebuggingButtonName = SingletonInfo.GetInstance().globalresdic["Button_StopDebugging"].ToString();
            }
            else
            {
                baseModel.DebuggingButtonName = SingletonInfo.GetInstance().globalresdic["Button_StartDebugging"].ToString();
            }
        }

        /// <summary>
        /// 设置消息ID
        /// </summary>
        /// <param name="isMCU">是否为MCU工具</param>
        public void SetSendMessageId (bool isMCU)
        {
            // The stored flag is used later when debugging starts. The chosen ShowMessageId is
            // copied into PortSever.SendMessageId by StartOrStopDebugging.
            this.isMCU= isMCU;
            if (isMCU)
            {
                baseBLL.ShowMessageId = GlobalMessageCmd.MCUMainShowMsgCmd;  //消息ID
            }
            else
            {
                baseBLL.ShowMessageId = GlobalMessageCmd.ModuleMainShowMsgCmd;  //消息ID
            }
        }

        /// <summary>
        /// 连接视图与其承载的公共控件：以控件名称作为消息ID，订阅消息，设置消息展示区，初始化串口和波特率
        /// </summary>
        /// <param name="isMCU">MCU页（true）或模组页（false）</param>
        /// <param name="register">视图模型的Register方法（在消息ID设置之后订阅）</param>
        /// <param name="dataPointName">DataPointUC的名称</param>
        /// <param name="dpExceptionName">DpExceptionUC的名称</param>
        /// <param name="hexSendName">HexSendUC的名称</param>
        /// <param name="dpCacheControlName">DataPointListUC（DP缓存）的名称</param>
        public void JoinView(bool isMCU, Action register, string dataPointName, string dpExceptionName = null, string hexSendName = null, string dpCacheControlName = null)
        {
            // The names are stored before register runs because the derived class subscribes using
            // these names as message tokens. ImportDPFile later sends DP data to the same tokens.
            DataPointName = dataPointName;
            DPExceptionName = dpExceptionName;
            HexSendName = hexSendName;
            baseModel.DpCacheControlName = dpCacheControlName;
            // register may be null, in which case nothing is subscribed.
            register?.Invoke();
            // The message ID is chosen before the lists are filled. InitSetControl then resets
            // captions and repopulates the port and baud lists.
            SetSendMessageId(isMCU);
            InitSetControl();
        }

        /// <summary>
        /// 当新界面打开时，显示出来
        /// </summary>
        public void InitSetControl ()
        {
            //按钮名称
            baseModel.SerialPortButtonName = SingletonInfo.GetInstance().globalresdic["Button_Open"].ToString();             //"打开"
            // Captions are reset to "open" and "start debugging" without checking isOpening or
            // isDebugging.
            baseModel.DebuggingButtonName = SingletonInfo.GetInstance().globalresdic["Button_StartDebugging"].ToString(); //"开始调试"

            //初始化波特率，串口
            InitBaudRate();      //波特率
            // The baud list is filled before the port list. Each method rebuilds its own list from
            // scratch.
            ChangeSerialPort();  //串口
        }

        /// <summary>
        /// 串口变化更新显示内容
        /// </summary>
        public void ChangeSerialPort ()
        {
            // Remembers the selected port name before the list is cleared, or "" when nothing is
            // selected.
            string serialPort = baseModel.SerialPort?.Key??"";          //修改前的串口名

            baseModel.SerialPortList.Clear();                //清空下拉框数据

            // Lists the serial port names currently present on the machine.
            string[] m_Ports = SerialPort.GetPortNames();    //获取本机所有串口

            //遍历所有串口号
            foreach (var port in m_Ports)
            {
                ComboBoxInfoModel<string> temp = new ComboBoxInfoModel<string>();
                temp.Key = port;
                temp.DisplayName = port;
                baseModel.SerialPortList.Add(temp);
            }

            // When the list is empty, SerialPort keeps its old value even though it is no longer
            // listed.
            if (baseModel.SerialPortList.Count > 0)
            {
                //更新原来串口的选中
                baseModel.SerialPort = baseModel.SerialPortList.FirstOrDefault(p => p.Key == serialPort) ?? baseModel.SerialPortList[0];
            }
        }

        /// <summary>
        /// 初始化波特率
        /// </summary>
        public void InitBaudRate ()
        {
            baseModel.BaudRateList.Clear();
            // The configured value is a comma-separated list. For example, "9600,115200" gives two
            // entries with keys 9600 and 115200, and 9600 is selected. A blank or non-numeric
            // entry makes int.Parse throw, which leaves the list partly filled.
            GlobalParas.CurrentConf.BaudRate.Split(',').ToList().ForEach(p =>
            {
                ComboBoxInfoModel<int> temp = new ComboBoxInfoModel<int>();
                temp.Key = int.Parse(p);
                temp.DisplayName = p;
                baseModel.BaudRateList.Add(temp);
            });
            if (baseModel.BaudRateList.Count > 0) baseModel.BaudRate = baseModel.BaudRateList[0];
        }

        /// <summary>
        /// 获取发送间隔时间
        /// </summary>
        public int GetInterval ()
        {
            // Returns the settings' IntervalTime in milliseconds (it is used as a Thread.Sleep
            // length). If sendDataSetModel is null or the text is not an integer, the exception is
            // caught and DefaultSendInterval is used. Examples: "200" gives 200, "-5" is clamped
            // to 0, "abc" gives the default.
            int time = GlobalParas.DefaultSendInterval;   //定义默认值
            try
            {
                time = int.Parse(sendDataSetModel.IntervalTime);
                // A negative value is clamped to 0 so Thread.Sleep never receives an invalid
                // negative delay. -1 would mean an infinite wait.
                if (time < 0) time = 0;
            }
            catch (Exception ex)
            {
                GlobalParas.Log.Error("由于获取间隔时间错误，将采用默认：" + GlobalParas.DefaultSendInterval.ToString() + "，错误信息：" + ex?.ToString());
            }
            return time;
        }

        /// <summary>
        /// 获取发送定时时间
        /// </summary>
        public int GetTiming ()
        {
            // Same rules as GetInterval, applied to TimingTime with DefaultSendTiming as the
            // fallback. The value is the pause between repeated send cycles.
            int time = GlobalParas.DefaultSendTiming;   //默认值
            try
            {
                time = int.Parse(sendDataSetModel.TimingTime);
                if (time < 0) time = 0;
            }
            catch (Exception ex)
            {
                GlobalParas.Log.Error("由于获取定时间隔错误，将采用默认：" + GlobalParas.DefaultSendTiming.ToString() + "，错误信息：" + ex?.ToString());
            }
            return time;
        }

        /// <summary>
        /// 初始化发送设置信息
        /// </summary>
        protected void InitDataSet ()
        {
            // Loads the saved send settings from file. Later NotifySetInfoChgCmd messages replace
            // them.
            sendDataSetModel = FileHelp.GetSendDataSetModel();
        }

        //---------------------------------------上报---------------------------------------------------
        /// <summary>
        /// 上报DP数据
        /// </summary>
        /// <param name="dpInfo">DP指令信息，一条数据记录一个DP</param>
        /// <param name="reportDpInfoHandler">具体子类方法</param>
        /// <param name="tType">上报类型</param>
        /// <param name="dType">DP类型</param>
        protected void ReportDpInfo (List<DPCmdInfo> dpInfo, ReportDpInfoHandler reportDpInfoHandler, int tType = 0, DpDataType dType = DpDataType.NormalDp, string devId = "")
        {
            // Only one report task runs at a time. A second request just shows the "reporting"
            // message.
            if (isReporting)
            {
                Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_Reporting"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }
            isReporting = true;

            // Interval and timing are read once, so a settings change during the run does not
            // alter the sleep lengths.
            int interval = GetInterval();
            int timing = GetTiming();

            // Subsection mode sends each DP as its own frame, sleeping the interval after each
            // one.
            if (sendDataSetModel.Dataformat == DataFormat.Subsection) //分段数据上报
            {
                Task.Run(() =>
                {
                    try
                    {
                        // isStopSend is checked only at the top of each cycle, so a stop takes
                        // effect after the whole list has been sent. Example: 3 DPs, interval 100
                        // and timing 1000 give about 300 ms of sending and then a 1000 ms pause
                        // per cycle.
                        while (!isStopSend)
                        {
                            dpInfo.ForEach(p =>
                            {
                                // The handler's bool result is ignored. A failure is noticed only
                                // if the handler throws.
                                reportDpInfoHandler.Invoke(p, dType, tType, devId);
                                Thread.Sleep(interval);
                            }
                            );

                            // Single mode sends the list once. Any other mode repeats the list
                            // after the timing pause until a stop is requested.
                            if (sendDataSetModel.DataSendmode == DataSendMode.Single) //单条发送，直接退出
                            {
                                break;
                            }

                            //定时发送，休眠后继续循环发送
                            Thread.Sleep(timing);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception ends the whole loop. It is logged and its message is shown
                        // to the user.
                        GlobalParas.Log.Error(GlobalParas.DebugMCUName + "-发送DP的分段数据失败：" + ex?.ToString());
                        Messenger.Default.Send(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
                    }
                    finally
                    {
                        // Runs however the task ends, so a failure cannot leave reporting locked.
                        isReporting = false;
                    }
                });
            }
            else if (sendDataSetModel?.Dataformat == DataFormat.Combination) //组合数据上报
            {
                Task.Run(() =>
                {
                    try
                    {
                        // Combination mode joins all DPs' bytes in list order into one frame. For
                        // example, [01 01] and [02 03] become [01 01 02 03]. The interval is not
                        // used in this mode.
                        List<byte> data = new List<byte>();
                        dpInfo.ForEach(p => data.AddRange(p.DpCmdBytes));  //组合数据

                        while (!isStopSend)
                        {
                            // The same combined bytes are sent again on each cycle, as a fresh
                            // array.
                            reportDpInfoHandler.Invoke(data.ToArray(), dType, tType, devId);

                            if (sendDataSetModel.DataSendmode == DataSendMode.Single) //单条发送，直接退出
                            {
                                break;
                            }

                            //定时发送，休眠后继续循环发送
                            Thread.Sleep(timing);
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalParas.Log.Error(GlobalParas.DebugMCUName + "-发送DP的组合数据失败：" + ex?.ToString());
                        Messenger.Default.Send(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
                    }
                    finally
                    {
                        isReporting = false;
                    }
                });
            }
            else
            {
                // Other data formats only log the value. The flag is cleared here because no task
                // was started to clear it.
                GlobalParas.Log.Error(GlobalParas.DebugMCUName + "-上报DP点条件错误：" + sendDataSetModel.Dataformat);

                isReporting = false;
            }
        }

        //--------------------------------------下发-------------------------------------------------------
        protected void DownDpInfo (List<DPCmdInfo> dpInfo, DownDpInfoHandler downDpInfoHandler,string devId="")
        {
            // Same structure as ReportDpInfo, but guarded by isDowning, calling the down handler
            // with the device ID and logging under the module name.
            if (isDowning)
            {
                Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_Downing"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }
            isDowning = true;

            int interval = GetInterval();
            int timing = GetTiming();

            // Subsection mode sends each DP separately, with the interval pause after each one.
            if (sendDataSetModel?.Dataformat == DataFormat.Subsection) //分段
            {
                Task.Run(() =>
                {
                    try
                    {
                        // Stops only between cycles. The whole list is sent before isStopSend is
                        // checked again.
                        while (!isStopSend)
                        {
                            dpInfo.ForEach(p =>
                            {
                                downDpInfoHandler.Invoke(p,devId);
                                Thread.Sleep(interval);
                            });

                            if (sendDataSetModel.DataSendmode == DataSendMode.Single) //单条发送，直接退出
                            {
                                break;
                            }

                            //定时发送，休眠后继续循环发送
                            Thread.Sleep(timing);
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalParas.Log.Error(GlobalParas.DebugModuleName + "-发送DP的分段数据失败：" + ex?.ToString());
                        Messenger.Default.Send(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
                    }
                    finally
                    {
                        isDowning = false;
                    }
                });
            }
            else if (sendDataSetModel?.Dataformat == DataFormat.Combination) //组合
            {
                // Combination mode sends one frame made of all DPs' bytes in list order.
                Task.Run(() =>
                {
                    try
                    {
                        List<byte> data = new List<byte>();
                        dpInfo.ForEach(p => data.AddRange(p.DpCmdBytes));  //组合数据

                        while (!isStopSend)
                        {
                            downDpInfoHandler.Invoke(data.ToArray(),devId);

                            if (sendDataSetModel.DataSendmode == DataSendMode.Single) //单条发送，直接退出
                            {
                                break;
                            }

                            //定时发送，休眠后继续循环发送
                            Thread.Sleep(timing);
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalParas.Log.Error(GlobalParas.DebugModuleName + "-发送DP的组合数据失败：" + ex?.ToString());
                        Messenger.Default.Send(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
                    }
                    finally
                    {
                        isDowning = false;
                    }
                });
            }
            else
            {
                // This case is logged as a warning rather than an error, and the busy flag is
                // cleared because no task runs.
                GlobalParas.Log.Warn(GlobalParas.DebugModuleName + "-下发DP点条件错误：" + sendDataSetModel.Dataformat);

                isDowning = false;  //标记为空闲
            }
        }

        //-------------------------------------------发送16进制的数据 --------------------------------------------
        /// <summary>
        /// 发送16进制的命令
        /// </summary>
        /// <param name="data">要发送的数据（已经为16进制的数组）</param>
        /// <param name="sendHexCmdHandler">具体发送方法</param>
        protected void SendHexCmdInfo (List<byte[]> data, SendHexCmdHandler sendHexCmdHandler)
        {
            // A null or empty list returns silently, with no message.
            if (data == null || !(data.Count > 0)) return;
            if (sendHexCmdHandler == null)
            {
                // A missing handler is logged and nothing is sent.
                GlobalParas.Log.Error(GlobalParas.DebugMCUName + "-发送HexCmd数据，发送方法未注册");
                return;
            }

            // Unlike report and down, there is no busy flag here, so every call starts its own
            // task. A DataSendmode other than Single or Timing sends nothing.
            int interval = GetInterval();  //发送间隔
            //发送
            if (sendDataSetModel?.DataSendmode == DataSendMode.Single)
            {
                Task.Run(() =>
                {
                    try
                    {
                        // Single mode sends each array once in order. isStopSend is checked before
                        // every item, so a stop can cut the list short.
                        foreach (var item in data)
                        {
                            if (isStopSend) return;
                            sendHexCmdHandler.Invoke(item);

                            //每发送一次依据时间间隔进行挂起
                            Thread.Sleep(interval);
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalParas.Log.Error(GlobalParas.DebugMCUName + "-发送HexCmd的分段数据失败：" + ex?.ToString());
                        Messenger.Default.Send(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
                    }
                }
                );
            }
            else if (sendDataSetModel?.DataSendmode == DataSendMode.Timing)  //定时
            {
                Task.Run(() =>
                {
                    // Timing is read inside the task, after Task.Run starts.
                    int timing = GetTiming();   //定时发送间隔

                    try
                    {
                        // A cycle starts only while isStopSend is false and the global
                        // timeingsendflag is true. Both are checked once per cycle, so a stop is
                        // noticed only after the full list plus the timing pause.
                        while (!isStopSend && SingletonInfo.GetInstance().timeingsendflag)
                        {
                            foreach (var item in data)
                            {
                                sendHexCmdHandler.Invoke(item);
                                //每发送一次依据时间间隔进行挂起
                                Thread.Sleep(interval);
                            }
                            Thread.Sleep(timing);//间隔后再发送
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalParas.Log.Error(GlobalParas.DebugMCUName + "-发送HexCmd的组合数据失败：" + ex?.ToString());
                        Messenger.Default.Send(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
                    }
                }
                );
            }
        }

        //---------------------------策略组数据发送异常测试---------------------
        protected void SendDpExceptionCmd (List<string> dpList, SendHexCmdHandler sendHexCmdHandler)        //发送DP指令
        {
            // Only one exception run at a time. A repeated request only shows the "sending"
            // message.
            if (isAtSendDpException)
            {
                Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_Sending"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }

            Task.Run(() =>
            {
                try
                {
                    // isStopDpException is reset here so that an earlier stop does not cancel this
                    // new run.
                    isAtSendDpException = true;   //标记为正在发送
                    isStopDpException = false;    //标记为：不是强制终止

                    // Tracks elapsed time as the sum of the planned sleeps only. Time spent inside
                    // the send handler is not counted.
                    long hasDisPlayTime = 0;                    //已经发送的时间：发送后，线程休眠时间和每次发送休息时间之和
                    int timing = GetTiming();                   //获取时间间隔

                    int interval = GetInterval();  //发送间隔

                    while (true)
                    {
                        // Either stop flag ends the run. The flags are checked before each cycle
                        // and again before each command.
                        if (isStopDpException || isStopSend)
                        {
                            return;
                        }

                        //发送每条指令
                        dpList.ForEach(p =>
                        {
                            if (isStopDpException || isStopSend) return;
                            // Each entry is a hex string, converted to bytes by
                            // Function.HexStringToBytesEx before it is sent.
                            sendHexCmdHandler.Invoke(Function.HexStringToBytesEx(p));

                            //每发送一次依据时间间隔进行挂起
                            Thread.Sleep(interval);
                        });

                        //根据发送方式
                        if (sendDataSetModel.DataSendmode != DataSendMode.Timing) return;

                        // Reached only in Timing mode. Any other mode returns above after one
                        // pass.
                        Thread.Sleep(timing);

                        //指定持续时间发送
                        if (sendDataSetModel.Duration == DurationType.Specified)
                        {
                            // Each cycle adds the timing plus one interval per list entry.
                            // Example: timing 1000 with 5 commands at 200 adds 2000. With
                            // ContinueHours 0 and ContinueMinutes 1 the limit is 60000 ms, so the
                            // run ends after 30 cycles. Any other Duration value repeats until
                            // stopped.
                            hasDisPlayTime += timing + dpList.Count * interval;

                            // The limit is hours and minutes converted to milliseconds, computed
                            // in the operands' own type. For example, 1 h 30 min gives 5400000.
                            if (hasDisPlayTime >= ((sendDataSetModel.ContinueHours * 60 + sendDataSetModel.ContinueMinutes) * 60) * 1000) return;
                        }
                    }
                }
                catch (Exception ex)
                {
                    GlobalParas.Log.Error(GlobalParas.DebugMCUName + "-发送DP的异常数据失败：" + ex?.ToString());
                    Messenger.Default.Send(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
                }
                finally
                {
                    // Cleared however the run ends, so a later call can start a new run.
                    isAtSendDpException = false;  //标记为未发送
                }
            }
            );
        }

        //----------------------------策略组异常指令 ----------------------
        protected void StopSendDpExceptionCmd (bool msg)
        {
            // Affects only SendDpExceptionCmd, which checks the flag before each cycle and
            // command. The bool argument is not used.
            isStopDpException = true;
        }

        //----------------------------------串口------------------------------------
        //接收串口变化通知
        protected void RecvSerialPortChange (List<string> names)
        {
            // Does nothing when no port is selected.
            if (string.IsNullOrEmpty(baseModel?.SerialPort?.Key)) return;
            //串口有变化
            if (!names.Contains(baseModel.SerialPort.Key)) return;
            //关闭串口（没有通信通道
            baseBLL.SendSerialPortCloseMsg(baseModel.SerialPort.Key);
            //断开连接
            StopDebugging();
        }

        /// <summary>
        /// 消息关闭串口
        /// </summary>
        private void CloseSerialPort (string msg)
        {
            // Runs on a tool switch, and only when a port server exists with an open connection.
            // The message text is not used.
            if (baseBLL.PortSever != null && baseBLL.PortSever.ConnectEntity.IsOpen)
            {
                // The debugging handler is told to stop before the port closes, so its timers stop
                // before the channel goes away.
                if (isDebugging) StartOrStopDebuggingHandler?.Invoke(false);    //停止调试（模组心跳定时器等）
                baseBLL.PortSever.Stop();    //关闭串口
                baseBLL.PortSever = null;
                isOpening = false;
                isDebugging = false;
                // Setting isStopSend ends any running report, down or hex loop at its next check.
                isStopSend = true;      //关闭所有发送和调试
                baseModel.IsCanSelectSerialPort = true;
            }
        }

        //. ------------------公共方法（END）-----------------------
        // 基础视图模型，用于继承供各个场景视图模型实现（命令）
        #region --Command

        private RelayCommand dpFileCommand;

        /// <summary>
        /// 导入DP文件命令
        /// </summary>
        public RelayCommand DPFileCommand
        {
            // While the backing field is null, each read returns a new RelayCommand without
            // storing it. A value given to the setter is returned from then on. The same pattern
            // applies to the commands below.
            get
            {
                if (dpFileCommand == null)
                {
                    return new RelayCommand(ImportDPFile);
                }
                else
                {
                    return dpFileCommand;
                }
            }
            set { dpFileCommand = value; }
        }

        private RelayCommand<ToolType> serialPortCommand;

        /// <summary>
        /// 打开或关闭串口命令
        /// </summary>
        public RelayCommand<ToolType> SerialPortCommand
        {
            get
            {
                if (serialPortCommand == null)
                {
                    return new RelayCommand<ToolType>(OpenOrCloseSerialPort);
                }
                else
                {
                    return serialPortCommand;
                }
            }
            set { serialPortCommand = value; }
        }

        private RelayCommand<string> debuggingCommand;

        /// <summary>
        /// 开关调试命令
        /// </summary>
        public RelayCommand<string> DebuggingCommand
        {
            get
            {
                if (debuggingCommand == null)
                {
                    return new RelayCommand<string>(StartOrStopDebugging);
                }
                else
                {
                    return debuggingCommand;
                }
            }
            set { debuggingCommand = value; }
        }


        private RelayCommand instructionsCommand;
        /// <summary>
        /// 指令联调文档命令
        /// </summary>
        public RelayCommand InstructionsCommand
        {
            get
            {
                if (instructionsCommand == null)
                {
                    return new RelayCommand(OpenInstructionDoc);
                }
                else
                {
                    return instructionsCommand;
                }
            }
            set { instructionsCommand = value; }
        }
        #endregion

        #region --Command Method

        /// <summary>
        /// 导入DP文件数据
        /// </summary>
        protected void ImportDPFile ()
        {
            // Without a model there is nowhere to store the path or PID, so the import is only
            // logged.
            if (baseModel == null)
            {
                GlobalParas.Log.Info("点击导入DP文件时，对应模型未赋值");
                return;
            }

            // A null or empty path, for example when no file was chosen, ends the import.
            string filePath = FileHelp.BrowseRetFilePath()?.ToString();

            if (string.IsNullOrEmpty(filePath)) return;

            DpModel dpInfo = null;

            try
            {
                // On a parse failure, DPFilePath is cleared, an error is shown and dpInfo stays
                // null. The check below then also shows the "no PID" message and returns.
                dpInfo = Function.JsonDiserialData<DpModel>(filePath);
            }
            catch (Exception ex)
            {
                baseModel.DPFilePath = null;

                GlobalParas.Log.Error("解析导入的DP文件异常，原因：" + ex?.ToString());
                Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_ImportDPFailed"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
            }

            // A file that parses but has no Pro_Key is rejected, and the previous DPFilePath and
            // PID are kept.
            if (string.IsNullOrEmpty(dpInfo?.Pro_Key))
            {
                Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_NoPidInDpFile"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }

            baseModel.DPFilePath = filePath;
            baseModel.PID = dpInfo.Pro_Key;

            // With sub-devices, the DP is wrapped with SubId "0000" and sent to each control name
            // plus DpMsgDevEndPart. The cache control and SendDpInfoHandler are skipped on this
            // path.
            if (isHaveSubId)
            {
                if (!string.IsNullOrEmpty(DataPointName)) Messenger.Default.Send<SubDevTempDpModel>(new SubDevTempDpModel() { SubId = "0000", DataPoint = dpInfo }, DataPointName + GlobalMessageCmd.DpMsgDevEndPart);

                if (!string.IsNullOrEmpty(DPExceptionName)) Messenger.Default.Send<SubDevTempDpModel>(new SubDevTempDpModel() { SubId = "0000", DataPoint = dpInfo }, DPExceptionName + GlobalMessageCmd.DpMsgDevEndPart);
            }
            else
            {
                // The tokens are the control names given to JoinView. Empty names are skipped.
                if (!string.IsNullOrEmpty(DataPointName)) Messenger.Default.Send(dpInfo, DataPointName);

                if (!string.IsNullOrEmpty(DPExceptionName)) Messenger.Default.Send(dpInfo, DPExceptionName);

                if (!string.IsNullOrEmpty(baseModel.DpCacheControlName)) Messenger.Default.Send(dpInfo, baseModel.DpCacheControlName);   //通知dp缓存控件

                SendDpInfoHandler?.Invoke(dpInfo);
            }

            //设置DP
            if (baseBLL != null)    baseBLL.DpInfo = dpInfo;

            //判断是否存在pid，并判断是否已打开串口进行确定是否解除开启按钮
            baseModel.IsCanStart = isOpening;
        }

        //关闭或打开串口
        private void OpenOrCloseSerialPort (ToolType toolType)
        {
            // Opening or closing requires a selected port. Otherwise only a message is shown.
            if (string.IsNullOrEmpty(baseModel?.SerialPort?.Key))
            {
                Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_SerialPortIsNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }

            if (!isOpening) //打开
            {
                // Builds a new port server for the chosen tool type, port and baud rate, replacing
                // baseBLL.PortSever.
                CreatePortSever(toolType, baseModel.SerialPort.Key, baseModel.BaudRate.Key);

                // The checks short-circuit: Start is not called when no server was created. Any
                // failure discards the server and leaves isOpening false.
                if (baseBLL.PortSever == null || !baseBLL.PortSever.Start() || !baseBLL.PortSever.ConnectEntity.IsOpen)  //没有连接上 或 未成功打开
                {
                    Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_OpenSerialPortFailed"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                    baseBLL.PortSever = null;
                    return;
                }

                //界面属性更改
                baseModel.SerialPortButtonName = SingletonInfo.GetInstance().globalresdic["Button_Close"].ToString();     //"关闭"
                // Start is enabled only if a PID was already imported. ImportDPFile sets
                // IsCanStart from isOpening when a DP file arrives later.
                baseModel.IsCanStart = string.IsNullOrEmpty(baseModel.PID) ? false : true;
                baseModel.IsCanSelectSerialPort = false;

                // Set after the UI update and before the readiness callback runs.
                isOpening = true;
                SendCanStartDebugHandler?.Invoke();
            }
            else //关闭
            {
                // The close path also ends an active debugging session. Sends are stopped only if
                // debugging was on.
                isOpening = false;

                baseModel.IsCanSelectSerialPort = true;
                baseModel.SerialPortButtonName = SingletonInfo.GetInstance().globalresdic["Button_Open"].ToString();  //"打开"

                if (baseBLL.PortSever != null && baseBLL.PortSever.ConnectEntity.IsOpen)
                {
                    baseBLL.PortSever.Stop();    //关闭串口
                    baseBLL.PortSever = null;
                }

                if (isDebugging)
                {
                    StartOrStopDebuggingHandler?.Invoke(false);
                    baseModel.DebuggingButtonName = SingletonInfo.GetInstance().globalresdic["Button_StartDebugging"].ToString();  //"开始调试"
                    baseModel.IsCanFunc = false;
                    isStopSend = true;      //关闭所有发送和调试 ps:包括调试，上报、下发
                    isDebugging = false;
                }
            }
        }

        //开始或停止调试
        private void StartOrStopDebugging (string actionType)
        {
            // Debugging cannot start or stop without an open port.
            if (!isOpening)
            {
                Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_SerialPortNotOpen"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }

            //是否正在调试，点击就停止
            if (isDebugging)
            {
                StopDebugging();
            }
            else
            {
                // The selected protocol version's key is stored as a single byte, for use by the
                // BLL.
                baseBLL.PortVer = new byte[] { (byte)baseModel.ProtocolVersion.Key };   //保存协议版本

                //调试才有的共同特殊操作
                baseBLL.PortSever.SendMessageId = baseBLL.ShowMessageId;
                // The command parameter "MCU" marks the MCU tool. Any other value counts as the
                // module tool.
                baseBLL.PortSever.IsMcuDebug = actionType == "MCU"; //是否：MCU工具

                // The derived class starts its debugging work before the flags below change.
                StartOrStopDebuggingHandler?.Invoke(true);

                baseModel.DebuggingButtonName = SingletonInfo.GetInstance().globalresdic["Button_StopDebugging"].ToString(); //"停止调试"
                isDebugging = true;
                // Clearing isStopSend here is the only place that allows the send loops to run
                // again after a stop.
                isStopSend = false;

                // IsCanFunc is enabled only for the MCU tool.
                if (isMCU) baseModel.IsCanFunc = true;
            }
        }

        private void StopDebugging()
        {
            // Stopping debugging also closes the port and resets the port button, so the user has
            // to open the port again.
            isOpening = false;

            baseModel.SerialPortButtonName = SingletonInfo.GetInstance().globalresdic["Button_Open"].ToString();    //"打开"
            baseModel.IsCanSelectSerialPort = true;

            //关闭串口
            if (baseBLL.PortSever != null && baseBLL.PortSever.ConnectEntity.IsOpen)
            {
                baseBLL.PortSever.Stop();    //关闭串口
                baseBLL.PortSever = null;
            }

            // Called even when debugging was not active, for example when the port-change message
            // triggers this method.
            StartOrStopDebuggingHandler?.Invoke(false);
            baseModel.DebuggingButtonName = SingletonInfo.GetInstance().globalresdic["Button_StartDebugging"].ToString();  //"开始调试"
            isDebugging = false;

            baseModel.IsCanFunc = false;
            // Ends running send loops at their next check and blocks new ones until debugging
            // restarts.
            isStopSend = true;      //关闭所有发送和调试 ps:包括调试，上报、下发
        }

        //创建连接（串口工具连接）
        private void CreatePortSever (ToolType toolType,string serialPort,int baudRate)
        {
            // These four tool types use ZigBeeSever. Every other tool type uses CommonSever.
            if (toolType == ToolType.UARTCommon || toolType == ToolType.ZigBeeApartmentDoorLock || toolType == ToolType.ZigbeeDoorLock || toolType == ToolType.ApartmentDoorLock)
            {
                baseBLL.PortSever = Function.Connect<ZigBeeSever>(serialPort, baudRate);              //串口连接 
            }
            else
            {
                baseBLL.PortSever = Function.Connect<CommonSever>(serialPort, baudRate);              //串口连接 
            }
        }
        #endregion

        /// <summary>
        /// 打开使用指南的地址
        /// </summary>
        private void OpenInstructionDoc ()
        {
            try
            {
                // The document path comes from the "instructionDoc" app setting. If it is missing
                // or empty, the user sees a message instead.
                var path = FileHelp.GetAppSetting("instructionDoc");
                if (string.IsNullOrEmpty(path))
                {
                    Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_InstructionDocNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                    return;
                }

                // The path is passed unchanged to Process.Start. Any exception is shown to the
                // user and logged.
                Process.Start(path);
            }
            catch (Exception ex)
            {
                Messenger.Default.Send(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
                GlobalParas.Log.Error("打开使用说明网址失败：" + ex?.ToString());
            }
        }

    }
}
