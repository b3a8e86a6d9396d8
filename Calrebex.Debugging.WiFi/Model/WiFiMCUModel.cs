/*
 * Keeps a large set of settings as change-notifying properties on top of BaseModel. Most settings
 * come in pairs: an ObservableCollection of ComboBoxInfoModel options and one selected
 * ComboBoxInfoModel. The rest are plain strings, numbers, flags, enums and check-lists. Each
 * setter stores the value in its backing field and then calls the inherited RaisePropertyChanged
 * with a lambda naming the property, so listeners reacting to the notification read the new value.
 * Nothing here fills the option lists or checks that a selection belongs to its list. ForecastDays
 * is the one property that changes what it is given, and properties may be set in any order.
 */
using System.Collections.ObjectModel;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Enum.Gateway;
using Calrebex.Debugging.Common.Enum.WiFi;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.WiFi.Model;

namespace Calrebex.Debugging.WiFi.Model
{
	public class WiFiMCUModel : BaseModel
	{
		/// <summary>
		/// Raw text with no format checks; whatever is assigned, including null or an empty string,
		/// is stored and notified as is.
		/// </summary>
		private string _cnIotData;

		/// <summary>
		/// Declared as a byte, so the value range is 0 to 255. An int expression needs an explicit
		/// cast before assignment, and that cast is where any wider number is narrowed.
		/// </summary>
		private byte _cnIotSubCmd;

		/// <summary>
		/// First of many list and selection pairs. The two are separate fields: replacing the list
		/// neither clears nor re-picks the selection, and the selection need not be an element of
		/// the current list.
		/// </summary>
		private ObservableCollection<ComboBoxInfoModel<FuncSetType>> _newFuncSetList;

		private ComboBoxInfoModel<FuncSetType> _newFuncSet;

		/// <summary>
		/// This pair is typed on WiFiNewFuncSeType, while the NewFuncSet pair above uses
		/// FuncSetType, so entries of one cannot be placed in the other.
		/// </summary>
		private ObservableCollection<ComboBoxInfoModel<WiFiNewFuncSeType>> _mcuOTAMethodList;

		private ComboBoxInfoModel<WiFiNewFuncSeType> _mcuOTAMethod;

		/// <summary>
		/// Shares the FileTransferSize option type with the download pack size pair further down.
		/// Each pair has its own fields, so choosing an upload size leaves the download size
		/// untouched.
		/// </summary>
		private ObservableCollection<ComboBoxInfoModel<FileTransferSize>> _uploadPackSizeList;

		private ComboBoxInfoModel<FileTransferSize> _uploadPackSize;

		/// <summary>
		/// Free text with no length or format limits applied here.
		/// </summary>
		private string _expandData;

		/// <summary>
		/// One of four separate option lists typed on RefuseDownloadReason, alongside the upload
		/// interrupt, transfer update and download failure lists. A choice made in one leaves the
		/// others as they were.
		/// </summary>
		private ObservableCollection<ComboBoxInfoModel<RefuseDownloadReason>> _excuteResFailReasonList;

		/// <summary>
		/// Unlike most neighbours, this field has no leading underscore. The same is true of
		/// excuteResultType, uploadTranStatus, uploadInterReason, uploadNotifyType,
		/// tranUpdateReason and tranUpdateType, so searches must use these exact spellings.
		/// </summary>
		private ComboBoxInfoModel<RefuseDownloadReason> excuteResFailReason;

		/// <summary>
		/// Nullable, so "nothing entered" (null, the starting value) is kept apart from 0. No range
		/// is enforced: 150 or -5 is stored just as given.
		/// </summary>
		private int? _excutePercent;

		private ObservableCollection<ComboBoxInfoModel<FileExcuteType>> _excuteResultTypeList;

		private ComboBoxInfoModel<FileExcuteType> excuteResultType;

		/// <summary>
		/// Nullable and null until assigned, which keeps an empty entry distinct from a file id of
		/// 0.
		/// </summary>
		private int? _fileID;

		private ObservableCollection<ComboBoxInfoModel<TransferStatusType>> _uploadTranStatusList;

		private ComboBoxInfoModel<TransferStatusType> uploadTranStatus;

		private ObservableCollection<ComboBoxInfoModel<RefuseDownloadReason>> _uploadInterReasonList;

		private ComboBoxInfoModel<RefuseDownloadReason> uploadInterReason;

		private ObservableCollection<ComboBoxInfoModel<FileUploadNotifyType>> _uploadNotifyTypeList;

		private ComboBoxInfoModel<FileUploadNotifyType> uploadNotifyType;

		/// <summary>
		/// Holds WiFiFileTransferModel items rather than combo options, and has no matching
		/// selected-item field in this class.
		/// </summary>
		private ObservableCollection<WiFiFileTransferModel> _fileList;

		private ObservableCollection<ComboBoxInfoModel<RefuseDownloadReason>> _tranUpdateReasonList;

		private ComboBoxInfoModel<RefuseDownloadReason> tranUpdateReason;

		private ObservableCollection<ComboBoxInfoModel<FileInterruptUpdateType>> _tranUpdateTypeList;

		private ComboBoxInfoModel<FileInterruptUpdateType> tranUpdateType;

		private ObservableCollection<ComboBoxInfoModel<FileResultType>> _downloadTranResultList;

		private ComboBoxInfoModel<FileResultType> _downloadTranResult;

		private ObservableCollection<ComboBoxInfoModel<FileResultType>> _downloadSynResultList;

		private ComboBoxInfoModel<FileResultType> _downloadSynResult;

		private ObservableCollection<ComboBoxInfoModel<RefuseDownloadReason>> _downloadFailReasonList;

		private ComboBoxInfoModel<RefuseDownloadReason> _downloadFailReason;

		private ObservableCollection<ComboBoxInfoModel<FileTransferSize>> _downloadPackSizeList;

		private ComboBoxInfoModel<FileTransferSize> _downloadPackSize;

		private ObservableCollection<ComboBoxInfoModel<FileDownloadType>> _downloadStartTypeList;

		private ComboBoxInfoModel<FileDownloadType> _downloadStartType;

		/// <summary>
		/// Plain text with no paired option list; null until assigned.
		/// </summary>
		private string _btnAttachDpServiceName;

		private ObservableCollection<ComboBoxInfoModel<WiFiCountryCodeType>> _setCountryCodeList;

		private ComboBoxInfoModel<WiFiCountryCodeType> _setCountryCode;

		private ObservableCollection<ComboBoxInfoModel<WiFiPlayControlType>> _playControlList;

		private ComboBoxInfoModel<WiFiPlayControlType> _playControl;

		private ObservableCollection<ComboBoxInfoModel<NetConnectType>> _netConnectTypeList;

		private ComboBoxInfoModel<NetConnectType> _netConnectType;

		/// <summary>
		/// The option type here is ReportModel, a model type instead of an enum, wrapped in
		/// ComboBoxInfoModel like the enum-based pairs.
		/// </summary>
		private ObservableCollection<ComboBoxInfoModel<ReportModel>> _reportTypeList;

		private ComboBoxInfoModel<ReportModel> _reportType;

		private ObservableCollection<ComboBoxInfoModel<ExistType>> _switchingTimeExistList;

		private ComboBoxInfoModel<ExistType> _switchingTimeExist;

		/// <summary>
		/// Nullable and independent of the SwitchingTimeExist selection. Setting either one leaves
		/// the other unchanged, so any rule linking them is kept outside this class.
		/// </summary>
		private int? _switchingTime;

		/// <summary>
		/// The IR input and output values are two separate strings; neither is parsed or derived
		/// from the other here.
		/// </summary>
		private string _irValue;

		private string _outIRValue;

		private ObservableCollection<ComboBoxInfoModel<LowPowerEnableType>> _lowPowerTypeList;

		private ComboBoxInfoModel<LowPowerEnableType> _lowPowerType;

		/// <summary>
		/// Options are raw ints, not an enum, so the meaning of each number comes from whoever
		/// fills the list.
		/// </summary>
		private ObservableCollection<ComboBoxInfoModel<int>> _mcuFirmwareTypeList;

		private ComboBoxInfoModel<int> _mcuFirmwareType;

		private ObservableCollection<ComboBoxInfoModel<ModuleWorkModel>> _modWorkModelList;

		private ComboBoxInfoModel<ModuleWorkModel> _modWorkModel;

		/// <summary>
		/// The RF control pair and the BLE remote control pair both use McuRfControl options but
		/// keep separate lists and selections.
		/// </summary>
		private ObservableCollection<ComboBoxInfoModel<McuRfControl>> _rfControlList;

		private ComboBoxInfoModel<McuRfControl> _rfControl;

		private ObservableCollection<ComboBoxInfoModel<McuRfControl>> _bleRemoteCtrlList;

		private ComboBoxInfoModel<McuRfControl> _bleRemoteCtrl;

		/// <summary>
		/// The LED and reset port numbers are nullable and start as null; no range check is made on
		/// them.
		/// </summary>
		private int? _ledPort;

		private int? _resetPort;

		private ObservableCollection<ComboBoxInfoModel<FuncTestType>> _funcTestTypeList;

		private ComboBoxInfoModel<FuncTestType> _funcTestType;

		/// <summary>
		/// The field name drops the leading "r", but it is the backing store of
		/// RfStudyStatesTypeList, and the getter and setter below read and write it.
		/// </summary>
		private ObservableCollection<ComboBoxInfoModel<RfStudyStatesType>> _fStudyStatesTypeList;

		private ComboBoxInfoModel<RfStudyStatesType> _rfStudyStatesType;

		private ObservableCollection<ComboBoxInfoModel<RfStudyContentType>> _rfStudyContentTypeList;

		/// <summary>
		/// The selected content is held as a string even though its list holds
		/// ComboBoxInfoModel&lt;RfStudyContentType&gt; entries. The selection is therefore never
		/// one of the list items itself, and nothing here converts between the two.
		/// </summary>
		private string _rfStudyContentType;

		private ObservableCollection<ComboBoxInfoModel<RfControllStates>> _rfControllStatesList;

		private ComboBoxInfoModel<RfControllStates> _rfControllStates;

		private ObservableCollection<ComboBoxInfoModel<RfAckStates>> _rfAckStatesList;

		private ComboBoxInfoModel<RfAckStates> _rfAckStates;

		/// <summary>
		/// The SSID, password and token strings are kept as ordinary strings and raise
		/// notifications like any other property.
		/// </summary>
		private string _funcTestSSID;

		private string _funcTestPwd;

		private string _serialPortSSID;

		private string _serialPortToken;

		private string _serialPortPassword;

		/// <summary>
		/// The file download, fan speed, fan keep time, fan duty and MCU OTA pack size pairs all
		/// use int options. Each has its own list and selection.
		/// </summary>
		private ObservableCollection<ComboBoxInfoModel<int>> _fileDownloadPackSizeList;

		private ComboBoxInfoModel<int> _fileDownloadPackSize;

		private ObservableCollection<ComboBoxInfoModel<int>> _fanSpeedList;

		private ComboBoxInfoModel<int> _fanSpeed;

		private ObservableCollection<ComboBoxInfoModel<int>> _fanKeepTimeList;

		private ComboBoxInfoModel<int> _fanKeepTime;

		private ObservableCollection<ComboBoxInfoModel<int>> _fanDutyCircleList;

		private ComboBoxInfoModel<int> _fanDutyCircle;

		/// <summary>
		/// A check-list of strings, kept apart from the combo pairs because several entries can be
		/// checked at once through CommonCheckModel.
		/// </summary>
		private ObservableCollection<CommonCheckModel<string>> _weatherList;

		private string _flowFilePath;

		private ObservableCollection<ComboBoxInfoModel<int>> _mcuOtaPackSizeList;

		private ComboBoxInfoModel<int> _mcuOtaPackSize;

		private ObservableCollection<ComboBoxInfoModel<ProtocolVersionType>> _transmissionProtocolList;

		private ComboBoxInfoModel<ProtocolVersionType> _transmissionProtocol;

		private ObservableCollection<ComboBoxInfoModel<ResultType>> _transmissionResultList;

		private ComboBoxInfoModel<ResultType> _transmissionResult;

		/// <summary>
		/// Non-nullable int, so it starts at 0 and cannot represent "unset" the way the nullable
		/// fields above can.
		/// </summary>
		private int _mapSeverVer;

		/// <summary>
		/// Starts at 0 like other non-nullable ints; nothing here issues or increments it.
		/// </summary>
		private int _sessionID;

		private ObservableCollection<MultiMapModel> _multiMapList;

		/// <summary>
		/// Typed on WiFiDoorLockDpTimeType, the same enum that ForecastTimeType below holds
		/// directly with no list around it.
		/// </summary>
		private ObservableCollection<ComboBoxInfoModel<WiFiDoorLockDpTimeType>> _serverTimeList;

		private ComboBoxInfoModel<WiFiDoorLockDpTimeType> _serverTime;

		private string _statusData;

		private ObservableCollection<ComboBoxInfoModel<ResultType>> _controlResultList;

		private ComboBoxInfoModel<ResultType> _controlResult;

		private ObservableCollection<ComboBoxInfoModel<MicMuteSettingsType>> _micMuteSettingsList;

		private ComboBoxInfoModel<MicMuteSettingsType> _micMuteSettings;

		/// <summary>
		/// Plain int starting at 0 with no bounds applied on assignment.
		/// </summary>
		private int _speakerVolume;

		private ObservableCollection<ComboBoxInfoModel<AudioTestType>> _audioTestList;

		private ComboBoxInfoModel<AudioTestType> _audioTest;

		private ObservableCollection<ComboBoxInfoModel<PlayStatus>> _playStatusList;

		private ComboBoxInfoModel<PlayStatus> _playStatus;

		/// <summary>
		/// Options wrap bool values, so at most two distinct choices are meaningful, though the
		/// list may hold any number of entries.
		/// </summary>
		private ObservableCollection<ComboBoxInfoModel<bool>> _bleFuncStatusList;

		private ComboBoxInfoModel<bool> _bleFuncStatus;

		/// <summary>
		/// Starts as the text "256" and stays text; no number is parsed from it here, unlike the
		/// int StreamingServicePackSize, which starts at the same figure.
		/// </summary>
		private string _bufValue = "256";

		/// <summary>
		/// Starts as the text "123" rather than null, so readers get a non-empty id before anything
		/// is assigned.
		/// </summary>
		private string _streamingServiceID = "123";

		/// <summary>
		/// Starts at 256. Neither this nor the interval below is checked for zero or negative
		/// values.
		/// </summary>
		private int _streamingServicePackSize = 256;

		/// <summary>
		/// Starts at 200; the unit is not set by this class.
		/// </summary>
		private int _streamingServiceTransInterval = 200;

		/// <summary>
		/// Starts as true, so the state it represents holds until something sets it to false.
		/// </summary>
		private bool _isCanTransFlow = true;

		/// <summary>
		/// Starts at 0; the ForecastDays setter keeps it at 0 or above.
		/// </summary>
		private int _forecastDays = 0;

		/// <summary>
		/// Starts as LocalTime instead of the enum's default member, so that choice is in place
		/// before any assignment.
		/// </summary>
		private WiFiDoorLockDpTimeType _forecastTimeType = WiFiDoorLockDpTimeType.LocalTime;

		private ObservableCollection<CommonCheckModel<WiFiModuleFunctionsEnum>> _moduleFuncList;

		/// <summary>
		/// Starts as OpenDebugLog instead of the enum's default value.
		/// </summary>
		private LogManageType _logManage = LogManageType.OpenDebugLog;

		public string CnIotData
		{
			get
			{
				return _cnIotData;
			}
			set
			{
				_cnIotData = value;
				// The lambda is checked by the compiler, so renaming the property keeps the
				// notification pointing at it. The notification is raised even when the new value
				// equals the old one.
				RaisePropertyChanged(() => CnIotData);
			}
		}

		public byte CnIotSubCmd
		{
			get
			{
				return _cnIotSubCmd;
			}
			set
			{
				_cnIotSubCmd = value;
				RaisePropertyChanged(() => CnIotSubCmd);
			}
		}

		/// <summary>
		/// Assigning a new collection notifies under this property's name. Adding or removing items
		/// in the existing collection raises the collection's own CollectionChanged instead, with
		/// no call from this class.
		/// </summary>
		public ObservableCollection<ComboBoxInfoModel<FuncSetType>> NewFuncSetList
		{
			get
			{
				return _newFuncSetList;
			}
			set
			{
				_newFuncSetList = value;
				RaisePropertyChanged(() => NewFuncSetList);
			}
		}

		/// <summary>
		/// Returns whichever instance was last assigned, or null before any assignment, even if
		/// that instance has since left NewFuncSetList.
		/// </summary>
		public ComboBoxInfoModel<FuncSetType> NewFuncSet
		{
			get
			{
				return _newFuncSet;
			}
			set
			{
				_newFuncSet = value;
				RaisePropertyChanged(() => NewFuncSet);
			}
		}

		public ObservableCollection<ComboBoxInfoModel<WiFiNewFuncSeType>> McuOTAMethodList
		{
			get
			{
				return _mcuOTAMethodList;
			}
			set
			{
				_mcuOTAMethodList = value;
				RaisePropertyChanged(() => McuOTAMethodList);
			}
		}

		public ComboBoxInfoModel<WiFiNewFuncSeType> McuOTAMethod
		{
			get
			{
				return _mcuOTAMethod;
			}
			set
			{
				_mcuOTAMethod = value;
				RaisePropertyChanged(() => McuOTAMethod);
			}
		}

		public ObservableCollection<ComboBoxInfoModel<FileTransferSize>> UploadPackSizeList
		{
			get
			{
				return _uploadPackSizeList;
			}
			set
			{
				_uploadPackSizeList = value;
				RaisePropertyChanged(() => UploadPackSizeList);
			}
		}

		public ComboBoxInfoModel<FileTransferSize> UploadPackSize
		{
			get
			{
				return _uploadPackSize;
			}
			set
			{
				_uploadPackSize = value;
				RaisePropertyChanged(() => UploadPackSize);
			}
		}

		/// <summary>
		/// Stores the given text unchanged, including null; consumers must handle a null value.
		/// </summary>
		public string ExpandData
		{
			get
			{
				return _expandData;
			}
			set
			{
				_expandData = value;
				RaisePropertyChanged(() => ExpandData);
			}
		}

		public ObservableCollection<ComboBoxInfoModel<RefuseDownloadReason>> ExcuteResFailReasonList
		{
			get
			{
				return _excuteResFailReasonList;
			}
			set
			{
				_excuteResFailReasonList = value;
				RaisePropertyChanged(() => ExcuteResFailReasonList);
			}
		}

		public ComboBoxInfoModel<RefuseDownloadReason> ExcuteResFailReason
		{
			get
			{
				// Reads the field without the underscore prefix; the setter below writes the same
				// field.
				return excuteResFailReason;
			}
			set
			{
				excuteResFailReason = value;
				RaisePropertyChanged(() => ExcuteResFailReason);
			}
		}

		/// <summary>
		/// Accepts null, which clears the percentage back to its unset state and still raises a
		/// notification.
		/// </summary>
		public int? ExcutePercent
		{
			get
			{
				return _excutePercent;
			}
			set
			{
				_excutePercent = value;
				RaisePropertyChanged(() => ExcutePercent);
			}
		}

		public ObservableCollection<ComboBoxInfoModel<FileExcuteType>> ExcuteResultTypeList
		{
			get
			{
				return _excuteResultTypeList;
			}
			set
			{
				_excuteResultTypeList = value;
				RaisePropertyChanged(() => ExcuteResultTypeList);
			}
		}

		public ComboBoxInfoModel<FileExcuteType> ExcuteResultType
		{
			get
			{
				return excuteResultType;
			}
			set
			{
				excuteResultType = value;
				RaisePropertyChanged(() => ExcuteResultType);
			}
		}

		public int? FileID
		{
			get
			{
				return _fileID;
			}
			set
			{
				_fileID = value;
				RaisePropertyChanged(() => FileID);
			}
		}

		public ObservableCollection<ComboBoxInfoModel<TransferStatusType>> UploadTranStatusList
		{
			get
			{
				return _uploadTranStatusList;
			}
			set
			{
				_uploadTranStatusList = value;
				RaisePropertyChanged(() => UploadTranStatusList);
			}
		}

		public ComboBoxInfoModel<TransferStatusType> UploadTranStatus
		{
			get
			{
				return uploadTranStatus;
			}
			set
			{
				uploadTranStatus = value;
				RaisePropertyChanged(() => UploadTranStatus);
			}
		}

		public ObservableCollection<ComboBoxInfoModel<RefuseDownloadReason>> UploadInterReasonList
		{
			get
			{
				return _uploadInterReasonList;
			}
			set
			{
				_uploadInterReasonList = value;
				RaisePropertyChanged(() => UploadInterReasonList);
			}
		}

		public ComboBoxInfoModel<RefuseDownloadReason> UploadInterReason
		{
			get
			{
				return uploadInterReason;
			}
			set
			{
				uploadInterReason = value;
				RaisePropertyChanged(() => UploadInterReason);
			}
		}

		public ObservableCollection<ComboBoxInfoModel<FileUploadNotifyType>> UploadNotifyTypeList
		{
			get
			{
				return _uploadNotifyTypeList;
			}
			set
			{
				_uploadNotifyTypeList = value;
				RaisePropertyChanged(() => UploadNotifyTypeList);
			}
		}

		public ComboBoxInfoModel<FileUploadNotifyType> UploadNotifyType
		{
			get
			{
				return uploadNotifyType;
			}
			set
			{
				uploadNotifyType = value;
				RaisePropertyChanged(() => UploadNotifyType);
			}
		}

		/// <summary>
		/// Replacing the collection notifies under FileList. Edits to a WiFiFileTransferModel
		/// inside it are reported, if at all, by that item, not here.
		/// </summary>
		public ObservableCollection<WiFiFileTransferModel> FileList
		{
			get
			{
				return _fileList;
			}
			set
			{
				_fileList = value;
				RaisePropertyChanged(() => FileList);
			}
		}

		public ObservableCollection<ComboBoxInfoModel<RefuseDownloadReason>> TranUpdateReasonList
		{
			get
			{
				return _tranUpdateReasonList;
			}
			set
			{
				_tranUpdateReasonList = value;
				RaisePropertyChanged(() => TranUpdateReasonList);
			}
		}

		public ComboBoxInfoModel<RefuseDownloadReason> TranUpdateReason
		{
			get
			{
				return tranUpdateReason;
			}
			set
			{
				tranUpdateReason = value;
				RaisePropertyChanged(() => TranUpdateReason);
			}
		}

		public ObservableCollection<ComboBoxInfoModel<FileInterruptUpdateType>> TranUpdateTypeList
		{
			get
			{
				return _tranUpdateTypeList;
			}
			set
			{
				_tranUpdateTypeList = value;
				RaisePropertyChanged(() => TranUpdateTypeList);
			}
		}

		public ComboBoxInfoModel<FileInterruptUpdateType> TranUpdateType
		{
			get
			{
				return tranUpdateType;
			}
			set
			{
				tranUpdateType = value;
				RaisePropertyChanged(() => TranUpdateType);
			}
		}

		public ObservableCollection<ComboBoxInfoModel<FileResultType>> DownloadTranResultList
		{
			get
			{
				return _downloadTranResultList;
			}
			set
			{
				_downloadTranResultList = value;
				RaisePropertyChanged(() => DownloadTranResultList);
			}
		}

		public ComboBoxInfoModel<FileResultType> DownloadTranResult
		{
			get
			{
				return _downloadTranResult;
			}
			set
			{
				_downloadTranResult = value;
				RaisePropertyChanged(() => DownloadTranResult);
			}
		}

		public ObservableCollection<ComboBoxInfoModel<FileResultType>> DownloadSynResultList
		{
			get
			{
				return _downloadSynResultList;
			}
			set
			{
				_downloadSynResultList = value;
				RaisePropertyChanged(() => DownloadSynResultList);
			}
		}

		public ComboBoxInfoModel<FileResultType> DownloadSynResult
		{
			get
			{
				return _downloadSynResult;
			}
			set
			{
				_downloadSynResult = value;
				RaisePropertyChanged(() => DownloadSynResult);
			}
		}

		public ObservableCollection<ComboBoxInfoModel<RefuseDownloadReason>> DownloadFailReasonList
		{
			get
			{
				return _downloadFailReasonList;
			}
			set
			{
				_downloadFailReasonList = value;
				RaisePropertyChanged(() => DownloadFailReasonList);
			}
		}

		public ComboBoxInfoModel<RefuseDownloadReason> DownloadFailReason
		{
			get
			{
				return _downloadFailReason;
			}
			set
			{
				_downloadFailReason = value;
				RaisePropertyChanged(() => DownloadFailReason);
			}
		}

		public ObservableCollection<ComboBoxInfoModel<FileTransferSize>> DownloadPackSizeList
		{
			get
			{
				return _downloadPackSizeList;
			}
			set
			{
				_downloadPackSizeList = value;
				RaisePropertyChanged(() => DownloadPackSizeList);
			}
		}

		public ComboBoxInfoModel<FileTransferSize> DownloadPackSize
		{
			get
			{
				return _downloadPackSize;
			}
			set
			{
				_downloadPackSize = value;
				RaisePropertyChanged(() => DownloadPackSize);
			}
		}

		public ObservableCollection<ComboBoxInfoModel<FileDownloadType>> DownloadStartTypeList
		{
			get
			{
				return _downloadStartTypeList;
			}
			set
			{
				_downloadStartTypeList = value;
				RaisePropertyChanged(() => DownloadStartTypeList);
			}
		}

		public ComboBoxInfoModel<FileDownloadType> DownloadStartType
		{
			get
			{
				return _downloadStartType;
			}
			set
			{
				_downloadStartType = value;
				RaisePropertyChanged(() => DownloadStartType);
			}
		}

		public string BtnAttachDpServiceName
		{
			get
			{
				return _btnAttachDpServiceName;
			}
			set
			{
				_btnAttachDpServiceName = value;
				RaisePropertyChanged(() => BtnAttachDpServiceName);
			}
		}

		public ObservableCollection<ComboBoxInfoModel<WiFiCountryCodeType>> SetCountryCodeList
		{
			get
			{
				return _setCountryCodeList;
			}
			set
			{
				_setCountryCodeList = value;
				RaisePropertyChanged(() => SetCountryCodeList);
			}
		}

		public ComboBoxInfoModel<WiFiCountryCodeType> SetCountryCode
		{
			get
			{
				return _setCountryCode;
			}
			set
			{
				_setCountryCode = value;
				RaisePropertyChanged(() => SetCountryCode);
			}
		}

		public ObservableCollection<ComboBoxInfoModel<WiFiPlayControlType>> PlayControlList
		{
			get
			{
				return _playControlList;
			}
			set
			{
				_playControlList = value;
				RaisePropertyChanged(() => PlayControlList);
			}
		}

		public ComboBoxInfoModel<WiFiPlayControlType> PlayControl
		{
			get
			{
				return _playControl;
			}
			set
			{
				_playControl = value;
				RaisePropertyChanged(() => PlayControl);
			}
		}

		public ObservableCollection<ComboBoxInfoModel<NetConnectType>> NetConnectTypeList
		{
			get
			{
				return _netConnectTypeList;
			}
			set
			{
				_netConnectTypeList = value;
				RaisePropertyChanged(() => NetConnectTypeList);
			}
		}

		/// <summary>
		/// The property has the same name as the enum it wraps. Inside this class, an expression
		/// starting with NetConnectType binds to this property, so enum members there may need the
		/// qualified type name.
		/// </summary>
		public ComboBoxInfoModel<NetConnectType> NetConnectType
		{
			get
			{
				return _netConnectType;
			}
			set
			{
				_netConnectType = value;
				RaisePropertyChanged(() => NetConnectType);
			}
		}

		public ObservableCollection<ComboBoxInfoModel<ReportModel>> ReportTypeList
		{
			get
			{
				return _reportTypeList;
			}
			set
			{
				_reportTypeList = value;
				RaisePropertyChanged(() => ReportTypeList);
			}
		}

		public ComboBoxInfoModel<ReportModel> ReportType
		{
			get
			{
				return _reportType;
			}
			set
			{
				_reportType = value;
				RaisePropertyChanged(() => ReportType);
			}
		}

		public ObservableCollection<ComboBoxInfoModel<ExistType>> SwitchingTimeExistList
		{
			get
			{
				return _switchingTimeExistList;
			}
			set
			{
				_switchingTimeExistList = value;
				RaisePropertyChanged(() => SwitchingTimeExistList);
			}
		}

		public ComboBoxInfoModel<ExistType> SwitchingTimeExist
		{
			get
			{
				return _switchingTimeExist;
			}
			set
			{
				_switchingTimeExist = value;
				RaisePropertyChanged(() => SwitchingTimeExist);
			}
		}

		/// <summary>
		/// Taking null resets the switching time to unset; SwitchingTimeExist is not consulted or
		/// changed.
		/// </summary>
		public int? SwitchingTime
		{
			get
			{
				return _switchingTime;
			}
			set
			{
				_switchingTime = value;
				RaisePropertyChanged(() => SwitchingTime);
			}
		}

		public string IRValue
		{
			get
			{
				return _irValue;
			}
			set
			{
				_irValue = value;
				RaisePropertyChanged(() => IRValue);
			}
		}

		public string OutIRValue
		{
			get
			{
				return _outIRValue;
			}
			set
			{
				_outIRValue = value;
				RaisePropertyChanged(() => OutIRValue);
			}
		}

		/// <summary>
		/// Takes any string; a value such as "abc" is stored just as it is.
		/// </summary>
		public string BufValue
		{
			get
			{
				return _bufValue;
			}
			set
			{
				_bufValue = value;
				RaisePropertyChanged(() => BufValue);
			}
		}

		public ObservableCollection<ComboBoxInfoModel<LowPowerEnableType>> LowPowerTypeList
		{
			get
			{
				return _lowPowerTypeList;
			}
			set
			{
				_lowPowerTypeList = value;
				RaisePropertyChanged(() => LowPowerTypeList);
			}
		}

		public ComboBoxInfoModel<LowPowerEnableType> LowPowerType
		{
			get
			{
				return _lowPowerType;
			}
			set
			{
				_lowPowerType = value;
				RaisePropertyChanged(() => LowPowerType);
			}
		}

		public ObservableCollection<ComboBoxInfoModel<int>> McuFirmwareTypeList
		{
			get
			{
				return _mcuFirmwareTypeList;
			}
			set
			{
				_mcuFirmwareTypeList = value;
				RaisePropertyChanged(() => McuFirmwareTypeList);
			}
		}

		public ComboBoxInfoModel<int> McuFirmwareType
		{
			get
			{
				return _mcuFirmwareType;
			}
			set
			{
				_mcuFirmwareType = value;
				RaisePropertyChanged(() => McuFirmwareType);
			}
		}

		public ObservableCollection<ComboBoxInfoModel<ModuleWorkModel>> ModWorkModelList
		{
			get
			{
				return _modWorkModelList;
			}
			set
			{
				_modWorkModelList = value;
				RaisePropertyChanged(() => ModWorkModelList);
			}
		}

		public ComboBoxInfoModel<ModuleWorkModel> ModWorkModel
		{
			get
			{
				return _modWorkModel;
			}
			set
			{
				_modWorkModel = value;
				RaisePropertyChanged(() => ModWorkModel);
			}
		}

		public ObservableCollection<ComboBoxInfoModel<McuRfControl>> RfControlList
		{
			get
			{
				return _rfControlList;
			}
			set
			{
				_rfControlList = value;
				RaisePropertyChanged(() => RfControlList);
			}
		}

		public ComboBoxInfoModel<McuRfControl> RfControl
		{
			get
			{
				return _rfControl;
			}
			set
			{
				_rfControl = value;
				RaisePropertyChanged(() => RfControl);
			}
		}

		public ObservableCollection<ComboBoxInfoModel<McuRfControl>> BleRemoteCtrlList
		{
			get
			{
				return _bleRemoteCtrlList;
			}
			set
			{
				_bleRemoteCtrlList = value;
				RaisePropertyChanged(() => BleRemoteCtrlList);
			}
		}

		public ComboBoxInfoModel<McuRfControl> BleRemoteCtrl
		{
			get
			{
				return _bleRemoteCtrl;
			}
			set
			{
				_bleRemoteCtrl = value;
				RaisePropertyChanged(() => BleRemoteCtrl);
			}
		}

		public int? LedPort
		{
			get
			{
				return _ledPort;
			}
			set
			{
				_ledPort = value;
				RaisePropertyChanged(() => LedPort);
			}
		}

		public int? ResetPort
		{
			get
			{
				return _resetPort;
			}
			set
			{
				_resetPort = value;
				RaisePropertyChanged(() => ResetPort);
			}
		}

		public ObservableCollection<ComboBoxInfoModel<FuncTestType>> FuncTestTypeList
		{
			get
			{
				return _funcTestTypeList;
			}
			set
			{
				_funcTestTypeList = value;
				RaisePropertyChanged(() => FuncTestTypeList);
			}
		}

		/// <summary>
		/// Also named like its enum type, so the same qualification concern as NetConnectType
		/// applies to FuncTestType members used inside this class.
		/// </summary>
		public ComboBoxInfoModel<FuncTestType> FuncTestType
		{
			get
			{
				return _funcTestType;
			}
			set
			{
				_funcTestType = value;
				RaisePropertyChanged(() => FuncTestType);
			}
		}

		public ObservableCollection<ComboBoxInfoModel<RfStudyStatesType>> RfStudyStatesTypeList
		{
			get
			{
				// Returns the field spelled _fStudyStatesTypeList; there is no separate
				// _rfStudyStatesTypeList field.
				return _fStudyStatesTypeList;
			}
			set
			{
				_fStudyStatesTypeList = value;
				RaisePropertyChanged(() => RfStudyStatesTypeList);
			}
		}

		public ComboBoxInfoModel<RfStudyStatesType> RfStudyStatesType
		{
			get
			{
				return _rfStudyStatesType;
			}
			set
			{
				_rfStudyStatesType = value;
				RaisePropertyChanged(() => RfStudyStatesType);
			}
		}

		public ObservableCollection<ComboBoxInfoModel<RfStudyContentType>> RfStudyContentTypeList
		{
			get
			{
				return _rfStudyContentTypeList;
			}
			set
			{
				_rfStudyContentTypeList = value;
				RaisePropertyChanged(() => RfStudyContentTypeList);
			}
		}

		/// <summary>
		/// Accepts any string, including one that matches no entry in RfStudyContentTypeList.
		/// </summary>
		public string RfStudyContentType
		{
			get
			{
				return _rfStudyContentType;
			}
			set
			{
				_rfStudyContentType = value;
				RaisePropertyChanged(() => RfStudyContentType);
			}
		}

		public ObservableCollection<ComboBoxInfoModel<RfControllStates>> RfControllStatesList
		{
			get
			{
				return _rfControllStatesList;
			}
			set
			{
				_rfControllStatesList = value;
				RaisePropertyChanged(() => RfControllStatesList);
			}
		}

		/// <summary>
		/// The property name matches its enum type, so RfControllStates members used inside this
		/// class may need qualification; the same holds for RfAckStates and PlayStatus below.
		/// </summary>
		public ComboBoxInfoModel<RfControllStates> RfControllStates
		{
			get
			{
				return _rfControllStates;
			}
			set
			{
				_rfControllStates = value;
				RaisePropertyChanged(() => RfControllStates);
			}
		}

		public ObservableCollection<ComboBoxInfoModel<RfAckStates>> RfAckStatesList
		{
			get
			{
				return _rfAckStatesList;
			}
			set
			{
				_rfAckStatesList = value;
				RaisePropertyChanged(() => RfAckStatesList);
			}
		}

		public ComboBoxInfoModel<RfAckStates> RfAckStates
		{
			get
			{
				return _rfAckStates;
			}
			set
			{
				_rfAckStates = value;
				RaisePropertyChanged(() => RfAckStates);
			}
		}

		public string FuncTestSSID
		{
			get
			{
				return _funcTestSSID;
			}
			set
			{
				_funcTestSSID = value;
				RaisePropertyChanged(() => FuncTestSSID);
			}
		}

		public string FuncTestPwd
		{
			get
			{
				return _funcTestPwd;
			}
			set
			{
				_funcTestPwd = value;
				RaisePropertyChanged(() => FuncTestPwd);
			}
		}

		public string SerialPortSSID
		{
			get
			{
				return _serialPortSSID;
			}
			set
			{
				_serialPortSSID = value;
				RaisePropertyChanged(() => SerialPortSSID);
			}
		}

		public string SerialPortToken
		{
			get
			{
				return _serialPortToken;
			}
			set
			{
				_serialPortToken = value;
				RaisePropertyChanged(() => SerialPortToken);
			}
		}

		/// <summary>
		/// Stored and notified as is, with no masking or transformation here.
		/// </summary>
		public string SerialPortPassword
		{
			get
			{
				return _serialPortPassword;
			}
			set
			{
				_serialPortPassword = value;
				RaisePropertyChanged(() => SerialPortPassword);
			}
		}

		public ObservableCollection<ComboBoxInfoModel<int>> FileDownloadPackSizeList
		{
			get
			{
				return _fileDownloadPackSizeList;
			}
			set
			{
				_fileDownloadPackSizeList = value;
				RaisePropertyChanged(() => FileDownloadPackSizeList);
			}
		}

		public ComboBoxInfoModel<int> FileDownloadPackSize
		{
			get
			{
				return _fileDownloadPackSize;
			}
			set
			{
				_fileDownloadPackSize = value;
				RaisePropertyChanged(() => FileDownloadPackSize);
			}
		}

		public ObservableCollection<ComboBoxInfoModel<int>> FanSpeedList
		{
			get
			{
				return _fanSpeedList;
			}
			set
			{
				_fanSpeedList = value;
				RaisePropertyChanged(() => FanSpeedList);
			}
		}

		public ComboBoxInfoModel<int> FanSpeed
		{
			get
			{
				return _fanSpeed;
			}
			set
			{
				_fanSpeed = value;
				RaisePropertyChanged(() => FanSpeed);
			}
		}

		public ObservableCollection<ComboBoxInfoModel<int>> FanKeepTimeList
		{
			get
			{
				return _fanKeepTimeList;
			}
			set
			{
				_fanKeepTimeList = value;
				RaisePropertyChanged(() => FanKeepTimeList);
			}
		}

		public ComboBoxInfoModel<int> FanKeepTime
		{
			get
			{
				return _fanKeepTime;
			}
			set
			{
				_fanKeepTime = value;
				RaisePropertyChanged(() => FanKeepTime);
			}
		}

		public ObservableCollection<ComboBoxInfoModel<int>> FanDutyCircleList
		{
			get
			{
				return _fanDutyCircleList;
			}
			set
			{
				_fanDutyCircleList = value;
				RaisePropertyChanged(() => FanDutyCircleList);
			}
		}

		public ComboBoxInfoModel<int> FanDutyCircle
		{
			get
			{
				return _fanDutyCircle;
			}
			set
			{
				_fanDutyCircle = value;
				RaisePropertyChanged(() => FanDutyCircle);
			}
		}

		public ObservableCollection<CommonCheckModel<string>> WeatherList
		{
			get
			{
				return _weatherList;
			}
			set
			{
				_weatherList = value;
				RaisePropertyChanged(() => WeatherList);
			}
		}

		public string StreamingServiceID
		{
			get
			{
				return _streamingServiceID;
			}
			set
			{
				_streamingServiceID = value;
				RaisePropertyChanged(() => StreamingServiceID);
			}
		}

		/// <summary>
		/// No lower bound: 0 or a negative value is stored as given.
		/// </summary>
		public int StreamingServicePackSize
		{
			get
			{
				return _streamingServicePackSize;
			}
			set
			{
				_streamingServicePackSize = value;
				RaisePropertyChanged(() => StreamingServicePackSize);
			}
		}

		public int StreamingServiceTransInterval
		{
			get
			{
				return _streamingServiceTransInterval;
			}
			set
			{
				_streamingServiceTransInterval = value;
				RaisePropertyChanged(() => StreamingServiceTransInterval);
			}
		}

		public string FlowFilePath
		{
			get
			{
				return _flowFilePath;
			}
			set
			{
				_flowFilePath = value;
				RaisePropertyChanged(() => FlowFilePath);
			}
		}

		/// <summary>
		/// Starts true and raises a notification on each assignment, including a repeat of the
		/// current value.
		/// </summary>
		public bool IsCanTransFlow
		{
			get
			{
				return _isCanTransFlow;
			}
			set
			{
				_isCanTransFlow = value;
				RaisePropertyChanged(() => IsCanTransFlow);
			}
		}

		public ObservableCollection<ComboBoxInfoModel<int>> McuOtaPackSizeList
		{
			get
			{
				return _mcuOtaPackSizeList;
			}
			set
			{
				_mcuOtaPackSizeList = value;
				RaisePropertyChanged(() => McuOtaPackSizeList);
			}
		}

		public ComboBoxInfoModel<int> McuOtaPackSize
		{
			get
			{
				return _mcuOtaPackSize;
			}
			set
			{
				_mcuOtaPackSize = value;
				RaisePropertyChanged(() => McuOtaPackSize);
			}
		}

		public ObservableCollection<ComboBoxInfoModel<ProtocolVersionType>> TransmissionProtocolList
		{
			get
			{
				return _transmissionProtocolList;
			}
			set
			{
				_transmissionProtocolList = value;
				RaisePropertyChanged(() => TransmissionProtocolList);
			}
		}

		public ComboBoxInfoModel<ProtocolVersionType> TransmissionProtocol
		{
			get
			{
				return _transmissionProtocol;
			}
			set
			{
				_transmissionProtocol = value;
				RaisePropertyChanged(() => TransmissionProtocol);
			}
		}

		public ObservableCollection<ComboBoxInfoModel<ResultType>> TransmissionResultList
		{
			get
			{
				return _transmissionResultList;
			}
			set
			{
				_transmissionResultList = value;
				RaisePropertyChanged(() => TransmissionResultList);
			}
		}

		public ComboBoxInfoModel<ResultType> TransmissionResult
		{
			get
			{
				return _transmissionResult;
			}
			set
			{
				_transmissionResult = value;
				RaisePropertyChanged(() => TransmissionResult);
			}
		}

		/// <summary>
		/// Plain int with no range check, so any int value is accepted.
		/// </summary>
		public int MapSeverVer
		{
			get
			{
				return _mapSeverVer;
			}
			set
			{
				_mapSeverVer = value;
				RaisePropertyChanged(() => MapSeverVer);
			}
		}

		public int SessionID
		{
			get
			{
				return _sessionID;
			}
			set
			{
				_sessionID = value;
				RaisePropertyChanged(() => SessionID);
			}
		}

		public ObservableCollection<MultiMapModel> MultiMapList
		{
			get
			{
				return _multiMapList;
			}
			set
			{
				_multiMapList = value;
				RaisePropertyChanged(() => MultiMapList);
			}
		}

		public ObservableCollection<ComboBoxInfoModel<WiFiDoorLockDpTimeType>> ServerTimeList
		{
			get
			{
				return _serverTimeList;
			}
			set
			{
				_serverTimeList = value;
				RaisePropertyChanged(() => ServerTimeList);
			}
		}

		public ComboBoxInfoModel<WiFiDoorLockDpTimeType> ServerTime
		{
			get
			{
				return _serverTime;
			}
			set
			{
				_serverTime = value;
				RaisePropertyChanged(() => ServerTime);
			}
		}

		public string StatusData
		{
			get
			{
				return _statusData;
			}
			set
			{
				_statusData = value;
				RaisePropertyChanged(() => StatusData);
			}
		}

		public ObservableCollection<ComboBoxInfoModel<ResultType>> ControlResultList
		{
			get
			{
				return _controlResultList;
			}
			set
			{
				_controlResultList = value;
				RaisePropertyChanged(() => ControlResultList);
			}
		}

		public ComboBoxInfoModel<ResultType> ControlResult
		{
			get
			{
				return _controlResult;
			}
			set
			{
				_controlResult = value;
				RaisePropertyChanged(() => ControlResult);
			}
		}

		public ObservableCollection<ComboBoxInfoModel<MicMuteSettingsType>> MicMuteSettingsList
		{
			get
			{
				return _micMuteSettingsList;
			}
			set
			{
				_micMuteSettingsList = value;
				RaisePropertyChanged(() => MicMuteSettingsList);
			}
		}

		public ComboBoxInfoModel<MicMuteSettingsType> MicMuteSettings
		{
			get
			{
				return _micMuteSettings;
			}
			set
			{
				_micMuteSettings = value;
				RaisePropertyChanged(() => MicMuteSettings);
			}
		}

		/// <summary>
		/// Any int is kept, including values below 0; callers supply their own bounds.
		/// </summary>
		public int SpeakerVolume
		{
			get
			{
				return _speakerVolume;
			}
			set
			{
				_speakerVolume = value;
				RaisePropertyChanged(() => SpeakerVolume);
			}
		}

		public ObservableCollection<ComboBoxInfoModel<AudioTestType>> AudioTestList
		{
			get
			{
				return _audioTestList;
			}
			set
			{
				_audioTestList = value;
				RaisePropertyChanged(() => AudioTestList);
			}
		}

		public ComboBoxInfoModel<AudioTestType> AudioTest
		{
			get
			{
				return _audioTest;
			}
			set
			{
				_audioTest = value;
				RaisePropertyChanged(() => AudioTest);
			}
		}

		public ObservableCollection<ComboBoxInfoModel<PlayStatus>> PlayStatusList
		{
			get
			{
				return _playStatusList;
			}
			set
			{
				_playStatusList = value;
				RaisePropertyChanged(() => PlayStatusList);
			}
		}

		/// <summary>
		/// Shares its name with the PlayStatus enum used as its option type, as do NetConnectType
		/// and FuncTestType.
		/// </summary>
		public ComboBoxInfoModel<PlayStatus> PlayStatus
		{
			get
			{
				return _playStatus;
			}
			set
			{
				_playStatus = value;
				RaisePropertyChanged(() => PlayStatus);
			}
		}

		public ObservableCollection<ComboBoxInfoModel<bool>> BleFuncStatusList
		{
			get
			{
				return _bleFuncStatusList;
			}
			set
			{
				_bleFuncStatusList = value;
				RaisePropertyChanged(() => BleFuncStatusList);
			}
		}

		public ComboBoxInfoModel<bool> BleFuncStatus
		{
			get
			{
				return _bleFuncStatus;
			}
			set
			{
				_bleFuncStatus = value;
				RaisePropertyChanged(() => BleFuncStatus);
			}
		}

		/// <summary>
		/// The one setter here that alters its input; it has a lower bound and no upper bound.
		/// </summary>
		public int ForecastDays
		{
			get
			{
				return _forecastDays;
			}
			set
			{
				// The value is stored before the check, so the clamp below corrects the field in
				// place.
				_forecastDays = value;
				// Raises negatives to zero. For example, assigning -3 stores -3, finds it below 0
				// and replaces it with 0, while 7 passes through as 7.
				if (_forecastDays < 0)
				{
					_forecastDays = 0;
				}
				// Raised after the clamp, so listeners read the corrected value; assigning -3
				// while already 0 still raises a notification.
				RaisePropertyChanged(() => ForecastDays);
			}
		}

		/// <summary>
		/// Holds the enum directly, with no option list or ComboBoxInfoModel wrapper, unlike
		/// ServerTime, which uses the same enum.
		/// </summary>
		public WiFiDoorLockDpTimeType ForecastTimeType
		{
			get
			{
				return _forecastTimeType;
			}
			set
			{
				_forecastTimeType = value;
				RaisePropertyChanged(() => ForecastTimeType);
			}
		}

		/// <summary>
		/// A check-list of module functions where several entries can be checked at once; the list
		/// stays null until assigned.
		/// </summary>
		public ObservableCollection<CommonCheckModel<WiFiModuleFunctionsEnum>> ModuleFuncList
		{
			get
			{
				return _moduleFuncList;
			}
			set
			{
				_moduleFuncList = value;
				RaisePropertyChanged(() => ModuleFuncList);
			}
		}

		/// <summary>
		/// Holds the enum directly, starting at OpenDebugLog; assigning any LogManageType value,
		/// the current one included, raises a notification.
		/// </summary>
		public LogManageType LogManage
		{
			get
			{
				return _logManage;
			}
			set
			{
				_logManage = value;
				RaisePropertyChanged(() => LogManage);
			}
		}
	}
}
