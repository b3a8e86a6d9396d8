/*
 * Base class for the debugging tool's protocol handlers. It passes frames to a serial-port service
 * held in a dynamic field. It also turns protocol bytes (dates, weekday masks, time zones, enum
 * codes) into localized text from the global resource dictionary, and posts error and status
 * messages to the view through the MVVM Light messenger under the ShowMessageId token. Upgrade
 * data that arrives in chunks is appended to a file through a 10 KB buffer, and InitDir must run
 * before InitDPCacheFilePath. A product-info timer, once started, shows a timeout tip after five
 * seconds and re-enables functions on the model.
 */
#region Using Directives


using Microsoft.Win32;

using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;

using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Model.Frame;

#endregion Using Directives

namespace Calrebex.Debugging.Common.BLL
{
    /// <summary>
    /// description: BLL基类
    /// </summary>
    public class BaseBLL
    {
        #region Fields

        /// <summary>
        /// Size in bytes of the upgrade-file write buffer, so 10 * 1024 = 10240; SaveFile flushes
        /// once the cached bytes plus the incoming chunk reach this value.
        /// </summary>
        protected static readonly int FileCacheLen = 10 * 1024;//10kB

        /// <summary>
        /// 判断第一次启动防误标志位
        /// </summary>
        protected bool isFirstStart = true;

        /// <summary>
        /// 处理字节处理类
        /// </summary>
        protected DataPointBLL dataPointBLL = new DataPointBLL();

        /// <summary>
        /// 校验数据类
        /// </summary>
        protected ProtocolCheck protocolCheck = new ProtocolCheck();

        protected bool isSendStatus = true;
        /// <summary>
        /// The initializer runs once per instance when the object is constructed, so the setting is
        /// not read again for an existing handler.
        /// </summary>
        public TestReplyType testReplyType = FileHelp.GetSendDataSetModel().TestReplyGenre;

        protected string otaSavedFilePath;

        protected internal string showCorrectData;

        #endregion Fields
        /// <summary>
        /// 消息通知上层进程
        /// 发送控件消息
        /// </summary>
        public string ShowMessageId;                        // <-- 与View进行通信-消息提示窗

        #region Property
        public DpModel DpInfo;

        /// <summary>
        /// 串口服务
        /// </summary>
        public dynamic PortSever;

        public byte[] PortVer;

        /// <summary>
        /// 与BottomCommunication新增命令结合
        /// 读出串口所下发的DP数据
        /// </summary>
        public string DPCacheFilePath;
        #endregion

        #region Functions

        /// <summary>
        /// 串口关闭 弹窗提示
        /// </summary>
        public void SendSerialPortCloseMsg(string portName)
        {
            // The port name goes in brackets ahead of the localized no-serial-port text, so COM3
            // gives [COM3] followed by that text; the message is posted as an Error.
            ComFrameMsgModel msgModel = new ComFrameMsgModel()
            {
                Description = "[" + portName + "]" + SingletonInfo.GetInstance().globalresdic["Cmd_NoSerialPort"].ToString(),
                State = DataState.None,
                Timestamp = DateTime.Now,
                MsgType = MsgType.Error,
            };
            SendToShowControl(msgModel);
        }
        /// <summary>
        /// 串口发送指令
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool SendData(byte[] data)
        {
            // PortSever is dynamic, so SendData is bound at run time; an object without a matching
            // SendData(byte[]) fails with a binder exception when called, not at compile time.
            return ((dynamic)PortSever).SendData(data);
        }

        /// <summary>
        /// 通过串口服务发送一帧：命令字、数据（byte、byte[]、字符串或对象的JSON）、协议版本
        /// </summary>
        public bool SendData(dynamic sever, int cmd, byte[] data, byte[] version, DPCmdInfo cmdInfo = null)
        {
            // Forwards to the generic overload with T fixed to byte[], so the service receives the
            // byte array as the frame data argument.
            return SendData<byte[]>(sever, cmd, data, version, cmdInfo);
        }

        public bool SendData<T>(dynamic sever, int cmd, T data, byte[] version, DPCmdInfo cmdInfo = null)
        {
            // Because sever is dynamic, this generic call is resolved at run time against the
            // SendData<T> the passed service exposes, and its bool result is returned as is.
            return sever.SendData<T>(cmd, data, version, cmdInfo);
        }

        /// <summary>
        /// 通过ZigBee串口服务发送一帧（带帧序号）
        /// </summary>
        public bool SendData<T>(dynamic sever, int cmd, T data, byte[] version, byte[] serialNumber, DPCmdInfo cmdInfo = null, bool isActiveWakeUp = false)
        {
            // Same run-time dispatch as the overload above, but it also passes the frame serial
            // number and the active wake-up flag.
            return sever.SendData<T>(cmd, data, version, serialNumber, cmdInfo, isActiveWakeUp);
        }

        protected void StopCheckProdInfoTimer()
        {
            // The null-conditional call means that calling this before the timer was ever started
            // does nothing.
            checkProdInfoTimer?.Stop();
        }

        public void StartCheckProInfoTimer(BaseModel model)
        {
            // The timer is built only once, and the Tick handler captures the model passed on that
            // first call, so later calls restart the same timer but still report against the first
            // model.
            if (checkProdInfoTimer == null)
            {
                checkProdInfoTimer = new System.Windows.Threading.DispatcherTimer();
                checkProdInfoTimer.Tick += (s, e) => DispatcherTimerTick(s, e, model);
                // If nothing stops the timer first, DispatcherTimerTick fires after 5 s, shows the
                // timeout tip and stops the timer through OpenFunction.
                checkProdInfoTimer.Interval = new TimeSpan(0, 0, 5);
            }
            checkProdInfoTimer.Start();
        }

        public void OpenFunction(BaseModel model)
        {
            // The tick handler calls this method, so stopping here makes the timeout fire at most
            // once per start.
            checkProdInfoTimer?.Stop();

            // A null model is accepted, and then only the timer is stopped; otherwise IsCanFunc
            // ends up true whatever it was before.
            if (model != null)
            {
                if (!model.IsCanFunc)
                {
                    model.IsCanFunc = true;
                }
            }
        }

        /// <summary>
        /// 初始化目录结构
        /// </summary>
        public void InitDir(string root, string specify)
        {
            // Each path is set only while it is still empty, so the first call fixes both; later
            // calls with other arguments keep the earlier paths and only make sure those
            // directories exist.
            if (String.IsNullOrEmpty(protocolRoot))
                protocolRoot = Path.Combine(GlobalParas.CalrebexDebugPath, root);//根目录

            if (String.IsNullOrEmpty(specifyProtocolDir))
                specifyProtocolDir = Path.Combine(protocolRoot, specify);//通用协议

            if (!Directory.Exists(protocolRoot))//当根目录不存在
                Directory.CreateDirectory(protocolRoot);//创建根目录

            if (!Directory.Exists(specifyProtocolDir))
                Directory.CreateDirectory(specifyProtocolDir);//创建通用协议目录
        }

        protected string protocolRoot;//根目录名
        protected string specifyProtocolDir;            //通用协议目录

        public void InitDPCacheFilePath(string fileName)
        {
            // Relies on specifyProtocolDir set by InitDir; if InitDir has not run, the path is
            // null and Path.Combine throws ArgumentNullException.
            var root = Path.Combine(specifyProtocolDir, "DPCache");

            if (!Directory.Exists(root))
                Directory.CreateDirectory(root);

            // The result is stored in the public DPCacheFilePath rather than returned, so code
            // that reads the cached DP data takes the path from this field.
            DPCacheFilePath = Path.Combine(root, fileName);
        }

        /// <summary>
        /// 去掉系统默认出现的null 字段
        /// </summary>
        /// <param name="info">Object</param>
        /// <returns>String</returns>
        protected string GetRemoveNullJsonStr<T>(T info)
        {
            JsonSerializerSettings settings = new JsonSerializerSettings();
            // Null-valued properties are left out of the JSON instead of being written as null, so
            // an object with Name = "a" and Note = null serializes to {"Name":"a"}.
            settings.NullValueHandling = NullValueHandling.Ignore;
            return JsonConvert.SerializeObject(info, settings);
        }

        /// <summary>
        /// 获取字符串(status)
        /// </summary>
        /// <param name="status"></param>
        /// <param name="resKey"></param>
        /// <returns></returns>
        protected string GetStatusString(int status, string resKey)
        {
            // Pairs the raw code with the localized text looked up by resKey, so status 2 with a
            // key whose text is Busy gives Status: 2(Busy); the Result, Error, Type and generic
            // helpers below follow the same pattern with a different label.
            return $"Status: {status}({SingletonInfo.GetInstance().globalresdic[resKey].ToString()})";
        }

        /// <summary>
        /// 获取字符串(result)
        /// </summary>
        /// <param name="ret"></param>
        /// <param name="resKey"></param>
        /// <returns></returns>
        protected string GetResultString(int ret, string resKey)
        {
            return $"Result: {ret}({SingletonInfo.GetInstance().globalresdic[resKey].ToString()})";
        }

        /// <summary>
        /// 获取字符串(error)
        /// </summary>
        /// <param name="ret"></param>
        /// <param name="resKey"></param>
        /// <returns></returns>
        protected string GetErrorString(int ret, string resKey)
        {
            return $"Error: {ret}({SingletonInfo.GetInstance().globalresdic[resKey].ToString()})";
        }

        /// <summary>
        /// 获取归属为[type]的字符串
        /// </summary>
        /// <param name="type"></param>
        /// <param name="ret"></param>
        /// <param name="resKey"></param>
        /// <returns></returns>
        protected string GetDataString(string type, int ret, string resKey)
        {
            // Here the label comes from the caller, so type = Mode and ret = 1 give Mode: 1
            // followed by the resKey text in parentheses.
            return $"{type}: {ret}({SingletonInfo.GetInstance().globalresdic[resKey].ToString()})";
        }

        /// <summary>
        /// 获取字符串(Type)
        /// </summary>
        /// <param name="ret"></param>
        /// <param name="resKey"></param>
        /// <returns></returns>
        protected string GetTypeString(int ret, string resKey)
        {
            return $"Type: {ret}({SingletonInfo.GetInstance().globalresdic[resKey].ToString()})";
        }

        /// <summary>
        /// 获取年月日时分秒
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        protected string GetDateStr(byte[] data)
        {
            #region 取值
            // Expects at least seven bytes: six date and time bytes read by GetTimeStr, then the
            // weekday at index 6, numbered 1 = Monday to 7 = Sunday as GetDateByte writes it.
            string strTime = GetTimeStr(data);
            // Two spaces separate the time from the weekday name; a weekday byte outside 1 to 7
            // adds no name after them.
            strTime += "  " + GetWeekStr(data[6]);
            return strTime;
            #endregion
        }

        /// <summary>
        /// 获取年月日时分秒
        /// <para>根据需求第一个字节+2000 == 年</para>
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        protected string GetTimeStr(byte[] data)
        {
            #region 取值
            // Byte 0 is an offset added to 2000 and is written without padding; bytes 1 to 5 are
            // month, day, hour, minute and second, each padded to two digits by d2, so 7 becomes
            // 07.
            string strTime = (data[0] + 2000).ToString() + "/";
            strTime += data[1].ToString("d2") + "/";
            strTime += data[2].ToString("d2") + " ";

            strTime += data[3].ToString("d2") + ":";
            strTime += data[4].ToString("d2") + ":";
            strTime += data[5].ToString("d2");

            return strTime;
            #endregion
        }

        /// <summary>
        /// 获取年月日时分秒
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        protected string GetTimeStrByOldMethod(byte[] data)
        {
            #region 取值
            // Same layout as GetTimeStr, except that the year byte is added to 2018, so the same
            // input bytes read 18 years later than they do through GetTimeStr.
            string strTime = (data[0] + 2018).ToString() + "/";
            strTime += data[1].ToString("d2") + "/";
            strTime += data[2].ToString("d2") + " ";

            strTime += data[3].ToString("d2") + ":";
            strTime += data[4].ToString("d2") + ":";
            strTime += data[5].ToString("d2");

            return strTime;
            #endregion
        }

        /// <summary>
        /// 获取周
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        protected string GetWeekStr(byte data)
        {
            #region 取值
            string strWeek = "";
            // Monday is 1 and Sunday is 7, matching the byte GetDateByte produces; any other
            // value, including 0, leaves the result empty.
            switch (data)
            {
                case 1:
                    strWeek = SingletonInfo.GetInstance().globalresdic["Dict_Monday"].ToString();
                    break;

                case 2:
                    strWeek = SingletonInfo.GetInstance().globalresdic["Dict_Tuesday"].ToString();
                    break;

                case 3:
                    strWeek = SingletonInfo.GetInstance().globalresdic["Dict_Wednesday"].ToString();
                    break;

                case 4:
                    strWeek = SingletonInfo.GetInstance().globalresdic["Dict_Thursday"].ToString();
                    break;

                case 5:
                    strWeek = SingletonInfo.GetInstance().globalresdic["Dict_Friday"].ToString();
                    break;

                case 6:
                    strWeek = SingletonInfo.GetInstance().globalresdic["Dict_Saturday"].ToString();
                    break;

                case 7:
                    strWeek = SingletonInfo.GetInstance().globalresdic["Dict_Sunday"].ToString();
                    break;
            }

            return strWeek;
            #endregion
        }

        /// <summary>
        /// 获取周
        /// </summary>
        /// <param name="week"></param>
        /// <returns></returns>
        protected string GetWeekCycleStr(byte week)
        {
            #region 取值
            byte[] bytes = Function.GetByteArray(week);

            // After the reverse, positions 0 to 6 map to Sunday through Saturday, and only entries
            // exactly equal to 1 add a name; the loop stops before the last position, so that
            // position never adds a name.
            Array.Reverse(bytes);

            List<string> _list = new List<string>();

            for (int i = 0; i < bytes.Length - 1; i++)
            {
                if (bytes[i] == 1)
                {
                    switch (i)
                    {
                        case 0:
                            _list.Add(SingletonInfo.GetInstance().globalresdic["Dict_Sunday"].ToString());
                            break;

                        case 1:
                            _list.Add(SingletonInfo.GetInstance().globalresdic["Dict_Monday"].ToString());
                            break;

                        case 2:
                            _list.Add(SingletonInfo.GetInstance().globalresdic["Dict_Tuesday"].ToString());
                            break;

                        case 3:
                            _list.Add(SingletonInfo.GetInstance().globalresdic["Dict_Wednesday"].ToString());
                            break;

                        case 4:
                            _list.Add(SingletonInfo.GetInstance().globalresdic["Dict_Thursday"].ToString());
                            break;

                        case 5:
                            _list.Add(SingletonInfo.GetInstance().globalresdic["Dict_Friday"].ToString());
                            break;

                        case 6:
                            _list.Add(SingletonInfo.GetInstance().globalresdic["Dict_Saturday"].ToString());
                            break;
                    }
                }
            }

            // Names are joined in Sunday-first order with a comma and a space; with no matching
            // entries the result is an empty string.
            return string.Join(", ", _list.ToArray());
            #endregion
        }

        /// <summary>
        /// DateTime转Date字节数组
        /// </summary>
        /// <param name="time">DateTime类型的时间(年月日时分秒)</param>
        /// <returns></returns>
        protected byte[] GetDateByte(DateTime time)
        {
            #region 取值

            List<byte> _list;

            _list = new List<byte>();

            // Six bytes from GetTimeByte with a base year of 2000; with the weekday byte added,
            // the array is seven bytes long, the layout GetDateStr decodes.
            _list.AddRange(GetTimeByte(time, 2000));

            // DayOfWeek counts Sunday as 0, so Sunday is remapped to 7 to give the 1 = Monday to 7
            // = Sunday byte that GetWeekStr reads; Monday to Saturday keep their values 1 to 6.
            _list.Add(((int)time.DayOfWeek) == 0 ? (byte)7 : (byte)time.DayOfWeek);

            return _list.ToArray();

            #endregion
        }

        /// <summary>
        /// DateTime转Time字节数组
        /// </summary>
        /// <returns></returns>
        protected byte[] GetTimeByte(DateTime time, int startYear = 2000)
        {
            #region 取值

            List<byte> _list;

            _list = new List<byte>();

            // The year is stored in one byte as an offset from startYear; the cast keeps only the
            // low eight bits, so a year before startYear, or 256 or more years after it, wraps
            // around.
            _list.Add((byte)(time.Year - startYear));
            _list.Add((byte)time.Month);
            _list.Add((byte)time.Day);
            _list.Add((byte)time.Hour);
            _list.Add((byte)time.Minute);
            _list.Add((byte)time.Second);

            return _list.ToArray();

            #endregion
        }

        protected string GetTimeZoneStr(byte[] bytes)
        {
            int i = Function.Byte2int(bytes);

            // Integer division by 100 drops the last two digits and keeps the sign: 800 gives the
            // East text followed by 8, and -530 gives the West text followed by -5; zero is not
            // greater than 0, so it takes the West branch.
            string timeZone = i > 0 ? SingletonInfo.GetInstance().globalresdic["Dict_East"].ToString() + (i / 100).ToString() : SingletonInfo.GetInstance().globalresdic["Dict_West"].ToString() + (i / 100).ToString();

            return timeZone;
        }

        /// <summary>
        /// 获取返回到界面的提示
        /// </summary>
        /// <param name="msg"></param>
        protected void SendErrorTip(string msg)
        {
            // The two ZigBee door-lock types, the apartment door lock and the UART common tool get
            // the ZigBee message model, and every other tool type gets the serial-frame model, so
            // the receiving view must be registered for the matching type.
            if (GlobalParas.CurrentConf.ToolType == ToolType.ZigBeeApartmentDoorLock
                || GlobalParas.CurrentConf.ToolType == ToolType.ZigbeeDoorLock
                || GlobalParas.CurrentConf.ToolType == ToolType.UARTCommon
                || GlobalParas.CurrentConf.ToolType == ToolType.ApartmentDoorLock
                )
            {
                ZigBeeFrameMsgModel msgModel = new ZigBeeFrameMsgModel()
                {
                    Description = msg,
                    MsgType = MsgType.Error,
                    State = DataState.None
                };

                SendToShowControl<ZigBeeFrameMsgModel>(msgModel);
            }
            else
            {
                ComFrameMsgModel msgModel = new ComFrameMsgModel()
                {
                    Description = msg,
                    MsgType = MsgType.Error,
                    State = DataState.None
                };

                SendToShowControl<ComFrameMsgModel>(msgModel);
            }
        }

        /// <summary>
        /// 向控件区发送消息
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="msg"></param>
        protected void SendToShowControl<T>(T msg)
        {
            // Without a token there is no channel to address, so the message is logged as a
            // warning and dropped rather than broadcast.
            if (string.IsNullOrEmpty(ShowMessageId))
            {
                GlobalParas.Log.Warn("将数据发送消息控件时，对应发送命令字为空");
                return;
            }
            // The messenger delivers only to recipients registered for message type T with the
            // same token, so the generic type the caller picks decides which view handlers receive
            // the message.
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<T>(msg, ShowMessageId);
        }

        protected void DefaultSend<T>(T data, DebugHelperType type = DebugHelperType.None)
        {
            // The as casts give null when data is not the expected frame type, so the posted
            // message then carries no frame data instead of throwing.
            if (type == DebugHelperType.ZigBee)
            {
                DefaultSendZigBee(data as ZigBeeFrameModel);
            }
            else
            {
                DefaultSendCommon(data as ComFrameModel);
            }
        }

        /// <summary>
        /// 升级文件保存
        /// 参考BottomMonitorV1.8.8中File_Data_Proc
        /// </summary>
        protected byte[] fileCacheBytes;
        protected int fileCacheBytesIndex;

        /// <summary>
        /// Chunks must come in order. The first call for a path creates the file, writes that chunk
        /// directly and allocates the cache; each later call either caches the chunk or writes the
        /// cache followed by the chunk.
        /// </summary>
        protected void SaveFile(string filePath, byte[] data, bool isEnd)
        {
            #region 向upgrade.bin中追加数据
            if (File.Exists(filePath))
            {
                #region 缓冲（阀值10kb）

                // Flushes when the cache plus this chunk would reach 10240 bytes, or on the last
                // chunk; with 9000 bytes cached, a 1300-byte chunk gives 10300 and both are
                // written, while a 1000-byte chunk gives 10000 and is only cached.
                if ((fileCacheBytesIndex + data.Length) >= FileCacheLen || isEnd)
                {
                    using (var bw = new BinaryWriter(File.Open(filePath, FileMode.Append)))
                    {
                        // Cached bytes are written before the incoming chunk so the file keeps the
                        // order in which the data arrived.
                        if (fileCacheBytesIndex > 0)
                        {
                            bw.Write(fileCacheBytes, 0, fileCacheBytesIndex);
                        }
                        bw.Write(data);
                        bw.Flush();
                        bw.Close();
                    }
                    fileCacheBytesIndex = 0;
                    // Only the final chunk releases the buffer; after an ordinary flush the buffer
                    // is reused from index 0.
                    if (isEnd)
                    {
                        fileCacheBytes = null;
                    }
                }
                else
                {
                    // This branch is reached only when the cached length plus the incoming length
                    // is below FileCacheLen, so the copy always fits inside the buffer.
                    Array.Copy(data, 0, fileCacheBytes, fileCacheBytesIndex, data.Length);
                    fileCacheBytesIndex += data.Length;
                }

                #endregion
            }
            #endregion
            #region 创建文件并存储数据
            else
            {
                // FileMode.Create would truncate an existing file, but this branch runs only when
                // the file does not exist yet.
                using (var bw = new BinaryWriter(File.Open(filePath, FileMode.Create)))
                {
                    bw.Write(data);
                    bw.Flush();
                    bw.Close();
                }
                // A fresh FileCacheLen buffer and a zero index prepare the cache for the next
                // chunks of this file.
                fileCacheBytes = null;
                fileCacheBytes = new byte[FileCacheLen];
                fileCacheBytesIndex = 0;
            }
            #endregion
        }

        protected string GetDistributionNetworkMode(int? type)
        {
            // A null type interpolates as nothing and falls to the default case, giving only the
            // unknown text in parentheses; 1 gives 1 followed by the AP-only text in parentheses.
            string resStr = $"{type}";
            resStr += "(";
            switch (type)
            {
                case 0:
                    resStr += SingletonInfo.GetInstance().globalresdic["Dict_SmartconfigAndAP"].ToString();
                    break;
                case 1:
                    resStr += SingletonInfo.GetInstance().globalresdic["Dict_OnlyAP"].ToString();
                    break;
                default:
                    resStr += SingletonInfo.GetInstance().globalresdic["Dict_Unknown"].ToString();
                    break;
            }
            resStr += ")";
            return resStr;
        }

        protected string GetNetMode(int? type)
        {
            // Unlike GetDistributionNetworkMode, only the localized text is returned, without the
            // number; null and any value other than 0, 1 or 2 give the unknown text.
            switch (type)
            {
                case 0:
                    return SingletonInfo.GetInstance().globalresdic["Dict_Default"].ToString();

                case 1:
                    return SingletonInfo.GetInstance().globalresdic["Dict_LowPower"].ToString();

                case 2:
                    return SingletonInfo.GetInstance().globalresdic["Dict_Special"].ToString();

                default:
                    return SingletonInfo.GetInstance().globalresdic["Dict_Unknown"].ToString();
            }
        }

        public string GetEnumShow<T>(int type, out bool isEnum)
        {
            isEnum = false;
            // IsDefined checks the integer against the values declared in T, so an undefined code
            // returns the unknown text with isEnum false; T must be an enum type, or IsDefined
            // throws.
            if (!System.Enum.IsDefined(typeof(T), type))
            {
                return SingletonInfo.GetInstance().globalresdic["Dict_Unknown"].ToString();
            }
            else
            {
                var enumStr = System.Enum.ToObject(typeof(T), type).ToString();
                isEnum = true;
                // The Dict_-prefixed key is preferred; when it gives null, the bare member name is
                // used as the key instead.
                if (SingletonInfo.GetInstance().globalresdic["Dict_" + enumStr] == null)
                {
                    return SingletonInfo.GetInstance().globalresdic[enumStr].ToString();
                }
                else
                    return SingletonInfo.GetInstance().globalresdic["Dict_" + enumStr].ToString();
            }
        }

        /// <summary>
        /// 获取默认的DP Data
        /// </summary>
        /// <param name="dp"></param>
        /// <returns></returns>
        protected byte[] GetDefaultDpInfo(DpDataItem dp)
        {
            var bytes = new List<byte>();
            // Builds one default DP record: the id cast to a byte, a type byte, a two-byte length
            // written as 0 followed by the count, and then the value.
            bytes.Add((byte)dp.Id);

            // Without a property, the type byte is 0x00 and the value is a single 1, the same
            // bytes the default case writes for unknown type names.
            if (dp.Property == null)
            {
                bytes.Add(0x00);
                bytes.Add(0x00);
                bytes.Add(0x01);
                bytes.Add((byte)1);
                return bytes.ToArray();
            }

            switch (dp.Property.Type)
            {
                case "bool":
                    #region
                    bytes.Add((byte)CommonTools.AGDPDataType.BOOL);
                    bytes.Add((byte)0);
                    bytes.Add((byte)1);
                    // A bool DP with Id 5 therefore yields 05, the BOOL type byte, 00 01 and a
                    // value of 01.
                    bytes.Add((byte)1);
                    break;
                #endregion
                case "value":
                    bytes.Add((byte)CommonTools.AGDPDataType.VALUE);
                    bytes.Add((byte)0);
                    // The length byte is 4, and the value comes from Function.Int32toByte of the
                    // property's Min, so the default sits at the lower bound.
                    bytes.Add((byte)4);
                    bytes.AddRange(Function.Int32toByte(dp.Property.Min));
                    break;
                case "string":
                    bytes.Add((byte)CommonTools.AGDPDataType.STRING);
                    bytes.Add((byte)0);
                    bytes.Add((byte)1);
                    // The default text is the single character 'a', with length 1.
                    bytes.Add((byte)'a');
                    break;
                case "enum":
                    bytes.Add((byte)CommonTools.AGDPDataType.ENUM);
                    bytes.Add((byte)0);
                    bytes.Add((byte)1);
                    bytes.Add((byte)0);
                    break;
                case "bitmap":
                    bytes.Add((byte)CommonTools.AGDPDataType.BITMAP);
                    bytes.Add((byte)0);
                    bytes.Add((byte)1);
                    bytes.Add((byte)0x00);
                    break;
                default:
                    bytes.Add(0x00);
                    bytes.Add(0x00);
                    bytes.Add(0x01);
                    bytes.Add((byte)1);
                    break;
            }

            return bytes.ToArray();
        }

        #endregion Functions

        #region Private Functions

        private void DefaultSendCommon(ComFrameModel data)
        {
            // Wraps the received frame with the localized received-data text and posts it through
            // SendToShowControl, so it is dropped when ShowMessageId is empty.
            ComFrameMsgModel msgModel = new ComFrameMsgModel()
            {
                Data = data,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_RecvModuleSendData"].ToString(),
                MsgType = MsgType.Error
            };

            SendToShowControl<ComFrameMsgModel>(msgModel);
        }

        private void DefaultSendZigBee(ZigBeeFrameModel data)
        {
            // ZigBee counterpart of DefaultSendCommon; it posts the ZigBee message model, so only
            // recipients registered for that type receive it.
            ZigBeeFrameMsgModel msgModel = new ZigBeeFrameMsgModel()
            {
                Data = data,
                Description = SingletonInfo.GetInstance().globalresdic["Cmd_RecvModuleSendData"].ToString(),
                MsgType = MsgType.Error
            };

            SendToShowControl<ZigBeeFrameMsgModel>(msgModel);
        }

        #endregion Private Functions

        #region ProdInfo

        protected ComFrameModel framePattern;

        protected ZigBeeFrameModel zigBeeFramePattern;

        protected System.Windows.Threading.DispatcherTimer heartbeatTimer;

        /// <summary>
        /// Created by StartCheckProInfoTimer on first use and stopped by StopCheckProdInfoTimer or
        /// OpenFunction; as a DispatcherTimer it ticks on the dispatcher thread that created it.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer checkProdInfoTimer;

        private void DispatcherTimerTick(object sender, EventArgs e, BaseModel model)
        {
            // Clears isFirstStart before reporting the query timeout; OpenFunction then stops the
            // timer, so this handler runs once per start.
            isFirstStart = false;
            SendErrorTip(SingletonInfo.GetInstance().globalresdic["Cmd_QueryPrdTimeout"].ToString());
            OpenFunction(model);
        }

        #endregion ProdInfo
    }
}
