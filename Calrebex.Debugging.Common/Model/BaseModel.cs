/*
 * Shared bindable state for a debugging screen: file paths, product id and versions, network
 * status, serial-port and debug button labels, enable flags, the active function tab, work mode,
 * OTA transfer sizes, and option lists with a selected entry for protocol version, serial port,
 * baud rate and network mode. Every property setter assigns its backing field and then raises a
 * change notification, without comparing old and new values. OperHeadMsgId is the one setter with
 * a further effect: it subscribes this object on the default messenger so a message sent elsewhere
 * can switch CurrentFuncTabType.
 */
using System;
using GalaSoft.MvvmLight;
using System.Collections.ObjectModel;
using Calrebex.Debugging.Common.Enum;
using GalaSoft.MvvmLight.Messaging;
using Calrebex.Debugging.Common.Help;

namespace Calrebex.Debugging.Common.Model
{
    /// <summary>
    /// 共通项目
    /// </summary>
    public class BaseModel : ObservableObject
    {
        /// <summary>
        /// A public field, not a property, so assigning it raises no change notification and
        /// nothing bound to this object is told of the change.
        /// </summary>
        public string DpCacheControlName;

        private string _dpFilePath;
        /// <summary>
        /// DP文件路径
        /// </summary>
        public string DPFilePath
        {
            get { return _dpFilePath; }
            set { _dpFilePath = value; RaisePropertyChanged(() => DPFilePath); }
        }

        private string _pid;
        /// <summary>
        /// Product ID
        /// </summary>
        public string PID
        {
            get { return _pid; }
            set { _pid = value; RaisePropertyChanged(() => PID); }
        }

        private string _proVer;
        /// <summary>
        /// 产品版本
        /// </summary>
        public string ProVer
        {
            get { return _proVer; }
            set { _proVer = value; RaisePropertyChanged(() => ProVer); }
        }

        /// <summary>
        /// Kept apart from ProVer; nothing in this class copies one into the other, so each must be
        /// set by its caller.
        /// </summary>
        private string _proUpgradedVer;
        /// <summary>
        /// 升级后的产品版本
        /// </summary>
        public string ProUpgradedVer
        {
            get { return _proUpgradedVer; }
            set { _proUpgradedVer = value; RaisePropertyChanged(() => ProUpgradedVer); }
        }
        /// <summary>
        /// Starts at the zero value of DevNetStatus until a caller assigns a status.
        /// </summary>
        private DevNetStatus _currentNetworkStatus;
        /// <summary>
        /// 当前网络状态
        /// </summary>
        public DevNetStatus CurrentNetworkStatus
        {
            get { return _currentNetworkStatus; }
            set { _currentNetworkStatus = value; RaisePropertyChanged(() => CurrentNetworkStatus); }
        }

        /// <summary>
        /// Starts null, so a bound button has no caption until a label is assigned.
        /// </summary>
        private string _serialPortButtonName;
        /// <summary>
        /// 启动|断开串口
        /// </summary>
        public string SerialPortButtonName
        {
            get { return _serialPortButtonName; }
            set { _serialPortButtonName = value; RaisePropertyChanged(() => SerialPortButtonName); }
        }

        private string _debuggingButtonName;
        /// <summary>
        /// 启动|关闭调试
        /// </summary>
        public string DebuggingButtonName
        {
            get { return _debuggingButtonName; }
            set { _debuggingButtonName = value; RaisePropertyChanged(() => DebuggingButtonName); }
        }

        /// <summary>
        /// Starts false, so the start control is disabled until a caller enables it.
        /// </summary>
        private bool _isCanStart = false;
        /// <summary>
        /// 开启按键是否可用
        /// </summary>
        public bool IsCanStart
        {
            get { return _isCanStart; }
            set { _isCanStart = value; RaisePropertyChanged(() => IsCanStart); }
        }
        
        /// <summary>
        /// Also starts false, keeping the function area disabled from construction.
        /// </summary>
        private bool _isCanFunc = false;
        /// <summary>
        /// 功能区是否可用
        /// </summary>
        public bool IsCanFunc
        {
            get { return _isCanFunc; }
            set { _isCanFunc = value; RaisePropertyChanged(() => IsCanFunc); }
        }
        
        /// <summary>
        /// Starts true, unlike the two flags above, so a port can be chosen as soon as the object
        /// exists.
        /// </summary>
        private bool _isCanSelectSerialPort = true;
        /// <summary>
        /// 是否可以选择串口
        /// </summary>
        public bool IsCanSelectSerialPort
        {
            get { return _isCanSelectSerialPort; }
            set { _isCanSelectSerialPort = value; RaisePropertyChanged(() => IsCanSelectSerialPort); }
        }

        /// <summary>
        /// Opens on the basic-functions tab; messages received through OperHeadMsgId can replace
        /// it.
        /// </summary>
        private FuncTabType _currentFuncTabType = FuncTabType.BasicFunctions;
        /// <summary>
        /// 当前功能区页面
        /// </summary>
        public FuncTabType CurrentFuncTabType
        {
            get { return _currentFuncTabType; }
            set { _currentFuncTabType = value; RaisePropertyChanged(() => CurrentFuncTabType); }
        }

        private string _operHeadMsgId;
        /// <summary>
        /// 操作区头Id号
        /// </summary>
        public string OperHeadMsgId
        {
            get { return _operHeadMsgId; }
            set
            {
                _operHeadMsgId = value;
                RaisePropertyChanged(() => OperHeadMsgId);
                // Registration uses the new id as the messenger token, so only FuncTabType
                // messages sent with that same token reach this handler, which assigns
                // CurrentFuncTabType and so raises that property's notification too. Registration
                // runs on every assignment of OperHeadMsgId, after the change notification.
                Messenger.Default.Register(this, _operHeadMsgId, new Action<FuncTabType>((msg) =>
                {
                    CurrentFuncTabType = msg;
                }));
            }
        }

        private double _intervalWidth;
        /// <summary>
        /// 通讯数据 和 操作的间隔宽度
        /// </summary>
        public double IntervalWidth
        {
            get { return _intervalWidth; }
            set { _intervalWidth = value; RaisePropertyChanged(() => IntervalWidth); }
        }
        /// <summary>
        /// Defaults to MCUandModule when nothing else is chosen.
        /// </summary>
        private ModuleWorkModel _workModel = ModuleWorkModel.MCUandModule;
        /// <summary>
        /// 模组工作模式
        /// </summary>
        public ModuleWorkModel WorkModel
        {
            get { return _workModel; }
            set { _workModel = value; RaisePropertyChanged(() => WorkModel); }
        }

        private string _otaFilePath;
        /// <summary>
        /// OTA文件路径
        /// </summary>
        public string OtaFilePath
        {
            get { return _otaFilePath; }
            set { _otaFilePath = value; RaisePropertyChanged(() => OtaFilePath); }
        }
        /// <summary>
        /// Both OTA size values start at 0 until assigned; the setters accept any int with no range
        /// check.
        /// </summary>
        private int _otaTransEveryLen;
        /// <summary>
        /// OTA每次传输的数据大小
        /// </summary>
        public int OtaTransEveryLen
        {
            get { return _otaTransEveryLen; }
            set { _otaTransEveryLen = value; RaisePropertyChanged(() => OtaTransEveryLen); }
        }

        private int _maxSinglePackageLen;
        /// <summary>
        /// OTA升级  Cmd= 0x53 上报发送缓存的最大长度值 
        /// 当协议文件有添加时  该值进行更新。
        /// </summary>
        public int MaxSinglePackageLen
        {
            get { return _maxSinglePackageLen; }
            set { _maxSinglePackageLen = value; RaisePropertyChanged(() => MaxSinglePackageLen); }
        }

        /// <summary>
        /// Created empty at construction, so bindings see an empty list rather than null; replacing
        /// the whole collection raises a notification, while adding to it relies on
        /// ObservableCollection's own change events.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<int>> protocolVersionList = new ObservableCollection<ComboBoxInfoModel<int>>();
        public ObservableCollection<ComboBoxInfoModel<int>> ProtocolVersionList
        {
            get { return protocolVersionList; }
            set { protocolVersionList = value; RaisePropertyChanged(() => ProtocolVersionList); }
        }

        /// <summary>
        /// Selected entry, null until set; it is independent of the list, and replacing
        /// ProtocolVersionList does not clear it.
        /// </summary>
        private ComboBoxInfoModel<int> protocolVersion;
        public ComboBoxInfoModel<int> ProtocolVersion
        {
            get { return protocolVersion; }
            set { protocolVersion = value; RaisePropertyChanged(() => ProtocolVersion); }
        }

        private ObservableCollection<ComboBoxInfoModel<string>> serialPortList = new ObservableCollection<ComboBoxInfoModel<string>>();
        public ObservableCollection<ComboBoxInfoModel<string>> SerialPortList
        {
            get { return serialPortList; }
            set { serialPortList = value; RaisePropertyChanged(() => SerialPortList); }
        }

        private ComboBoxInfoModel<string> serialPort;
        public ComboBoxInfoModel<string> SerialPort
        {
            get { return serialPort; }
            set { serialPort = value; RaisePropertyChanged(() => SerialPort); }
        }

        /// <summary>
        /// The baud-rate list follows the same pattern: created empty, with its selected entry null
        /// until chosen.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<int>> baudRateList = new ObservableCollection<ComboBoxInfoModel<int>>();
        public ObservableCollection<ComboBoxInfoModel<int>> BaudRateList
        {
            get { return baudRateList; }
            set { baudRateList = value; RaisePropertyChanged(() => BaudRateList); }
        }
        private ComboBoxInfoModel<int> baudRate;
        public ComboBoxInfoModel<int> BaudRate
        {
            get { return baudRate; }
            set { baudRate = value; RaisePropertyChanged(() => BaudRate); }
        }

        /// <summary>
        /// Unlike the other option lists this one is not created at construction, so it stays null
        /// until a caller assigns a collection.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<Enum.DistributionNetworkMode>> _distributionNetworkModeList;
        public ObservableCollection<ComboBoxInfoModel<Enum.DistributionNetworkMode>> DistributionNetworkModeList
        {
            get { return _distributionNetworkModeList; }
            set { _distributionNetworkModeList = value; RaisePropertyChanged(() => DistributionNetworkModeList); }
        }

        private ComboBoxInfoModel<Enum.DistributionNetworkMode> _distributionNetworkMode;
        public ComboBoxInfoModel<Enum.DistributionNetworkMode> DistributionNetworkMode
        {
            get { return _distributionNetworkMode; }
            set
            {
                _distributionNetworkMode = value;
                RaisePropertyChanged(() => DistributionNetworkMode);
            }
        }

        /// <summary>
        /// Starts false, so set details are hidden by default.
        /// </summary>
        private bool _isShowSetDetail = false;
        /// <summary>
        /// 是否显示设置详情
        /// </summary>
        public bool IsShowSetDetail
        {
            get { return _isShowSetDetail; }
            set { _isShowSetDetail = value; RaisePropertyChanged(() => IsShowSetDetail); }
        }
    }
}
