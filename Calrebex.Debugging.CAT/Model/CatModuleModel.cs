/*
 * Holds the state of a cellular-module debugging screen as bindable properties, grouped by
 * feature: GNSS switches and power, LBS, WiFi and GPS positioning, network status, weather,
 * real-name inputs, calls, SMS, battery, playback, volume and audio. Most groups pair a collection
 * of combo-box options with the option currently selected, and some add plain text or number
 * fields. Each setter stores the value and then raises a change notification named through a
 * lambda, so a bound view refreshes after every assignment. No setter reads or changes another
 * property, so properties can be assigned in any order. The class never fills its own collections,
 * and they stay null until outside code assigns them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using Calrebex.Debugging.Common.Enum.CAT;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Enum;

namespace Calrebex.Debugging.CAT.Model
{
    /// <summary>
    /// Only stores state. It has no constructor logic and no methods, so any parsing, command
    /// sending or validation for these values happens elsewhere. It keeps the data a view binds to
    /// and nothing more.
    /// </summary>
    public class CatModuleModel : BaseModel
    {
        #region 蜂窝GNSS开关
        /// <summary>
        /// 蜂窝GNSS开关状态
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ResultType>> _gnssSwitchList;
        /// <summary>
        /// Replacing the collection raises a change for this property. Adding or removing items in
        /// the existing ObservableCollection raises only its own CollectionChanged event and not
        /// this notification. Nothing here ties GnssSwitch to this list, so a selection from an old
        /// list can stay after the list is swapped.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ResultType>> GnssSwitchList
        {
            get => _gnssSwitchList;
            set
            {
                _gnssSwitchList = value;
                // The expression form takes the property name from the lambda rather than from a
                // string literal, so renaming the property keeps the notification in step. The
                // event fires on every set, even when the new value equals the old one, because
                // the setter does no equality check.
                RaisePropertyChanged(() => GnssSwitchList);
            }
        }
        /// <summary>
        /// 蜂窝GNSS开关
        /// </summary>
        private ComboBoxInfoModel<ResultType> _gnssSwitch;
        /// <summary>
        /// Starts as null until assigned. A bound combo box with a null selection shows nothing
        /// selected, and code that reads the selected item must allow for that before it
        /// dereferences it.
        /// </summary>
        public ComboBoxInfoModel<ResultType> GnssSwitch
        {
            get => _gnssSwitch;
            set
            {
                _gnssSwitch = value;
                RaisePropertyChanged(() => GnssSwitch);
            }
        }
        #endregion

        #region 获取市电检测开启标志
        /// <summary>
        /// 市电检测状态列表
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<GNSSMainsState>> _getMainsStateList;
        /// <summary>
        /// The item type is ComboBoxInfoModel over GNSSMainsState rather than ResultType, so this
        /// list and its selection cannot be mixed with the other GNSS result lists even though
        /// their names look alike.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<GNSSMainsState>> GetMainsStateList
        {
            get => _getMainsStateList;
            set
            {
                _getMainsStateList = value;
                RaisePropertyChanged(() => GetMainsStateList);
            }
        }
        /// <summary>
        /// 市电检测状态
        /// </summary>
        private ComboBoxInfoModel<GNSSMainsState> _getMainsState;
        /// <summary>
        /// The name starts with "Get", but this is plain stored state like the others. Reading it
        /// triggers no query, and assigning it only stores the value and notifies.
        /// </summary>
        public ComboBoxInfoModel<GNSSMainsState> GetMainsState
        {
            get => _getMainsState;
            set
            {
                _getMainsState = value;
                RaisePropertyChanged(() => GetMainsState);
            }
        }
        #endregion

        #region 蜂窝GNSS主供电状态
        /// <summary>
        /// 蜂窝GNSS主供电状态点击状态
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ResultType>> _gnssMainPowerStateList;
        /// <summary>
        /// Uses the same shape as GnssSwitchList, a ResultType option list with a matching
        /// selection below. Keeping the two as separate properties lets each combo box hold its own
        /// option set and selection.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ResultType>> GnssMainPowerStateList
        {
            get => _gnssMainPowerStateList;
            set
            {
                _gnssMainPowerStateList = value;
                RaisePropertyChanged(() => GnssMainPowerStateList);
            }
        }
        /// <summary>
        /// 蜂窝GNSS主供电状态
        /// </summary>
        private ComboBoxInfoModel<ResultType> _gnssMainPowerState;
        public ComboBoxInfoModel<ResultType> GnssMainPowerState
        {
            get => _gnssMainPowerState;
            set
            {
                _gnssMainPowerState = value;
                RaisePropertyChanged(() => GnssMainPowerState);
            }
        }
        #endregion

        #region LBS位置信息
        /// <summary>
        /// LBS位置信息
        /// </summary>
        private string _lbsPositionInfo;
        /// <summary>
        /// Free text with no format check. Null, empty or any other string is accepted and passed
        /// to the view as given.
        /// </summary>
        public string LBSPositionInfo
        {
            get => _lbsPositionInfo;
            set
            {
                _lbsPositionInfo = value;
                RaisePropertyChanged(() => LBSPositionInfo);
            }
        }
        /// <summary>
        /// LBS定位状态
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ResultType>> _LBSPositionStatusList;
        /// <summary>
        /// The field names in this region keep the LBS casing, unlike the camel-case fields
        /// elsewhere. Only the private fields differ, and the public property names follow the
        /// usual pattern.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ResultType>> LBSPositionStatusList
        {
            get => _LBSPositionStatusList;
            set
            {
                _LBSPositionStatusList = value;
                RaisePropertyChanged(() => LBSPositionStatusList);
            }
        }
        private ComboBoxInfoModel<ResultType> _LBSPositionStatus;
        /// <summary>
        /// Current LBS status selection. It is independent of LBSPositionInfo, so setting one does
        /// not clear or update the other.
        /// </summary>
        public ComboBoxInfoModel<ResultType> LBSPositionStatus
        {
            get => _LBSPositionStatus;
            set
            {
                _LBSPositionStatus = value;
                RaisePropertyChanged(() => LBSPositionStatus);
            }
        }
        #endregion

        #region GNSS功能类型
        /// <summary>
        /// GNSS功能类型
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ResultType>> _gpsFuncTypeList;
        /// <summary>
        /// Despite the GNSS comment, the property is named with Gps, and a separate
        /// GpsFuncStatusList exists in the GPS position region. The two are distinct properties
        /// with separate backing fields, and changing one does not affect the other.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ResultType>> GpsFuncTypeList
        {
            get => _gpsFuncTypeList;
            set
            {
                _gpsFuncTypeList = value;
                RaisePropertyChanged(() => GpsFuncTypeList);
            }
        }
        /// <summary>
        /// GNSS功能类型
        /// </summary>
        private ComboBoxInfoModel<ResultType> _gpsFuncType;
        public ComboBoxInfoModel<ResultType> GpsFuncType
        {
            get => _gpsFuncType;
            set
            {
                _gpsFuncType = value;
                RaisePropertyChanged(() => GpsFuncType);
            }
        }
        #endregion

        #region 功能类型返回的信号强度
        private int _moduleFuncSignalStrength;
        /// <summary>
        /// A plain int with no range check. Any value, including zero or a negative one, is stored
        /// and shown, and it starts at 0 until assigned.
        /// </summary>
        public int ModuleFuncSignalStrength
        {
            get => _moduleFuncSignalStrength;
            set
            {
                _moduleFuncSignalStrength = value;
                RaisePropertyChanged(() => ModuleFuncSignalStrength);
            }
        }
        #endregion

        #region 校准功能

        /// <summary>
        /// 校准功能
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ModuleFunctionCalibrate>> _calibrateList;
        /// <summary>
        /// The option type is ModuleFunctionCalibrate, an enum-typed item distinct from ResultType.
        /// A binding that expects ResultType items cannot use this list directly.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ModuleFunctionCalibrate>> CalibrateList
        {
            get => _calibrateList;
            set
            {
                _calibrateList = value;
                RaisePropertyChanged(() => CalibrateList);
            }
        }
        /// <summary>
        /// 校准功能
        /// </summary>
        private ComboBoxInfoModel<ModuleFunctionCalibrate> _calibrate;
        /// <summary>
        /// Holds the chosen calibration option. It is not checked against CalibrateList, so it may
        /// hold an item that is not in the current list.
        /// </summary>
        public ComboBoxInfoModel<ModuleFunctionCalibrate> Calibrate
        {
            get => _calibrate;
            set
            {
                _calibrate = value;
                RaisePropertyChanged(() => Calibrate);
            }
        }
        #endregion

        #region 授权功能

        /// <summary>
        /// 授权功能
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ModuleFunctionAuth>> _authList;
        /// <summary>
        /// Uses the same pairing pattern with ModuleFunctionAuth items. The collection and the
        /// selection are set independently.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ModuleFunctionAuth>> AuthList
        {
            get => _authList;
            set
            {
                _authList = value;
                RaisePropertyChanged(() => AuthList);
            }
        }
        /// <summary>
        /// 授权功能
        /// </summary>
        private ComboBoxInfoModel<ModuleFunctionAuth> _auth;
        public ComboBoxInfoModel<ModuleFunctionAuth> Auth
        {
            get => _auth;
            set
            {
                _auth = value;
                RaisePropertyChanged(() => Auth);
            }
        }
        #endregion

        #region SIM检测
        /// <summary>
        /// SIM卡检测
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ModuleFunctionSIM>> _simDetectList;
        /// <summary>
        /// Option items are typed by ModuleFunctionSIM. The list starts null, so a view bound
        /// before assignment has no entries to show.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ModuleFunctionSIM>> SIMDetectList
        {
            get => _simDetectList;
            set
            {
                _simDetectList = value;
                RaisePropertyChanged(() => SIMDetectList);
            }
        }
        /// <summary>
        /// SIM卡检测
        /// </summary>
        private ComboBoxInfoModel<ModuleFunctionSIM> _simDetect;
        public ComboBoxInfoModel<ModuleFunctionSIM> SIMDetect
        {
            get => _simDetect;
            set
            {
                _simDetect = value;
                RaisePropertyChanged(() => SIMDetect);
            }
        }
        #endregion

        #region GPS重启类型
        /// <summary>
        /// GPS重启类型
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ResultType>> _gpsResetStatusList;
        /// <summary>
        /// Holds ResultType items, so selections here carry the same result type as several other
        /// groups. Each group keeps its own list instance property, which lets one view change
        /// without touching another.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ResultType>> GPSResetStatusList
        {
            get => _gpsResetStatusList;
            set
            {
                _gpsResetStatusList = value;
                RaisePropertyChanged(() => GPSResetStatusList);
            }
        }
        /// <summary>
        /// GPS重启类型
        /// </summary>
        private ComboBoxInfoModel<ResultType> _gpsResetStatus;
        public ComboBoxInfoModel<ResultType> GPSResetStatus
        {
            get => _gpsResetStatus;
            set
            {
                _gpsResetStatus = value;
                RaisePropertyChanged(() => GPSResetStatus);
            }
        }
        #endregion

        #region WIFI位置信息
        /// <summary>
        /// WIFI位置信息
        /// </summary>
        private string _wifiPositionInfo;
        /// <summary>
        /// Stored as given, with no parsing. ApInfoNum below is a separate field and is not derived
        /// from this text.
        /// </summary>
        public string WiFiPositionInfo
        {
            get => _wifiPositionInfo;
            set
            {
                _wifiPositionInfo = value;
                RaisePropertyChanged(() => WiFiPositionInfo);
            }
        }
        /// <summary>
        /// ApInfo数量
        /// </summary>
        private int _apInfoNum;
        /// <summary>
        /// Starts at 0. Nothing here keeps it equal to any count inside WiFiPositionInfo, so the
        /// two can disagree unless the caller sets both.
        /// </summary>
        public int ApInfoNum
        {
            get => _apInfoNum;
            set
            {
                _apInfoNum = value;
                RaisePropertyChanged(() => ApInfoNum);
            }
        }
        #endregion

        #region 工作功能
        /// <summary>
        /// WIFI工作功能
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ResultType>> _wifiFuncStatusList;
        /// <summary>
        /// The property spells WiFi with a capital F, but the selected item below is named
        /// WifiFuncStatus. Bindings must use each property's exact name, because notifications are
        /// raised per property name.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ResultType>> WiFiFuncStatusList
        {
            get => _wifiFuncStatusList;
            set
            {
                _wifiFuncStatusList = value;
                RaisePropertyChanged(() => WiFiFuncStatusList);
            }
        }
        private ComboBoxInfoModel<ResultType> _wifiFuncStatus;
        /// <summary>
        /// Name casing differs from WiFiFuncStatusList, and a binding path written as
        /// WiFiFuncStatus would not resolve to this property.
        /// </summary>
        public ComboBoxInfoModel<ResultType> WifiFuncStatus
        {
            get => _wifiFuncStatus;
            set
            {
                _wifiFuncStatus = value;
                RaisePropertyChanged(() => WifiFuncStatus);
            }
        }
        #endregion

        #region GPS速度
        /// <summary>
        /// GPS速度
        /// </summary>
        private int _gpsSpeed;
        /// <summary>
        /// Integer speed with no unit conversion and no bounds, and it starts at 0 until set.
        /// </summary>
        public int GpsSpeed
        {
            get => _gpsSpeed;
            set
            {
                _gpsSpeed = value;
                RaisePropertyChanged(() => GpsSpeed);
            }
        }
        /// <summary>
        /// GPS速度状态
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ResultType>> _gpsSpeedStatusList;
        /// <summary>
        /// Status options for the speed reading. The selection is stored separately in
        /// GpsSpeedStatus and is not computed from GpsSpeed.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ResultType>> GpsSpeedStatusList
        {
            get => _gpsSpeedStatusList;
            set
            {
                _gpsSpeedStatusList = value;
                RaisePropertyChanged(() => GpsSpeedStatusList);
            }
        }
        private ComboBoxInfoModel<ResultType> _gpsSpeedStatus;
        public ComboBoxInfoModel<ResultType> GpsSpeedStatus
        {
            get => _gpsSpeedStatus;
            set
            {
                _gpsSpeedStatus = value;
                RaisePropertyChanged(() => GpsSpeedStatus);
            }
        }
        #endregion

        #region GPS信号强度
        /// <summary>
        /// GPS信号强度
        /// </summary>
        private int _gpsSignalStrength;
        /// <summary>
        /// A plain int defaulting to 0. It is independent of SignalStrength further down, which
        /// defaults to 1, and of ModuleFuncSignalStrength.
        /// </summary>
        public int GpsSignalStrength
        {
            get => _gpsSignalStrength;
            set
            {
                _gpsSignalStrength = value;
                RaisePropertyChanged(() => GpsSignalStrength);
            }
        }
        /// <summary>
        /// 信号强度状态
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ResultType>> _signalStrenStatusList;
        /// <summary>
        /// The name is abbreviated as SignalStren, which keeps this pair apart from
        /// SignalStrengthResultList and SignalStrengthResult in the network region.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ResultType>> SignalStrenStatusList
        {
            get => _signalStrenStatusList;
            set
            {
                _signalStrenStatusList = value;
                RaisePropertyChanged(() => SignalStrenStatusList);
            }
        }
        /// <summary>
        /// 信号强度状态
        /// </summary>
        private ComboBoxInfoModel<ResultType> _signalStrenStatus;
        public ComboBoxInfoModel<ResultType> SignalStrenStatus
        {
            get => _signalStrenStatus;
            set
            {
                _signalStrenStatus = value;
                RaisePropertyChanged(() => SignalStrenStatus);
            }
        }

        #endregion

        #region GPS位置信息
        /// <summary>
        /// GPS位置信息
        /// </summary>
        private string _gpsPositionInfo;
        /// <summary>
        /// Free-form position text with no format enforced. It is set and read as a whole string.
        /// </summary>
        public string GpsPositionInfo
        {
            get => _gpsPositionInfo;
            set
            {
                _gpsPositionInfo = value;
                RaisePropertyChanged(() => GpsPositionInfo);
            }
        }
        /// <summary>
        /// GPS位置信息状态
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ResultType>> _gpsInfoStatusList;
        /// <summary>
        /// Status options for the GPS position reading. As with the other pairs, only the
        /// whole-collection assignment raises PropertyChanged for this property.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ResultType>> GpsInfoStatusList
        {
            get => _gpsInfoStatusList;
            set
            {
                _gpsInfoStatusList = value;
                RaisePropertyChanged(() => GpsInfoStatusList);
            }
        }
        private ComboBoxInfoModel<ResultType> _gpsInfoStatus;
        public ComboBoxInfoModel<ResultType> GpsInfoStatus
        {
            get => _gpsInfoStatus;
            set
            {
                _gpsInfoStatus = value;
                RaisePropertyChanged(() => GpsInfoStatus);
            }
        }
        /// <summary>
        /// GPS功能类型
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ResultType>> _gpsFuncStatusList;
        /// <summary>
        /// Not the same property as GpsFuncTypeList. Both hold ResultType items, but they have
        /// separate backing fields and separate notifications.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ResultType>> GpsFuncStatusList
        {
            get => _gpsFuncStatusList;
            set
            {
                _gpsFuncStatusList = value;
                RaisePropertyChanged(() => GpsFuncStatusList);
            }
        }
        private ComboBoxInfoModel<ResultType> _gpsFuncStatus;
        public ComboBoxInfoModel<ResultType> GpsFuncStatus
        {
            get => _gpsFuncStatus;
            set
            {
                _gpsFuncStatus = value;
                RaisePropertyChanged(() => GpsFuncStatus);
            }
        }
        #endregion

        #region CAT工作模式

        /// <summary>
        /// CAT工作模式
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<WorkModeType>> _catWorkModelList;
        /// <summary>
        /// WorkModeType items. The property and field use "Model" in their names, but the items are
        /// work-mode values.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<WorkModeType>> CatWorkModelList
        {
            get => _catWorkModelList;
            set
            {
                _catWorkModelList = value;
                RaisePropertyChanged(() => CatWorkModelList);
            }
        }
        /// <summary>
        /// CAT工作模式
        /// </summary>
        private ComboBoxInfoModel<WorkModeType> _catWorkModel;
        public ComboBoxInfoModel<WorkModeType> CatWorkModel
        {
            get => _catWorkModel;
            set
            {
                _catWorkModel = value;
                RaisePropertyChanged(() => CatWorkModel);
            }
        }

        #endregion

        #region 设置网络状态

        /// <summary>
        /// 设置网络状态
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<NetStatusType>> _netStatusList;
        /// <summary>
        /// Items are NetStatusType. GetNetStatusList in the next region has the same item type but
        /// is a separate collection, so one can be replaced without affecting the other.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<NetStatusType>> NetStatusList
        {
            get => _netStatusList;
            set
            {
                _netStatusList = value;
                RaisePropertyChanged(() => NetStatusList);
            }
        }
        /// <summary>
        /// 设置网络状态
        /// </summary>
        private ComboBoxInfoModel<NetStatusType> _netStatus;
        public ComboBoxInfoModel<NetStatusType> NetStatus
        {
            get => _netStatus;
            set
            {
                _netStatus = value;
                RaisePropertyChanged(() => NetStatus);
            }
        }


        /// <summary>
        /// 设置结果
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ResultType>> _setResultList;
        /// <summary>
        /// Result options for the set-network operation. Only the property name ties it to this
        /// region, and nothing links it to NetStatus in code.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ResultType>> SetResultList
        {
            get => _setResultList;
            set
            {
                _setResultList = value;
                RaisePropertyChanged(() => SetResultList);
            }
        }
        /// <summary>
        /// 设置结果
        /// </summary>
        private ComboBoxInfoModel<ResultType> _setResult;
        public ComboBoxInfoModel<ResultType> SetResult
        {
            get => _setResult;
            set
            {
                _setResult = value;
                RaisePropertyChanged(() => SetResult);
            }
        }
        /// <summary>
        /// 内存大小
        /// </summary>
        private int _memorySize;
        /// <summary>
        /// An int, so values above int.MaxValue cannot be held. No unit is applied here and no
        /// range is checked, and the value starts at 0.
        /// </summary>
        public int MemorySize
        {
            get => _memorySize;
            set
            {
                _memorySize = value;
                RaisePropertyChanged(() => MemorySize);
            }
        }
        #endregion

        #region 获取网络状态
        /// <summary>
        /// 获取网络状态
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<NetStatusType>> _getNetStatusList;
        /// <summary>
        /// A separate list from NetStatusList even though both hold NetStatusType items. This lets
        /// the set and get views keep different option sets or selections.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<NetStatusType>> GetNetStatusList
        {
            get => _getNetStatusList;
            set
            {
                _getNetStatusList = value;
                RaisePropertyChanged(() => GetNetStatusList);
            }
        }
        /// <summary>
        /// 获取网络状态
        /// </summary>
        private ComboBoxInfoModel<NetStatusType> _getNetStatus;
        public ComboBoxInfoModel<NetStatusType> GetNetStatus
        {
            get => _getNetStatus;
            set
            {
                _getNetStatus = value;
                RaisePropertyChanged(() => GetNetStatus);
            }
        }


        /// <summary>
        /// 信号结果
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ResultType>> _signalStrengthResultList;
        /// <summary>
        /// Result options for the network and signal query. The selected item is kept in
        /// SignalStrengthResult.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ResultType>> SignalStrengthResultList
        {
            get => _signalStrengthResultList;
            set
            {
                _signalStrengthResultList = value;
                RaisePropertyChanged(() => SignalStrengthResultList);
            }
        }
        /// <summary>
        /// 信号结果
        /// </summary>
        private ComboBoxInfoModel<ResultType> _signalStrengthResult;
        public ComboBoxInfoModel<ResultType> SignalStrengthResult
        {
            get => _signalStrengthResult;
            set
            {
                _signalStrengthResult = value;
                RaisePropertyChanged(() => SignalStrengthResult);
            }
        }


        /// <summary>
        /// The only int here with a nonzero initial value. A freshly constructed model reports 1
        /// instead of 0, so a view shows 1 before any reading is assigned.
        /// </summary>
        private int _signalStrength = 1;
        /// <summary>
        /// 信号强度
        /// </summary>
        public int SignalStrength
        {
            get => _signalStrength;
            set
            {
                _signalStrength = value;
                RaisePropertyChanged(() => SignalStrength);
            }
        }
        #endregion

        #region 天气服务（通过Open API）
        /// <summary>
        /// 天气服务（通过Open API）
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ResultType>> _openWeatherResultList;
        /// <summary>
        /// Result options for the Open API weather request. OpenWeatherErrList below holds a
        /// separate OpenWeatherErrType item list for the error reason.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ResultType>> OpenWeatherResultList
        {
            get => _openWeatherResultList;
            set
            {
                _openWeatherResultList = value;
                RaisePropertyChanged(() => OpenWeatherResultList);
            }
        }
        /// <summary>
        /// 结果
        /// </summary>
        private ComboBoxInfoModel<ResultType> _openWeatherResult;
        public ComboBoxInfoModel<ResultType> OpenWeatherResult
        {
            get => _openWeatherResult;
            set
            {
                _openWeatherResult = value;
                RaisePropertyChanged(() => OpenWeatherResult);
            }
        }

        /// <summary>
        /// 错误原因
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<OpenWeatherErrType>> _openWeatherErrList;
        /// <summary>
        /// Error-reason options typed by OpenWeatherErrType, which differs from SendWeatherErrType
        /// in the command-based weather region. The two error lists cannot share items.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<OpenWeatherErrType>> OpenWeatherErrList
        {
            get => _openWeatherErrList;
            set
            {
                _openWeatherErrList = value;
                RaisePropertyChanged(() => OpenWeatherErrList);
            }
        }
        /// <summary>
        /// 错误原因
        /// </summary>
        private ComboBoxInfoModel<OpenWeatherErrType> _openWeatherErr;
        public ComboBoxInfoModel<OpenWeatherErrType> OpenWeatherErr
        {
            get => _openWeatherErr;
            set
            {
                _openWeatherErr = value;
                RaisePropertyChanged(() => OpenWeatherErr);
            }
        }
        #endregion

        #region 天气服务（通过发送指令）
        /// <summary>
        /// 发送指令
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ResultType>> _sendWeatherResultList;
        /// <summary>
        /// Result options for weather requested by command. The matching error reason is kept in
        /// SendWeatherErrList and SendWeatherErr.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ResultType>> SendWeatherResultList
        {
            get => _sendWeatherResultList;
            set
            {
                _sendWeatherResultList = value;
                RaisePropertyChanged(() => SendWeatherResultList);
            }
        }
        /// <summary>
        /// 结果
        /// </summary>
        private ComboBoxInfoModel<ResultType> _sendWeatherResult;
        public ComboBoxInfoModel<ResultType> SendWeatherResult
        {
            get => _sendWeatherResult;
            set
            {
                _sendWeatherResult = value;
                RaisePropertyChanged(() => SendWeatherResult);
            }
        }
        /// <summary>
        /// 错误原因
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<SendWeatherErrType>> _sendWeatherErrList;
        /// <summary>
        /// Holds SendWeatherErrType items. It is set independently of SendWeatherResult, so an
        /// error reason can stay selected while the result shows something else.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<SendWeatherErrType>> SendWeatherErrList
        {
            get => _sendWeatherErrList;
            set
            {
                _sendWeatherErrList = value;
                RaisePropertyChanged(() => SendWeatherErrList);
            }
        }
        /// <summary>
        /// 错误原因
        /// </summary>
        private ComboBoxInfoModel<SendWeatherErrType> _sendWeatherErr;
        public ComboBoxInfoModel<SendWeatherErrType> SendWeatherErr
        {
            get => _sendWeatherErr;
            set
            {
                _sendWeatherErr = value;
                RaisePropertyChanged(() => SendWeatherErr);
            }
        }
        /// <summary>
        /// Starts with a fixed non-empty place name, so the location fields show a value before the
        /// user types anything. Province, City and DistrictAndCounty are separate strings with no
        /// consistency check between them.
        /// </summary>
        private string _districtAndCounty="西湖区";
        public string DistrictAndCounty
        {
            get => _districtAndCounty;
            set
            {
                _districtAndCounty = value;
                RaisePropertyChanged(() => DistrictAndCounty);
            }
        }
        /// <summary>
        /// Also starts with a fixed name. Changing it does not reset or check DistrictAndCounty or
        /// Province.
        /// </summary>
        private string _city="杭州";
        public string City
        {
            get => _city;
            set
            {
                _city = value;
                RaisePropertyChanged(() => City);
            }
        }
        /// <summary>
        /// Holds the broadest level of the three location fields and starts preset. Any string,
        /// including null or empty, can be assigned.
        /// </summary>
        private string _province= "浙江";
        public string Province
        {
            get => _province;
            set
            {
                _province = value;
                RaisePropertyChanged(() => Province);
            }
        }
        #endregion
        #region 实名认证
        /// <summary>
        /// IMSI输入值
        /// </summary>
        private string inputIMSI;
        /// <summary>
        /// IMSI输入值
        /// </summary>
        public string InputIMSI
        {
            // The backing field has no underscore prefix, unlike most fields in this class, but it
            // behaves the same way. The input is kept as a string, so leading zeros and length
            // survive untouched. No format or length check is done.
            get => inputIMSI;
            set
            {
                inputIMSI = value;
                RaisePropertyChanged(() => InputIMSI);
            }
        }
        /// <summary>
        /// IMEI输入值
        /// </summary>
        private string inputIMEI;
        /// <summary>
        /// IMEI输入值
        /// </summary>
        public string InputIMEI
        {
            // Stored as typed with no digit or length check, and it starts null.
            get => inputIMEI;
            set
            {
                inputIMEI = value;
                RaisePropertyChanged(() => InputIMEI);
            }
        }
        /// <summary>
        /// IMCI输入值
        /// </summary>
        private string inputIMCI;
        /// <summary>
        /// IMCI输入值
        /// </summary>
        public string InputIMCI
        {
            // Another unchecked input string that starts null. It sits next to InputIMSI and
            // InputIMEI, but nothing links the three.
            get => inputIMCI;
            set
            {
                inputIMCI = value;
                RaisePropertyChanged(() => InputIMCI);
            }
        }
        #endregion

        #region 挂断
        /// <summary>
        /// 来电号码
        /// </summary>
        private string _incomingPhoneNum;
        /// <summary>
        /// 来电号码
        /// </summary>
        public string IncomingPhoneNum
        {
            // Kept as a string rather than a number, so prefixes such as + and leading zeros are
            // kept. Null until set.
            get => _incomingPhoneNum;
            set
            {
                _incomingPhoneNum = value;
                RaisePropertyChanged(() => IncomingPhoneNum);
            }
        }

        /// <summary>
        /// 挂断结果
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ResultType>> _exhaleResultList;
        /// <summary>
        /// ResultType items, although the call-answer and hang-up lists below use NewResultType. A
        /// combo box template written for one item type may not suit the other.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ResultType>> ExhaleResultList
        {
            get => _exhaleResultList;
            set
            {
                _exhaleResultList = value;
                RaisePropertyChanged(() => ExhaleResultList);
            }
        }
        /// <summary>
        /// 挂断结果
        /// </summary>
        private ComboBoxInfoModel<ResultType> _exhaleResult;
        public ComboBoxInfoModel<ResultType> ExhaleResult
        {
            get => _exhaleResult;
            set
            {
                _exhaleResult = value;
                RaisePropertyChanged(() => ExhaleResult);
            }
        }

        /// <summary>
        /// 接听结果
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<NewResultType>> _phoneAnswerResList;
        /// <summary>
        /// Answer-result options of type NewResultType. The selection is kept in PhoneAnswerRes.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<NewResultType>> PhoneAnswerResList
        {
            get => _phoneAnswerResList;
            set
            {
                _phoneAnswerResList = value;
                RaisePropertyChanged(() => PhoneAnswerResList);
            }
        }
        /// <summary>
        /// 接听结果
        /// </summary>
        private ComboBoxInfoModel<NewResultType> _phoneAnswerRes;
        public ComboBoxInfoModel<NewResultType> PhoneAnswerRes
        {
            get => _phoneAnswerRes;
            set
            {
                _phoneAnswerRes = value;
                RaisePropertyChanged(() => PhoneAnswerRes);
            }
        }

        /// <summary>
        /// 挂断结果
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<NewResultType>> _hangUpResultList;
        /// <summary>
        /// Uses NewResultType, while ExhaleResultList in the same region, which carries the same
        /// summary comment, uses ResultType. They are distinct properties.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<NewResultType>> HangUpResultList
        {
            get => _hangUpResultList;
            set
            {
                _hangUpResultList = value;
                RaisePropertyChanged(() => HangUpResultList);
            }
        }
        /// <summary>
        /// 挂断结果
        /// </summary>
        private ComboBoxInfoModel<NewResultType> _hangUpResult;
        public ComboBoxInfoModel<NewResultType> HangUpResult
        {
            get => _hangUpResult;
            set
            {
                _hangUpResult = value;
                RaisePropertyChanged(() => HangUpResult);
            }
        }
        /// <summary>
        /// 状态查询结果
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<PhoneStateQueryType>> _stateQueryResultList;
        /// <summary>
        /// Items typed by PhoneStateQueryType, an enum-typed list unlike the plain result lists in
        /// this region.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<PhoneStateQueryType>> StateQueryResultList
        {
            get => _stateQueryResultList;
            set
            {
                _stateQueryResultList = value;
                RaisePropertyChanged(() => StateQueryResultList);
            }
        }
        /// <summary>
        /// 状态查询结果
        /// </summary>
        private ComboBoxInfoModel<PhoneStateQueryType> _stateQueryResult;
        public ComboBoxInfoModel<PhoneStateQueryType> StateQueryResult
        {
            get => _stateQueryResult;
            set
            {
                _stateQueryResult = value;
                RaisePropertyChanged(() => StateQueryResult);
            }
        }
        #endregion

        #region 发短信
        /// <summary>
        /// 电话号码
        /// </summary>
        private string _phoneNumber;
        /// <summary>
        /// 电话号码
        /// </summary>
        public string PhoneNumber
        {
            // The destination number, kept as a string with no validation. It is separate from
            // IncomingPhoneNum.
            get => _phoneNumber;
            set
            {
                _phoneNumber = value;
                RaisePropertyChanged(() => PhoneNumber);
            }
        }

        /// <summary>
        /// Set to the local clock time when the model is constructed, not when the message is sent.
        /// It stays at that value until the setter is called.
        /// </summary>
        private DateTime _sMSTime = DateTime.Now;
        /// <summary>
        /// 短信发送时间
        /// </summary>
        public DateTime SMSTime
        {
            get => _sMSTime;
            set
            {
                _sMSTime = value;
                RaisePropertyChanged(() => SMSTime);
            }
        }

        /// <summary>
        /// 短信内容
        /// </summary>
        private string _message;
        /// <summary>
        /// 短信内容
        /// </summary>
        public string Message
        {
            // Message text is not length-checked or encoded here. Any splitting or encoding of
            // long or non-ASCII text would need to happen where the message is sent.
            get => _message;
            set
            {
                _message = value;
                RaisePropertyChanged(() => Message);
            }
        }
        /// <summary>
        /// 发送短信结果
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ResultType>> _sendSMSResultList;
        /// <summary>
        /// Result options for sending an SMS. The chosen item is kept separately in SendSMSResult.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ResultType>> SendSMSResultList
        {
            get => _sendSMSResultList;
            set
            {
                _sendSMSResultList = value;
                RaisePropertyChanged(() => SendSMSResultList);
            }
        }
        /// <summary>
        /// 发送短信结果
        /// </summary>
        private ComboBoxInfoModel<ResultType> _sendSMSResult;
        public ComboBoxInfoModel<ResultType> SendSMSResult
        {
            get => _sendSMSResult;
            set
            {
                _sendSMSResult = value;
                RaisePropertyChanged(() => SendSMSResult);
            }
        }
        #endregion

        #region 电量获取

        /// <summary>
        /// 电池电量
        /// </summary>
        private int _batteryPower;
        /// <summary>
        /// 电池电量
        /// </summary>
        public int BatteryPower
        {
            // An int with no clamp. Values outside a 0–100 range are not rejected here, and the
            // value starts at 0.
            get => _batteryPower;
            set
            {
                _batteryPower = value;
                RaisePropertyChanged(() => BatteryPower);
            }
        }

        /// <summary>
        /// 充电状态
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ChargeStatusType>> _chargeStatusList;
        /// <summary>
        /// ChargeStatusType items. The charge status selection is independent of BatteryPower, so
        /// the two are not kept consistent automatically.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ChargeStatusType>> ChargeStatusList
        {
            get => _chargeStatusList;
            set
            {
                _chargeStatusList = value;
                RaisePropertyChanged(() => ChargeStatusList);
            }
        }
        /// <summary>
        /// 充电状态
        /// </summary>
        private ComboBoxInfoModel<ChargeStatusType> _chargeStatus;
        public ComboBoxInfoModel<ChargeStatusType> ChargeStatus
        {
            get => _chargeStatus;
            set
            {
                _chargeStatus = value;
                RaisePropertyChanged(() => ChargeStatus);
            }
        }
        #endregion

        #region 播放

        /// <summary>
        /// 播放状态
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<AudioPlayStateType>> _playStatusList;
        /// <summary>
        /// AudioPlayStateType items. PlayResultList below holds NewResultType items for the
        /// outcome.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<AudioPlayStateType>> PlayStatusList
        {
            get => _playStatusList;
            set
            {
                _playStatusList = value;
                RaisePropertyChanged(() => PlayStatusList);
            }
        }
        /// <summary>
        /// 播放状态
        /// </summary>
        private ComboBoxInfoModel<AudioPlayStateType> _playStatus;
        public ComboBoxInfoModel<AudioPlayStateType> PlayStatus
        {
            get => _playStatus;
            set
            {
                _playStatus = value;
                RaisePropertyChanged(() => PlayStatus);
            }
        }
        /// <summary>
        /// 播放结果
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<NewResultType>> _playResultList;
        /// <summary>
        /// Playback outcome options. They are separate from PlayStatus, so a state and a result can
        /// each be selected on their own.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<NewResultType>> PlayResultList
        {
            get => _playResultList;
            set
            {
                _playResultList = value;
                RaisePropertyChanged(() => PlayResultList);
            }
        }
        /// <summary>
        /// 播放结果
        /// </summary>
        private ComboBoxInfoModel<NewResultType> _playResult;
        public ComboBoxInfoModel<NewResultType> PlayResult
        {
            get => _playResult;
            set
            {
                _playResult = value;
                RaisePropertyChanged(() => PlayResult);
            }
        }
        #endregion

        #region 音量设置
        /// <summary>
        /// 音量类型
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<VolumeType>> _volumeTypeList;
        /// <summary>
        /// The options are typed by a VolumeType enum, and the property below is also named
        /// VolumeType. Inside this class, the unqualified name VolumeType in a member body would
        /// refer to that property rather than to the enum.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<VolumeType>> VolumeTypeList
        {
            get => _volumeTypeList;
            set
            {
                _volumeTypeList = value;
                RaisePropertyChanged(() => VolumeTypeList);
            }
        }
        /// <summary>
        /// 音量类型
        /// </summary>
        private ComboBoxInfoModel<VolumeType> _volumeType;
        /// <summary>
        /// A property with the same name as its item's enum type. Code in this class that needs the
        /// enum type must qualify it to avoid resolving to this property.
        /// </summary>
        public ComboBoxInfoModel<VolumeType> VolumeType
        {
            get => _volumeType;
            set
            {
                _volumeType = value;
                RaisePropertyChanged(() => VolumeType);
            }
        }
        /// <summary>
        /// 音量设置结果
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<NewResultType>> _volumeSetResultList;
        /// <summary>
        /// Result options for a volume change, of type NewResultType. The selection is kept in
        /// VolumeSetResult.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<NewResultType>> VolumeSetResultList
        {
            get => _volumeSetResultList;
            set
            {
                _volumeSetResultList = value;
                RaisePropertyChanged(() => VolumeSetResultList);
            }
        }
        /// <summary>
        /// 音量设置结果
        /// </summary>
        private ComboBoxInfoModel<NewResultType> _volumeSetResult;
        public ComboBoxInfoModel<NewResultType> VolumeSetResult
        {
            get => _volumeSetResult;
            set
            {
                _volumeSetResult = value;
                RaisePropertyChanged(() => VolumeSetResult);
            }
        }
        #endregion

        #region 音频相关
        /// <summary>
        /// 端口
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<SDKAudioPortType>> _portList;
        /// <summary>
        /// SDKAudioPortType items for choosing an audio port. The list starts null until assigned.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<SDKAudioPortType>> PortList
        {
            get => _portList;
            set
            {
                _portList = value;
                RaisePropertyChanged(() => PortList);
            }
        }
        /// <summary>
        /// 端口
        /// </summary>
        private ComboBoxInfoModel<SDKAudioPortType> _port;
        public ComboBoxInfoModel<SDKAudioPortType> Port
        {
            get => _port;
            set
            {
                _port = value;
                RaisePropertyChanged(() => Port);
            }
        }

        /// <summary>
        /// Maps the integer values used by FileFormatList and FileFormat to format names, for keys
        /// 1 to 5 in order. For example, a FileFormat whose value is 3 looks up "mp3". The indexer
        /// throws KeyNotFoundException for any other key, such as 0, while TryGetValue returns
        /// false. The readonly modifier stops the field from being replaced, but entries can still
        /// be added or removed.
        /// </summary>
        public readonly Dictionary<int, string> SDKAudioFileFormatType = new Dictionary<int, string>
        {
            { 1,"pcm" },
            { 2, "wavpcm" },
            { 3, "mp3" },
            { 4, "amr-nb" },
            { 5, "amr-wb" }
        };
        /// <summary>
        /// 文件格式
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<int>> _fileFormatList;
        /// <summary>
        /// Items use int, matching the key type of SDKAudioFileFormatType, so a selected value can
        /// be looked up there by the caller. Nothing here fills the list from that dictionary.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<int>> FileFormatList
        {
            get => _fileFormatList;
            set
            {
                _fileFormatList = value;
                RaisePropertyChanged(() => FileFormatList);
            }
        }
        /// <summary>
        /// 文件格式
        /// </summary>
        private ComboBoxInfoModel<int> _fileFormat;
        /// <summary>
        /// The selected format as an int-valued item. Nothing here checks that its value is one of
        /// the dictionary keys.
        /// </summary>
        public ComboBoxInfoModel<int> FileFormat
        {
            get => _fileFormat;
            set
            {
                _fileFormat = value;
                RaisePropertyChanged(() => FileFormat);
            }
        }
        /// <summary>
        /// 控制字
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<SDKAudioControlType>> _controlWordList;
        /// <summary>
        /// SDKAudioControlType options for the control word sent with audio data. The selection is
        /// kept in ControlWord.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<SDKAudioControlType>> ControlWordList
        {
            get => _controlWordList;
            set
            {
                _controlWordList = value;
                RaisePropertyChanged(() => ControlWordList);
            }
        }
        /// <summary>
        /// 控制字
        /// </summary>
        private ComboBoxInfoModel<SDKAudioControlType> _controlWord;
        public ComboBoxInfoModel<SDKAudioControlType> ControlWord
        {
            get => _controlWord;
            set
            {
                _controlWord = value;
                RaisePropertyChanged(() => ControlWord);
            }
        }
        /// <summary>
        /// 发送音频数据结果
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<NewResultType>> _audioStatusList;
        /// <summary>
        /// Result options for sending audio data. Despite the "Status" name, the items are
        /// NewResultType values like the other result lists.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<NewResultType>> AudioStatusList
        {
            get => _audioStatusList;
            set
            {
                _audioStatusList = value;
                RaisePropertyChanged(() => AudioStatusList);
            }
        }
        /// <summary>
        /// 发送音频数据结果
        /// </summary>
        private ComboBoxInfoModel<NewResultType> _audioStatus;
        /// <summary>
        /// The last selection in the audio group. Like the others, it raises PropertyChanged on
        /// every assignment, including a reassignment of the same item or null.
        /// </summary>
        public ComboBoxInfoModel<NewResultType> AudioStatus
        {
            get => _audioStatus;
            set
            {
                _audioStatus = value;
                RaisePropertyChanged(() => AudioStatus);
            }
        }
        #endregion
    }
}
