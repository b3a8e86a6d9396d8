/*
 * Holds the bindable state of a data-point debugging screen as MVVM Light observable objects,
 * together with the rows of commands and the plain report and JSON transfer shapes built from that
 * state. DataPointModel and DpExceptionModel pair each selectable list with the item currently
 * chosen from it. Each setter stores the value and then raises PropertyChanged, so a bound UI
 * refreshes. Nothing here fills the lists or keeps a selection inside its list; callers do that.
 * DPCmdInfo rows, and their DpExceptionInfoModel subclass, take part in a wider flow only through
 * the shared Messenger.Default: their delete command broadcasts the row under a token built from
 * the command parameter.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Enum.BLE;
using Calrebex.Debugging.Common.Enum.WiFi;

namespace Calrebex.Debugging.Common.Model
{
    /// <summary>
    /// Every setter in this class assigns without comparing to the old value, so assigning the same
    /// object again still raises PropertyChanged. Every collection starts null until a caller
    /// assigns one, so bindings see no items before that.
    /// </summary>
    public class DataPointModel : GalaSoft.MvvmLight.ObservableObject
    {
        /// <summary>
        /// Free-form command text. No parsing or validation happens here, so whatever the user
        /// typed is stored as is.
        /// </summary>
        private string _txtCmd;
        public string TxtCmd
        {
            get { return _txtCmd; }
            set
            {
                _txtCmd = value;
                RaisePropertyChanged(() => TxtCmd);
            }
        }

        /// <summary>
        /// Currently chosen command entry. Nothing ties it to DpCmdList, so it may hold an item
        /// that is not in the current list.
        /// </summary>
        private ComboboxInfoModel_DP _dpCmd;
        public ComboboxInfoModel_DP DpCmd
        {
            get { return _dpCmd; }
            set
            {
                _dpCmd = value;
                RaisePropertyChanged(() => DpCmd);
            }
        }

        /// <summary>
        /// Only replacing the whole collection goes through this setter. Adding or removing items
        /// is reported by the ObservableCollection's own CollectionChanged event instead.
        /// </summary>
        private ObservableCollection<ComboboxInfoModel_DP> _dpCmdList;
        public ObservableCollection<ComboboxInfoModel_DP> DpCmdList
        {
            get { return _dpCmdList; }
            set
            {
                _dpCmdList = value;
                RaisePropertyChanged(() => DpCmdList);
            }
        }
        /// <summary>
        /// Selected property entry and its candidate list. It is the same ComboboxInfoModel_DP type
        /// as the command pair, yet the two are stored and notified separately.
        /// </summary>
        private ComboboxInfoModel_DP _property;
        public ComboboxInfoModel_DP Property
        {
            get { return _property; }
            set
            {
                _property = value;
                RaisePropertyChanged(() => Property);
            }
        }
        private ObservableCollection<ComboboxInfoModel_DP> _propertyList;
        public ObservableCollection<ComboboxInfoModel_DP> PropertyList
        {
            get { return _propertyList; }
            set
            {
                _propertyList = value;
                RaisePropertyChanged(() => PropertyList);
            }
        }
        /// <summary>
        /// Command rows shown to the user. Each DPCmdInfo in it can broadcast its own deletion
        /// through the Messenger, but this model does not listen for that or remove rows itself.
        /// </summary>
        private ObservableCollection<DPCmdInfo> _dpCmdInfoList;
        public ObservableCollection<DPCmdInfo> DPCmdInfoList
        {
            get { return _dpCmdInfoList; }
            set
            {
                _dpCmdInfoList = value;
                RaisePropertyChanged(() => DPCmdInfoList);
            }
        }

        /// <summary>
        /// Data-type choices, typed by the DpDataType enum through the generic
        /// ComboBoxInfoModel&lt;T&gt;.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<DpDataType>> _dpTypeList;
        public ObservableCollection<ComboBoxInfoModel<DpDataType>> DpTypeList
        {
            get { return _dpTypeList; }
            set
            {
                _dpTypeList = value;
                RaisePropertyChanged(() => DpTypeList);
            }
        }
        private ComboBoxInfoModel<DpDataType> _dpType;
        public ComboBoxInfoModel<DpDataType> DpType
        {
            get { return _dpType; }
            set
            {
                _dpType = value;
                RaisePropertyChanged(() => DpType);
            }
        }
        /// <summary>
        /// First of several list and selection pairs that each use a different time-type enum. They
        /// are independent, so choosing in one pair changes none of the others.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<DpTimeType>> _dpTimeList;
        public ObservableCollection<ComboBoxInfoModel<DpTimeType>> DpTimeList
        {
            get { return _dpTimeList; }
            set
            {
                _dpTimeList = value;
                RaisePropertyChanged(() => DpTimeList);
            }
        }
        private ComboBoxInfoModel<DpTimeType> _timeType;
        public ComboBoxInfoModel<DpTimeType> TimeType
        {
            get { return _timeType; }
            set
            {
                _timeType = value;
                RaisePropertyChanged(() => TimeType);
            }
        }

        /// <summary>
        /// Time-type choices using the WiFiDoorLockDpTimeType enum. They are kept apart from the
        /// BLE and low-power variants because each pair uses a different enum type.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<WiFiDoorLockDpTimeType>> _wifiDoorLockDpTimeList;
        public ObservableCollection<ComboBoxInfoModel<WiFiDoorLockDpTimeType>> WiFiDoorLockDpTimeList
        {
            get { return _wifiDoorLockDpTimeList; }
            set
            {
                _wifiDoorLockDpTimeList = value;
                RaisePropertyChanged(() => WiFiDoorLockDpTimeList);
            }
        }
        private ComboBoxInfoModel<WiFiDoorLockDpTimeType> _wifiDoorLockTimeType;
        public ComboBoxInfoModel<WiFiDoorLockDpTimeType> WiFiDoorLockTimeType
        {
            get { return _wifiDoorLockTimeType; }
            set
            {
                _wifiDoorLockTimeType = value;
                RaisePropertyChanged(() => WiFiDoorLockTimeType);
            }
        }

        /// <summary>
        /// BLE door-lock time types. This enum comes from the BLE namespace, while the Wi-Fi
        /// variants come from the WiFi namespace.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<BleDoorLockDpTimeType>> _bleDoorLockDpTimeList;
        public ObservableCollection<ComboBoxInfoModel<BleDoorLockDpTimeType>> BleDoorLockDpTimeList
        {
            get { return _bleDoorLockDpTimeList; }
            set
            {
                _bleDoorLockDpTimeList = value;
                RaisePropertyChanged(() => BleDoorLockDpTimeList);
            }
        }
        private ComboBoxInfoModel<BleDoorLockDpTimeType> _bleDoorLockTimeType;
        public ComboBoxInfoModel<BleDoorLockDpTimeType> BleDoorLockTimeType
        {
            get { return _bleDoorLockTimeType; }
            set
            {
                _bleDoorLockTimeType = value;
                RaisePropertyChanged(() => BleDoorLockTimeType);
            }
        }
        /// <summary>
        /// Time types for the low-power Wi-Fi variant, paired with the WiFiLowPowerTimeType
        /// selection below.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<WiFiLowPowerDpTimeType>> _wifiLowPowerDpTimeList;
        public ObservableCollection<ComboBoxInfoModel<WiFiLowPowerDpTimeType>> WiFiLowPowerDpTimeList
        {
            get { return _wifiLowPowerDpTimeList; }
            set
            {
                _wifiLowPowerDpTimeList = value;
                RaisePropertyChanged(() => WiFiLowPowerDpTimeList);
            }
        }
        private ComboBoxInfoModel<WiFiLowPowerDpTimeType> _wifiLowPowerTimeType;
        public ComboBoxInfoModel<WiFiLowPowerDpTimeType> WiFiLowPowerTimeType
        {
            get { return _wifiLowPowerTimeType; }
            set
            {
                _wifiLowPowerTimeType = value;
                RaisePropertyChanged(() => WiFiLowPowerTimeType);
            }
        }
        /// <summary>
        /// Report-type choices. The type DoorLockReportType has the same name as the selected-item
        /// property below, so inside this class that name refers to the property.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<DoorLockReportType>> _doorLockReportTypeList;
        public ObservableCollection<ComboBoxInfoModel<DoorLockReportType>> DoorLockReportTypeList
        {
            get { return _doorLockReportTypeList; }
            set
            {
                _doorLockReportTypeList = value;
                RaisePropertyChanged(() => DoorLockReportTypeList);
            }
        }
        private ComboBoxInfoModel<DoorLockReportType> _doorLockReportType;
        public ComboBoxInfoModel<DoorLockReportType> DoorLockReportType
        {
            get { return _doorLockReportType; }
            set
            {
                _doorLockReportType = value;
                RaisePropertyChanged(() => DoorLockReportType);
            }
        }
        /// <summary>
        /// A ready-made display string that starts at 100 percent, not a number. Any new percentage
        /// has to be formatted into the whole string by the caller.
        /// </summary>
        private string _showPercentage = "显示百分比:100%";
        public string ShowPercentage
        {
            get { return _showPercentage; }
            set
            {
                _showPercentage = value;
                RaisePropertyChanged(() => ShowPercentage);
            }
        }
        /// <summary>
        /// Gateway time types, the last of the parallel time-type pairs.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<GatewayDpTimeType>> _gatewayDpTimeList;
        public ObservableCollection<ComboBoxInfoModel<GatewayDpTimeType>> GatewayDpTimeList
        {
            get { return _gatewayDpTimeList; }
            set
            {
                _gatewayDpTimeList = value;
                RaisePropertyChanged(() => GatewayDpTimeList);
            }
        }
        private ComboBoxInfoModel<GatewayDpTimeType> _gatewayTimeType;
        public ComboBoxInfoModel<GatewayDpTimeType> GatewayTimeType
        {
            get { return _gatewayTimeType; }
            set
            {
                _gatewayTimeType = value;
                RaisePropertyChanged(() => GatewayTimeType);
            }
        }

        /// <summary>
        /// Device identifiers are carried as strings inside ComboBoxInfoModel&lt;string&gt;, so no
        /// numeric form is assumed.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<string>> _devIdList;
        public ObservableCollection<ComboBoxInfoModel<string>> DevIdList
        {
            get { return _devIdList; }
            set
            {
                _devIdList = value;
                RaisePropertyChanged(() => DevIdList);
            }
        }
        private ComboBoxInfoModel<string> _DevId;
        public ComboBoxInfoModel<string> DevId
        {
            get { return _DevId; }
            set
            {
                _DevId = value;
                RaisePropertyChanged(() => DevId);
            }
        }

        /// <summary>
        /// Starts false, so anything bound to it is off until a caller sets it.
        /// </summary>
        private bool _isShowPercBtn;
        public bool IsShowPercBtn
        {
            get { return _isShowPercBtn; }
            set
            {
                _isShowPercBtn = value;
                RaisePropertyChanged(() => IsShowPercBtn);
            }
        }

        /// <summary>
        /// Return-status choices using DoorLockDPStatusType. The Wi-Fi pair below uses a different
        /// enum, DoorLockDpStatus, so values of one cannot be assigned to the other.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<DoorLockDPStatusType>> _bLEDP61RetStatusList;
        public ObservableCollection<ComboBoxInfoModel<DoorLockDPStatusType>> BLEDP61RetStatusList
        {
            get { return _bLEDP61RetStatusList; }
            set
            {
                _bLEDP61RetStatusList = value;
                RaisePropertyChanged(() => BLEDP61RetStatusList);
            }
        }

        private ComboBoxInfoModel<DoorLockDPStatusType> _bLEDP61RetStatus;
        public ComboBoxInfoModel<DoorLockDPStatusType> BLEDP61RetStatus
        {
            get { return _bLEDP61RetStatus; }
            set
            {
                _bLEDP61RetStatus = value;
                RaisePropertyChanged(() => BLEDP61RetStatus);
            }
        }

        /// <summary>
        /// Wi-Fi return-status choices. The list and selection are typed by DoorLockDpStatus.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<DoorLockDpStatus>> _wifiDp50RetStatusList;
        public ObservableCollection<ComboBoxInfoModel<DoorLockDpStatus>> WiFiDp50RetStatusList
        {
            get { return _wifiDp50RetStatusList; }
            set
            {
                _wifiDp50RetStatusList = value;
                RaisePropertyChanged(() => WiFiDp50RetStatusList);
            }
        }
        private ComboBoxInfoModel<DoorLockDpStatus> _wifiDp50RetStatus;
        public ComboBoxInfoModel<DoorLockDpStatus> WiFiDp50RetStatus
        {
            get { return _wifiDp50RetStatus; }
            set
            {
                _wifiDp50RetStatus = value;
                RaisePropertyChanged(() => WiFiDp50RetStatus);
            }
        }

        /// <summary>
        /// Source-type choices for the Wi-Fi attach data points.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<WiFiAttachDpSourceType>> _sourceTypeList;
        public ObservableCollection<ComboBoxInfoModel<WiFiAttachDpSourceType>> SourceTypeList
        {
            get { return _sourceTypeList; }
            set
            {
                _sourceTypeList = value;
                RaisePropertyChanged(() => SourceTypeList);
            }
        }
        private ComboBoxInfoModel<WiFiAttachDpSourceType> _sourceType;
        public ComboBoxInfoModel<WiFiAttachDpSourceType> SourceType
        {
            get { return _sourceType; }
            set
            {
                _sourceType = value;
                RaisePropertyChanged(() => SourceType);
            }
        }

        /// <summary>
        /// Set to the local DateTime.Now when the model is constructed. An untouched value
        /// therefore shows the moment of creation, not the moment it is read.
        /// </summary>
        private DateTime _photoTime = DateTime.Now;
        public DateTime PhotoTime
        {
            get { return _photoTime; }
            set
            {
                _photoTime = value;
                RaisePropertyChanged(() => PhotoTime);
            }
        }
    }

    /// <summary>
    /// One row of a command list. Each object field and its string twin, Property with PropertyShow
    /// and DpCmd with DpCmdShow, are stored separately, and setting one never updates the other.
    /// </summary>
    public class DPCmdInfo : GalaSoft.MvvmLight.ObservableObject
    {
        /// <summary>
        /// Position value of the row. Nothing here renumbers rows when others are removed.
        /// </summary>
        private int _index;
        public int Index
        {
            get { return _index; }
            set
            {
                _index = value;
                RaisePropertyChanged(() => Index);
            }
        }
        private ComboboxInfoModel_DP _property;
        public ComboboxInfoModel_DP Property
        {
            get { return _property; }
            set
            {
                _property = value;
                RaisePropertyChanged(() => Property);
            }
        }
        private string _propertyShow;
        public string PropertyShow
        {
            get { return _propertyShow; }
            set
            {
                _propertyShow = value;
                RaisePropertyChanged(() => PropertyShow);
            }
        }
        private ComboboxInfoModel_DP _dpCmd;
        public ComboboxInfoModel_DP DpCmd
        {
            get { return _dpCmd; }
            set
            {
                _dpCmd = value;
                RaisePropertyChanged(() => DpCmd);
            }
        }
        private string _dpCmdShow;
        public string DpCmdShow
        {
            get { return _dpCmdShow; }
            set
            {
                _dpCmdShow = value;
                RaisePropertyChanged(() => DpCmdShow);
            }
        }

        /// <summary>
        /// Plain auto-property with no change notification, so a UI bound to it is not refreshed
        /// when the bytes are replaced.
        /// </summary>
        public byte[] DpCmdBytes { get; set; }
        /// <summary>
        /// Checked state of the row, raising PropertyChanged like the other bound fields.
        /// </summary>
        private bool _isChecked;
        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                RaisePropertyChanged(() => IsChecked);
            }
        }

        /// <summary>
        /// The getter returns the assigned command when one is set. Otherwise each read builds a
        /// new RelayCommand bound to DelCmd without storing it, so the command parameter from the
        /// binding reaches DelCmd as cmd.
        /// </summary>
        private RelayCommand<String> delCommand;
        public RelayCommand<String> DelCommand
        {
            get
            {
                return delCommand ?? new RelayCommand<String>(DelCmd);
            }
            set
            {
                delCommand = value;
            }
        }
        /// <summary>
        /// Sends this row through Messenger.Default with the token cmd plus
        /// GlobalMessageCmd.DpDelMsgEndPart. For example, cmd "A" gives the token "A" followed by
        /// that suffix, while a null cmd leaves the suffix alone, because concatenating with null
        /// adds nothing. Only recipients registered for DPCmdInfo with exactly that token receive
        /// it, and this method removes nothing by itself.
        /// </summary>
        protected virtual void DelCmd(String cmd)
        {
            Messenger.Default.Send<DPCmdInfo>(this, cmd + GlobalMessageCmd.DpDelMsgEndPart);
        }
    }

    /// <summary>
    /// Plain container with no change notification. T sets the type of TimeType, so the same shape
    /// can carry whichever time-type selection the caller uses.
    /// </summary>
    public class ReportDpInfo<T>
    {
        public T TimeType { get; set; }
        public DpDataType DataType { get; set; }  //对应指令的问号  
        /// <summary>
        /// Device identifier as text, matching the string payload of the DevIdList entries.
        /// </summary>
        public String DevId { get; set; }
        public ObservableCollection<DPCmdInfo> DPCmdInfoList { get; set; }
    }

    /// <summary>
    /// Adds a report type and a timestamp to the generic report shape while keeping the caller's
    /// choice of T.
    /// </summary>
    public class WiFiDoorLockReportDpInfo<T> : ReportDpInfo<T>
    {
        public DoorLockReportType ReportType { get; set; }
        public DateTime Time { get; set; }
    }

    /// <summary>
    /// Inherits every list and selection pair of DataPointModel and adds exception-reporting
    /// choices, so bindings that work against the base class also work here.
    /// </summary>
    public class DpExceptionModel : DataPointModel
    {
        /// <summary>
        /// 异常上报类型：心跳，离线
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ReportModel>> _reportTypeList;
        /// <summary>
        /// Each choice wraps a ReportModel value. Note that ReportMethodList below uses the
        /// different type ReportMode.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ReportModel>> ReportTypeList
        {
            get { return _reportTypeList; }
            set
            {
                _reportTypeList = value;
                RaisePropertyChanged(() => ReportTypeList);
            }
        }
        private ComboBoxInfoModel<ReportModel> _reportType;
        public ComboBoxInfoModel<ReportModel> ReportType
        {
            get { return _reportType; }
            set
            {
                _reportType = value;
                RaisePropertyChanged(() => ReportType);
            }
        }

        /// <summary>
        /// 异常类型：清空开锁记录、暂停工作
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ExceptionType>> _exceptionTypeList;
        /// <summary>
        /// Exception-type choices, paired with the ExceptionType selection.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ExceptionType>> ExceptionTypeList
        {
            get { return _exceptionTypeList; }
            set
            {
                _exceptionTypeList = value;
                RaisePropertyChanged(() => ExceptionTypeList);
            }
        }
        private ComboBoxInfoModel<ExceptionType> _exceptionType;
        public ComboBoxInfoModel<ExceptionType> ExceptionType
        {
            get { return _exceptionType; }
            set
            {
                _exceptionType = value;
                RaisePropertyChanged(() => ExceptionType);
            }
        }

        /// <summary>
        /// Text for a command being composed. It is separate from TxtCmd in the base class, and
        /// neither property reads the other.
        /// </summary>
        private string _newCmd;
        public string NewCmd
        {
            get { return _newCmd; }
            set
            {
                _newCmd = value;
                RaisePropertyChanged(() => NewCmd);
            }
        }
        /// <summary>
        /// Rows of the DpExceptionInfoModel type, whose delete command sends its message under that
        /// derived type rather than DPCmdInfo.
        /// </summary>
        private ObservableCollection<DpExceptionInfoModel> _exceptionCmdList;
        public ObservableCollection<DpExceptionInfoModel> ExceptionCmdList
        {
            get { return _exceptionCmdList; }
            set
            {
                _exceptionCmdList = value;
                RaisePropertyChanged(() => ExceptionCmdList);
            }
        }

        /// <summary>
        /// Starts true while IsValueTextBoxShow starts false, so the combo box is the default value
        /// editor. Nothing here keeps the two flags opposite, so callers must set both.
        /// </summary>
        private bool _isValueComboBoxShow = true;

        public bool IsValueComboBoxShow
        {
            get { return _isValueComboBoxShow; }
            set
            {
                _isValueComboBoxShow = value;
                RaisePropertyChanged(() => IsValueComboBoxShow);
            }
        }

        private bool _isValueTextBoxShow;
        public bool IsValueTextBoxShow
        {
            get { return _isValueTextBoxShow; }
            set
            {
                _isValueTextBoxShow = value;
                RaisePropertyChanged(() => IsValueTextBoxShow);
            }
        }
        /// <summary>
        /// Report-method choices typed by ReportMode, paired with the ReportMethod selection.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ReportMode>> _reportMethodList;
        public ObservableCollection<ComboBoxInfoModel<ReportMode>> ReportMethodList
        {
            get { return _reportMethodList; }
            set
            {
                _reportMethodList = value;
                RaisePropertyChanged(() => ReportMethodList);
            }
        }
        private ComboBoxInfoModel<ReportMode> _reportMethod;
        public ComboBoxInfoModel<ReportMode> ReportMethod
        {
            get { return _reportMethod; }
            set
            {
                _reportMethod = value;
                RaisePropertyChanged(() => ReportMethod);
            }
        }
    }

    /// <summary>
    /// A command row that also keeps the raw command text and a remark, on top of the DPCmdInfo
    /// fields.
    /// </summary>
    public class DpExceptionInfoModel : DPCmdInfo
    {
        private string _cmd;
        public string Cmd
        {
            get { return _cmd; }
            set
            {
                _cmd = value;
                RaisePropertyChanged(() => Cmd);
            }
        }

        private string _cmdRemarks;
        public string CmdRemarks
        {
            get { return _cmdRemarks; }
            set
            {
                _cmdRemarks = value;
                RaisePropertyChanged(() => CmdRemarks);
            }
        }

        /// <summary>
        /// Uses the same token shape as the base class but sends with DpExceptionInfoModel as the
        /// message type. The Messenger matches on that type, so listeners registered only for
        /// DPCmdInfo will not receive it unless they accept derived messages.
        /// </summary>
        protected override void DelCmd(String cmd)
        {
            Messenger.Default.Send<DpExceptionInfoModel>(this, cmd + GlobalMessageCmd.DpDelMsgEndPart);
        }
    }

    /// <summary>
    /// 此model主要用于生成Json数据流的标准与模组端的sendDP适配
    /// </summary>
    public class DpModel
    {
        /// <summary>
        /// Product key string. When serialized by property name, the underscored names are used as
        /// the keys exactly as written.
        /// </summary>
        public string Pro_Key { get; set; }
        /// <summary>
        /// 此对象主要用于dp数据
        /// </summary>
        public List<DpDataItem> Dp_Data { get; set; }

        /// <summary>
        /// Delegates entirely to Help.Function.Clone, so how deep the copy goes, including whether
        /// Dp_Data is shared, is decided by that helper, not here.
        /// </summary>
        public DpModel Clone() => Help.Function.Clone(this);
    }
}
