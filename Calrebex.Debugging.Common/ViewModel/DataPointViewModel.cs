/*
 * Builds DP commands for a view: the user picks a DP and a value, AddCmd encodes them into a byte
 * frame and puts it at the top of DPCmdInfoList, and ReportCmd sends the checked entries through
 * the MvvmLight Messenger. The token for each send is ControlName plus a message suffix.
 * SetSelectType must run for a device kind before sending, because the dpUseType it stores decides
 * which time and status lists the model gets and which message shape ReportCmd sends. A
 * language-change message rebuilds every filled option list, keeps each selection by key, and then
 * rewrites the percentage label. ShowRangValue pages the value list of a numeric DP in blocks of
 * EveryShowNum.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Enum.BLE;
using Calrebex.Debugging.Common.Enum.WiFi;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.View.Windows;

namespace Calrebex.Debugging.Common.ViewModel
{
    public class DataPointViewModel : BaseViewModel
    {
        /// <summary>
        /// 当前是第几个控件
        /// </summary>
        public string ControlName;

        private DataPointModel _dataPointModel;
        /// <summary>
        /// Holds every list and selection the view binds to; the setter raises change notification,
        /// so replacing the whole model refreshes the bindings.
        /// </summary>
        public DataPointModel DPModel
        {
            get { return _dataPointModel; }
            set 
            { 
                _dataPointModel = value;
                RaisePropertyChanged(() => DPModel);
            }
        }

        /// <summary>
        /// Device kind last passed to SetSelectType, and Default until then. ReportCmd uses it to
        /// choose the message shape, and ChangeLanguage uses it to drop NoTime again for
        /// BleSinglePoint.
        /// </summary>
        protected DpUseType dpUseType = DpUseType.Default;

        /// <summary>
        /// Snapshot of the checked entries, taken by ReportCmd just before it calls a Send method;
        /// each Send method reads this field instead of filtering the list again.
        /// </summary>
        private ObservableCollection<DPCmdInfo> sendDpList; //当前发送dp列表

        /// <summary>
        /// Page size for ShowRangValue: the most entries one click puts into PropertyList.
        /// </summary>
        public readonly int EveryShowNum = 1000; //每次下拉点击显示数量

        public DataPointViewModel()
        {
            // The collections are created here so AddCmd and the bindings never meet a null list;
            // InitData then fills the type and source selections.
            DPModel = new DataPointModel()
            {
                DpCmdList = new ObservableCollection<ComboboxInfoModel_DP> (),
                PropertyList = new ObservableCollection<ComboboxInfoModel_DP>(),
                DPCmdInfoList = new ObservableCollection<DPCmdInfo>(),
                DevIdList = new ObservableCollection<ComboBoxInfoModel<string>>()
            };
            InitData(DPModel);
            // Registered with this instance as recipient; each language change calls the private
            // ChangeLanguage, which refreshes DPModel only.
            Messenger.Default.Register<LanguageType>(this, GlobalMessageCmd.LanguageChangeCmd, (msg) => ChangeLanguage(msg));

        }

        /// <summary>
        /// 初始化页面数据
        /// </summary>
        protected void InitData(DataPointModel model)
        {

            model.DpTypeList = GetEnumShowList<DpDataType>();
            // The first DP data type is the default selection.
            model.DpType = model.DpTypeList[0];

            // These two selections get a bare item holding only a Key, with no option list behind
            // it; SetSelectType replaces them with list entries for the device kinds that show
            // them.
            model.TimeType = new ComboBoxInfoModel<DpTimeType>() { Key = DpTimeType.MCUReportTime };
            model.WiFiDoorLockTimeType = new ComboBoxInfoModel<WiFiDoorLockDpTimeType>() { Key = WiFiDoorLockDpTimeType.None };

            // Keeps an existing source selection across a re-init. On a new model SourceType is
            // null, so LocalAreaNetwork is chosen, and the first list entry is used if the rebuilt
            // list has no match.
            WiFiAttachDpSourceType sourceTypeKey = model.SourceType?.Key ?? WiFiAttachDpSourceType.LocalAreaNetwork;
            model.SourceTypeList = GetEnumShowList<WiFiAttachDpSourceType>();
            model.SourceType = model.SourceTypeList.FirstOrDefault(p => p.Key == sourceTypeKey) ?? model.SourceTypeList[0];
        }

        /// <summary>
        /// 设置选择类型
        /// </summary>
        /// <param name="type"></param>
        public void SetSelectType(DpUseType type, DataPointModel model)
        {
            // Stored before the branches, so kinds with no list of their own, such as NB or
            // WiFiCommon, still change how ReportCmd routes.
            dpUseType = type;

            // Each branch fills only the lists its device kind shows and selects a default. Lists
            // filled by an earlier call for another kind stay filled, so ChangeLanguage keeps
            // refreshing them.
            if ( type == DpUseType.ZigBeeApartmentDoorLock)
            {
                model.DpTimeList = GetEnumShowList<DpTimeType>();
                model.TimeType = model.DpTimeList[0];
            }
            else if (type == DpUseType.WiFiDoorLock)
            {
                model.WiFiDoorLockDpTimeList = GetEnumShowList<WiFiDoorLockDpTimeType>();
                // WiFi door locks default to the last time option rather than the first.
                model.WiFiDoorLockTimeType = model.WiFiDoorLockDpTimeList[model.WiFiDoorLockDpTimeList.Count - 1];

                model.DoorLockReportTypeList = GetEnumShowList<DoorLockReportType>();
                model.DoorLockReportType = model.DoorLockReportTypeList[0];

                model.WiFiDp50RetStatusList = GetEnumShowList<DoorLockDpStatus>();
                model.WiFiDp50RetStatus = model.WiFiDp50RetStatusList[0];

            }
            else if(type == DpUseType.BleDoorLock)
            {
                model.BleDoorLockDpTimeList = GetEnumShowList<BleDoorLockDpTimeType>();
                model.BleDoorLockTimeType = model.BleDoorLockDpTimeList[0];

                model.BLEDP61RetStatusList = GetEnumShowList<DoorLockDPStatusType>();
                model.BLEDP61RetStatus = model.BLEDP61RetStatusList[0];

            }
            else if(type == DpUseType.WiFiLowPower)
            {
                model.WiFiLowPowerDpTimeList = GetEnumShowList<WiFiLowPowerDpTimeType>();
                model.WiFiLowPowerTimeType = model.WiFiLowPowerDpTimeList[0];
            }
            else if(type == DpUseType.BleSinglePoint)
            {
                model.BleDoorLockDpTimeList = GetEnumShowList<BleDoorLockDpTimeType>();
                // Single-point BLE reuses the BLE door lock time options without NoTime. The
                // reverse walk removes the one NoTime entry and stops, and the default below is
                // whichever item is first after the removal.
                for (int i = model.BleDoorLockDpTimeList.Count - 1; i >= 0; i--)
                {
                    if(model.BleDoorLockDpTimeList[i].Key == BleDoorLockDpTimeType.NoTime)
                    {
                        model.BleDoorLockDpTimeList.RemoveAt(i);
                        break;
                    }
                }
                model.BleDoorLockTimeType = model.BleDoorLockDpTimeList[0];
            }
            else if(type == DpUseType.Gateway)
            {
                model.GatewayDpTimeList = GetEnumShowList <GatewayDpTimeType > ();
                model.GatewayTimeType = model.GatewayDpTimeList[0];
            }
            else if (type == DpUseType.ZigBeeDoorLock)
            {
                model.DpTimeList = GetEnumShowList<DpTimeType>();
                model.TimeType = model.DpTimeList[0];
            }
            
        }
        
        /// <summary>
        /// 切换语言
        /// </summary>
        /// <param name="type"></param>
        private void ChangeLanguage(LanguageType type)
        {

            // Refreshes only this view model's own model; the protected overload works on any
            // model passed to it.
            ChangeLanguage(DPModel);

            //属性改变以后，再改变百分比对应的语言
            ChangeShowPercentage(DPModel);
        }

        /// <summary>
        /// 切换语言
        /// </summary>
        protected void ChangeLanguage(DataPointModel model)
        {

            // Each block runs only for a list that is already filled, where a selection is
            // expected. The old Key is read first because the list is then replaced, and the item
            // with that key in the new list becomes the selection again. Example: with Gateway set
            // up and GatewayTimeType on its second option, the list is rebuilt and its item with
            // the same key is selected.
            if (model.DpTypeList?.Count > 0)
            {
                var selc = model.DpType.Key;

                model.DpTypeList = GetEnumShowList<DpDataType>();
                model.DpType = model.DpTypeList.First(p => p.Key == selc);
            }

            if (model.DpTimeList?.Count > 0)
            {
                var selc = model.TimeType.Key;

                model.DpTimeList = GetEnumShowList<DpTimeType>();
                model.TimeType = model.DpTimeList.First(p => p.Key == selc);
            }
            if (model.WiFiDoorLockDpTimeList?.Count > 0)
            {
                var selc = model.WiFiDoorLockTimeType.Key;
                model.WiFiDoorLockDpTimeList = GetEnumShowList<WiFiDoorLockDpTimeType>();
                model.WiFiDoorLockTimeType = model.WiFiDoorLockDpTimeList.First(p => p.Key == selc);
            }
            if(model.BleDoorLockDpTimeList?.Count > 0)
            {
                var selc = model.BleDoorLockTimeType.Key;
                model.BleDoorLockDpTimeList = GetEnumShowList<BleDoorLockDpTimeType>();
                // Repeats SetSelectType's removal of NoTime, so the rebuilt list offers the same
                // options as before and the saved key is found in it.
                if (dpUseType == DpUseType.BleSinglePoint)
                {
                    for (int i = model.BleDoorLockDpTimeList.Count - 1; i >= 0; i--)
                    {
                        if (model.BleDoorLockDpTimeList[i].Key == BleDoorLockDpTimeType.NoTime)
                        {
                            model.BleDoorLockDpTimeList.RemoveAt(i);
                            break;
                        }
                    }
                }
                model.BleDoorLockTimeType = model.BleDoorLockDpTimeList.First(p => p.Key == selc);
            }
            if(model.WiFiLowPowerDpTimeList?.Count > 0)
            {
                var selc = model.WiFiLowPowerTimeType.Key;
                model.WiFiLowPowerDpTimeList = GetEnumShowList<WiFiLowPowerDpTimeType>();
                model.WiFiLowPowerTimeType = model.WiFiLowPowerDpTimeList.First(p => p.Key == selc);
            }
            if(model.GatewayDpTimeList?.Count > 0)
            {
                var selc = model.GatewayTimeType.Key;
                model.GatewayDpTimeList = GetEnumShowList<GatewayDpTimeType>();
                model.GatewayTimeType = model.GatewayDpTimeList.First(p => p.Key == selc);
            }
            if(model.DoorLockReportTypeList?.Count > 0)
            {
                var key = model.DoorLockReportType.Key;
                model.DoorLockReportTypeList = GetEnumShowList<DoorLockReportType>();
                model.DoorLockReportType = model.DoorLockReportTypeList.First(p => p.Key == key);
            }
            if(model.BLEDP61RetStatusList?.Count > 0)
            {
                var info = model.BLEDP61RetStatus.Key;
                model.BLEDP61RetStatusList = GetEnumShowList<DoorLockDPStatusType>();
                model.BLEDP61RetStatus = model.BLEDP61RetStatusList.First(p => p.Key == info);
            }
            if(model.WiFiDp50RetStatusList?.Count > 0)
            {
                var info = model.WiFiDp50RetStatus.Key;
                model.WiFiDp50RetStatusList = GetEnumShowList<DoorLockDpStatus>();
                model.WiFiDp50RetStatus = model.WiFiDp50RetStatusList.First(p => p.Key == info);
            }
            if(model.SourceTypeList?.Count > 0)
            {
                WiFiAttachDpSourceType sourceTypeKey = model.SourceType.Key;
                model.SourceTypeList = GetEnumShowList<WiFiAttachDpSourceType>();
                // FirstOrDefault is used here, so an unmatched key leaves SourceType null, while
                // the First calls above throw InvalidOperationException when no item matches.
                model.SourceType = model.SourceTypeList.FirstOrDefault(p => p.Key == sourceTypeKey);
            }
        }


        /// <summary>
        /// Replaces the label part of ShowPercentage with the current Button_ShowPercentage
        /// resource and keeps the value after the last colon. A full-width colon is searched for
        /// first, then an ASCII one; with neither, or with an empty string, the text is left as it
        /// is. Example: "Label：45%" becomes the resource text followed by "45%".
        /// </summary>
        protected void ChangeShowPercentage(DataPointModel model)
        {
            if (string.IsNullOrEmpty(model.ShowPercentage))
            {
                return;
            }
            else
            {
                int pos = model.ShowPercentage.LastIndexOf("：");
                if (pos < 0)
                {
                    pos = model.ShowPercentage.LastIndexOf(":");
                }

                if (pos < 0)
                {
                    return;
                }

                // pos + 1 skips the colon itself, so only the value part of the old text is kept.
                model.ShowPercentage = SingletonInfo.GetInstance().globalresdic["Button_ShowPercentage"].ToString() + model.ShowPercentage.Substring(pos + 1);
            }
        }

        #region 命令处理

        private RelayCommand addCommand;
        /// <summary>
        /// 添加发送DP数据
        /// </summary>
        public RelayCommand AddCommand
        {
            // While no command has been assigned through the setter, each read returns a new
            // RelayCommand bound to AddCmd; the getter never fills the backing field.
            get { return addCommand ?? new RelayCommand(AddCmd); }
            set { addCommand = value; }
        }

        private RelayCommand cleanCommand;
        /// <summary>
        /// 清除发送DP数据
        /// </summary>
        public RelayCommand CleanCommand
        {
            // Same getter pattern as AddCommand, bound to CleanCmd.
            get { return cleanCommand ?? new RelayCommand(CleanCmd); }
            set { cleanCommand = value; }
        }

        private RelayCommand reportCommand;
        /// <summary>
        /// 发送
        /// </summary>
        public RelayCommand ReportCommand
        {
            // Same getter pattern as AddCommand, bound to ReportCmd.
            get { return reportCommand ?? new RelayCommand(ReportCmd); }
            set { reportCommand = value; }
        }

        private RelayCommand showPercCommand;
        /// <summary>
        /// 显示Percentage的值
        /// </summary>
        public RelayCommand ShowPercCommand
        {
            // Same getter pattern as AddCommand, bound to ShowRangValue.
            get { return showPercCommand ?? new RelayCommand(ShowRangValue); }
            set { showPercCommand = value; }
        }


        /// <summary>
        /// 添加发送数据
        /// </summary>
        private void AddCmd()
        {

            // Without a selected DP nothing is added and no message is shown.
            if (DPModel.DpCmd == null)
                return;

            // New entries start checked, so ReportCmd sends them unless the user clears the box.
            DPCmdInfo dpCmdInfo = new DPCmdInfo()
            {
                IsChecked = true,
                Property = DPModel.Property,
                DpCmd = DPModel.DpCmd,
                DpCmdShow = DPModel.DpCmd.Text,
            };

            try
            {
                // Frame layout built below: the DP id byte, one type byte, a two-byte length with
                // the high byte first, then the payload. An id that does not fit a byte makes
                // Convert.ToByte throw, which the catch reports.
                List<byte> lstBytes = new List<byte>()
                {
                    Convert.ToByte( DPModel.DpCmd.DataItem.Id )//DP为下拉框的选中值.      
                };
                // Type codes used: raw 0x00, bool 0x01, value 0x02, string 0x03, enum 0x04, bitmap
                // 0x05.
                if (DPModel.DpCmd.DataItem.Type == "obj")//obj
                {
                    switch (DPModel.DpCmd.DataItem.Property.Type)
                    {
                        case "bool"://bool
                            // The length is fixed at 1, and the payload is the selected option's
                            // FunctionCmd bytes.
                            lstBytes.Add(0x01);
                            lstBytes.Add(0x00); //占1个字节
                            lstBytes.Add(0x01);
                            foreach (byte b in DPModel.Property.FunctionCmd)
                            {
                                lstBytes.Add(b);
                            }
                            break;
                        case "enum":
                            // Same layout as bool, but with type 0x04.
                            lstBytes.Add(0x04);
                            lstBytes.Add(0x00);
                            lstBytes.Add(0x01);
                            foreach (byte b in DPModel.Property.FunctionCmd)
                            {
                                lstBytes.Add(b);
                            }
                            break;
                        case "value":
                            // The length is fixed at 4, matching the four bytes ShowRangValue puts
                            // in each FunctionCmd it builds.
                            lstBytes.Add(0x02);
                            lstBytes.Add(0x00);
                            lstBytes.Add(0x04);
                            foreach (byte b in DPModel.Property.FunctionCmd)
                            {
                                lstBytes.Add(b);
                            }
                            break;
                        case "bitmap"://bitmap(0-0xffffff ffh)
                            lstBytes.Add(0x05);
                            if (!(string.IsNullOrEmpty(DPModel.TxtCmd)))
                            {
                                // len is one more than Function.SubstringCount's result for a
                                // single space. It serves both as the length field and as the
                                // count passed to Function.GetComByte.
                                int len = Function.SubstringCount(DPModel.TxtCmd, " ") + 1;
                                byte[] lenByte = BitConverter.GetBytes(len);
                                // On a little-endian machine index 1 is the second-lowest byte and
                                // index 0 the lowest, so this writes the low 16 bits high byte
                                // first; len 3 gives 0x00 0x03.
                                lstBytes.Add(lenByte[1]);
                                lstBytes.Add(lenByte[0]);
                                byte[] arrbBytes = Function.GetComByte(DPModel.TxtCmd, len);
                                lstBytes.AddRange(arrbBytes);
                            }
                            else
                            {
                                // An empty bitmap text adds nothing and shows no message.
                                return;
                            }
                            break;
                        case "string"://string
                            lstBytes.Add(0x03);
                            // The length is the UTF-8 byte count, not the character count, split
                            // into a high byte and a low byte; 300 bytes gives 0x01, 0x2C.
                            byte[] strBytes = Encoding.UTF8.GetBytes(Convert.ToString(DPModel.TxtCmd));
                            lstBytes.Add((byte)(strBytes.Length / 256));
                            lstBytes.Add((byte)(strBytes.Length % 256));
                            lstBytes.AddRange(strBytes);
                            break;
                    }

                }
                else if (DPModel.DpCmd.DataItem.Type == "raw")//raw
                {
                    lstBytes.Add(0x00);
                    // All whitespace is stripped, so hex typed with spaces or line breaks is
                    // decoded as one string.
                    string str = Regex.Replace(DPModel.TxtCmd, @"\s", "");
                    byte[] arr1 = Function.HexStringToBytes(str);
                    // The int length is reversed to high byte first, and the loop keeps its last
                    // two bytes. For a 5-byte payload GetBytes gives 05 00 00 00, reversed 00 00
                    // 00 05, and 00 05 is written; this order holds on a little-endian machine,
                    // since BitConverter follows the platform.
                    byte[] arr2 = BitConverter.GetBytes(arr1.Length);
                    Array.Reverse(arr2);
                    for (int i = 2; i < arr2.Length; i++)// 长度位存储的是int类型，这里只要存储 2个字节（unsigned short类型）
                    {
                        lstBytes.Add(arr2[i]);
                    }
                    lstBytes.AddRange(arr1);
                }
                else//未知类型
                {
                    // Any DP type other than obj or raw is dropped without a message.
                    return;
                }

                // With no option selected, the list shows the typed text instead.
                if (DPModel?.Property != null)
                {
                    dpCmdInfo.Property = DPModel.Property;
                    dpCmdInfo.PropertyShow = DPModel.Property.Text;
                }
                else
                {
                    dpCmdInfo.PropertyShow = DPModel.TxtCmd;
                }

                dpCmdInfo.DpCmdBytes = lstBytes.ToArray();
                // The newest entry goes to the top of the list.
                DPModel.DPCmdInfoList.Insert(0, dpCmdInfo);

                // Renumbers every entry from 1 after the insert, so the new entry gets 1 and older
                // ones move down by one; the loop walks a ToList copy rather than the live
                // collection.
                DPModel.DPCmdInfoList.ToList().ForEach(p => p.Index = DPModel.DPCmdInfoList.IndexOf(p) + 1);//更正Index

            }
            catch (Exception ex)
            {

                // Encoding errors are shown through the common message channel and logged, and the
                // entry is not added.
                Messenger.Default.Send<string>(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
                GlobalParas.Log.Error("添加DP数据失败：" + ex);
            }
        }


        /// <summary>
        /// 清除发送数据
        /// </summary>
        private void CleanCmd()
        {
            // Gives the window this model's DPCmdInfoList and shows it modally, so the method
            // returns only after the window closes.
            DPCleanConfirmWin qw = new DPCleanConfirmWin( SingletonInfo.GetInstance().globalresdic["Msg_ConfirmCleanDP"].ToString())
            {
                DPCmdInfoList = this.DPModel.DPCmdInfoList
            };
            qw.ShowDialog();

        }

        /// <summary>
        /// 发送，将当前选中的命令广播出去
        /// </summary>
        private void ReportCmd()
        {
            //判断命令是否合法
            if (DPModel == null || DPModel.DPCmdInfoList == null || DPModel.DPCmdInfoList.Count <= 0
                || DPModel.DPCmdInfoList.FirstOrDefault(p => p.IsChecked) == null)
            {
                // Shown when the list is empty or nothing is checked; nothing is sent in that
                // case.
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_CmdIsNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);

            }
            else
            {
                // Checked entries in list order, newest first.
                sendDpList = new ObservableCollection<DPCmdInfo>(DPModel.DPCmdInfoList.Where(p => p.IsChecked));

                // WiFi door locks are handled before the DP type check, so they send for every DP
                // type. For other kinds, record DPs go to a kind-specific sender, WiFiCommon sends
                // with its source type, a selected DevId is sent along with it, and otherwise the
                // bare list goes out under the plain token.
                if (dpUseType == DpUseType.WiFiDoorLock)
                {
                    SendWiFiDoorLockDp();
                }
                else if (DPModel.DpType.Key == DpDataType.RecordDp)
                {
                    // Only the kinds listed here produce a record message; BleSinglePoint shares
                    // the BLE door lock sender and ZigBeeDoorLock shares the ZigBee apartment
                    // sender.
                    if (dpUseType == DpUseType.ZigBeeApartmentDoorLock)
                    {
                        SendZigBeeApartmentDoorLockDp();
                    }
                    else if (dpUseType == DpUseType.BleDoorLock)
                    {
                        SendBleDoorLockDp();
                    }
                    else if (dpUseType == DpUseType.WiFiLowPower)
                    {
                        SendWiFiLowPowerDp();
                    }
                    else if (dpUseType == DpUseType.NB)
                    {
                        SendNBDp();
                    }
                    else if (dpUseType == DpUseType.BleSinglePoint)
                    {
                        SendBleDoorLockDp();
                    }
                    else if (dpUseType == DpUseType.Gateway)
                    {
                        SendGatewayDp();
                    }else if(dpUseType == DpUseType.ZigBeeDoorLock)
                    {
                        SendZigBeeApartmentDoorLockDp();
                    }
                }
                else if (dpUseType == DpUseType.WiFiCommon)
                {
                    SendWiFiAttachDp();
                }
                else if(DPModel.DevId != null)//具有选中dev属性
                {
                    SendHaveDevDp();

                }else
                    Messenger.Default.Send<ObservableCollection<DPCmdInfo> > (sendDpList, ControlName + GlobalMessageCmd.DpMsgEndPart); 
            }
        }

        /// <summary>
        /// 发送 CalrebexOrGateway
        /// </summary>
        private void SendWiFiAttachDp()
        {
            // Puts the selected source type in TimeType, leaves DataType unset, and sends under
            // the plain DpMsgEndPart token.
            var reportInfo = new ReportDpInfo<WiFiAttachDpSourceType>();
            reportInfo.TimeType = DPModel.SourceType.Key;
            reportInfo.DPCmdInfoList = sendDpList;
            Messenger.Default.Send(reportInfo, ControlName + GlobalMessageCmd.DpMsgEndPart);
        }

        /// <summary>
        /// DP命令指定时间的发送方式
        /// </summary>
        private void SendZigBeeApartmentDoorLockDp()
        {
            // Pairs the checked entries with the data type and the ZigBee time option and sends
            // under the DpMsgEndPartEx token; the other senders follow this shape with their own
            // time list.
            var reportInfo = new ReportDpInfo<DpTimeType>();
            reportInfo.DataType = DPModel.DpType.Key;
            reportInfo.TimeType = DPModel.TimeType.Key;
            reportInfo.DPCmdInfoList = sendDpList;
            Messenger.Default.Send(reportInfo, ControlName + GlobalMessageCmd.DpMsgEndPartEx);
        }
        private void SendWiFiDoorLockDp()
        {
            // Also carries the report type and PhotoTime; record DPs are sent under the Ex token
            // and other DP types under the plain one.
            var reportInfo = new WiFiDoorLockReportDpInfo<WiFiDoorLockDpTimeType>();
            reportInfo.DataType = DPModel.DpType.Key;
            reportInfo.ReportType = DPModel.DoorLockReportType.Key;
            reportInfo.TimeType = DPModel.WiFiDoorLockTimeType.Key;
            reportInfo.Time = DPModel.PhotoTime;
            reportInfo.DPCmdInfoList = sendDpList;

            if (DPModel.DpType.Key == DpDataType.RecordDp)
                Messenger.Default.Send(reportInfo, ControlName + GlobalMessageCmd.DpMsgEndPartEx);
            else
                Messenger.Default.Send(reportInfo, ControlName + GlobalMessageCmd.DpMsgEndPart);

        }

        private void SendBleDoorLockDp()
        {
            // Serves both BleDoorLock and BleSinglePoint, reading the shared BLE time selection.
            var reportInfo = new ReportDpInfo<BleDoorLockDpTimeType>();
            reportInfo.DataType = DPModel.DpType.Key;
            reportInfo.TimeType = DPModel.BleDoorLockTimeType.Key;
            reportInfo.DPCmdInfoList = sendDpList;
            Messenger.Default.Send(reportInfo, ControlName + GlobalMessageCmd.DpMsgEndPartEx);
        }

        private void SendWiFiLowPowerDp()
        {
            var reportInfo = new ReportDpInfo<WiFiLowPowerDpTimeType>();
            reportInfo.DataType = DPModel.DpType.Key;
            reportInfo.TimeType = DPModel.WiFiLowPowerTimeType.Key;
            reportInfo.DPCmdInfoList = sendDpList;
            Messenger.Default.Send(reportInfo, ControlName + GlobalMessageCmd.DpMsgEndPartEx);
        }

        private void SendNBDp()
        {
            // NB has no time list, so the type argument is int and TimeType is left unset.
            var reportInfo = new ReportDpInfo<int>();
            reportInfo.DataType = DPModel.DpType.Key;
            reportInfo.DPCmdInfoList = sendDpList;
            Messenger.Default.Send(reportInfo, ControlName + GlobalMessageCmd.DpMsgEndPartEx);
        }

        private void SendGatewayDp()
        {
            var reportInfo = new ReportDpInfo<GatewayDpTimeType>();
            reportInfo.DataType = DPModel.DpType.Key;
            // DevId is optional here; with no device selected the report carries null.
            reportInfo.DevId = DPModel.DevId?.Key;
            reportInfo.TimeType = DPModel.GatewayTimeType.Key;
            reportInfo.DPCmdInfoList = sendDpList;
            Messenger.Default.Send(reportInfo, ControlName + GlobalMessageCmd.DpMsgEndPartEx);
        }

        private void SendHaveDevDp()
        {
            // Reuses the gateway report shape but fills only DevId and the list. It is reached
            // only for non-record DPs with a DevId selected and a kind other than WiFiDoorLock or
            // WiFiCommon.
            var reportInfo = new ReportDpInfo<GatewayDpTimeType>();
            reportInfo.DevId = DPModel.DevId.Key;
            reportInfo.DPCmdInfoList = sendDpList;
            Messenger.Default.Send(reportInfo, ControlName + GlobalMessageCmd.DpMsgEndPartEx);
        }

        /// <summary>
        /// 显示百分比的值
        /// </summary>
        private void ShowRangValue()
        {
            // The last item's text holds the last value shown. Its unit suffix is cut off by
            // length before parsing, so "250%" with unit "%" gives 250; a null unit removes
            // nothing.
            string temp = DPModel.PropertyList[DPModel.PropertyList.Count - 1].Text;
             
            int showVal = int.Parse(temp.Substring(0, temp.Length - (DPModel.DpCmd.DataItem.Property.Unit?.Length ?? 0)));

            // Keys continue from the last item's key, so they keep increasing across pages.
            int keyVal = DPModel.PropertyList[DPModel.PropertyList.Count - 1].Key + 1;

            // The list is cleared before it is refilled, so it holds one page at a time.
            DPModel.PropertyList.Clear();

            //已经到最大值了
            if (showVal == DPModel.DpCmd.DataItem.Property.Max)
            {
                // When the last page ended at Max, the next click wraps to the start: values
                // restart at Min and keys at 0. Here values are not clamped, so all EveryShowNum
                // entries are built from Min + i * Step.
                showVal = 0;
                keyVal = 0;
                for (int i = 0; i < EveryShowNum; i++)
                {
                    showVal = DPModel.DpCmd.DataItem.Property.Min + i * DPModel.DpCmd.DataItem.Property.Step;

                    ComboboxInfoModel_DP model = new ComboboxInfoModel_DP()
                    {
                        Key = keyVal++,
                        Text = showVal + DPModel.DpCmd.DataItem.Property.Unit,
                        FunctionCmd = BitConverter.GetBytes(showVal),

                    };
                    // Reversing puts the int's bytes high first on a little-endian machine, and
                    // AddCmd copies them in that order into a value frame.
                    Array.Reverse(model.FunctionCmd);
                    DPModel.PropertyList.Add(model);
                }
                // The label shows where the page ends within the range, truncated. With Min 0,
                // Step 1 and Max 5000, the wrap page ends at 999, which gives 19%.
                DPModel.ShowPercentage = SingletonInfo.GetInstance().globalresdic["Button_ShowPercentage"].ToString() + (((int)((double)(showVal - DPModel.DpCmd.DataItem.Property.Min) / (double)(DPModel.DpCmd.DataItem.Property.Max - DPModel.DpCmd.DataItem.Property.Min) * 100.0))).ToString() + "%";
                if (DPModel.PropertyList.Count > 0)
                {
                    DPModel.Property = DPModel.PropertyList[0];
                }
            }
            else
            {
                // Otherwise the list continues upward from the last shown value, clamps the final
                // step at Max, and stops once Max is reached. Example: Min 0, Max 5000, Step 1 and
                // a last value of 999 yield 1000 to 1999, and the label shows 39%.
                for (int i = 0; i < EveryShowNum; i++)
                {
                    if (showVal >= DPModel.DpCmd.DataItem.Property.Max)
                    {
                        break;
                    }
                    showVal = Math.Min(showVal + DPModel.DpCmd.DataItem.Property.Step, DPModel.DpCmd.DataItem.Property.Max);
                    ComboboxInfoModel_DP model = new ComboboxInfoModel_DP()
                    {
                        Key = keyVal++,
                        Text = showVal + DPModel.DpCmd.DataItem.Property.Unit,
                        FunctionCmd = BitConverter.GetBytes(showVal),
                    };
                    Array.Reverse(model.FunctionCmd);
                    DPModel.PropertyList.Add(model);
                }
                // The first item of the new page becomes the selection, so the next AddCmd encodes
                // a value from the current page.
                if (DPModel.PropertyList.Count > 0)
                {
                    DPModel.Property = DPModel.PropertyList[0];
                }
                DPModel.ShowPercentage = SingletonInfo.GetInstance().globalresdic["Button_ShowPercentage"].ToString() + (((int)((double)(showVal - DPModel.DpCmd.DataItem.Property.Min) / (double)(DPModel.DpCmd.DataItem.Property.Max - DPModel.DpCmd.DataItem.Property.Min) * 100.0))).ToString() + "%";
            }
        }

        #endregion

    }
}
