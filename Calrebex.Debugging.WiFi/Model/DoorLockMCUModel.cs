/*
 * Holds the bindable state of the Wi-Fi door lock MCU page; it derives from BaseModel, and each
 * property setter calls RaisePropertyChanged so that bound controls refresh. Most settings come in
 * pairs: an ObservableCollection of ComboBoxInfoModel<T> options, and a ComboBoxInfoModel<T>
 * holding the choice. The choice is stored separately and is never checked against the list or
 * reset with it. The other members are free-text strings, counters, a date, and collections for
 * temp passwords, unlock methods, photos and DP cache choices. Three plain string fields carry
 * message identifiers and are not change-notified.
 */
using System;
using System.Collections.ObjectModel;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Enum.WiFi;
using Calrebex.Debugging.Common.Model;

namespace Calrebex.Debugging.WiFi.Model
{
    /// <summary>
    /// Wi-Fi门锁MCU数据模型
    /// </summary>
    public class DoorLockMCUModel : BaseModel
    {
        /// <summary>
        /// 动态密码控件（DynamicPasswordUC）的名称：控件以其名称发送动态密码
        /// </summary>
        public string DynamicPasswordMessageId = "WiFiDoorLockMCUDynamicPwd";

        /// <summary>
        /// 多组临时密码结果的消息标识
        /// </summary>
        public string SendMultipleTempPwdMessageId = "WiFiDoorLockMCUMultipleTempPwd";

        /// <summary>
        /// 多组周期临时密码结果的消息标识
        /// </summary>
        public string SendMultipleScheduleTempPwdMessageId = "WiFiDoorLockMCUMultipleScheduleTempPwd";

        /// <summary>
        /// 呼叫路数
        /// </summary>
        public ComboBoxInfoModel<int> AccessChannelNumber
        {
            get { return _accessChannelNumber; }
            // Every setter here stores the value and raises PropertyChanged unconditionally, even
            // when the new value equals the old one.
            set { _accessChannelNumber = value; RaisePropertyChanged(() => AccessChannelNumber); }
        }
        /// <summary>
        /// Starts null, so a bound ComboBox shows no selection until code assigns one.
        /// </summary>
        private ComboBoxInfoModel<int> _accessChannelNumber;

        /// <summary>
        /// 呼叫路数列表
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<int>> AccessChannelNumberLst
        {
            get { return _accessChannelNumberLst; }
            // Replacing the whole list notifies through this setter; adding or removing items is
            // reported by the ObservableCollection itself.
            set { _accessChannelNumberLst = value; RaisePropertyChanged(() => AccessChannelNumberLst); }
        }
        /// <summary>
        /// One of the few lists created up front, so items can be added without a prior assignment;
        /// most other lists start null.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<int>> _accessChannelNumberLst = new ObservableCollection<ComboBoxInfoModel<int>>();

        /// <summary>
        /// 门锁类型
        /// </summary>
        public ComboBoxInfoModel<PhotoLockType> ProtocolType
        {
            get { return _protocolType; }
            // The selection is not checked against ProtocolTypeList, so it may hold null or an
            // item from an older list.
            set { _protocolType = value; RaisePropertyChanged(() => ProtocolType); }
        }
        private ComboBoxInfoModel<PhotoLockType> _protocolType;

        /// <summary>
        /// 门锁类型列表
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<PhotoLockType>> ProtocolTypeList
        {
            get { return _protocolTypeList; }
            set { _protocolTypeList = value; RaisePropertyChanged(() => ProtocolTypeList); }
        }
        /// <summary>
        /// Null until assigned; a bound drop-down stays empty in the meantime.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<PhotoLockType>> _protocolTypeList;

        /// <summary>
        /// DP20数据类型
        /// </summary>
        public ComboBoxInfoModel<DoorLockDpType> DpType
        {
            get { return _dpType; }
            // No default is set, so any reader of DpType must handle null.
            set { _dpType = value; RaisePropertyChanged(() => DpType); }
        }
        private ComboBoxInfoModel<DoorLockDpType> _dpType;

        /// <summary>
        /// DP20数据类型列表
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<DoorLockDpType>> DpTypeList
        {
            get { return _dpTypeList; }
            set { _dpTypeList = value; RaisePropertyChanged(() => DpTypeList); }
        }
        /// <summary>
        /// Null at construction, like the other enum option lists.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<DoorLockDpType>> _dpTypeList;

        /// <summary>
        /// DP类别
        /// </summary>
        public ComboBoxInfoModel<DoorLockDpCategoryType> DpCategory
        {
            get { return _dpCategory; }
            // DpCategory follows the same pair pattern: DpCategoryList offers the options, and
            // this property keeps the chosen item.
            set { _dpCategory = value; RaisePropertyChanged(() => DpCategory); }
        }
        private ComboBoxInfoModel<DoorLockDpCategoryType> _dpCategory;

        /// <summary>
        /// DP类别列表
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<DoorLockDpCategoryType>> DpCategoryList
        {
            get { return _dpCategoryList; }
            set { _dpCategoryList = value; RaisePropertyChanged(() => DpCategoryList); }
        }
        private ObservableCollection<ComboBoxInfoModel<DoorLockDpCategoryType>> _dpCategoryList;

        /// <summary>
        /// DP1阶段
        /// </summary>
        public ComboBoxInfoModel<Dp1StageType> Dp1Stage
        {
            get { return _dp1Stage; }
            // Dp1Stage, Dp1CurrentStage and Dp1FailedReason are three independent selections;
            // nothing here ties one to another.
            set { _dp1Stage = value; RaisePropertyChanged(() => Dp1Stage); }
        }
        private ComboBoxInfoModel<Dp1StageType> _dp1Stage;

        /// <summary>
        /// DP1阶段列表
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<Dp1StageType>> Dp1StageList
        {
            get { return _dp1StageList; }
            set { _dp1StageList = value; RaisePropertyChanged(() => Dp1StageList); }
        }
        private ObservableCollection<ComboBoxInfoModel<Dp1StageType>> _dp1StageList;

        /// <summary>
        /// DP1当前阶段
        /// </summary>
        public ComboBoxInfoModel<CurrentStageType> Dp1CurrentStage
        {
            get { return _dp1CurrentStage; }
            set { _dp1CurrentStage = value; RaisePropertyChanged(() => Dp1CurrentStage); }
        }
        private ComboBoxInfoModel<CurrentStageType> _dp1CurrentStage;

        /// <summary>
        /// DP1当前阶段列表
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<CurrentStageType>> Dp1CurrentStageList
        {
            get { return _dp1CurrentStageList; }
            set { _dp1CurrentStageList = value; RaisePropertyChanged(() => Dp1CurrentStageList); }
        }
        /// <summary>
        /// Each Dp1 list is assigned separately, and filling one does not fill the others.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<CurrentStageType>> _dp1CurrentStageList;

        /// <summary>
        /// DP1失败原因
        /// </summary>
        public ComboBoxInfoModel<FailedReasonType> Dp1FailedReason
        {
            get { return _dp1FailedReason; }
            set { _dp1FailedReason = value; RaisePropertyChanged(() => Dp1FailedReason); }
        }
        private ComboBoxInfoModel<FailedReasonType> _dp1FailedReason;

        /// <summary>
        /// DP1失败原因列表
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<FailedReasonType>> Dp1FailedReasonList
        {
            get { return _dp1FailedReasonList; }
            set { _dp1FailedReasonList = value; RaisePropertyChanged(() => Dp1FailedReasonList); }
        }
        private ObservableCollection<ComboBoxInfoModel<FailedReasonType>> _dp1FailedReasonList;

        /// <summary>
        /// DP5返回状态
        /// </summary>
        public ComboBoxInfoModel<Dp5ReturnStatusType> Dp5ReturnStatus
        {
            get { return _dp5ReturnStatus; }
            // Chosen Dp5ReturnStatusType item; null until set.
            set { _dp5ReturnStatus = value; RaisePropertyChanged(() => Dp5ReturnStatus); }
        }
        private ComboBoxInfoModel<Dp5ReturnStatusType> _dp5ReturnStatus;

        /// <summary>
        /// DP5返回状态列表
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<Dp5ReturnStatusType>> Dp5ReturnStatusList
        {
            get { return _dp5ReturnStatusList; }
            set { _dp5ReturnStatusList = value; RaisePropertyChanged(() => Dp5ReturnStatusList); }
        }
        private ObservableCollection<ComboBoxInfoModel<Dp5ReturnStatusType>> _dp5ReturnStatusList;

        /// <summary>
        /// 子命令
        /// </summary>
        public ComboBoxInfoModel<RecvSubCmdType> SubCmd
        {
            get { return _subCmd; }
            // Selected RecvSubCmdType item; readers must check for null.
            set { _subCmd = value; RaisePropertyChanged(() => SubCmd); }
        }
        private ComboBoxInfoModel<RecvSubCmdType> _subCmd;

        /// <summary>
        /// 子命令列表
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<RecvSubCmdType>> SubCmdList
        {
            get { return _subCmdList; }
            set { _subCmdList = value; RaisePropertyChanged(() => SubCmdList); }
        }
        private ObservableCollection<ComboBoxInfoModel<RecvSubCmdType>> _subCmdList;

        /// <summary>
        /// 密码基本服务
        /// </summary>
        public ComboBoxInfoModel<DoorLockPwdServiceEnum> PwdBaseService
        {
            get { return _pwdBaseService; }
            // Chosen password service, paired with PwdBaseServiceList below.
            set { _pwdBaseService = value; RaisePropertyChanged(() => PwdBaseService); }
        }
        private ComboBoxInfoModel<DoorLockPwdServiceEnum> _pwdBaseService;

        /// <summary>
        /// 密码基本服务列表
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<DoorLockPwdServiceEnum>> PwdBaseServiceList
        {
            get { return _pwdBaseServiceList; }
            set { _pwdBaseServiceList = value; RaisePropertyChanged(() => PwdBaseServiceList); }
        }
        private ObservableCollection<ComboBoxInfoModel<DoorLockPwdServiceEnum>> _pwdBaseServiceList;

        /// <summary>
        /// 密码进制
        /// </summary>
        public ComboBoxInfoModel<int> PwdBaseValue
        {
            get { return _pwdBaseValue; }
            // Uses an int key, so the numeric value is read from PwdBaseValue.Key.
            set { _pwdBaseValue = value; RaisePropertyChanged(() => PwdBaseValue); }
        }
        private ComboBoxInfoModel<int> _pwdBaseValue;

        /// <summary>
        /// 密码进制列表
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<int>> PwdBaseValueList
        {
            get { return _pwdBaseValueList; }
            set { _pwdBaseValueList = value; RaisePropertyChanged(() => PwdBaseValueList); }
        }
        private ObservableCollection<ComboBoxInfoModel<int>> _pwdBaseValueList;

        /// <summary>
        /// 密码起始值
        /// </summary>
        public ComboBoxInfoModel<int> PwdStartValue
        {
            get { return _pwdStartValue; }
            set { _pwdStartValue = value; RaisePropertyChanged(() => PwdStartValue); }
        }
        /// <summary>
        /// Also keyed by int; it is independent of PwdBaseValue, and no range check ties the two
        /// together here.
        /// </summary>
        private ComboBoxInfoModel<int> _pwdStartValue;

        /// <summary>
        /// 密码起始值列表
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<int>> PwdStartValueList
        {
            get { return _pwdStartValueList; }
            set { _pwdStartValueList = value; RaisePropertyChanged(() => PwdStartValueList); }
        }
        private ObservableCollection<ComboBoxInfoModel<int>> _pwdStartValueList;

        /// <summary>
        /// 图片下载单包大小
        /// </summary>
        public ComboBoxInfoModel<int> SingleDownloadSize
        {
            get { return _singleDownloadSize; }
            // The packet size itself is SingleDownloadSize.Key, an int.
            set { _singleDownloadSize = value; RaisePropertyChanged(() => SingleDownloadSize); }
        }
        private ComboBoxInfoModel<int> _singleDownloadSize;

        /// <summary>
        /// 图片下载单包大小列表
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<int>> SingleDownloadSizeList
        {
            get { return _singleDownloadSizeList; }
            set { _singleDownloadSizeList = value; RaisePropertyChanged(() => SingleDownloadSizeList); }
        }
        /// <summary>
        /// Stays null until assigned, so an unfilled list leaves SingleDownloadSize with no
        /// choices.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<int>> _singleDownloadSizeList;

        /// <summary>
        /// 是否支持图片上传
        /// </summary>
        public ComboBoxInfoModel<FuncSupportType> PictureUploadFunc
        {
            get { return _pictureUploadFunc; }
            // PictureUploadFunc, OperatorLockFunc and ResetNotificationFunc share the
            // FuncSupportType item type but keep separate lists and selections.
            set { _pictureUploadFunc = value; RaisePropertyChanged(() => PictureUploadFunc); }
        }
        private ComboBoxInfoModel<FuncSupportType> _pictureUploadFunc;

        /// <summary>
        /// 是否支持图片上传列表
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<FuncSupportType>> PictureUploadFuncList
        {
            get { return _pictureUploadFuncList; }
            set { _pictureUploadFuncList = value; RaisePropertyChanged(() => PictureUploadFuncList); }
        }
        /// <summary>
        /// This list is a separate instance from OperatorLockFuncList and
        /// ResetNotificationFuncList, even though the item type is the same.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<FuncSupportType>> _pictureUploadFuncList;

        /// <summary>
        /// 图片上传方式
        /// </summary>
        public ComboBoxInfoModel<UploadPictureType> UploadPictureMethod
        {
            get { return _uploadPictureMethod; }
            // Selected UploadPictureType item; null until assigned.
            set { _uploadPictureMethod = value; RaisePropertyChanged(() => UploadPictureMethod); }
        }
        private ComboBoxInfoModel<UploadPictureType> _uploadPictureMethod;

        /// <summary>
        /// 图片上传方式列表
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<UploadPictureType>> UploadPictureMethodList
        {
            get { return _uploadPictureMethodList; }
            set { _uploadPictureMethodList = value; RaisePropertyChanged(() => UploadPictureMethodList); }
        }
        private ObservableCollection<ComboBoxInfoModel<UploadPictureType>> _uploadPictureMethodList;

        /// <summary>
        /// 是否支持远程操作
        /// </summary>
        public ComboBoxInfoModel<FuncSupportType> OperatorLockFunc
        {
            get { return _operatorLockFunc; }
            // Chosen FuncSupportType item for remote operation.
            set { _operatorLockFunc = value; RaisePropertyChanged(() => OperatorLockFunc); }
        }
        private ComboBoxInfoModel<FuncSupportType> _operatorLockFunc;

        /// <summary>
        /// 是否支持远程操作列表
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<FuncSupportType>> OperatorLockFuncList
        {
            get { return _operatorLockFuncList; }
            set { _operatorLockFuncList = value; RaisePropertyChanged(() => OperatorLockFuncList); }
        }
        private ObservableCollection<ComboBoxInfoModel<FuncSupportType>> _operatorLockFuncList;

        /// <summary>
        /// 是否支持恢复出厂上报
        /// </summary>
        public ComboBoxInfoModel<FuncSupportType> ResetNotificationFunc
        {
            get { return _resetNotificationFunc; }
            // Chosen FuncSupportType item for factory-reset reporting.
            set { _resetNotificationFunc = value; RaisePropertyChanged(() => ResetNotificationFunc); }
        }
        private ComboBoxInfoModel<FuncSupportType> _resetNotificationFunc;

        /// <summary>
        /// 是否支持恢复出厂上报列表
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<FuncSupportType>> ResetNotificationFuncList
        {
            get { return _resetNotificationFuncList; }
            set { _resetNotificationFuncList = value; RaisePropertyChanged(() => ResetNotificationFuncList); }
        }
        private ObservableCollection<ComboBoxInfoModel<FuncSupportType>> _resetNotificationFuncList;

        /// <summary>
        /// 事件信息
        /// </summary>
        public ComboBoxInfoModel<EventInfoType> EventInfo
        {
            get { return _eventInfo; }
            // Chosen EventInfoType item; its list below also starts null.
            set { _eventInfo = value; RaisePropertyChanged(() => EventInfo); }
        }
        private ComboBoxInfoModel<EventInfoType> _eventInfo;

        /// <summary>
        /// 事件信息列表
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<EventInfoType>> EventInfoList
        {
            get { return _eventInfoList; }
            set { _eventInfoList = value; RaisePropertyChanged(() => EventInfoList); }
        }
        private ObservableCollection<ComboBoxInfoModel<EventInfoType>> _eventInfoList;

        /// <summary>
        /// 拍照类型
        /// </summary>
        public ComboBoxInfoModel<CaptureType> CaptureType
        {
            // The property shares its name with its item type; in ComboBoxInfoModel<CaptureType>
            // the name resolves to the type, because type lookup ignores non-type members.
            get { return _captureType; }
            set { _captureType = value; RaisePropertyChanged(() => CaptureType); }
        }
        private ComboBoxInfoModel<CaptureType> _captureType;

        /// <summary>
        /// 拍照类型列表
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<CaptureType>> CaptureTypeList
        {
            get { return _captureTypeList; }
            set { _captureTypeList = value; RaisePropertyChanged(() => CaptureTypeList); }
        }
        private ObservableCollection<ComboBoxInfoModel<CaptureType>> _captureTypeList;

        /// <summary>
        /// 运营商
        /// </summary>
        public ComboBoxInfoModel<OperatorType> OperatorType
        {
            // The same name sharing applies here: the type argument OperatorType resolves to the
            // type, not to this property.
            get { return _operatorType; }
            set { _operatorType = value; RaisePropertyChanged(() => OperatorType); }
        }
        private ComboBoxInfoModel<OperatorType> _operatorType;

        /// <summary>
        /// 运营商列表
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<OperatorType>> OperatorTypeList
        {
            get { return _operatorTypeList; }
            set { _operatorTypeList = value; RaisePropertyChanged(() => OperatorTypeList); }
        }
        private ObservableCollection<ComboBoxInfoModel<OperatorType>> _operatorTypeList;

        /// <summary>
        /// 企业代码
        /// </summary>
        public string CompanyCode
        {
            // CompanyCode, AppKey, Aeskey, DeviceType and McuSn are plain strings that start null;
            // nothing here checks their format or length.
            get { return _companyCode; }
            set { _companyCode = value; RaisePropertyChanged(() => CompanyCode); }
        }
        private string _companyCode;

        /// <summary>
        /// AppKey
        /// </summary>
        public string AppKey
        {
            get { return _appKey; }
            set { _appKey = value; RaisePropertyChanged(() => AppKey); }
        }
        private string _appKey;

        /// <summary>
        /// AesKey
        /// </summary>
        public string Aeskey
        {
            get { return _aeskey; }
            // Stored as the string given; this class does no conversion to bytes.
            set { _aeskey = value; RaisePropertyChanged(() => Aeskey); }
        }
        private string _aeskey;

        /// <summary>
        /// 设备类型
        /// </summary>
        public string DeviceType
        {
            get { return _deviceType; }
            set { _deviceType = value; RaisePropertyChanged(() => DeviceType); }
        }
        private string _deviceType;

        /// <summary>
        /// MCU序列号
        /// </summary>
        public string McuSn
        {
            get { return _mcuSn; }
            set { _mcuSn = value; RaisePropertyChanged(() => McuSn); }
        }
        /// <summary>
        /// Null until the user or code sets it.
        /// </summary>
        private string _mcuSn;

        /// <summary>
        /// 离线动态密码
        /// </summary>
        public string OffLineDynamicPwd
        {
            get { return _offLineDynamicPwd; }
            // Free text; nothing here keeps it in step with OffLineDynamicPwdTime.
            set { _offLineDynamicPwd = value; RaisePropertyChanged(() => OffLineDynamicPwd); }
        }
        private string _offLineDynamicPwd;

        /// <summary>
        /// 离线动态密码时间
        /// </summary>
        public DateTime OffLineDynamicPwdTime
        {
            get { return _offLineDynamicPwdTime; }
            set { _offLineDynamicPwdTime = value; RaisePropertyChanged(() => OffLineDynamicPwdTime); }
        }
        /// <summary>
        /// Initialized to local DateTime.Now when the model is created, not when a password is
        /// entered.
        /// </summary>
        private DateTime _offLineDynamicPwdTime = DateTime.Now;

        /// <summary>
        /// 临时密码
        /// </summary>
        public string TempPwd
        {
            get { return _tempPwd; }
            set { _tempPwd = value; RaisePropertyChanged(() => TempPwd); }
        }
        /// <summary>
        /// Holds a single temp password as text; the multi-group forms are TempPwdList and
        /// TempPwdScheduleList.
        /// </summary>
        private string _tempPwd;

        /// <summary>
        /// 临时密码失效时间
        /// </summary>
        public string TempPwdEndTime
        {
            get { return _tempPwdEndTime; }
            // The end time is kept as a string, not a DateTime, so parsing and validation are left
            // to its reader.
            set { _tempPwdEndTime = value; RaisePropertyChanged(() => TempPwdEndTime); }
        }
        private string _tempPwdEndTime;

        /// <summary>
        /// 多组临时密码
        /// </summary>
        public ObservableCollection<TempPwdModel> TempPwdList
        {
            get { return _tempPwdList; }
            set { _tempPwdList = value; RaisePropertyChanged(() => TempPwdList); }
        }
        /// <summary>
        /// Null until assigned, so the collection must be created or replaced before entries are
        /// added.
        /// </summary>
        private ObservableCollection<TempPwdModel> _tempPwdList;

        /// <summary>
        /// 多组周期临时密码
        /// </summary>
        public ObservableCollection<TempPwdModel> TempPwdScheduleList
        {
            get { return _tempPwdScheduleList; }
            set { _tempPwdScheduleList = value; RaisePropertyChanged(() => TempPwdScheduleList); }
        }
        /// <summary>
        /// A separate collection from TempPwdList; it also holds TempPwdModel items and also starts
        /// null.
        /// </summary>
        private ObservableCollection<TempPwdModel> _tempPwdScheduleList;

        /// <summary>
        /// 录入次数
        /// </summary>
        public int EnteryTimes
        {
            get { return _enteryTimes; }
            set { _enteryTimes = value; RaisePropertyChanged(() => EnteryTimes); }
        }
        /// <summary>
        /// Defaults to 1 rather than 0, and the setter enforces no lower bound.
        /// </summary>
        private int _enteryTimes = 1;

        /// <summary>
        /// 硬件编号
        /// </summary>
        public int HardwareNo
        {
            get { return _hardwareNo; }
            set { _hardwareNo = value; RaisePropertyChanged(() => HardwareNo); }
        }
        /// <summary>
        /// Zero until set; any int is accepted.
        /// </summary>
        private int _hardwareNo;

        /// <summary>
        /// 剩余内存
        /// </summary>
        public int Memory
        {
            get { return _memory; }
            set { _memory = value; RaisePropertyChanged(() => Memory); }
        }
        /// <summary>
        /// Defaults to 0, and the setter does not reject negative values.
        /// </summary>
        private int _memory;

        /// <summary>
        /// 开锁方式列表
        /// </summary>
        public ObservableCollection<UnlockMethodModel> UnlockMethodList
        {
            get { return _unlockMethodList; }
            set { _unlockMethodList = value; RaisePropertyChanged(() => UnlockMethodList); }
        }
        /// <summary>
        /// Created empty with the model, so callers can add UnlockMethodModel items at once.
        /// </summary>
        private ObservableCollection<UnlockMethodModel> _unlockMethodList = new ObservableCollection<UnlockMethodModel>();

        /// <summary>
        /// 需上传的图片
        /// </summary>
        public ObservableCollection<NeedUploadPhotoModel> PhotoList
        {
            get { return _photoList; }
            set { _photoList = value; RaisePropertyChanged(() => PhotoList); }
        }
        /// <summary>
        /// Null at construction, unlike UnlockMethodList.
        /// </summary>
        private ObservableCollection<NeedUploadPhotoModel> _photoList;

        /// <summary>
        /// 触发拍照参数
        /// </summary>
        public UploadPhotoWifiLockModel UploadPhotoWifiLock
        {
            get { return _uploadPhotoWifiLock; }
            set { _uploadPhotoWifiLock = value; RaisePropertyChanged(() => UploadPhotoWifiLock); }
        }
        /// <summary>
        /// Created with the model, so UploadPhotoWifiLock is non-null unless it is set to null.
        /// </summary>
        private UploadPhotoWifiLockModel _uploadPhotoWifiLock = new UploadPhotoWifiLockModel();

        /// <summary>
        /// DP缓存选择列表
        /// </summary>
        public ObservableCollection<CommonCheckModel<int>> DpInfoList
        {
            get { return _dpInfoList; }
            set { _dpInfoList = value; RaisePropertyChanged(() => DpInfoList); }
        }
        /// <summary>
        /// Null until assigned; its items are CommonCheckModel&lt;int&gt;.
        /// </summary>
        private ObservableCollection<CommonCheckModel<int>> _dpInfoList;

        /// <summary>
        /// DP缓存选择方式
        /// </summary>
        public SelectType DpPickType
        {
            get { return _dpPickType; }
            set { _dpPickType = value; RaisePropertyChanged(() => DpPickType); }
        }
        /// <summary>
        /// Has no initializer, so it starts as default(SelectType), the value 0.
        /// </summary>
        private SelectType _dpPickType;
    }
}
