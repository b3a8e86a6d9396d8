/*
 * Builds DP protocol test frames and queues them for sending through MvvmLight messages. Each
 * frame is either correct or corrupted in one chosen way. Registered messages supply the device
 * list and data-point definitions: InitSubDevIdList and InitDevIdList keep DpModel.DevIdList and a
 * cache of cloned data points, InitDpInfo fills the DP list, and SelectItemChanged fills the value
 * choices for the chosen DP. CreateCmd calls GetDpValue for the DP payload, wraps it with header,
 * version, optional sequence number, command, length, time, device and checksum bytes, and writes
 * the hex text to NewCmd. AddCmd, SendCmd, SendSingleCmd and the other commands move those strings
 * into the queue or out to listeners by token.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Text.RegularExpressions;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;

namespace Calrebex.Debugging.Common.ViewModel
{
    /// <summary>
    /// Holds the bound DpModel plus private state that persists between calls: a sequence counter
    /// that advances with each ZigBee frame, and a sub-device data-point cache that the list
    /// handlers update alongside DpModel.DevIdList.
    /// </summary>
    public class DpExceptionViewModel : DataPointViewModel
    {
        #region 字段和属性
        /// <summary>
        /// Protocol version byte placed right after the header. None of these command bytes is
        /// assigned in this class. CreateErrVersion swaps PortVer for a different random value, and
        /// CreateErrRandom256 does not use it.
        /// </summary>
        public byte PortVer;
        /// <summary>
        /// GetCmd uses these for the Default device type: AsynCmd when ReportType is AsyncModel,
        /// SyncCmd otherwise.
        /// </summary>
        public byte SyncCmd;
        public byte AsynCmd;
        /// <summary>
        /// GetCmd uses these for every type it does not name: NoRecordCmd for a NormalDp and
        /// RecordCmd otherwise. ZigBeeDoorLock also sends RecordCmd for record DPs.
        /// </summary>
        public byte NoRecordCmd;
        public byte RecordCmd;
        /// <summary>
        /// GetCmd picks between activeCmd and passiveCmd by ReportMethod, for ZigBeeUart and for
        /// non-record ZigBeeDoorLock DPs.
        /// </summary>
        public byte activeCmd;  //命令：上报主动推送DP给模块
        public byte passiveCmd;  //命令： 模块透传experience命令给单片机

        DpExceptionModel _dpModel;
        /// <summary>
        /// Replacing the model raises PropertyChanged so the view rebinds to the new instance.
        /// </summary>
        public DpExceptionModel DpModel
        {
            get { return _dpModel; }
            set { _dpModel = value; RaisePropertyChanged<DpExceptionModel>(() => DpModel); }
        }
        #endregion
        #region 构造函数
        public DpExceptionViewModel()
        {
            // The collections must exist before the Init* calls and InitData run, because those
            // read and fill DpModel.
            DpModel = new DpExceptionModel();
            DpModel.ExceptionCmdList = new ObservableCollection<DpExceptionInfoModel>();
            DpModel.DpCmdList = new ObservableCollection<ComboboxInfoModel_DP>();
            DpModel.DPCmdInfoList = new ObservableCollection<DPCmdInfo>();
            DpModel.PropertyList = new ObservableCollection<ComboboxInfoModel_DP>();
            DpModel.DevIdList = new ObservableCollection<ComboBoxInfoModel<string>>();

            InitReportType();
            InitExceptionType();
            InitReportMethod();
            InitData(DpModel);
        }

        private void InitReportType()
        {
            // Reads the current key before rebuilding, so a later call from ChangeLanguage keeps
            // the user's choice. On the first call nothing is selected yet and AsyncModel is the
            // default. A key missing from the new list falls back to the first entry.
            var type = DpModel.ReportType?.Key ?? ReportModel.AsyncModel;
            DpModel.ReportTypeList = GetEnumShowList<ReportModel>();
            DpModel.ReportType = DpModel.ReportTypeList.FirstOrDefault(p => p.Key == type) ?? DpModel.ReportTypeList[0];
        }

        private void InitExceptionType()
        {
            // Same pattern as InitReportType, with NoException as the default key.
            var type = DpModel.ExceptionType?.Key ?? ExceptionType.NoException;
            DpModel.ExceptionTypeList = GetEnumShowList<ExceptionType>();
            DpModel.ExceptionType = DpModel.ExceptionTypeList.FirstOrDefault(p => p.Key == type) ?? DpModel.ExceptionTypeList[0];
        }

        private void InitReportMethod()
        {
            // Same pattern again, with Active as the default report method.
            var type = DpModel.ReportMethod?.Key ?? ReportMode.Active;
            DpModel.ReportMethodList = GetEnumShowList<ReportMode>();
            DpModel.ReportMethod = DpModel.ReportMethodList.FirstOrDefault(p => p.Key == type) ?? DpModel.ReportMethodList[0];
        }
        #endregion
        #region 消息
        /// <summary>
        /// Frame header 0x55 0xAA, shared by every builder except CreateErrHeader, which replaces
        /// it, and CreateErrRandom256, which has no frame structure.
        /// </summary>
        private List<byte> headBytes = new List<byte> { 0x55, 0xaa };

        /// <summary>
        /// Cloned data points keyed by sub-device id. When a new sub-device list arrives, an entry
        /// "0000" at index 0 is kept and every other entry is replaced.
        /// </summary>
        private List<SubDevTempDpModel> dpCacheList = new List<SubDevTempDpModel>();
        /// <summary>
        /// 注册消息
        /// </summary>
        public void Register()
        {
            // A DpModel sent with this control's name as token loads the DP list directly, without
            // going through the device list.
            Messenger.Default.Register<DpModel>(this, ControlName, (DpModel msg) => InitDpInfo(msg));
            Messenger.Default.Register<LanguageType>(this, GlobalMessageCmd.LanguageChangeCmd, (LanguageType msg) => ChangeLanguage(msg));

            // MvvmLight routes by message type as well as by token. This token therefore delivers
            // a single updated sub-device to InitDevIdList and a whole list to InitSubDevIdList.
            Messenger.Default.Register<SubDevTempDpModel>(this, ControlName + GlobalMessageCmd.DpMsgDevEndPart, (SubDevTempDpModel msg) => InitDevIdList(msg));
            Messenger.Default.Register<List<SubDevTempDpModel>>(this, ControlName + GlobalMessageCmd.DpMsgDevEndPart, (List<SubDevTempDpModel> msg) => InitSubDevIdList(msg));
            // The delete message carries the queued item to remove from ExceptionCmdList.
            Messenger.Default.Register<DpExceptionInfoModel>(this, ControlName + GlobalMessageCmd.DpDelMsgEndPart, (DpExceptionInfoModel msg) => DelDpCmd(msg));

        }

        private void ChangeLanguage(LanguageType type)
        {
            // Rebuilding the three enum lists refreshes their entries, and the keys read at the
            // start of each Init method keep the current selections.
            InitReportType();
            InitExceptionType();
            InitReportMethod();
            base.ChangeLanguage(DpModel);
            ChangeShowPercentage(DpModel);
        }

        /// <summary>
        /// 初始化DP信息
        /// </summary>
        /// <param name="model"></param>
        private void InitDpInfo(DpModel model)
        {
            // Clearing first means a null or empty model leaves no DPs offered and an empty value
            // text.
            DpModel.DpCmdList.Clear();
            DpModel.DPCmdInfoList.Clear();
            DpModel.TxtCmd = "";
            //复制数据
            var message = model != null ? model.Clone() : null;
            if (message == null)
            {
                // A null model, including the InitDpInfo(null) call when no device exists, only
                // logs and keeps the lists empty.
                GlobalParas.Log.Info("装载异常测试控件数据时，数据为空");
                return;
            }


            // Only DPs whose Mode is DpAll or DpOnlyReport are offered. A null Dp_Data leaves
            // clist null, so no items are added.
            var clist = message.Dp_Data?.Where(p => p.Mode == GlobalParas.DpAll || p.Mode == GlobalParas.DpOnlyReport).ToList();//仅查询监听等筛选数据
            // Keys run 0, 1, 2… in the filtered order.
            int num = 0;//标识

            clist?.ForEach(p =>
            {
                var m = new ComboboxInfoModel_DP
                {
                    Key = num,
                    Text = p.Name,
                    DataItem = p
                };
                DpModel.DpCmdList.Add(m);
                ++num;
            });
            // Selecting the first DP and calling SelectItemChanged fills the value list for it
            // straight away.
            if (DpModel.DpCmdList.Count > 0)
            {
                DpModel.DpCmd = DpModel.DpCmdList[0];
                SelectItemChanged();
            }

        }
        /// <summary>
        /// DevId列表信息
        /// </summary>
        /// <param name="model"></param>
        private void InitDevIdList(SubDevTempDpModel model)
        {
            // An existing sub-device is updated in place. The product key it had before is kept so
            // InitSubDevIdList can tell whether its data point changed.
            var dp = dpCacheList.FirstOrDefault(p => p.SubId == model.SubId);
            string prdKey = "";
            if (dp != null)
            {
                prdKey = dp.DataPoint?.Pro_Key ?? "";
                dp.DataPoint = model.DataPoint?.Clone();
            }
            else
            {
                // A new sub-device goes to the front of both the combo list and the cache, so the
                // two lists gain it in the same position.
                var m = new SubDevTempDpModel { SubId = model.SubId, DataPoint = model.DataPoint?.Clone() };
                DpModel.DevIdList.Insert(0, new ComboBoxInfoModel<string> { Key = model.SubId, DisplayName = model.SubId });
                dpCacheList.Insert(0, m);
            }
            // Passing no list skips the rebuild and only reselects and reloads DPs if needed. For
            // a new sub-device the previous product key is empty.
            InitSubDevIdList(null, prdKey);
        }

        /// <summary>
        /// 转发器设备子Id集合信息
        /// </summary>
        /// <param name="list"></param>
        private void InitSubDevIdList(List<SubDevTempDpModel> list, string pid = "")
        {
            // The selected device id is remembered so the selection can be restored after the list
            // is rebuilt.
            var key = DpModel.DevId?.Key ?? "";
            // With a list, the old product key is read from the cache before the cache is rebuilt.
            // Without a list, the caller's pid is used instead.
            string prdKey = list != null ? dpCacheList.FirstOrDefault(p => p.SubId == key)?.DataPoint?.Pro_Key ?? "" : pid;
            if (list != null)
            {
                #region 获取设备列表.缓存列表
                // An entry "0000" at the front is kept and everything after it is dropped. If the
                // front holds any other id, the whole cache is cleared.
                if (dpCacheList.Count > 0)
                {
                    if (dpCacheList[0].SubId != "0000")
                    {
                        dpCacheList.Clear();
                    }
                    else if (dpCacheList.Count > 1)
                    {
                        dpCacheList.RemoveRange(1, dpCacheList.Count - 1);
                    }
                }

                // DevIdList is trimmed by the same rule. Removing from the end keeps the lower
                // indices valid while the loop runs.
                if (DpModel.DevIdList.Count > 0)
                {
                    if (DpModel.DevIdList[0].Key != "0000")
                    {
                        DpModel.DevIdList.Clear();
                    }
                    else if (DpModel.DevIdList.Count > 1)
                    {
                        for (int i = DpModel.DevIdList.Count - 1; i > 0; --i)
                        {
                            DpModel.DevIdList.RemoveAt(i);
                        }
                    }
                }

                // Each incoming sub-device is appended to both lists in the same order, with its
                // data point cloned into the cache.
                list.ForEach(p =>
                {
                    DpModel.DevIdList.Add(new ComboBoxInfoModel<string> { Key = p.SubId, DisplayName = p.SubId });

                    var m = new SubDevTempDpModel { SubId = p.SubId, DataPoint = p.DataPoint?.Clone() };
                    dpCacheList.Add(m);
                });
                #endregion
            }

            // Restores the previous selection by key. Otherwise it falls back to the first entry,
            // or to null when the list is empty.
            DpModel.DevId = DpModel.DevIdList.FirstOrDefault(p => p.Key == key) ?? (DpModel.DevIdList.Count > 0 ? DpModel.DevIdList[0] : null);

            // With no devices at all, InitDpInfo(null) clears the DP lists and logs the empty
            // data.
            if (DpModel.DevId == null)
            {
                InitDpInfo(null);
                return;
            }
            //注意：主机信息要偏离
            if (DpModel.DevId.Key != "0000" && dpCacheList.FindIndex(p => p.SubId == DpModel.DevId.Key && p.DataPoint != null) == -1)
            {
                // A selection other than "0000" whose cache entry has no data point falls back to
                // the first entry.
                DpModel.DevId = DpModel.DevIdList[0];
            }
            // DPs are reloaded only when the selected device's cached data point is missing or its
            // product key differs from the remembered one. For example, a device that still
            // reports the same product key keeps its current DP list and selection.
            if (dpCacheList.FindIndex(p => p.SubId == DpModel.DevId.Key && p.DataPoint != null && p.DataPoint.Pro_Key == prdKey) == -1)
            {
                InitDpInfo(dpCacheList.First(p => p.SubId == DpModel.DevId.Key).DataPoint);
            }
        }


        private void DelDpCmd(DpExceptionInfoModel info)
        {
            // Items after the removed one are renumbered down by one, so Index stays 1-based and
            // consecutive. Removing item 2 of 4 turns indices 3 and 4 into 2 and 3.
            int index = DpModel.ExceptionCmdList.IndexOf(info);
            DpModel.ExceptionCmdList.Remove(info);
            for (int i = index; i < DpModel.ExceptionCmdList.Count; ++i)
            {
                DpModel.ExceptionCmdList[i].Index = --DpModel.ExceptionCmdList[i].Index;
            }
        }

        #endregion
        #region 命令
        RelayCommand _createCommand;
        /// <summary>
        /// Until a command is assigned through the setter, each read of these properties builds a
        /// new RelayCommand over the handler without storing it.
        /// </summary>
        public RelayCommand CreateCommand
        {
            get { return _createCommand != null ? _createCommand : new RelayCommand(CreateCmd); }
            set { _createCommand = value; }
        }
        RelayCommand _addCommand;
        public RelayCommand AddCommand
        {
            get { return _addCommand != null ? _addCommand : new RelayCommand(AddCmd); }
            set { _addCommand = value; }
        }
        RelayCommand _sendCommand;
        public RelayCommand SendCommand
        {
            get { return _sendCommand != null ? _sendCommand : new RelayCommand(SendCmd); }
            set { _sendCommand = value; }
        }
        RelayCommand _stopCommand;
        public RelayCommand StopCommand
        {
            get { return _stopCommand != null ? _stopCommand : new RelayCommand(StopSend); }
            set { _stopCommand = value; }
        }
        RelayCommand _hexSendCommand;
        public RelayCommand HexSendCommand
        {
            get { return _hexSendCommand != null ? _hexSendCommand : new RelayCommand(AddToHexSend); }
            set { _hexSendCommand = value; }
        }
        RelayCommand _cleanCommand;
        public RelayCommand CleanCommand
        {
            get { return _cleanCommand != null ? _cleanCommand : new RelayCommand(CleanCmd); }
            set { _cleanCommand = value; }
        }
        RelayCommand _selectItemChangedCommand;
        public RelayCommand SelectItemChangedCommand
        {
            get { return _selectItemChangedCommand != null ? _selectItemChangedCommand : new RelayCommand(SelectItemChanged); }
            set { _selectItemChangedCommand = value; }
        }
        RelayCommand _oneSendCommand;
        public RelayCommand OneSendCommand
        {
            get { return _oneSendCommand != null ? _oneSendCommand : new RelayCommand(SendSingleCmd); }
            set { _oneSendCommand = value; }
        }
        RelayCommand _devIdChangedCommand;
        public RelayCommand DevIdChangedCommand
        {
            get { return _devIdChangedCommand != null ? _devIdChangedCommand : new RelayCommand(ChangeDevId); }
            set { _devIdChangedCommand = value; }
        }
        RelayCommand _showPercentageCommand;
        public RelayCommand ShowPercentageCommand
        {
            get { return _showPercentageCommand != null ? _showPercentageCommand : new RelayCommand(ShowPercentage); }
            set { _showPercentageCommand = value; }
        }

        /// <summary>
        /// Picks the frame's command byte from the device type. Types not named in the branches,
        /// such as ZigBeeApartmentDoorLock, WiFiDoorLock or Gateway, reach the NormalDp/record
        /// choice at the end.
        /// </summary>
        byte GetCmd()
        {
            if (dpUseType == DpUseType.Default)
            {
                return DpModel.ReportType.Key == ReportModel.AsyncModel ? AsynCmd : SyncCmd;
            }
            else if (dpUseType == DpUseType.ZigBeeUart)
            {
                return DpModel.ReportMethod.Key == ReportMode.Active ? activeCmd : passiveCmd;
            }
            else if (dpUseType == DpUseType.ZigBeeDoorLock)
            {
                // For ZigBeeDoorLock the DP type wins over the report method: a record DP always
                // uses RecordCmd.
                if (DpModel.DpType.Key == DpDataType.RecordDp) return RecordCmd;//上报记录DP
                else if (DpModel.ReportMethod.Key == ReportMode.Active) return activeCmd;
                else return passiveCmd;
            }
            return DpModel.DpType.Key == DpDataType.NormalDp ? NoRecordCmd : RecordCmd;
        }

        /// <summary>
        /// Only the three ZigBee types carry a sequence number. Every other type gets an empty
        /// list, so its frame has no sequence field.
        /// </summary>
        List<byte> GetSeqNum()
        {
            List<byte> list = new List<byte>();

            if (!(dpUseType == DpUseType.ZigBeeUart || dpUseType == DpUseType.ZigBeeApartmentDoorLock || dpUseType == DpUseType.ZigBeeDoorLock))
            {
                return list;
            }
            // Reading seqNum advances the counter, so each ZigBee frame built takes the next
            // number.
            list.AddRange(Function.Int2ByteArray(seqNum));
            return list;
        }
        /// <summary>
        /// Starts at -1 so the first read of seqNum returns 0.
        /// </summary>
        int _seqNum = -1;
        int seqNum
        {
            // Each read increments the stored counter first. Reads past 65535 return 0.
            get
            {
                ++_seqNum;
                return _seqNum > 65535 ? 0 : _seqNum;
            }
        }
        /// <summary>
        /// Builds the optional time block that follows the length field. Default devices and
        /// NormalDp DPs get none.
        /// </summary>
        List<byte> GetTimeData()
        {
            List<byte> list = new List<byte>();
            if (dpUseType == DpUseType.Default || DpModel.DpType.Key == DpDataType.NormalDp)
            {
                return list;
            }
            if (dpUseType == DpUseType.ZigBeeApartmentDoorLock || dpUseType == DpUseType.ZigBeeDoorLock)
            {
                // Type byte 0x00 for gateway time, 0x01 otherwise, followed by whatever bytes
                // CalculateUTC produces for now.
                list.Add(DpModel.TimeType.Key == DpTimeType.GetWayTime ? (byte)0x00 : (byte)0x01);
                list.AddRange(Function.CalculateUTC(DateTime.Now));
            }
            else if (dpUseType == DpUseType.WiFiDoorLock)
            {
                DateTime time;
                if (DpModel.WiFiDoorLockTimeType.Key == WiFiDoorLockDpTimeType.None)
                {
                    list.Add(0x00);
                    time = DateTime.Now;
                }
                else if (DpModel.WiFiDoorLockTimeType.Key == WiFiDoorLockDpTimeType.LocalTime)
                {
                    list.Add(0x01);
                    time = DateTime.Now.ToLocalTime();
                }
                else
                {
                    list.Add(0x02);
                    time = DateTime.Now.LocalToGreenwishTime();
                }
                // Six bytes follow the type: year offset from 2000, then month, day, hour, minute
                // and second. For example, 14:05:09 ends with 0E 05 09.
                list.Add((byte)(time.Year - 2000));
                list.Add((byte)time.Month);
                list.Add((byte)time.Day);
                list.Add((byte)time.Hour);
                list.Add((byte)time.Minute);
                list.Add((byte)time.Second);
            }
            else if (dpUseType == DpUseType.BleDoorLock || dpUseType == DpUseType.BleSinglePoint)
            {
                //如果是模块自主上报时间类型，BLE门锁需要上报时间类型为 0x01
                if (DpModel.BleDoorLockTimeType.Key == BleDoorLockDpTimeType.ModuleSelfTime)
                {
                    // The module-time case sends only the type byte, with no time data after it.
                    list.Add(0x01);
                }
                //如果是单片机当前时间 需要类型 0x03, 9byte  Data
                else if (DpModel.BleDoorLockTimeType.Key == BleDoorLockDpTimeType.McuSelfTime)
                {
                    list.Add(0x03);
                    // Type 0x03 is followed by the milliseconds since the Unix epoch taken in the
                    // local zone, written as decimal digit characters rather than binary.
                    list.AddRange(Encoding.Default.GetBytes(((long)(DateTime.Now - TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1))).TotalMilliseconds).ToString()));
                }
                else
                {
                    list.Add(0x02);          //不需要时间
                }
            }
            else if (dpUseType == DpUseType.WiFiLowPower)
            {
                var t = DateTime.Now;
                // Flag 0x01 when WithLocalTime is chosen, else 0x00. The six local-time bytes
                // follow in both cases.
                list.Add(DpModel.WiFiLowPowerTimeType.Key == WiFiLowPowerDpTimeType.WithLocalTime ? (byte)0x01 : (byte)0x00);
                list.Add((byte)(t.Year - 2000));
                list.Add((byte)t.Month);
                list.Add((byte)t.Day);
                list.Add((byte)t.Hour);
                list.Add((byte)t.Minute);
                list.Add((byte)t.Second);
            }
            else if (dpUseType == DpUseType.NB)
            {
                // NB frames always carry seven zero bytes, whatever the time setting.
                for (int i = 0; i < 7; ++i)
                {
                    list.Add((byte)0x00);
                }
            }
            else if (dpUseType == DpUseType.Gateway)
            {
                if (DpModel.GatewayTimeType.Key == GatewayDpTimeType.NoTime)
                {
                    // NoTime still fills seven bytes: type 0x00 plus six zeros.
                    list.Add(0x00);
                    list.AddRange(new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 });
                }
                else if (DpModel.GatewayTimeType.Key == GatewayDpTimeType.LocalTime)
                {
                    list.Add(0x01);
                    list.AddRange(GetTimeByte(DateTime.Now));
                }
                else if (DpModel.GatewayTimeType.Key == GatewayDpTimeType.GreenTime)
                {
                    list.Add(0x02);
                    list.AddRange(GetTimeByte(DateTime.UtcNow));
                }
                else
                {
                    list.Add(0x03);
                    // Type 0x03 plus the CalculateUTC bytes, zero-padded until the block, type
                    // byte included, holds seven bytes. If CalculateUTC returned four bytes, the
                    // list would hold five and two zeros would be added.
                    list.AddRange(DateTime.Now.CalculateUTC());

                    var count = list.Count;
                    for (int i = 0; i < 7 - count; ++i) //最大支持7个字节
                    {
                        list.Add(0);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// 将时间转换为byte数组（6个字节）
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        private byte[] GetTimeByte(DateTime time)
        {
            var list = new List<byte>();
            // The year is stored as its offset from 2000, cast to one byte, followed by month
            // through second, one byte each.
            list.Add((byte)(time.Year - 2000));
            list.Add((byte)time.Month);
            list.Add((byte)time.Day);
            list.Add((byte)time.Hour);
            list.Add((byte)time.Minute);
            list.Add((byte)time.Second);
            return list.ToArray();
        }

        /// <summary>
        /// Only Gateway frames carry the device id: one length byte, then the UTF-8 bytes of
        /// DevId.Key. For example, key "0001" gives 04 30 30 30 31.
        /// </summary>
        List<byte> GetDevData()
        {
            List<byte> list = new List<byte>();

            if (dpUseType != DpUseType.Gateway)
            {
                return list;
            }

            var bytes = Encoding.UTF8.GetBytes(DpModel.DevId.Key);
            list.Add((byte)bytes.Length);
            list.AddRange(bytes);

            return list;
        }

        /// <summary>
        /// Dispatches on the chosen ExceptionType. NoException and any type not listed fall through
        /// to the correct frame. An exception while building, such as having no DP selected or
        /// invalid hex text, is shown through the common message channel and logged, and NewCmd
        /// keeps its previous value.
        /// </summary>
        void CreateCmd()
        {
            string newCmd = "";
            try
            {
                switch (DpModel.ExceptionType.Key)
                {
                    case ExceptionType.HeaderException:
                        newCmd = CreateErrHeader();
                        break;
                    case ExceptionType.VersionException:
                        newCmd = CreateErrVersion();
                        break;
                    case ExceptionType.CmdException:
                        newCmd = CreateErrCmd();
                        break;
                    case ExceptionType.DataLenException:
                        newCmd = CreateErrDataLen();
                        break;
                    case ExceptionType.DataIdException:
                        newCmd = CreateErrDataId();
                        break;
                    case ExceptionType.DataTypeException:
                        newCmd = CreateErrDataType();
                        break;
                    case ExceptionType.FuncLenException:
                        newCmd = CreateErrFuncLen();
                        break;
                    case ExceptionType.FuncCmdException:
                        newCmd = CreateErrFuncCmd();
                        break;
                    case ExceptionType.CheckSumException:
                        newCmd = CreateErrCheckSum();
                        break;
                    case ExceptionType.AddRandom:
                        newCmd = CreateErrAddRandom();
                        break;
                    case ExceptionType.AppendRandom:
                        newCmd = CreateErrAppendRandom();
                        break;
                    case ExceptionType.FrontAdd:
                        newCmd = CreateErrFrontAdd();
                        break;
                    case ExceptionType.LackOfCheckSum:
                        newCmd = CreateErrDouble();
                        break;
                    case ExceptionType.Random256:
                        newCmd = CreateErrRandom256();
                        break;
                    default:
                        newCmd = CreateCorrectCmd();
                        break;
                }
                // The trimmed hex text goes to NewCmd, where AddCmd and SendSingleCmd pick it up.
                DpModel.NewCmd = newCmd.Trim();
            }
            catch (Exception ec)
            {
                Messenger.Default.Send(ec.Message, GlobalMessageCmd.SendCommonMessageShow);
                GlobalParas.Log.Error(GlobalParas.DebugMCUName + "-生成DP的异常命令失败：" + ec);
            }
        }

        //包头异常
        private string CreateErrHeader()
        {
            // Two random bytes replace the header. A first byte of 0x55 becomes 0x56, so the frame
            // never starts with 55 AA.
            byte[] err_header = new byte[2];
            new Random().NextBytes(err_header);
            if (err_header[0] == 0x55)
            {
                err_header[0] += 1;
            }

            var data = GetDpValue();
            var time = GetTimeData();
            var devBytes = GetDevData();
            List<byte> list = new List<byte>();
            list.AddRange(err_header);
            list.Add(PortVer);
            list.AddRange(GetSeqNum());
            list.Add(GetCmd());
            // The length field counts only the time, device and DP bytes. Header, version,
            // sequence, command and checksum are not included.
            list.AddRange(Function.Int2ByteArray(data.Length + time.Count + devBytes.Count));
            list.AddRange(time);
            list.AddRange(devBytes);
            list.AddRange(data);
            // The checksum is summed over the corrupted header as well, so only the header is
            // wrong.
            list.Add((byte)GetCheckSum(list));
            return Function.ByteToHexStr(list.ToArray());
        }
        //版本异常
        private string CreateErrVersion()
        {
            // Random version 0–255. A collision with PortVer is moved up by one, or to 254 when it
            // is 255, so the result always differs.
            int err_version = new Random().Next(0, 256);
            if (err_version == PortVer)
            {
                err_version = err_version >= 255 ? 254 : err_version + 1;
            }

            var data = GetDpValue();
            var time = GetTimeData();
            var devBytes = GetDevData();

            List<byte> list = new List<byte>();
            list.AddRange(headBytes);
            list.Add((byte)err_version);
            list.AddRange(GetSeqNum());
            list.Add(GetCmd());
            list.AddRange(Function.Int2ByteArray(data.Length + time.Count + devBytes.Count));
            list.AddRange(time);
            list.AddRange(devBytes);
            list.AddRange(data);
            list.Add((byte)GetCheckSum(list));
            return Function.ByteToHexStr(list.ToArray());
        }
        //命令异常
        private string CreateErrCmd()
        {
            int err_cmd = new Random().Next(0, 256);
            // Same collision rule, so the random command never equals the byte GetCmd would
            // choose.
            if (err_cmd == GetCmd())
            {
                err_cmd = err_cmd >= 255 ? 254 : err_cmd + 1;
            }

            var data = GetDpValue();
            var time = GetTimeData();
            var devBytes = GetDevData();
            List<byte> list = new List<byte>();
            list.AddRange(headBytes);
            list.Add(PortVer);
            list.AddRange(GetSeqNum());
            list.Add((byte)err_cmd);
            list.AddRange(Function.Int2ByteArray(data.Length + time.Count + devBytes.Count));
            list.AddRange(time);
            list.AddRange(devBytes);
            list.AddRange(data);
            list.Add((byte)GetCheckSum(list));
            return Function.ByteToHexStr(list.ToArray());
        }
        //数据长度异常
        private string CreateErrDataLen()
        {
            var data = GetDpValue();
            var time = GetTimeData();
            var devBytes = GetDevData();
            // Random length 0–65535, forced to differ from the true length by the same rule. The
            // payload is unchanged and the checksum still matches the bytes sent.
            int err_len = new Random().Next(0, 65536);
            if (err_len == data.Length + time.Count + devBytes.Count)
            {
                err_len = err_len >= 65535 ? 65534 : err_len + 1;
            }

            List<byte> list = new List<byte>();
            list.AddRange(headBytes);
            list.Add(PortVer);
            list.AddRange(GetSeqNum());
            list.Add(GetCmd());
            list.AddRange(Function.Int2ByteArray(err_len));
            list.AddRange(time);
            list.AddRange(devBytes);
            list.AddRange(data);
            list.Add((byte)GetCheckSum(list));
            return Function.ByteToHexStr(list.ToArray());
        }
        /// <summary>生成创建Dp帧
        /// 参数尽量不要修改
        /// </summary>
        /// <param name="dp"></param>
        /// <returns></returns>
        private string CreateDpCmd(byte[] dp)
        {
            // Shared builder for a well-formed frame around the given DP bytes. The field-error
            // builders corrupt the DP bytes first and let this method compute the length and
            // checksum over them.
            List<byte> list = new List<byte>();
            var time = GetTimeData();
            var devBytes = GetDevData();
            list.AddRange(headBytes);
            list.Add(PortVer);
            list.AddRange(GetSeqNum());
            list.Add(GetCmd());
            list.AddRange(Function.Int2ByteArray(dp.Length + time.Count + devBytes.Count));
            list.AddRange(time);
            list.AddRange(devBytes);
            list.AddRange(dp);
            list.Add((byte)GetCheckSum(list));
            return Function.ByteToHexStr(list.ToArray());
        }
        //数据标识异常
        private string CreateErrDataId()
        {
            var data = GetDpValue();
            int err_DataId = new Random().Next(0, 256);
            // data[0] is the DP id written by GetDpValue, and the replacement always differs from
            // it.
            if (err_DataId == data[0])
            {
                err_DataId = err_DataId >= 255 ? 254 : err_DataId + 1;
            }
            data[0] = (byte)err_DataId;
            return CreateDpCmd(data);
        }
        //数据类型异常
        private string CreateErrDataType()
        {
            var data = GetDpValue();
            int err_DataType = new Random().Next(0, 256);
            // data[1] is the DP type byte, for example 0x01 for bool or 0x04 for enum.
            if (err_DataType == data[1])
            {
                err_DataType = err_DataType >= 255 ? 254 : err_DataType + 1;
            }
            data[1] = (byte)err_DataType;
            return CreateDpCmd(data);
        }
        //功能值长度异常
        private string CreateErrFuncLen()
        {
            var data = GetDpValue();
            // Bytes 2–3 hold the value length. They are read back so the random length can be
            // forced to differ before they are overwritten.
            int funcLen = Function.Byte2int(data.Skip(2).Take(2).ToArray());
            int err_funcLen = new Random().Next(0, 65536);
            if (err_funcLen == funcLen)
            {
                err_funcLen = err_funcLen >= 65535 ? 65534 : err_funcLen + 1;
            }
            var funcLenByte = Function.Int2ByteArray(err_funcLen);
            data[2] = funcLenByte[0];
            data[3] = funcLenByte[1];
            return CreateDpCmd(data);
        }
        //功能值命令字异常
        private string CreateErrFuncCmd()
        {
            var data = GetDpValue();
            // data[4] is the first value byte after the length. Its replacement is drawn from
            // 2–255 and forced to differ.
            int err_funcCmd = new Random().Next(2, 256);
            if (data[4] == err_funcCmd)
            {
                err_funcCmd = err_funcCmd >= 255 ? 254 : err_funcCmd + 1;
            }
            data[4] = (byte)err_funcCmd;
            return CreateDpCmd(data);
        }
        //和校验异常
        private string CreateErrCheckSum()
        {
            //获取DP数据
            var data = GetDpValue();
            var time = GetTimeData();
            var devBytes = GetDevData();
            List<byte> list = new List<byte>();
            list.AddRange(headBytes);
            list.Add(PortVer);
            list.AddRange(GetSeqNum());
            list.Add(GetCmd());
            list.AddRange(Function.Int2ByteArray(data.Length + time.Count + devBytes.Count));
            list.AddRange(time);
            list.AddRange(devBytes);
            list.AddRange(data);
            // Every field is correct. Only the final byte is random, moved one step off the real
            // checksum if the two happen to match.
            int sum = new Random().Next(0, 256);
            if (sum == GetCheckSum(list))
            {
                sum = sum >= 255 ? sum - 1 : sum + 1;
            }
            list.Add((byte)sum);
            return Function.ByteToHexStr(list.ToArray());
        }
        //指令帧中增加任意字节
        private string CreateErrAddRandom()
        {
            var r = new Random();
            // Between 1 and 20 random bytes are inserted.
            int randomLen = r.Next(1, 21);
            byte[] random_bytes = new byte[randomLen];
            r.NextBytes(random_bytes);
            var data = GetDpValue();
            var time = GetTimeData();
            var devBytes = GetDevData();
            List<byte> list = new List<byte>();
            list.AddRange(headBytes);
            list.Add(PortVer);
            list.AddRange(GetSeqNum());
            list.Add(GetCmd());
            list.AddRange(Function.Int2ByteArray(data.Length + time.Count + devBytes.Count));
            list.AddRange(time);
            list.AddRange(devBytes);
            list.AddRange(data);
            // The insert position lies between index 1 and Count-2, so the bytes land inside the
            // frame, never before the first byte or after the last DP byte. Inserting each one at
            // the same position leaves them in reverse order. The length field is not changed, but
            // the checksum covers the inserted bytes.
            int pos = r.Next(1, list.Count - 1);
            random_bytes.ToList().ForEach(p => list.Insert(pos, p));
            list.Add((byte)GetCheckSum(list));
            return Function.ByteToHexStr(list.ToArray());
        }
        //指令后面附加无关任意字节
        private string CreateErrAppendRandom()
        {
            var data = GetDpValue();
            // A correct frame followed by a space and 1–20 random bytes as hex, so the frame
            // itself still validates.
            string err_str = CreateDpCmd(data);
            var r = new Random();
            int suffixRandomLen = r.Next(1, 21);
            byte[] suffix_random_bytes = new byte[suffixRandomLen];
            r.NextBytes(suffix_random_bytes);
            string suffix_hex = Function.ByteToHexStr(suffix_random_bytes);
            return err_str.Trim() + " " + suffix_hex.Trim();
        }
        //指令前增加任意随机字节串
        private string CreateErrFrontAdd()
        {
            var data = GetDpValue();
            var time = GetTimeData();
            var devBytes = GetDevData();
            var r = new Random();
            int randomLen = r.Next(1, 21);
            byte[] random_bytes = new byte[randomLen];
            r.NextBytes(random_bytes);
            List<byte> list = new List<byte>();
            // 1–20 random bytes are placed before the header, and the checksum sum runs over them
            // as well.
            list.AddRange(random_bytes);
            list.AddRange(headBytes);
            list.Add(PortVer);
            list.AddRange(GetSeqNum());
            list.Add(GetCmd());
            list.AddRange(Function.Int2ByteArray(data.Length + time.Count + devBytes.Count));
            list.AddRange(time);
            list.AddRange(devBytes);
            list.AddRange(data);
            list.Add((byte)GetCheckSum(list));
            return Function.ByteToHexStr(list.ToArray());
        }
        //缺少校验，重复部分帧内容
        private string CreateErrDouble()
        {
            var data = GetDpValue();
            // The frame is given once and then repeated with its last two characters removed,
            // cutting into the closing checksum of the copy.
            string err_str = CreateDpCmd(data).Trim();
            return err_str + " " + err_str.Substring(0, err_str.Length - 2);
        }
        //256长度随机数
        private string CreateErrRandom256()
        {
            var r = new Random();
            // 256–499 random bytes with no header, length or checksum.
            int randomLen = r.Next(256, 500);
            byte[] random_bytes = new byte[randomLen];
            r.NextBytes(random_bytes);
            return Function.ByteToHexStr(random_bytes);
        }

        //生成dp的正确命令
        private string CreateCorrectCmd()
        {
            var data = GetDpValue();
            return CreateDpCmd(data);
        }

        /// <summary>
        /// Adds every byte as an int and keeps the remainder modulo 256. For 55 AA 03 the sum
        /// 85+170+3=258 gives 2.
        /// </summary>
        int GetCheckSum(List<byte> data)
        {
            int check_sum = 0;
            data.ForEach(p => check_sum += p);
            return check_sum % 256;
        }

        /// <summary>
        /// 获取要发送的Dp的内容
        /// </summary>
        /// <returns></returns>
        byte[] GetDpValue()
        {
            // The DP payload is an id byte, a type byte, a length, then the value bytes. For
            // example, a bool DP with id 1 set to On gives 01 01 00 01 01. Positions 0–4 are the
            // ones the field-error builders overwrite.
            List<byte> list = new List<byte>();
            int funcLen;
            var funcCmd = DpModel.DpCmd.DataItem.Id;
            list.Add((byte)funcCmd);     //功能值命令字目前默认mcu发送指令无异常 
            // An obj whose property type is none of the five cases, or a Type other than obj or
            // raw, yields just the id byte.
            if (DpModel.DpCmd.DataItem.Type == "obj")
            {
                switch (DpModel.DpCmd.DataItem.Property.Type)
                {
                    case "bool":
                        {
                            funcLen = 1;
                            list.Add(0x01);       //类型
                            list.Add((byte)(funcLen >> 8 & 0xFF));      //高八位功能值长度
                            list.Add((byte)(funcLen & 0xFF));       //低八位功能值长度
                            // The value bytes come from the selected PropertyList item, which
                            // TypeBool, TypeEnum or TypeValue built.
                            foreach (var item in DpModel.Property.FunctionCmd)
                            {
                                list.Add(item);
                            }
                        }
                        break;
                    case "enum":
                        {
                            funcLen = 1;
                            list.Add(0x04);       //类型
                            list.Add((byte)(funcLen >> 8 & 0xFF));      //高八位功能值长度
                            list.Add((byte)(funcLen & 0xFF));       //低八位功能值长度
                            foreach (var item in DpModel.Property.FunctionCmd)
                            {
                                list.Add(item);
                            }
                        }
                        break;
                    case "value":
                        {
                            // Numeric values are four bytes, matching the reversed BitConverter
                            // output stored by TypeValue and ShowPercentage.
                            funcLen = 4;
                            list.Add(0x02);       //类型
                            list.Add((byte)(funcLen >> 8 & 0xFF));      //高八位功能值长度
                            list.Add((byte)(funcLen & 0xFF));       //低八位功能值长度
                            foreach (var item in DpModel.Property.FunctionCmd)
                            {
                                list.Add(item);
                            }
                        }
                        break;
                    case "bitmap":
                        {
                            funcLen = 1;
                            list.Add(0x05);       //类型
                            list.Add((byte)(funcLen >> 8 & 0xFF));      //高八位功能值长度
                            list.Add((byte)(funcLen & 0xFF));       //低八位功能值长度
                            // Only the first byte parsed from the hex text is sent. Empty text
                            // sends 0.
                            list.Add(!string.IsNullOrEmpty(DpModel.TxtCmd) ? Function.HexStringToBytes(DpModel.TxtCmd)[0] : (byte)0);
                        }
                        break;
                    case "string":
                        {
                            list.Add(0x03);       //类型
                            // Empty text is sent as the single character "0". The length field
                            // comes from Int2ByteArray over the UTF-8 byte count.
                            var funcValue = !string.IsNullOrEmpty(DpModel.TxtCmd) ? Convert.ToString(DpModel.TxtCmd) : "0";
                            var valueBytes = Encoding.UTF8.GetBytes(funcValue);
                            list.AddRange(Function.Int2ByteArray(valueBytes.Length));      //功能值长度
                            list.AddRange(valueBytes);
                        }
                        break;
                }
            }
            else if (DpModel.DpCmd.DataItem.Type == "raw")
            {
                // Raw type 0x00. Whitespace is stripped from TxtCmd before hex parsing, and empty
                // text sends one zero byte.
                list.Add(0x00);
                string hex = string.IsNullOrEmpty(DpModel.TxtCmd) ? "00" : Regex.Replace(DpModel.TxtCmd, @"\s", "");
                var hexBytes = Function.HexStringToBytes(hex);
                list.AddRange(Function.Int2ByteArray(hexBytes.Length));      //功能值长度
                list.AddRange(hexBytes);
            }
            return list.ToArray();
        }

        private void AddCmd()
        {
            // Nothing happens until a command has been generated. The new item is numbered
            // 1-based, labelled with the current exception type's display name and checked.
            if (string.IsNullOrEmpty(DpModel.NewCmd)) return;
            DpExceptionInfoModel info = new DpExceptionInfoModel();
            info.Cmd = DpModel.NewCmd;
            info.CmdRemarks = DpModel.ExceptionType.DisplayName;
            info.Index = DpModel.ExceptionCmdList.Count + 1;
            info.IsChecked = true;
            DpModel.ExceptionCmdList.Add(info);
        }
        /// <summary>
        /// 发送命令
        /// </summary>
        void SendCmd()
        {
            // With an empty queue or nothing checked, the localized Msg_CmdIsNull text is shown
            // instead of sending.
            if (DpModel.ExceptionCmdList.Count <= 0 || DpModel.ExceptionCmdList.FirstOrDefault(p => p.IsChecked) == null)
            {
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_CmdIsNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
            }
            else
            {
                //生成选中的命令列表并发送
                var cmdList = new List<string>();
                // Checked commands are collected in queue order and handed to listeners of the
                // send token as one list.
                DpModel.ExceptionCmdList.ToList().ForEach(p =>
                {
                    if (p.IsChecked) cmdList.Add(p.Cmd);
                });
                Messenger.Default.Send(cmdList, ControlName + GlobalMessageCmd.SendDpExceptionEndPart);
            }
        }

        void StopSend()
        {
            // Listeners on the stop token receive the value false.
            Messenger.Default.Send(false, ControlName + GlobalMessageCmd.StopDpExceptionEndPart);
        }

        void AddToHexSend()
        {
            if (DpModel.ExceptionCmdList.Count <= 0)
            {
                return;
            }
            // Sends the whole queue, checked or not, on the hex-send token. Nothing is sent when
            // the queue is empty.
            Messenger.Default.Send(DpModel.ExceptionCmdList, ControlName + GlobalMessageCmd.SendDpExceptionToHexSendEndPart);
        }

        void CleanCmd()
        {
            DpModel.ExceptionCmdList.Clear();
        }

        void SendSingleCmd()
        {
            if (string.IsNullOrEmpty(DpModel.NewCmd))
            {
                return;
            }
            List<string> cmdList = new List<string>();
            cmdList.Add(DpModel.NewCmd);
            // Sends only the current NewCmd, on the same token SendCmd uses, without adding it to
            // the queue.
            Messenger.Default.Send(cmdList, ControlName + GlobalMessageCmd.SendDpExceptionEndPart);
        }
        /// <summary>
        /// DPid修改操作
        /// </summary>
        void ChangeDevId()
        {
            // Runs when another device is picked. A device with no cached data point empties the
            // DP lists instead of reloading them.
            if (DpModel.DevId == null) return;

            var dp = dpCacheList.FirstOrDefault(p => p.SubId == DpModel.DevId.Key);
            if (dp == null || dp.DataPoint == null)
            {
                DpModel.DpCmdList.Clear();
                DpModel.DPCmdInfoList.Clear();
                DpModel.TxtCmd = "";
                return;
            }
            InitDpInfo(dp.DataPoint);
        }

        void ShowPercentage()
        {
            //获取当前显示列表最大值
            string maxString = DpModel.PropertyList[DpModel.PropertyList.Count - 1].Text;
            // Recovers the last shown value by cutting the unit suffix from its text and parsing
            // the rest. New keys continue after the last one.
            int num = Int32.Parse(maxString.Substring(0, maxString.Length - DpModel.DpCmd.DataItem.Property.Unit.Length));
            int idIndex = DpModel.PropertyList[DpModel.PropertyList.Count - 1].Key + 1;
            DpModel.PropertyList.Clear();
            //显示到最后
            if (num + DpModel.DpCmd.DataItem.Property.Step > DpModel.DpCmd.DataItem.Property.Max)
            {
                // Past the end, paging wraps: the first page is rebuilt from Min and keys restart
                // at 0.
                num = 0; idIndex = 0;
                for (int i = 0; i < EveryShowNum; ++i)
                {
                    num = DpModel.DpCmd.DataItem.Property.Min + i * DpModel.DpCmd.DataItem.Property.Step;

                    var modelSub = new ComboboxInfoModel_DP
                    {
                        Key = idIndex++,
                        Text = num.ToString() + DpModel.DpCmd.DataItem.Property.Unit,
                        FunctionCmd = BitConverter.GetBytes(num)
                    };
                    // On a little-endian host, reversing the BitConverter output gives big-endian
                    // bytes. For example, 300 becomes 00 00 01 2C.
                    Array.Reverse(modelSub.FunctionCmd);
                    DpModel.PropertyList.Add(modelSub);
                }
                // The percentage uses the last value on the page relative to Min–Max, truncated.
                // With Min 0, Max 1000, Step 1 and EveryShowNum 100, the first page is 0–99 at 9%.
                DpModel.ShowPercentage = SingletonInfo.GetInstance().globalresdic["Button_ShowPercentage"].ToString() + ((int)(((double)(num - DpModel.DpCmd.DataItem.Property.Min)) / ((double)(DpModel.DpCmd.DataItem.Property.Max - DpModel.DpCmd.DataItem.Property.Min)) * 100)).ToString() + "%";
                if (DpModel.PropertyList.Count > 0)
                {
                    // The first item of the new page is selected so GetDpValue always has a
                    // current value.
                    DpModel.Property = DpModel.PropertyList[0];
                }
            }
            else
            {
                // Otherwise up to EveryShowNum following values are added, stopping at Max. After
                // 0–99 the next page is 100–199 at 19%. A page that reaches 1000 shows 100%, and
                // the click after that wraps.
                for (int i = 0; i < EveryShowNum; ++i)
                {
                    num += DpModel.DpCmd.DataItem.Property.Step;
                    if (num > DpModel.DpCmd.DataItem.Property.Max)
                    {
                        // num is clamped to Max only for the percentage text, and the out-of-range
                        // value is not added.
                        num = DpModel.DpCmd.DataItem.Property.Max; break;
                    }
                    var modelSub = new ComboboxInfoModel_DP
                    {
                        Key = idIndex++,
                        Text = num.ToString() + DpModel.DpCmd.DataItem.Property.Unit,
                        FunctionCmd = BitConverter.GetBytes(num)
                    };
                    Array.Reverse(modelSub.FunctionCmd);
                    DpModel.PropertyList.Add(modelSub);
                }
                if (DpModel.PropertyList.Count > 0)
                {
                    DpModel.Property = DpModel.PropertyList[0];
                }
                DpModel.ShowPercentage = SingletonInfo.GetInstance().globalresdic["Button_ShowPercentage"].ToString() + ((int)(((double)(num - DpModel.DpCmd.DataItem.Property.Min)) / ((double)(DpModel.DpCmd.DataItem.Property.Max - DpModel.DpCmd.DataItem.Property.Min)) * 100)).ToString() + "%";
            }
        }
        /// <summary>
        /// combox 选择项改变函数
        /// </summary>
        void SelectItemChanged()
        {
            DpModel.IsValueComboBoxShow = true;       //默认是下拉框
            DpModel.IsValueTextBoxShow = false;
            DpModel.IsShowPercBtn = false;          //默认不显示百分比按钮
            DpModel.PropertyList.Clear();             //如果是更改组合框每次操作之前必须清除之前的数据

            if (DpModel.DpCmd == null)             //如果组合框没有数据，则返回
            {
                return;
            }
            // For obj DPs the property type sets the input: bool, value and enum use the
            // drop-down, bitmap and string use the text box. Raw DPs always use the text box.
            if (DpModel.DpCmd.DataItem.Type == "obj")
            {
                switch (DpModel.DpCmd.DataItem.Property.Type)
                {
                    case "bool":
                        TypeBool(); break;
                    case "value":
                        TypeValue(); break;
                    case "enum":
                        TypeEnum(); break;
                    case "bitmap":
                        DpModel.IsValueComboBoxShow = false;
                        DpModel.IsValueTextBoxShow = true;
                        // Bitmap values are read from TxtCmd by GetDpValue, so TypeLabel adds no
                        // list items.
                        TypeLabel(); break;
                    case "string":
                        DpModel.IsValueComboBoxShow = false;
                        DpModel.IsValueTextBoxShow = true;
                        TypeString(); break;
                }
            }
            else if (DpModel.DpCmd.DataItem.Type == "raw")
            {
                DpModel.IsValueComboBoxShow = false;
                DpModel.IsValueTextBoxShow = true;
                TypeRaw();
            }
        }

        private void TypeBool()
        {
            int idIndex = 0;
            // On encodes as 01 and Off as 00, and On is selected first.
            ComboboxInfoModel_DP model1 = new ComboboxInfoModel_DP { Key = idIndex++, Text = "On", FunctionCmd = new List<byte> { 0x01 }.ToArray() };
            ComboboxInfoModel_DP model2 = new ComboboxInfoModel_DP { Key = idIndex++, Text = "Off", FunctionCmd = new List<byte> { 0x00 }.ToArray() };
            DpModel.PropertyList.Add(model1);
            DpModel.PropertyList.Add(model2);
            DpModel.Property = DpModel.PropertyList[0];
        }
        private void TypeValue()
        {
            int idIndex = 0;
            if (DpModel.DpCmd.DataItem.Property == null)
            {
                return;
            }

            // Integer division counts the steps in the range. More than EveryShowNum steps
            // switches to paged mode with the percentage button; for example, Min 0, Max 1000,
            // Step 10 gives 100 steps.
            if ((DpModel.DpCmd.DataItem.Property.Max - DpModel.DpCmd.DataItem.Property.Min) / DpModel.DpCmd.DataItem.Property.Step > EveryShowNum)//总数量大于现实数量时显示为百分比模式
            {
                DpModel.IsShowPercBtn = true;
                int value = 0;
                for (int i = 0; i < EveryShowNum; ++i)
                {
                    value = (int)(DpModel.DpCmd.DataItem.Property.Min + (i * DpModel.DpCmd.DataItem.Property.Step));

                    var modelSub = new ComboboxInfoModel_DP
                    {
                        Key = idIndex++,
                        Text = value.ToString() + DpModel.DpCmd.DataItem.Property.Unit,
                        FunctionCmd = BitConverter.GetBytes(value)
                    };
                    Array.Reverse(modelSub.FunctionCmd);
                    DpModel.PropertyList.Add(modelSub);
                }
                // value still holds the last item of the first page, so the text shows how far
                // through the range that page reaches.
                DpModel.ShowPercentage = SingletonInfo.GetInstance().globalresdic["Button_ShowPercentage"].ToString() + ((int)(((double)(value - DpModel.DpCmd.DataItem.Property.Min)) / ((double)(DpModel.DpCmd.DataItem.Property.Max - DpModel.DpCmd.DataItem.Property.Min)) * 100)).ToString() + "%";
            }
            else
            {
                // Small ranges list every step from Min to Max inclusive. For example, Min 0, Max
                // 30, Step 10 gives 0, 10, 20 and 30.
                for (int value = DpModel.DpCmd.DataItem.Property.Min; value <= DpModel.DpCmd.DataItem.Property.Max; value += DpModel.DpCmd.DataItem.Property.Step)
                {
                    var model = new ComboboxInfoModel_DP
                    {
                        Key = idIndex++,
                        Text = value.ToString() + DpModel.DpCmd.DataItem.Property.Unit,
                        FunctionCmd = BitConverter.GetBytes(value)
                    };
                    Array.Reverse(model.FunctionCmd);
                    DpModel.PropertyList.Add(model);
                }
            }
            if (DpModel.PropertyList.Count > 0)
            {
                DpModel.Property = DpModel.PropertyList[0];
            }
        }

        private void TypeEnum()
        {
            // Enum items are encoded by their position in Range: the first as 00, the second as
            // 01, and so on.
            if (DpModel.DpCmd.DataItem.Property?.Range != null)
            {
                int id = 0;
                byte idByte = 0x00;
                foreach (var item in DpModel.DpCmd.DataItem.Property.Range)
                {
                    var model = new ComboboxInfoModel_DP
                    {
                        Key = id++,
                        Text = item,
                        FunctionCmd = new byte[1] { idByte },
                    };
                    DpModel.PropertyList.Add(model);
                    ++idByte;
                }
                DpModel.Property = DpModel.PropertyList[0];
            }
        }
        private void TypeLabel()
        {

        }
        private void TypeString()
        {
            if (DpModel.DpCmd.DataItem != null)
            {
                int idIndex = 0;
                // String DPs show one item that mirrors TxtCmd with no FunctionCmd, because
                // GetDpValue reads their value from TxtCmd directly.
                ComboboxInfoModel_DP model1 = new ComboboxInfoModel_DP { Key = idIndex++, Text = DpModel.TxtCmd };
                DpModel.PropertyList.Add(model1);
            }
        }
        private void TypeRaw()
        {
            if (DpModel.DpCmd.DataItem != null)
            {
                int idIndex = 0;
                // Raw DPs get the same single text item, and their hex is also read from TxtCmd
                // when the frame is built.
                ComboboxInfoModel_DP model1 = new ComboboxInfoModel_DP { Key = idIndex++, Text = DpModel.TxtCmd };
                DpModel.PropertyList.Add(model1);
            }
        }
        #endregion
    }
}
