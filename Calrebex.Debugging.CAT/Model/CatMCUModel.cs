/*
 * Holds bindable state for a UI. Most settings come as a pair: an ObservableCollection of
 * ComboBoxInfoModel options, and one ComboBoxInfoModel that holds the chosen entry. Alongside
 * these sit plain values such as ports, phone numbers, message text, volume, a file path and
 * forecast settings. Each setter stores the new value and then calls RaisePropertyChanged with a
 * lambda naming the property, so bound views refresh. No setter compares the new value with the
 * old one, so assigning the same value notifies again. Nothing here fills the option lists or ties
 * a selection to its list, and ForecastDays is the only setter that changes what it stores, by
 * clamping negatives to zero.
 */
using GalaSoft.MvvmLight;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Enum.CAT;
using Calrebex.Debugging.Common.Model;

namespace Calrebex.Debugging.CAT.Model
{
    /// <summary>
    /// Derives from BaseModel, which is where the unqualified RaisePropertyChanged calls below
    /// resolve. The MvvmLight overload that takes an expression reads the property name from the
    /// lambda. Renaming a property therefore keeps its notification in step, while a string literal
    /// would go stale without any compiler error.
    /// </summary>
    public class CatMCUModel : BaseModel
    {
        /// <summary>
        /// APN配置模式
        /// </summary>
        private string _configApn;
        /// <summary>
        /// Free text with no check: null or empty input is stored and notified like any other
        /// string.
        /// </summary>
        public string ConfigApn
        {
            get
            {
                return _configApn;
            }
            set
            {
                _configApn = value;
                // Notification comes after the field write so a PropertyChanged handler that reads
                // ConfigApn sees the new value. The same ordering holds in every setter below, and
                // reversing it would let listeners read the old value.
                RaisePropertyChanged(() => ConfigApn);
            }
        }

        /// <summary>
        /// GPS开关列表
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<GNSSSwitchType>> _gnssSwitchList;
        /// <summary>
        /// Returns null until something assigns it, so a selector bound to it shows no entries.
        /// Replacing the whole collection raises PropertyChanged for this property. Adding or
        /// removing items in the existing collection is reported by ObservableCollection's own
        /// CollectionChanged event instead.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<GNSSSwitchType>> GnssSwitchList
        {
            get { return _gnssSwitchList; }
            set
            {
                this._gnssSwitchList = value;
                RaisePropertyChanged(() => GnssSwitchList);
            }
        }

        /// <summary>
        /// GPS开关
        /// </summary>
        private ComboBoxInfoModel<GNSSSwitchType> _gnssSwitch;
        /// <summary>
        /// Nothing checks that the chosen entry belongs to GnssSwitchList. Replacing the list
        /// leaves this value unchanged, so it can point at an item the new list no longer offers.
        /// </summary>
        public ComboBoxInfoModel<GNSSSwitchType> GnssSwitch
        {
            get { return _gnssSwitch; }
            set
            {
                this._gnssSwitch = value;
                RaisePropertyChanged(() => GnssSwitch);
            }
        }

        /// <summary>
        /// GPS功能项
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<FunctionItem>> _unctionItemsList;
        /// <summary>
        /// The backing field is _unctionItemsList, not _functionItemsList, so a search for the
        /// latter name finds nothing. Keep the field and the property together when renaming
        /// either.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<FunctionItem>> FunctionItemsList
        {
            get { return _unctionItemsList; }
            set
            {
                this._unctionItemsList = value;
                RaisePropertyChanged(() => FunctionItemsList);
            }
        }

        /// <summary>
        /// GPS功能项
        /// </summary>
        private ComboBoxInfoModel<FunctionItem> _functionItems;
        /// <summary>
        /// Despite the plural name, this holds a single ComboBoxInfoModel&lt;FunctionItem&gt;, the
        /// entry picked from FunctionItemsList, and not a set of items.
        /// </summary>
        public ComboBoxInfoModel<FunctionItem> FunctionItems
        {
            get { return _functionItems; }
            set
            {
                this._functionItems = value;
                RaisePropertyChanged(() => FunctionItems);
            }
        }

        /// <summary>
        /// 主电源状态明细列表
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<GNSSMainPowerState>> _mainPowerStateList;
        /// <summary>
        /// Same list pattern as the GNSS switch. The collection starts null and the chosen entry is
        /// stored separately in MainPowerState.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<GNSSMainPowerState>> MainPowerStateList
        {
            get { return _mainPowerStateList; }
            set
            {
                this._mainPowerStateList = value;
                RaisePropertyChanged(() => MainPowerStateList);
            }
        }

        /// <summary>
        /// 主电源状态明细
        /// </summary>
        private ComboBoxInfoModel<GNSSMainPowerState> _mainPowerState;
        /// <summary>
        /// Not validated against MainPowerStateList; any
        /// ComboBoxInfoModel&lt;GNSSMainPowerState&gt; instance, or null, is accepted.
        /// </summary>
        public ComboBoxInfoModel<GNSSMainPowerState> MainPowerState
        {
            get { return _mainPowerState; }
            set
            {
                this._mainPowerState = value;
                RaisePropertyChanged(() => MainPowerState);
            }
        }

        /// <summary>
        /// 定位方式列表
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<PositionType>> _positionTypeList;
        /// <summary>
        /// Options for PositionType below. Swapping in a new collection does not clear or re-pick
        /// the current selection.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<PositionType>> PositionTypeList
        {
            get { return _positionTypeList; }
            set
            {
                this._positionTypeList = value;
                RaisePropertyChanged(() => PositionTypeList);
            }
        }

        /// <summary>
        /// 定位方式
        /// </summary>
        private ComboBoxInfoModel<PositionType> _positionType;
        /// <summary>
        /// Holds the chosen positioning entry. It is null until assigned, so readers of
        /// PositionType must handle null.
        /// </summary>
        public ComboBoxInfoModel<PositionType> PositionType
        {
            get { return _positionType; }
            set
            {
                this._positionType = value;
                RaisePropertyChanged(() => PositionType);
            }
        }

        /// <summary>
        /// 深睡/浅睡
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<LevelType>> _levelTypeList;
        /// <summary>
        /// Options for LevelType. Like the other lists, it has no initializer and starts null.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<LevelType>> LevelTypeList
        {
            get { return _levelTypeList; }
            set
            {
                this._levelTypeList = value;
                RaisePropertyChanged(() => LevelTypeList);
            }
        }

        /// <summary>
        /// 深睡/浅睡
        /// </summary>
        private ComboBoxInfoModel<LevelType> _levelType;
        /// <summary>
        /// Single chosen sleep-level entry. Nothing checks it against LevelTypeList.
        /// </summary>
        public ComboBoxInfoModel<LevelType> LevelType
        {
            get { return _levelType; }
            set
            {
                this._levelType = value;
                RaisePropertyChanged(() => LevelType);
            }
        }

        /// <summary>
        /// Reset GPIO
        /// </summary>
        private int _resetGPIO;
        /// <summary>
        /// A non-nullable int, so it starts at 0 and cannot express "not set". In contrast, LedPort
        /// and ResetPort below are int? and start as null. ResetGPIO and ResetPort are separate
        /// fields, and setting one leaves the other untouched.
        /// </summary>
        public int ResetGPIO
        {
            get
            {
                return _resetGPIO;
            }
            set
            {
                _resetGPIO = value;
                RaisePropertyChanged(() => ResetGPIO);
            }
        }

        /// <summary>
        /// Wi-Fi控制命令列表
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ControlCommandType>> _wifiControlCmdList;
        /// <summary>
        /// Uses the same element type as GpsControlCmdList but is a separate property. Even if one
        /// collection instance is assigned to both, WiFiControlCmd and GpsControlCmd still keep
        /// separate selections.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ControlCommandType>> WiFiControlCmdList
        {
            get { return _wifiControlCmdList; }
            set
            {
                this._wifiControlCmdList = value;
                RaisePropertyChanged(() => WiFiControlCmdList);
            }
        }

        /// <summary>
        /// Wi-Fi控制命令
        /// </summary>
        private ComboBoxInfoModel<ControlCommandType> _wifiControlCmd;
        /// <summary>
        /// Chosen Wi-Fi command. Changing it has no effect on GpsControlCmd.
        /// </summary>
        public ComboBoxInfoModel<ControlCommandType> WiFiControlCmd
        {
            get { return _wifiControlCmd; }
            set
            {
                this._wifiControlCmd = value;
                RaisePropertyChanged(() => WiFiControlCmd);
            }
        }

        /// <summary>
        /// GNSS控制命令列表
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ControlCommandType>> _gpsControlCmdList;
        /// <summary>
        /// GNSS command options. Its change notification is raised only for GpsControlCmdList,
        /// never for the Wi-Fi list.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ControlCommandType>> GpsControlCmdList
        {
            get { return _gpsControlCmdList; }
            set
            {
                this._gpsControlCmdList = value;
                RaisePropertyChanged(() => GpsControlCmdList);
            }
        }

        /// <summary>
        /// GPS控制命令
        /// </summary>
        private ComboBoxInfoModel<ControlCommandType> _gpsControlCmd;
        /// <summary>
        /// Chosen GNSS command, independent of WiFiControlCmd even though both use
        /// ControlCommandType.
        /// </summary>
        public ComboBoxInfoModel<ControlCommandType> GpsControlCmd
        {
            get { return _gpsControlCmd; }
            set
            {
                this._gpsControlCmd = value;
                RaisePropertyChanged(() => GpsControlCmd);
            }
        }

        /// <summary>
        /// 功耗模式
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<PowerConsumptionMode>> _powerTypeList;
        /// <summary>
        /// Power consumption options. The selection below is kept when this list is replaced.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<PowerConsumptionMode>> PowerTypeList
        {
            get { return _powerTypeList; }
            set
            {
                this._powerTypeList = value;
                RaisePropertyChanged(() => PowerTypeList);
            }
        }

        /// <summary>
        /// 功耗模式
        /// </summary>
        private ComboBoxInfoModel<PowerConsumptionMode> _powerType;
        /// <summary>
        /// Chosen power mode. It is null until assigned.
        /// </summary>
        public ComboBoxInfoModel<PowerConsumptionMode> PowerType
        {
            get { return _powerType; }
            set
            {
                this._powerType = value;
                RaisePropertyChanged(() => PowerType);
            }
        }

        /// <summary>
        /// 蜂窝模式列表
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<WorkModeType>> _catWorkModelList;
        /// <summary>
        /// Written on one line, but it behaves like the multi-line setters: store the value, then
        /// notify CatWorkModelList.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<WorkModeType>> CatWorkModelList
        {
            get { return _catWorkModelList; }
            set { this._catWorkModelList = value; RaisePropertyChanged(() => CatWorkModelList); }
        }

        /// <summary>
        /// 蜂窝模式
        /// </summary>
        private ComboBoxInfoModel<WorkModeType> _catWorkModel;
        /// <summary>
        /// Chosen cellular mode. Nothing checks it against CatWorkModelList.
        /// </summary>
        public ComboBoxInfoModel<WorkModeType> CatWorkModel
        {
            get { return _catWorkModel; }
            set { this._catWorkModel = value; RaisePropertyChanged(() => CatWorkModel); }
        }

        /// <summary>
        /// 模组工作模式列表
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ModuleWorkModel>> _modWorkModelList;
        /// <summary>
        /// Module work mode options, held as ComboBoxInfoModel&lt;ModuleWorkModel&gt; entries.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ModuleWorkModel>> ModWorkModelList
        {
            get { return _modWorkModelList; }
            set { this._modWorkModelList = value; RaisePropertyChanged(() => ModWorkModelList); }
        }

        /// <summary>
        /// 模组工作模式
        /// </summary>
        private ComboBoxInfoModel<ModuleWorkModel> _modWorkModel;
        /// <summary>
        /// Chosen module work mode. It is null until assigned.
        /// </summary>
        public ComboBoxInfoModel<ModuleWorkModel> ModWorkModel
        {
            get { return _modWorkModel; }
            set { this._modWorkModel = value; RaisePropertyChanged(() => ModWorkModel); }
        }

        /// <summary>
        /// LED端口
        /// </summary>
        private int? _ledPort;
        /// <summary>
        /// Nullable, so null means no value was entered, which is distinct from port 0. Reading
        /// .Value while it is null throws InvalidOperationException, so check HasValue or use
        /// GetValueOrDefault first.
        /// </summary>
        public int? LedPort
        {
            get { return _ledPort; }
            set { this._ledPort = value; RaisePropertyChanged(() => LedPort); }
        }

        /// <summary>
        /// 复位端口
        /// </summary>
        private int? _resetPort;
        /// <summary>
        /// Same nullable rules as LedPort. It is independent of ResetGPIO above.
        /// </summary>
        public int? ResetPort
        {
            get { return _resetPort; }
            set { this._resetPort = value; RaisePropertyChanged(() => ResetPort); }
        }

        private NetStatusType currentNetworkStatus;
        /// <summary>
        /// Has no initializer, so it starts at default(NetStatusType), the enum's underlying value
        /// 0. Unlike ForecastTimeType, no named starting member is chosen here.
        /// </summary>
        public NetStatusType CurrentNetworkStatus
        {
            get
            {
                return currentNetworkStatus;
            }
            set
            {
                currentNetworkStatus = value;
                RaisePropertyChanged(() => CurrentNetworkStatus);
            }
        }


        /// <summary>
        /// 上报类型
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ReportModel>> _reportTypeList;
        /// <summary>
        /// Report type options. The collection starts null.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ReportModel>> ReportTypeList
        {
            get { return _reportTypeList; }
            set
            {
                this._reportTypeList = value;
                RaisePropertyChanged(() => ReportTypeList);
            }
        }

        /// <summary>
        /// 上报类型
        /// </summary>
        private ComboBoxInfoModel<ReportModel> _reportType;
        /// <summary>
        /// Chosen report type. Replacing ReportTypeList leaves it as it was.
        /// </summary>
        public ComboBoxInfoModel<ReportModel> ReportType
        {
            get { return _reportType; }
            set
            {
                this._reportType = value;
                RaisePropertyChanged(() => ReportType);
            }
        }

        /// <summary>
        /// 文件传输大小列表
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<int>> _mcuOtaPackSizeList;
        /// <summary>
        /// Options hold plain ints rather than an enum, so any integer can be offered as a size.
        /// Nothing in this class bounds or validates them.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<int>> McuOtaPackSizeList
        {
            get { return _mcuOtaPackSizeList; }
            set
            {
                this._mcuOtaPackSizeList = value;
                RaisePropertyChanged(() => McuOtaPackSizeList);
            }
        }

        /// <summary>
        /// 文件传输大小
        /// </summary>
        private ComboBoxInfoModel<int> _mcuOtaPackSize;
        /// <summary>
        /// Chosen size entry. The int inside it is whatever the list item carried, with no range
        /// check here.
        /// </summary>
        public ComboBoxInfoModel<int> McuOtaPackSize
        {
            get { return _mcuOtaPackSize; }
            set
            {
                this._mcuOtaPackSize = value;

                RaisePropertyChanged(() => McuOtaPackSize);
            }
        }

        /// <summary>
        /// 透传交互协议版本
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ProtocolVersionType>> _transmissionProtocolList;
        /// <summary>
        /// Protocol version options for the transmission settings.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ProtocolVersionType>> TransmissionProtocolList
        {
            get { return _transmissionProtocolList; }
            set { this._transmissionProtocolList = value; RaisePropertyChanged(() => TransmissionProtocolList); }
        }

        /// <summary>
        /// 透传交互协议版本
        /// </summary>
        private ComboBoxInfoModel<ProtocolVersionType> _transmissionProtocol;
        /// <summary>
        /// Chosen protocol version. It is null until assigned.
        /// </summary>
        public ComboBoxInfoModel<ProtocolVersionType> TransmissionProtocol
        {
            get { return _transmissionProtocol; }
            set { this._transmissionProtocol = value; RaisePropertyChanged(() => TransmissionProtocol); }
        }

        /// <summary>
        /// 透传回复通知结果列表
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ResultType>> _transmissionResultList;
        /// <summary>
        /// Uses ResultType, like MesNotifyResultList. PhoneAnswerResList uses NewResultType, so an
        /// entry from one enum's list cannot be assigned to the other's selection without
        /// conversion.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ResultType>> TransmissionResultList
        {
            get { return _transmissionResultList; }
            set { this._transmissionResultList = value; RaisePropertyChanged(() => TransmissionResultList); }
        }

        /// <summary>
        /// 透传回复通知结果
        /// </summary>
        private ComboBoxInfoModel<ResultType> _transmissionResult;
        /// <summary>
        /// Chosen transmission result. Nothing checks it against TransmissionResultList.
        /// </summary>
        public ComboBoxInfoModel<ResultType> TransmissionResult
        {
            get { return _transmissionResult; }
            set { this._transmissionResult = value; RaisePropertyChanged(() => TransmissionResult); }
        }

        /// <summary>
        /// 播报天气列表
        /// </summary>
        private ObservableCollection<CommonCheckModel<string>> _weatherList;
        /// <summary>
        /// Holds CommonCheckModel&lt;string&gt; items instead of ComboBoxInfoModel, and this class
        /// declares no single-selection partner property for it.
        /// </summary>
        public ObservableCollection<CommonCheckModel<string>> WeatherList
        {
            get { return _weatherList; }
            set { this._weatherList = value; RaisePropertyChanged(() => WeatherList); }
        }

        /// <summary>
        /// The only enum property here with an explicit initializer: it starts at
        /// WiFiDoorLockDpTimeType.None instead of the enum's zero default used by
        /// CurrentNetworkStatus.
        /// </summary>
        private WiFiDoorLockDpTimeType _forecastTimeType=WiFiDoorLockDpTimeType.None;
        public WiFiDoorLockDpTimeType ForecastTimeType
        {
            get { return _forecastTimeType; }
            set {  _forecastTimeType = value; RaisePropertyChanged(() => ForecastTimeType); }
        }

        /// <summary>
        /// The initializer of 0 equals the int default. The setter keeps the value at 0 or above.
        /// </summary>
        private int _forecastDays = 0;
        public int ForecastDays
        {
            get { return _forecastDays; }
            set { 
                _forecastDays = value;
                // The clamp runs after the assignment but before the notification, so listeners
                // only ever see a non-negative value. For example, setting -3 stores 0 and raises
                // the change, so a bound field is rewritten to show 0. There is no upper bound, so
                // 500 is kept as given.
                if (_forecastDays < 0) _forecastDays = 0;
                RaisePropertyChanged(() => ForecastDays); 
            }
        }

        /// <summary>
        /// 模组外呼号码
        /// </summary>
        private string _callOutNumber;
        /// <summary>
        /// Stored as a string, so leading zeros and a leading '+' survive, which an integer type
        /// would drop. No format check is made.
        /// </summary>
        public string CallOutNumber
        {
            get { return _callOutNumber; }
            set { this._callOutNumber = value; RaisePropertyChanged(() => CallOutNumber); }
        }

        /// <summary>
        /// 短信通知结果列表
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ResultType>> _mesNotifyResultList;
        /// <summary>
        /// The collection starts null. Its element type matches TransmissionResultList, but the two
        /// lists are separate.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ResultType>> MesNotifyResultList
        {
            get { return _mesNotifyResultList; }
            set { this._mesNotifyResultList = value; RaisePropertyChanged(() => MesNotifyResultList); }
        }

        /// <summary>
        /// 短信通知结果
        /// </summary>
        private ComboBoxInfoModel<ResultType> _mesNotifyResult;
        /// <summary>
        /// Chosen notification result. Replacing MesNotifyResultList does not reset it.
        /// </summary>
        public ComboBoxInfoModel<ResultType> MesNotifyResult
        {
            get { return _mesNotifyResult; }
            set { this._mesNotifyResult = value; RaisePropertyChanged(() => MesNotifyResult); }
        }


        /// <summary>
        /// 短信发送电话
        /// </summary>
        private string _sendPhoneNumber;
        /// <summary>
        /// Phone number as text, stored without validation; empty or null input is accepted.
        /// </summary>
        public string SendPhoneNumber
        {
            get { return _sendPhoneNumber; }
            set { this._sendPhoneNumber = value; RaisePropertyChanged(() => SendPhoneNumber); }
        }

        /// <summary>
        /// 短信发送消息
        /// </summary>
        private string _sendMessage;
        /// <summary>
        /// Message text is stored as given, including empty strings, with no length check here.
        /// </summary>
        public string SendMessage
        {
            get { return _sendMessage; }
            set { this._sendMessage = value; RaisePropertyChanged(() => SendMessage); }
        }


        /// <summary>
        /// 音量类型列表
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<VolumeType>> _volumeTypeList;
        /// <summary>
        /// Volume type options. The numeric level is held separately in Volume.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<VolumeType>> VolumeTypeList
        {
            get { return _volumeTypeList; }
            set { this._volumeTypeList = value; RaisePropertyChanged(() => VolumeTypeList); }
        }

        /// <summary>
        /// 音量类型
        /// </summary>
        private ComboBoxInfoModel<VolumeType> _volumeType;
        /// <summary>
        /// Chosen volume type. It is null until assigned, even if Volume already holds a number.
        /// </summary>
        public ComboBoxInfoModel<VolumeType> VolumeType
        {
            get { return _volumeType; }
            set { this._volumeType = value; RaisePropertyChanged(() => VolumeType); }
        }

        /// <summary>
        /// 音量值
        /// </summary>
        private int _volume;
        /// <summary>
        /// A plain int with no clamp, unlike ForecastDays, so negative or very large values are
        /// stored as given. It is not linked to VolumeType in this class.
        /// </summary>
        public int Volume
        {
            get { return _volume; }
            set { this._volume = value; RaisePropertyChanged(() => Volume); }
        }

        /// <summary>
        /// 自动接听设置结果列表
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<NewResultType>> _phoneAnswerResList;
        /// <summary>
        /// Result options typed by NewResultType rather than ResultType.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<NewResultType>> PhoneAnswerResList
        {
            get { return _phoneAnswerResList; }
            set { this._phoneAnswerResList = value; RaisePropertyChanged(() => PhoneAnswerResList); }
        }

        /// <summary>
        /// 自动接听设置结果
        /// </summary>
        private ComboBoxInfoModel<NewResultType> _phoneAnswerRes;
        /// <summary>
        /// Chosen answer result. Nothing checks it against PhoneAnswerResList.
        /// </summary>
        public ComboBoxInfoModel<NewResultType> PhoneAnswerRes
        {
            get { return _phoneAnswerRes; }
            set { this._phoneAnswerRes = value; RaisePropertyChanged(() => PhoneAnswerRes); }
        }

        /// <summary>
        /// 端口类型列表
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<SDKAudioPortType>> _portList;
        /// <summary>
        /// Audio port options. The collection starts null.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<SDKAudioPortType>> PortList
        {
            get { return _portList; }
            set { this._portList = value; RaisePropertyChanged(() => PortList); }
        }

        /// <summary>
        /// 端口类型
        /// </summary>
        private ComboBoxInfoModel<SDKAudioPortType> _port;
        /// <summary>
        /// Chosen audio port. It is null until assigned.
        /// </summary>
        public ComboBoxInfoModel<SDKAudioPortType> Port
        {
            get { return _port; }
            set { this._port = value; RaisePropertyChanged(() => Port); }
        }

        /// <summary>
        /// 格式类型列表
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<int>> _fileFormatList;
        /// <summary>
        /// Int-valued format options. The SDKAudioFileFormatType dictionary below maps keys 1 to 5
        /// to names, but nothing in this class links the two. Using that dictionary's indexer with
        /// a key outside 1 to 5 throws KeyNotFoundException, while TryGetValue returns false
        /// instead.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<int>> FileFormatList
        {
            get { return _fileFormatList; }
            set { this._fileFormatList = value; RaisePropertyChanged(() => FileFormatList); }
        }

        /// <summary>
        /// 格式类型
        /// </summary>
        private ComboBoxInfoModel<int> _fileFormat;
        /// <summary>
        /// Chosen format entry. Its int is not checked against SDKAudioFileFormatType.
        /// </summary>
        public ComboBoxInfoModel<int> FileFormat
        {
            get { return _fileFormat; }
            set { this._fileFormat = value; RaisePropertyChanged(() => FileFormat); }
        }

        /// <summary>
        /// 控制字类型列表
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<SDKAudioControlType>> _controlWordList;
        /// <summary>
        /// Control word options for audio.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<SDKAudioControlType>> ControlWordList
        {
            get { return _controlWordList; }
            set { this._controlWordList = value; RaisePropertyChanged(() => ControlWordList); }
        }

        /// <summary>
        /// 控制字类型
        /// </summary>
        private ComboBoxInfoModel<SDKAudioControlType> _controlWord;
        /// <summary>
        /// Chosen control word. Replacing ControlWordList leaves it unchanged.
        /// </summary>
        public ComboBoxInfoModel<SDKAudioControlType> ControlWord
        {
            get { return _controlWord; }
            set { this._controlWord = value; RaisePropertyChanged(() => ControlWord); }
        }

        /// <summary>
        /// 音频格式列表
        /// </summary>
        public readonly Dictionary<int, string> SDKAudioFileFormatType = new Dictionary<int, string>()
        {
            { 1, "pcm" },
            { 2, "wavpcm" },
            { 3, "mp3" },
            { 4, "amr-nb" },
            { 5, "amr-wb" }
        };

        /// <summary>
        /// Path text is stored as given. Nothing here checks that the file exists or that the path
        /// is well formed.
        /// </summary>
        private string volumeFilePath;
        public string VolumeFilePath
        {
            get { return volumeFilePath;}
            set { 
                volumeFilePath = value;
                RaisePropertyChanged(() => VolumeFilePath);
            }
        }

    }
}
