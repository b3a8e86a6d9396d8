/*
 * Keeps a flat set of observable values with no behaviour of its own: pairs made of an option
 * collection and the option currently chosen from it, plus a few strings, integers, dates and
 * password collections. Every property has the same shape, a private backing field and a setter
 * that stores the value first and then calls the inherited RaisePropertyChanged with a lambda
 * naming the property. Nothing here fills the collections, picks a default choice or ties a choice
 * to its list, so whoever creates the model must assign the lists before anything reads them. Only
 * the two DateTime fields start with a value; every other field starts at null or zero.
 */
using Calrebex.Debugging.Common.Model;
using System.Collections.ObjectModel;
using System;
using Calrebex.Debugging.Common.Enum.WiFi;
using Calrebex.Debugging.Common.Enum;

namespace Calrebex.Debugging.WiFi.Model
{
    /// <summary>
    /// Derives from BaseModel, which supplies RaisePropertyChanged; with no constructor declared,
    /// the implicit parameterless one leaves every collection and selection null until a caller
    /// assigns it.
    /// </summary>
    public class DoorLockModuleModel : BaseModel
    {
        #region
        /// <summary>
        /// Backing fields are touched only by their own properties in this class; writing a field
        /// directly would store the value without the RaisePropertyChanged call the setter makes.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<DebugSubCmdType>> _subCmdList;
        public ObservableCollection<ComboBoxInfoModel<DebugSubCmdType>> SubCmdList
        {
            get { return _subCmdList; }
            // Assigns before notifying, so anything reached from RaisePropertyChanged that reads
            // SubCmdList already sees the new collection; there is no equality check, so assigning
            // the same instance again still calls RaisePropertyChanged.
            set { _subCmdList = value; RaisePropertyChanged(() => SubCmdList); }
        }
        private ComboBoxInfoModel<DebugSubCmdType> _subCmd;
        /// <summary>
        /// Holds the chosen entry independently of SubCmdList: replacing the list neither clears
        /// nor rechecks this value, so it can keep pointing at an item that is no longer in the
        /// current list.
        /// </summary>
        public ComboBoxInfoModel<DebugSubCmdType> SubCmd
        {
            get { return _subCmd; }
            set { _subCmd = value; RaisePropertyChanged(() => SubCmd); }
        }
        private ObservableCollection<ComboBoxInfoModel<ResetStatusType>> _resetStatusTypeList;
        public ObservableCollection<ComboBoxInfoModel<ResetStatusType>> ResetStatusTypeList
        {
            get { return _resetStatusTypeList; }
            set { _resetStatusTypeList = value; RaisePropertyChanged(() => ResetStatusTypeList); }
        }
        /// <summary>
        /// Inside this class the type argument ResetStatusType still means the enum, because
        /// looking up a type name skips properties; in an expression such as ResetStatusType.Member
        /// the simple name binds to the property declared below, whose type is not the enum, so the
        /// enum must be qualified there.
        /// </summary>
        private ComboBoxInfoModel<ResetStatusType> _resetStatusType;
        public ComboBoxInfoModel<ResetStatusType> ResetStatusType
        {
            get { return _resetStatusType; }
            set { _resetStatusType = value; RaisePropertyChanged(() => ResetStatusType); }
        }
        private ObservableCollection<ComboBoxInfoModel<AccessUpgradeStatus>> _upgradeStatusList;
        public ObservableCollection<ComboBoxInfoModel<AccessUpgradeStatus>> UpgradeStatusList
        {
            get { return _upgradeStatusList; }
            // Only swapping the whole collection goes through this setter; adding or removing
            // items changes the existing ObservableCollection, which reports that through its own
            // CollectionChanged event rather than through RaisePropertyChanged here.
            set { _upgradeStatusList = value; RaisePropertyChanged(() => UpgradeStatusList); }
        }
        private ComboBoxInfoModel<AccessUpgradeStatus> _upgradeStatus;
        public ComboBoxInfoModel<AccessUpgradeStatus> UpgradeStatus
        {
            get { return _upgradeStatus; }
            set { _upgradeStatus = value; RaisePropertyChanged(() => UpgradeStatus); }
        }
        private ObservableCollection<ComboBoxInfoModel<AccessFirmwareType>> _firmwareTypeList;
        public ObservableCollection<ComboBoxInfoModel<AccessFirmwareType>> FirmwareTypeList
        {
            get { return _firmwareTypeList; }
            set { _firmwareTypeList = value; RaisePropertyChanged(() => FirmwareTypeList); }
        }
        private ComboBoxInfoModel<AccessFirmwareType> _firmwareType;
        /// <summary>
        /// Like every selection here, this starts null, so code reading FirmwareType or its members
        /// before a choice is assigned must allow for null.
        /// </summary>
        public ComboBoxInfoModel<AccessFirmwareType> FirmwareType
        {
            get { return _firmwareType; }
            set { _firmwareType = value; RaisePropertyChanged(() => FirmwareType); }
        }
        private ObservableCollection<ComboBoxInfoModel<AdjustLogLevel>> _logLevelList;
        public ObservableCollection<ComboBoxInfoModel<AdjustLogLevel>> LogLevelList
        {
            get { return _logLevelList; }
            set { _logLevelList = value; RaisePropertyChanged(() => LogLevelList); }
        }
        private ComboBoxInfoModel<AdjustLogLevel> _logLevel;
        public ComboBoxInfoModel<AdjustLogLevel> LogLevel
        {
            get { return _logLevel; }
            set { _logLevel = value; RaisePropertyChanged(() => LogLevel); }
        }
        private ObservableCollection<ComboBoxInfoModel<DebugSubCmdType>> _debugCmdList;
        /// <summary>
        /// Uses the same element type as SubCmdList but its own field, so the two lists and their
        /// selections, SubCmd and DebugCmd, change independently; filling one leaves the other
        /// null.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<DebugSubCmdType>> DebugCmdList
        {
            get { return _debugCmdList; }
            set { _debugCmdList = value; RaisePropertyChanged(() => DebugCmdList); }
        }
        private ComboBoxInfoModel<DebugSubCmdType> _debugCmd;
        public ComboBoxInfoModel<DebugSubCmdType> DebugCmd
        {
            get { return _debugCmd; }
            set { _debugCmd = value; RaisePropertyChanged(() => DebugCmd); }
        }
        private ObservableCollection<ComboBoxInfoModel<DevNetStatus>> _devNetStatusList;
        public ObservableCollection<ComboBoxInfoModel<DevNetStatus>> DevNetStatusList
        {
            get { return _devNetStatusList; }
            set { _devNetStatusList = value; RaisePropertyChanged(() => DevNetStatusList); }
        }
        private ComboBoxInfoModel<DevNetStatus> _devNetStatus;
        /// <summary>
        /// Shares its name with the DevNetStatus enum, so the same lookup rule as for
        /// ResetStatusType applies: the type argument is the enum, while a bare DevNetStatus in an
        /// expression inside this class is this property.
        /// </summary>
        public ComboBoxInfoModel<DevNetStatus> DevNetStatus
        {
            get { return _devNetStatus; }
            set { _devNetStatus = value; RaisePropertyChanged(() => DevNetStatus); }
        }
        private ObservableCollection<ComboBoxInfoModel<ResultType>> _funcResultList;
        /// <summary>
        /// One of five ResultType lists here, with RssiQueryResultList,
        /// EventStatusNotifyResultList, PictureUploadResultList and OffLineDynamicPwdResultList;
        /// each has its own field, so they share items only if a caller assigns the same collection
        /// to several of them, and even then each keeps its own selection.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ResultType>> FuncResultList
        {
            get { return _funcResultList; }
            set { _funcResultList = value; RaisePropertyChanged(() => FuncResultList); }
        }
        private ComboBoxInfoModel<ResultType> _funcResult;
        public ComboBoxInfoModel<ResultType> FuncResult
        {
            get { return _funcResult; }
            set { _funcResult = value; RaisePropertyChanged(() => FuncResult); }
        }
        private ObservableCollection<ComboBoxInfoModel<FuncTestErrType>> _funcErrorList;
        public ObservableCollection<ComboBoxInfoModel<FuncTestErrType>> FuncErrorList
        {
            get { return _funcErrorList; }
            set { _funcErrorList = value; RaisePropertyChanged(() => FuncErrorList); }
        }
        private ComboBoxInfoModel<FuncTestErrType> _funcError;
        /// <summary>
        /// FuncResult and FuncError are separate values; setting FuncResult does not clear or
        /// adjust FuncError, so both keep whatever was last assigned to each.
        /// </summary>
        public ComboBoxInfoModel<FuncTestErrType> FuncError
        {
            get { return _funcError; }
            set { _funcError = value; RaisePropertyChanged(() => FuncError); }
        }
        private ObservableCollection<ComboBoxInfoModel<MCUUpgradeResultType>> _moduleUpgradeReqList;
        /// <summary>
        /// Shares its element type with McuUpgradeReqList below, but the two are separate fields
        /// with separate selections, so choosing in one never changes the other.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<MCUUpgradeResultType>> ModuleUpgradeReqList
        {
            get { return _moduleUpgradeReqList; }
            set { _moduleUpgradeReqList = value; RaisePropertyChanged(() => ModuleUpgradeReqList); }
        }

        private ComboBoxInfoModel<MCUUpgradeResultType> _moduleUpgradeReq;
        public ComboBoxInfoModel<MCUUpgradeResultType> ModuleUpgradeReq
        {
            get { return _moduleUpgradeReq; }
            set { _moduleUpgradeReq = value; RaisePropertyChanged(() => ModuleUpgradeReq); }
        }

        private ObservableCollection<ComboBoxInfoModel<MCUUpgradeResultType>> _mcuUpgradeReqList;
        public ObservableCollection<ComboBoxInfoModel<MCUUpgradeResultType>> McuUpgradeReqList
        {
            get { return _mcuUpgradeReqList; }
            set { _mcuUpgradeReqList = value; RaisePropertyChanged(() => McuUpgradeReqList); }
        }
        private ComboBoxInfoModel<MCUUpgradeResultType> _mcuUpgradeReq;
        public ComboBoxInfoModel<MCUUpgradeResultType> McuUpgradeReq
        {
            get { return _mcuUpgradeReq; }
            set { _mcuUpgradeReq = value; RaisePropertyChanged(() => McuUpgradeReq); }
        }
        private ObservableCollection<ComboBoxInfoModel<ResultType>> _rssiQueryResultList;
        public ObservableCollection<ComboBoxInfoModel<ResultType>> RssiQueryResultList
        {
            get { return _rssiQueryResultList; }
            set { _rssiQueryResultList = value; RaisePropertyChanged(() => RssiQueryResultList); }
        }
        private ComboBoxInfoModel<ResultType> _rssiQueryResult;
        public ComboBoxInfoModel<ResultType> RssiQueryResult
        {
            get { return _rssiQueryResult; }
            set { _rssiQueryResult = value; RaisePropertyChanged(() => RssiQueryResult); }
        }
        private ObservableCollection<ComboBoxInfoModel<QueryRssiFailType>> _rssiQueryErrorList;
        public ObservableCollection<ComboBoxInfoModel<QueryRssiFailType>> RssiQueryErrorList
        {
            get { return _rssiQueryErrorList; }
            set { _rssiQueryErrorList = value; RaisePropertyChanged(() => RssiQueryErrorList); }
        }
        private ComboBoxInfoModel<QueryRssiFailType> _rssiQueryError;
        /// <summary>
        /// Paired with RssiQueryResult in the same way as FuncError with FuncResult: nothing here
        /// makes one depend on the other.
        /// </summary>
        public ComboBoxInfoModel<QueryRssiFailType> RssiQueryError
        {
            get { return _rssiQueryError; }
            set { _rssiQueryError = value; RaisePropertyChanged(() => RssiQueryError); }
        }
        private ObservableCollection<ComboBoxInfoModel<DynamicPasswordCheckResult>> _dynamicPwdCheckList;
        public ObservableCollection<ComboBoxInfoModel<DynamicPasswordCheckResult>> DynamicPwdCheckList
        {
            get { return _dynamicPwdCheckList; }
            set { _dynamicPwdCheckList = value; RaisePropertyChanged(() => DynamicPwdCheckList); }
        }

        private ComboBoxInfoModel<DynamicPasswordCheckResult> _dynamicPwdCheck;
        public ComboBoxInfoModel<DynamicPasswordCheckResult> DynamicPwdCheck
        {
            get { return _dynamicPwdCheck; }
            set { _dynamicPwdCheck = value; RaisePropertyChanged(() => DynamicPwdCheck); }
        }
        private ObservableCollection<ComboBoxInfoModel<ResultType>> _eventStatusNotifyResultList;
        public ObservableCollection<ComboBoxInfoModel<ResultType>> EventStatusNotifyResultList
        {
            get { return _eventStatusNotifyResultList; }
            set { _eventStatusNotifyResultList = value; RaisePropertyChanged(() => EventStatusNotifyResultList); }
        }
        private ComboBoxInfoModel<ResultType> _eventStatusNotifyResult;
        public ComboBoxInfoModel<ResultType> EventStatusNotifyResult
        {
            get { return _eventStatusNotifyResult; }
            set { _eventStatusNotifyResult = value; RaisePropertyChanged(() => EventStatusNotifyResult); }
        }
        private ObservableCollection<ComboBoxInfoModel<ResultType>> _pictureUploadResultList;
        public ObservableCollection<ComboBoxInfoModel<ResultType>> PictureUploadResultList
        {
            get { return _pictureUploadResultList; }
            set { _pictureUploadResultList = value; RaisePropertyChanged(() => PictureUploadResultList); }
        }
        private ComboBoxInfoModel<ResultType> _pictureUploadResult;
        public ComboBoxInfoModel<ResultType> PictureUploadResult
        {
            get { return _pictureUploadResult; }
            set { _pictureUploadResult = value; RaisePropertyChanged(() => PictureUploadResult); }
        }
        private ObservableCollection<ComboBoxInfoModel<ResultType>> _offLineDynamicPwdResultList;
        public ObservableCollection<ComboBoxInfoModel<ResultType>> OffLineDynamicPwdResultList
        {
            get { return _offLineDynamicPwdResultList; }
            set { _offLineDynamicPwdResultList = value; RaisePropertyChanged(() => OffLineDynamicPwdResultList); }
        }
        private ComboBoxInfoModel<ResultType> _offLineDynamicPwdResult;
        public ComboBoxInfoModel<ResultType> OffLineDynamicPwdResult
        {
            get { return _offLineDynamicPwdResult; }
            set { _offLineDynamicPwdResult = value; RaisePropertyChanged(() => OffLineDynamicPwdResult); }
        }
        /// <summary>
        /// Starts at the UTC clock reading taken when the model is constructed, with
        /// DateTimeKind.Utc, and is not refreshed later; for example, a model built at 10:00 local
        /// time in a UTC+8 zone holds 02:00 here.
        /// </summary>
        private DateTime _tempPwdEndTime = DateTime.UtcNow;
        public DateTime TempPwdEndTime
        {
            get { return _tempPwdEndTime; }
            set { _tempPwdEndTime = value; RaisePropertyChanged(() => TempPwdEndTime); }
        }
        private ObservableCollection<ComboBoxInfoModel<DynamicPasswordType>> _offLineDynamicPwdTypeList;
        /// <summary>
        /// Separate from OffLineDynamicPwdResultList above; the password type choice and the result
        /// choice are stored side by side with no link between them.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<DynamicPasswordType>> OffLineDynamicPwdTypeList
        {
            get { return _offLineDynamicPwdTypeList; }
            set { _offLineDynamicPwdTypeList = value; RaisePropertyChanged(() => OffLineDynamicPwdTypeList); }
        }
        private ComboBoxInfoModel<DynamicPasswordType> _offLineDynamicPwdType;
        public ComboBoxInfoModel<DynamicPasswordType> OffLineDynamicPwdType
        {
            get { return _offLineDynamicPwdType; }
            set { _offLineDynamicPwdType = value; RaisePropertyChanged(() => OffLineDynamicPwdType); }
        }

        private ObservableCollection<ModTempPwdModel> _tempPwdList;
        /// <summary>
        /// TempPwdList and TempPwdScheduleList hold the same element type in two separate
        /// collections; an item appears in both only if a caller adds the same ModTempPwdModel
        /// instance to each.
        /// </summary>
        public ObservableCollection<ModTempPwdModel> TempPwdList
        {
            get { return _tempPwdList; }
            set { _tempPwdList = value; RaisePropertyChanged(() => TempPwdList); }
        }
        private ObservableCollection<ModTempPwdModel> _tempPwdScheduleList;
        public ObservableCollection<ModTempPwdModel> TempPwdScheduleList
        {
            get { return _tempPwdScheduleList; }
            set { _tempPwdScheduleList = value; RaisePropertyChanged(() => TempPwdScheduleList); }
        }
        private string _downloadPicturePath;
        /// <summary>
        /// Stored exactly as assigned and null by default; no path checking or normalisation
        /// happens in this class.
        /// </summary>
        public string DownloadPicturePath
        {
            get { return _downloadPicturePath; }
            set { _downloadPicturePath = value; RaisePropertyChanged(() => DownloadPicturePath); }
        }
        private int _rssiValue;
        /// <summary>
        /// Any int is accepted, negative values included, with no range check; RssiValue and
        /// RssiValueEx are independent fields that both start at 0.
        /// </summary>
        public int RssiValue
        {
            get { return _rssiValue; }
            set { _rssiValue = value; RaisePropertyChanged(() => RssiValue); }
        }
        private int _rssiValueEx;
        public int RssiValueEx
        {
            get { return _rssiValueEx; }
            set { _rssiValueEx = value; RaisePropertyChanged(() => RssiValueEx); }
        }
        private string _tempPwd;
        /// <summary>
        /// Stored as plain text exactly as given; this class neither formats nor checks the
        /// password string.
        /// </summary>
        public string TempPwd
        {
            get { return _tempPwd; }
            set { _tempPwd = value; RaisePropertyChanged(() => TempPwd); }
        }
        private string _decryptData;
        /// <summary>
        /// Only holds a string; no decryption or encoding happens here, so whatever was computed
        /// elsewhere is what gets stored and reported.
        /// </summary>
        public string DecryptData
        {
            get { return _decryptData; }
            set { _decryptData = value; RaisePropertyChanged(() => DecryptData); }
        }
        private string _singleDownloadSize;
        /// <summary>
        /// Kept as text rather than a number, so no parsing or range check happens here; a value
        /// such as "abc" is stored as given and any conversion is left to the code that reads it.
        /// </summary>
        public string SingleDownloadSize
        {
            get { return _singleDownloadSize; }
            set { _singleDownloadSize = value; RaisePropertyChanged(() => SingleDownloadSize); }
        }
        private int _photoID;
        /// <summary>
        /// Independent of UploadStatusPhotoID below; setting one leaves the other unchanged, and
        /// both start at 0.
        /// </summary>
        public int PhotoID
        {
            get { return _photoID; }
            set { _photoID = value; RaisePropertyChanged(() => PhotoID); }
        }
        private ObservableCollection<ComboBoxInfoModel<PicUploadStatusType>> _uploadStatusTypeList;
        public ObservableCollection<ComboBoxInfoModel<PicUploadStatusType>> UploadStatusTypeList
        {
            get { return _uploadStatusTypeList; }
            set { _uploadStatusTypeList = value; RaisePropertyChanged(() => UploadStatusTypeList); }
        }
        private ComboBoxInfoModel<PicUploadStatusType> _uploadStatusType;
        /// <summary>
        /// Selection for UploadStatusTypeList, held without any check that it is one of that list's
        /// items.
        /// </summary>
        public ComboBoxInfoModel<PicUploadStatusType> UploadStatusType
        {
            get { return _uploadStatusType; }
            set { _uploadStatusType = value; RaisePropertyChanged(() => UploadStatusType); }
        }
        private ObservableCollection<ComboBoxInfoModel<EventInfoType>> _eventInfoList;
        public ObservableCollection<ComboBoxInfoModel<EventInfoType>> EventInfoList
        {
            get { return _eventInfoList; }
            set { _eventInfoList = value; RaisePropertyChanged(() => EventInfoList); }
        }
        private ComboBoxInfoModel<EventInfoType> _eventInfo;
        public ComboBoxInfoModel<EventInfoType> EventInfo
        {
            get { return _eventInfo; }
            set { _eventInfo = value; RaisePropertyChanged(() => EventInfo); }
        }
        /// <summary>
        /// Starts at the local clock reading with DateTimeKind.Local, while TempPwdEndTime starts
        /// in UTC; DateTime arithmetic ignores Kind, so in a UTC+8 zone a freshly built model has
        /// PhotoTime about eight hours later than TempPwdEndTime.
        /// </summary>
        private DateTime _photoTime = DateTime.Now;
        public DateTime PhotoTime
        {
            get { return _photoTime; }
            set { _photoTime = value; RaisePropertyChanged(() => PhotoTime); }
        }
        private int _uploadStatusPhotoID;
        public int UploadStatusPhotoID
        {
            get { return _uploadStatusPhotoID; }
            // Same store-then-notify order as the other setters, so a reader called from
            // RaisePropertyChanged sees the new id.
            set { _uploadStatusPhotoID = value;RaisePropertyChanged(() => UploadStatusPhotoID); }
        }
        private ObservableCollection<ComboBoxInfoModel<OperatorReportResult>> _operatorReportResulsList;
        public ObservableCollection<ComboBoxInfoModel<OperatorReportResult>> OperatorReportResulsList
        {
            get { return _operatorReportResulsList; }
            set { _operatorReportResulsList = value; RaisePropertyChanged(() => OperatorReportResulsList); }
        }
        private ComboBoxInfoModel<OperatorReportResult> _operatorReportResuls;
        /// <summary>
        /// Selection for OperatorReportResulsList; like the other selections it stays null until a
        /// caller assigns it.
        /// </summary>
        public ComboBoxInfoModel<OperatorReportResult> OperatorReportResuls
        {
            get { return _operatorReportResuls; }
            set { _operatorReportResuls = value; RaisePropertyChanged(() => OperatorReportResuls); }
        }
        private ObservableCollection<ComboBoxInfoModel<HearbeatReportResult>> _heartbeatReportResulsList;
        public ObservableCollection<ComboBoxInfoModel<HearbeatReportResult>> HeartbeatReportResulsList
        {
            get { return _heartbeatReportResulsList; }
            set { _heartbeatReportResulsList = value; RaisePropertyChanged(() => HeartbeatReportResulsList); }
        }
        private ComboBoxInfoModel<HearbeatReportResult> _heartbeatReportResuls;
        /// <summary>
        /// Selection for HeartbeatReportResulsList, kept apart from the operator report choice
        /// above so each report can be set on its own.
        /// </summary>
        public ComboBoxInfoModel<HearbeatReportResult> HeartbeatReportResuls
        {
            get { return _heartbeatReportResuls; }
            set { _heartbeatReportResuls = value; RaisePropertyChanged(() => HeartbeatReportResuls); }
        }

        private ObservableCollection<ComboBoxInfoModel<NewResultType>> _pwdBaseServiceList;
        /// <summary>
        /// Uses NewResultType rather than ResultType, so its items cannot be placed in the
        /// ResultType lists above, nor theirs here.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<NewResultType>> PwdBaseServiceList
        {
            get { return _pwdBaseServiceList; }
            set { _pwdBaseServiceList = value; RaisePropertyChanged(() => PwdBaseServiceList); }
        }
        private ComboBoxInfoModel<NewResultType> _pwdBaseService;
        /// <summary>
        /// Last pair in the region and set the same way; replacing PwdBaseServiceList does not
        /// reset this selection.
        /// </summary>
        public ComboBoxInfoModel<NewResultType> PwdBaseService
        {
            get { return _pwdBaseService; }
            set { _pwdBaseService = value; RaisePropertyChanged(() => PwdBaseService); }
        }
        #endregion
    }
}
