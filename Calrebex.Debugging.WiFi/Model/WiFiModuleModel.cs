/*
 * Holds the bindable state of a WiFi module debugging view. For each feature it pairs an
 * ObservableCollection of ComboBoxInfoModel options with the option currently chosen from it, and
 * adds a few free-text, numeric and date inputs. Every property follows one pattern: the getter
 * returns a private backing field, and the setter stores the new value and then raises a change
 * notification for that property. No property reads, derives from or resets another, so the fields
 * are the only state and callers may set them in any order. Only CtrlCmd2List and CtrlCmd3List
 * start as empty collections; every other option list and every selection starts null, and a few
 * scalar values start with preset defaults.
 */
using Calrebex.Debugging.Common.Enum.WiFi;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Enum;
using GalaSoft.MvvmLight;
using System;
using System.Collections.ObjectModel;

namespace Calrebex.Debugging.WiFi.Model
{
    /// <summary>
    /// Adds WiFi-specific members on top of DoorLockModuleModel and declares no constructor or
    /// methods, so this class never fills its option lists or picks a selection itself.
    /// RaisePropertyChanged, used by every setter, is not declared here and is reached through the
    /// base class.
    /// </summary>
    public class WiFiModuleModel : DoorLockModuleModel
    {
        #region ----WiFi功能联调添加内容----

        #region 以云连接开关状态上报
        /// <summary>
        /// 以云连接上报联调集合
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<NewResultType>> _cnIotResultList;
        /// <summary>
        /// Options of type NewResultType for the cloud connection report. Starts null, so calling
        /// Add before a collection is assigned throws a NullReferenceException. Replacing the
        /// collection goes through this setter; adding or removing items on the current instance
        /// raises the collection's own change events instead.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<NewResultType>> CnIotResultList
        {
            get => _cnIotResultList;
            set
            {
                // The field is written before the notification, so a handler that reads
                // CnIotResultList while the event runs already sees the new collection; swapping
                // the two steps would hand listeners the old reference.
                _cnIotResultList = value;
                // The notification fires on every assignment, even when the same reference is
                // assigned again. The lambda names the property, so renaming the property through
                // the compiler keeps the event name in step, which a string literal would not.
                RaisePropertyChanged(() => CnIotResultList);
            }
        }

        /// <summary>
        /// The option picked from CnIotResultList. It stays null until set, and nothing here checks
        /// that the assigned item is actually one of that list's entries.
        /// </summary>
        private ComboBoxInfoModel<NewResultType> _cnIotResult;
        /// <summary>
        /// 选择结果
        /// </summary>
        public ComboBoxInfoModel<NewResultType> CnIotResult
        {
            get => _cnIotResult;
            set
            {
                _cnIotResult = value;
                RaisePropertyChanged(() => CnIotResult);
            }
        }
        #endregion

        #region 新增功能集设置
        /// <summary>
        /// 新增功能集设置联调集合
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<FuncSetResult>> _newFuncSetResultList;
        /// <summary>
        /// Typed by FuncSetResult rather than the NewResultType used above, so a selection from one
        /// list cannot be assigned to the other's property without a compile error.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<FuncSetResult>> NewFuncSetResultList
        {
            get => _newFuncSetResultList;
            set
            {
                _newFuncSetResultList = value;
                RaisePropertyChanged(() => NewFuncSetResultList);
            }
        }

        /// <summary>
        /// Backing field written without the leading underscore that most fields here use. Bindings
        /// and callers see only the NewFuncSetResult property, so the field name does not matter to
        /// them.
        /// </summary>
        private ComboBoxInfoModel<FuncSetResult> newFuncSetResult;
        /// <summary>
        /// 新增功能集设置选择结果
        /// </summary>
        public ComboBoxInfoModel<FuncSetResult> NewFuncSetResult
        {
            get => newFuncSetResult;
            set
            {
                newFuncSetResult = value;
                // Raised unconditionally after the store. Any listener that reacts by writing
                // NewFuncSetResult again will therefore re-enter this setter, since no equality
                // check stops the loop.
                RaisePropertyChanged(() => NewFuncSetResult);
            }
        }
        #endregion

        #region 固件下载结果反馈
        /// <summary>
        /// 固件下载结果反馈联调集合
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<FileExcuteOperType>> _downloadOperList;
        /// <summary>
        /// Options of type FileExcuteOperType for the firmware download feedback. Like most lists
        /// here it starts null until a collection is assigned.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<FileExcuteOperType>> DownloadOperList
        {
            get => _downloadOperList;
            set
            {
                _downloadOperList = value;
                RaisePropertyChanged(() => DownloadOperList);
            }
        }

        /// <summary>
        /// Another backing field without the underscore prefix. It holds the chosen download
        /// operation and is null until set.
        /// </summary>
        private ComboBoxInfoModel<FileExcuteOperType> downloadOper;
        /// <summary>
        /// 选择结果
        /// </summary>
        public ComboBoxInfoModel<FileExcuteOperType> DownloadOper
        {
            get => downloadOper;
            set
            {
                downloadOper = value;
                RaisePropertyChanged(() => DownloadOper);
            }
        }
        #endregion

        #region 扩展数据
        /// <summary>
        /// Free-text extension data, stored exactly as given with no parsing, trimming or length
        /// check. It starts null, so readers may see null as well as an empty string.
        /// </summary>
        private string _expandData;
        /// <summary>
        /// 扩展数据
        /// </summary>
        public string ExpandData
        {
            get => _expandData;
            set
            {
                _expandData = value;
                RaisePropertyChanged(() => ExpandData);
            }
        }
        #endregion

        #region 固件升级操作反馈
        /// <summary>
        /// 固件升级操作反馈联调集合
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<FileExcuteResultType>> _excuteFeedbackResList;
        /// <summary>
        /// Typed by FileExcuteResultType, a different type argument from the FileExcuteOperType
        /// options in DownloadOperList, so the operation list and its result list are kept apart by
        /// type.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<FileExcuteResultType>> ExcuteFeedbackResList
        {
            get => _excuteFeedbackResList;
            set
            {
                _excuteFeedbackResList = value;
                RaisePropertyChanged(() => ExcuteFeedbackResList);
            }
        }

        /// <summary>
        /// Chosen upgrade feedback result. It is null until assigned and is independent of
        /// DownloadOper; setting one never changes the other.
        /// </summary>
        private ComboBoxInfoModel<FileExcuteResultType> _excuteFeedbackRes;
        /// <summary>
        /// 选择结果
        /// </summary>
        public ComboBoxInfoModel<FileExcuteResultType> ExcuteFeedbackRes
        {
            get => _excuteFeedbackRes;
            set
            {
                _excuteFeedbackRes = value;
                RaisePropertyChanged(() => ExcuteFeedbackRes);
            }
        }
        #endregion

        #region 传输操作失败原因反馈
        /// <summary>
        /// 传输操作失败原因反馈联调集合
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<TransferStatusType>> _tranFeedbackFailedList;
        /// <summary>
        /// TransferStatusType also types TranFailedReasonList and TranUpdateStatusList. Each has
        /// its own field, so filling this one leaves the others null. If one collection instance is
        /// assigned to several of these properties, an Add through any of them shows up in all of
        /// them.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<TransferStatusType>> TranFeedbackFailedList
        {
            get => _tranFeedbackFailedList;
            set
            {
                _tranFeedbackFailedList = value;
                RaisePropertyChanged(() => TranFeedbackFailedList);
            }
        }

        /// <summary>
        /// Selection for the failure reason feedback. It shares its type argument with
        /// TranFailedReason and TranUpdateStatus but is stored separately, so each of the three can
        /// hold a different choice.
        /// </summary>
        private ComboBoxInfoModel<TransferStatusType> _tranFeedbackFailed;
        /// <summary>
        /// 选择结果
        /// </summary>
        public ComboBoxInfoModel<TransferStatusType> TranFeedbackFailed
        {
            get => _tranFeedbackFailed;
            set
            {
                _tranFeedbackFailed = value;
                RaisePropertyChanged(() => TranFeedbackFailed);
            }
        }
        #endregion

        #region 传输操作结果反馈
        /// <summary>
        /// 传输操作结果反馈联调集合
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<FileResultType>> _tranFeedbackResultList;
        /// <summary>
        /// FileResultType types four lists in this class: this one, FileTransferResultList,
        /// FileUploadResultList and TranUpdateResultList. Each list and each selection is a
        /// separate field.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<FileResultType>> TranFeedbackResultList
        {
            get => _tranFeedbackResultList;
            set
            {
                _tranFeedbackResultList = value;
                RaisePropertyChanged(() => TranFeedbackResultList);
            }
        }

        /// <summary>
        /// Chosen transfer result. It is null until set, and it stays independent of the other
        /// three FileResultType selections.
        /// </summary>
        private ComboBoxInfoModel<FileResultType> _tranFeedbackResult;
        /// <summary>
        /// 选择结果
        /// </summary>
        public ComboBoxInfoModel<FileResultType> TranFeedbackResult
        {
            get => _tranFeedbackResult;
            set
            {
                _tranFeedbackResult = value;
                RaisePropertyChanged(() => TranFeedbackResult);
            }
        }
        #endregion

        #region 传输操作反馈类型
        /// <summary>
        /// 传输操作反馈类型联调集合
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<TranResultFeedbackType>> _tranResFeedbackTypeList;
        /// <summary>
        /// Options of type TranResultFeedbackType, the kind of transfer feedback, kept apart from
        /// the result lists above by type argument.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<TranResultFeedbackType>> TranResFeedbackTypeList
        {
            get => _tranResFeedbackTypeList;
            set
            {
                _tranResFeedbackTypeList = value;
                RaisePropertyChanged(() => TranResFeedbackTypeList);
            }
        }

        /// <summary>
        /// Selected feedback type. No property here changes TranFeedbackResult or
        /// TranFeedbackFailed when this one changes; any link between them has to be made by the
        /// caller.
        /// </summary>
        private ComboBoxInfoModel<TranResultFeedbackType> _tranResFeedbackType;
        /// <summary>
        /// 选择结果
        /// </summary>
        public ComboBoxInfoModel<TranResultFeedbackType> TranResFeedbackType
        {
            get => _tranResFeedbackType;
            set
            {
                _tranResFeedbackType = value;
                RaisePropertyChanged(() => TranResFeedbackType);
            }
        }
        #endregion

        #region 校验失败原因
        /// <summary>
        /// 校验失败原因联调集合
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<TransferStatusType>> _tranFailedReasonList;
        /// <summary>
        /// Second of the three TransferStatusType lists. It starts null and stays independent of
        /// TranFeedbackFailedList unless the same instance is assigned to both.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<TransferStatusType>> TranFailedReasonList
        {
            get => _tranFailedReasonList;
            set
            {
                _tranFailedReasonList = value;
                RaisePropertyChanged(() => TranFailedReasonList);
            }
        }

        /// <summary>
        /// Chosen verification failure reason, held apart from TranFeedbackFailed even though both
        /// use TransferStatusType options.
        /// </summary>
        private ComboBoxInfoModel<TransferStatusType> _tranFailedReason;
        /// <summary>
        /// 选择结果
        /// </summary>
        public ComboBoxInfoModel<TransferStatusType> TranFailedReason
        {
            get => _tranFailedReason;
            set
            {
                _tranFailedReason = value;
                RaisePropertyChanged(() => TranFailedReason);
            }
        }
        #endregion

        #region 重传上报结果
        /// <summary>
        /// 重传上报结果联调集合
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<FileResultType>> _fileTransferResultList;
        /// <summary>
        /// Retransmission report options, another FileResultType list. It is null until assigned.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<FileResultType>> FileTransferResultList
        {
            get => _fileTransferResultList;
            set
            {
                _fileTransferResultList = value;
                RaisePropertyChanged(() => FileTransferResultList);
            }
        }

        /// <summary>
        /// Retransmission result selection. The setter notifies even when the same option is chosen
        /// again.
        /// </summary>
        private ComboBoxInfoModel<FileResultType> _fileTransferResult;
        /// <summary>
        /// 选择结果
        /// </summary>
        public ComboBoxInfoModel<FileResultType> FileTransferResult
        {
            get => _fileTransferResult;
            set
            {
                _fileTransferResult = value;
                RaisePropertyChanged(() => FileTransferResult);
            }
        }
        #endregion

        #region 固件上传处理结果反馈
        /// <summary>
        /// 固件上传处理结果反馈联调集合
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<FileResultType>> _fileUploadResultList;
        /// <summary>
        /// Firmware upload result options, the third FileResultType list, with its own field and
        /// its own null starting value.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<FileResultType>> FileUploadResultList
        {
            get => _fileUploadResultList;
            set
            {
                _fileUploadResultList = value;
                RaisePropertyChanged(() => FileUploadResultList);
            }
        }

        /// <summary>
        /// Selected upload result. It is null until set, and nothing here requires it to come from
        /// FileUploadResultList.
        /// </summary>
        private ComboBoxInfoModel<FileResultType> _fileUploadResult;
        /// <summary>
        /// 选择结果
        /// </summary>
        public ComboBoxInfoModel<FileResultType> FileUploadResult
        {
            get => _fileUploadResult;
            set
            {
                _fileUploadResult = value;
                RaisePropertyChanged(() => FileUploadResult);
            }
        }
        #endregion

        #region 固件升级操作中断结果反馈
        /// <summary>
        /// 固件升级操作中断结果反馈联调集合
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<TransferStatusType>> _tranUpdateStatusList;
        /// <summary>
        /// Third TransferStatusType list, for the upgrade interruption result.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<TransferStatusType>> TranUpdateStatusList
        {
            get => _tranUpdateStatusList;
            set
            {
                _tranUpdateStatusList = value;
                RaisePropertyChanged(() => TranUpdateStatusList);
            }
        }

        /// <summary>
        /// Chosen interruption status. Assigning it does not touch TranFeedbackFailed or
        /// TranFailedReason, which share the same option type.
        /// </summary>
        private ComboBoxInfoModel<TransferStatusType> _tranUpdateStatus;
        /// <summary>
        /// 选择结果
        /// </summary>
        public ComboBoxInfoModel<TransferStatusType> TranUpdateStatus
        {
            get => _tranUpdateStatus;
            set
            {
                _tranUpdateStatus = value;
                RaisePropertyChanged(() => TranUpdateStatus);
            }
        }
        #endregion

        #region 固件传输中断重传结果反馈
        /// <summary>
        /// 固件传输中断重传结果反馈联调集合
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<FileResultType>> _tranUpdateResultList;
        /// <summary>
        /// Fourth and last FileResultType list, for the resend after an interrupted transfer.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<FileResultType>> TranUpdateResultList
        {
            get => _tranUpdateResultList;
            set
            {
                _tranUpdateResultList = value;
                RaisePropertyChanged(() => TranUpdateResultList);
            }
        }

        /// <summary>
        /// Selected resend result. Like every selection here it is a ComboBoxInfoModel reference,
        /// so a caller compares it to list items by reference unless ComboBoxInfoModel defines its
        /// own equality.
        /// </summary>
        private ComboBoxInfoModel<FileResultType> _tranUpdateResult;
        /// <summary>
        /// 选择结果
        /// </summary>
        public ComboBoxInfoModel<FileResultType> TranUpdateResult
        {
            get => _tranUpdateResult;
            set
            {
                _tranUpdateResult = value;
                RaisePropertyChanged(() => TranUpdateResult);
            }
        }
        #endregion      

        #region 固件升级操作中断类型
        /// <summary>
        /// 固件升级操作中断类型联调集合
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<FileInterruptUpdateType>> _tranUpdateTypeList;
        /// <summary>
        /// Options typed by FileInterruptUpdateType, the interruption kind, which the same region
        /// pairs with the TranUpdateStatus and TranUpdateResult selections.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<FileInterruptUpdateType>> TranUpdateTypeList
        {
            get => _tranUpdateTypeList;
            set
            {
                _tranUpdateTypeList = value;
                RaisePropertyChanged(() => TranUpdateTypeList);
            }
        }

        /// <summary>
        /// Backing field without the underscore prefix. It holds the chosen interruption type and
        /// is null until set.
        /// </summary>
        private ComboBoxInfoModel<FileInterruptUpdateType> tranUpdateType;
        /// <summary>
        /// 固件升级操作中断类型选择结果
        /// </summary>
        public ComboBoxInfoModel<FileInterruptUpdateType> TranUpdateType
        {
            get => tranUpdateType;
            set
            {
                tranUpdateType = value;
                RaisePropertyChanged(() => TranUpdateType);
            }
        }
        #endregion

        #region 固件传输文件
        /// <summary>
        /// 模块列队未完成的文件
        /// </summary>
        private ObservableCollection<WiFiFileTransferModel> _fileList;
        /// <summary>
        /// Unlike the other lists, this one holds WiFiFileTransferModel entries rather than
        /// ComboBoxInfoModel options and has no paired selection property. It reports adds,
        /// removes, moves, replacements and resets, but not changes to fields inside an entry. It
        /// starts null.
        /// </summary>
        public ObservableCollection<WiFiFileTransferModel> FileList
        {
            get => _fileList;
            set
            {
                _fileList = value;
                RaisePropertyChanged(() => FileList);
            }
        }
        #endregion

        #region 装配DP模式
        /// <summary>
        /// 是否优先通过DP表装配
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ResultType>> _attachDpTypeServiceList;
        /// <summary>
        /// ResultType options for the DP assembly mode. ResultType also types many other lists
        /// below, each in its own field.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ResultType>> AttachDpTypeServiceList
        {
            get => _attachDpTypeServiceList;
            set
            {
                _attachDpTypeServiceList = value;
                RaisePropertyChanged(() => AttachDpTypeServiceList);
            }
        }

        /// <summary>
        /// Chosen DP assembly option. It is null until set and independent of every other
        /// ResultType selection.
        /// </summary>
        private ComboBoxInfoModel<ResultType> _attachDpTypeService;
        /// <summary>
        /// 装配DP选择结果
        /// </summary>
        public ComboBoxInfoModel<ResultType> AttachDpTypeService
        {
            get => _attachDpTypeService;
            set
            {
                _attachDpTypeService = value;
                RaisePropertyChanged(() => AttachDpTypeService);
            }
        }
        #endregion

        #region ----设备云内存地址----      
        /// <summary>
        /// 设备云内存地址定制ID
        /// </summary>
        private int _id;
        /// <summary>
        /// Custom ID for the device cloud memory address. It starts at 0, and the setter accepts
        /// any int, negative ones included, with no range check.
        /// </summary>
        public int Id
        {
            get => _id;
            set
            {
                _id = value;
                RaisePropertyChanged(() => Id);
            }
        }
        #endregion

        #region ----远程控制----

        #region 控制下发数据模式
        /// <summary>
        /// 控制下发数据模式集合
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ControlType>> _controlTypeList;
        /// <summary>
        /// Options of type ControlType for how control data is sent down. It starts null.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ControlType>> ControlTypeList
        {
            get => _controlTypeList;
            set
            {
                _controlTypeList = value;
                RaisePropertyChanged(() => ControlTypeList);
            }
        }

        /// <summary>
        /// Backs the ControlType property, which has the same name as its type argument. In type
        /// positions C# still reads ControlType as the type, but in expressions inside this class
        /// the bare name can bind to the property, so qualifying the type with its namespace avoids
        /// ambiguity.
        /// </summary>
        private ComboBoxInfoModel<ControlType> _controlType;
        /// <summary>
        /// 控制下发数据模式选择结果
        /// </summary>
        public ComboBoxInfoModel<ControlType> ControlType
        {
            get => _controlType;
            set
            {
                _controlType = value;
                RaisePropertyChanged(() => ControlType);
            }
        }
        #endregion

        #region 开启远程控制
        /// <summary>
        /// 开启远程控制
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ResultType>> _openRemoteCtrlList;
        /// <summary>
        /// ResultType options for turning on remote control, a separate field from SetCcResultList
        /// and the other ResultType lists.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ResultType>> OpenRemoteCtrlList
        {
            get => _openRemoteCtrlList;
            set
            {
                _openRemoteCtrlList = value;
                RaisePropertyChanged(() => OpenRemoteCtrlList);
            }
        }

        /// <summary>
        /// Chosen remote control option. It is null until set; the setter does not check it against
        /// OpenRemoteCtrlList.
        /// </summary>
        private ComboBoxInfoModel<ResultType> _openRemoteCtrl;
        /// <summary>
        /// 是否开启远程控制
        /// </summary>
        public ComboBoxInfoModel<ResultType> OpenRemoteCtrl
        {
            get => _openRemoteCtrl;
            set
            {
                _openRemoteCtrl = value;
                RaisePropertyChanged(() => OpenRemoteCtrl);
            }
        }
        #endregion

        #region 远程控制ID 
        /// <summary>
        /// 远程控制ID 
        /// </summary>
        private string _remoteCtrlId;
        /// <summary>
        /// Remote control ID kept as a string with no format check, so any text, empty or null, is
        /// stored as given.
        /// </summary>
        public string RemoteCtrlId
        {
            get => _remoteCtrlId;
            set
            {
                _remoteCtrlId = value;
                RaisePropertyChanged(() => RemoteCtrlId);
            }
        }
        #endregion

        #region 下发数据
        /// <summary>
        /// 下发DP数据
        /// </summary>
        private string _ctrlData;
        /// <summary>
        /// DP control data as raw text. It is a separate field from ControlData further down, so
        /// setting one leaves the other unchanged.
        /// </summary>
        public string CtrlData
        {
            get => _ctrlData;
            set
            {
                _ctrlData = value;
                RaisePropertyChanged(() => CtrlData);
            }
        }
        #endregion

        #region 控制命令集合2与3
        /// <summary>
        /// 定义ControlData2 集合
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<byte>> _ctrlCmd2List = new ObservableCollection<ComboBoxInfoModel<byte>>();
        /// <summary>
        /// Created as an empty collection when the object is built, so items can be added at once
        /// without assigning first. Assigning a new collection replaces this instance, and
        /// listeners switch to it only through the notification this setter raises.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<byte>> CtrlCmd2List
        {
            get => _ctrlCmd2List;
            set
            {
                _ctrlCmd2List = value;
                RaisePropertyChanged(() => CtrlCmd2List);
            }
        }

        /// <summary>
        /// Selected byte option from CtrlCmd2List. It is null until set, even though its list
        /// starts non-null.
        /// </summary>
        private ComboBoxInfoModel<byte> _ctrlCmd2;
        /// <summary>
        /// Data2 选择结果
        /// </summary>
        public ComboBoxInfoModel<byte> CtrlCmd2
        {
            get => _ctrlCmd2;
            set
            {
                _ctrlCmd2 = value;
                RaisePropertyChanged(() => CtrlCmd2);
            }
        }

        /// <summary>
        /// 定义ControlData3 集合
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<byte>> _ctrlCmd3List = new ObservableCollection<ComboBoxInfoModel<byte>>();
        /// <summary>
        /// Eagerly created like CtrlCmd2List but as a separate instance, so items added to one
        /// never appear in the other.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<byte>> CtrlCmd3List
        {
            get => _ctrlCmd3List;
            set
            {
                _ctrlCmd3List = value;
                RaisePropertyChanged(() => CtrlCmd3List);
            }
        }

        /// <summary>
        /// Selected byte option from CtrlCmd3List. It is null until set, and it is unrelated to
        /// CtrlCmd2.
        /// </summary>
        private ComboBoxInfoModel<byte> _ctrlCmd3;
        /// <summary>
        /// Data3 选择结果
        /// </summary>
        public ComboBoxInfoModel<byte> CtrlCmd3
        {
            get => _ctrlCmd3;
            set
            {
                _ctrlCmd3 = value;
                RaisePropertyChanged(() => CtrlCmd3);
            }
        }
        #endregion

        #region 控制命令集合1
        /// <summary>
        /// Unlike CtrlCmd2List and CtrlCmd3List, which hold raw byte options and start empty, this
        /// first command list is typed by WiFiControlCmdType and starts null.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<WiFiControlCmdType>> _ctrlCmd1List;
        public ObservableCollection<ComboBoxInfoModel<WiFiControlCmdType>> CtrlCmd1List
        {
            get => _ctrlCmd1List;
            set
            {
                _ctrlCmd1List = value;
                RaisePropertyChanged(() => CtrlCmd1List);
            }
        }

        /// <summary>
        /// Selected first command. Nothing here keeps it consistent with CtrlCmd2 or CtrlCmd3;
        /// changing one notifies only for that property.
        /// </summary>
        private ComboBoxInfoModel<WiFiControlCmdType> _ctrlCmd1;
        /// <summary>
        /// Data1 选择结果
        /// </summary>
        public ComboBoxInfoModel<WiFiControlCmdType> CtrlCmd1
        {
            get => _ctrlCmd1;
            set
            {
                _ctrlCmd1 = value;
                RaisePropertyChanged(() => CtrlCmd1);
            }
        }
        #endregion

        #region 设置响应结果
        /// <summary>
        /// 设置响应结果
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ResultType>> _setCcResultList;
        /// <summary>
        /// ResultType options for the set-response result. It starts null.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ResultType>> SetCcResultList
        {
            get => _setCcResultList;
            set
            {
                _setCcResultList = value;
                RaisePropertyChanged(() => SetCcResultList);
            }
        }

        /// <summary>
        /// Chosen set-response result. It is null until set, and it raises its notification on
        /// every assignment.
        /// </summary>
        private ComboBoxInfoModel<ResultType> _setCcResult;
        /// <summary>
        /// 设置响应结果
        /// </summary>
        public ComboBoxInfoModel<ResultType> SetCcResult
        {
            get => _setCcResult;
            set
            {
                _setCcResult = value;
                RaisePropertyChanged(() => SetCcResult);
            }
        }
        #endregion

        #region 是否支持喇叭播报
        /// <summary>
        /// 定义PlayControl集合
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<WiFiPlayControlType>> _playControlList;
        /// <summary>
        /// Options of type WiFiPlayControlType for speaker playback support. It starts null.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<WiFiPlayControlType>> PlayControlList
        {
            get => _playControlList;
            set
            {
                _playControlList = value;
                RaisePropertyChanged(() => PlayControlList);
            }
        }

        /// <summary>
        /// Selected playback option. It is independent of PlayStatus further down, which uses a
        /// different type argument.
        /// </summary>
        private ComboBoxInfoModel<WiFiPlayControlType> _playControl;
        /// <summary>
        /// 播报结果
        /// </summary>
        public ComboBoxInfoModel<WiFiPlayControlType> PlayControl
        {
            get => _playControl;
            set
            {
                _playControl = value;
                RaisePropertyChanged(() => PlayControl);
            }
        }
        #endregion

        #region 唤醒指定模块
        /// <summary>
        /// 唤醒指定模块
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ResultType>> _wakeModuleResultList;
        /// <summary>
        /// ResultType options for waking a specified module. It is a separate field from
        /// WakeUpResultList below.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ResultType>> WakeModuleResultList
        {
            get => _wakeModuleResultList;
            set
            {
                _wakeModuleResultList = value;
                RaisePropertyChanged(() => WakeModuleResultList);
            }
        }

        /// <summary>
        /// Chosen wake-module result. It does not change WakeUpResult; the two are stored apart.
        /// </summary>
        private ComboBoxInfoModel<ResultType> _wakeModuleResult;
        /// <summary>
        /// 唤醒指定模块
        /// </summary>
        public ComboBoxInfoModel<ResultType> WakeModuleResult
        {
            get => _wakeModuleResult;
            set
            {
                _wakeModuleResult = value;
                RaisePropertyChanged(() => WakeModuleResult);
            }
        }
        #endregion

        #region 上报手势红外状态
        /// <summary>
        /// 定义InfraredStatus集合
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<InfraredStatus>> _infraredStatusList;
        /// <summary>
        /// Options typed by InfraredStatus for the gesture infrared report. It starts null.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<InfraredStatus>> InfraredStatusList
        {
            get => _infraredStatusList;
            set
            {
                _infraredStatusList = value;
                RaisePropertyChanged(() => InfraredStatusList);
            }
        }

        /// <summary>
        /// Backs the InfraredStatus property, which is named the same as its type argument. Inside
        /// this class a bare InfraredStatus in an expression can mean the property, while in type
        /// positions it still means the type.
        /// </summary>
        private ComboBoxInfoModel<InfraredStatus> _infraredStatus;
        /// <summary>
        /// 红外状态
        /// </summary>
        public ComboBoxInfoModel<InfraredStatus> InfraredStatus
        {
            get => _infraredStatus;
            set
            {
                _infraredStatus = value;
                RaisePropertyChanged(() => InfraredStatus);
            }
        }
        #endregion

        #region 上报模块记忆体大小
        /// <summary>
        /// Reported module memory size. It starts at 0 with no unit or range enforced; the setter
        /// stores any int.
        /// </summary>
        private int _memorySize;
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

        #region 设置获取信号强度回应结果
        /// <summary>
        /// 设置获取信号强度回应结果
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ResultType>> _signalStrengthResultList;
        /// <summary>
        /// ResultType options for the signal strength request response. It is a separate list from
        /// the numeric SignalStrength value below.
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
        /// Chosen signal strength response result. It is null until set, and it is independent of
        /// SignalStrength.
        /// </summary>
        private ComboBoxInfoModel<ResultType> _signalStrengthResult;
        /// <summary>
        /// 设置响应结果
        /// </summary>
        public ComboBoxInfoModel<ResultType> SignalStrengthResult
        {
            get => _signalStrengthResult;
            set
            {
                _signalStrengthResult = value;
                RaisePropertyChanged(() => SignalStrengthResult);
            }
        }
        #endregion

        #region 信号强度值
        /// <summary>
        /// 信号强度值
        /// </summary>
        private int _signalStrength = -60;
        /// <summary>
        /// Starts at -60 rather than 0, so a fresh model already carries a negative reading.
        /// Because the type is int, a value such as -75 is kept with its sign. The setter applies
        /// no bounds.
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

        #region 获取串口/联网模式设置回应结果
        /// <summary>
        /// 获取串口/联网模式设置回应结果
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<SerialPortNetType>> _serialPortNetResultList;
        /// <summary>
        /// Options of type SerialPortNetType for the serial port or networking mode reply. It
        /// starts null.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<SerialPortNetType>> SerialPortNetResultList
        {
            get => _serialPortNetResultList;
            set
            {
                _serialPortNetResultList = value;
                RaisePropertyChanged(() => SerialPortNetResultList);
            }
        }

        /// <summary>
        /// Chosen serial port or networking mode. The setter notifies unconditionally, with no
        /// equality check.
        /// </summary>
        private ComboBoxInfoModel<SerialPortNetType> _serialPortNetResult;
        /// <summary>
        /// 设置响应结果
        /// </summary>
        public ComboBoxInfoModel<SerialPortNetType> SerialPortNetResult
        {
            get => _serialPortNetResult;
            set
            {
                _serialPortNetResult = value;
                RaisePropertyChanged(() => SerialPortNetResult);
            }
        }
        #endregion
        #endregion

        #region ----射频----

        #region 射频控制状态
        /// <summary>
        /// 射频控制状态
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<RfControllStates>> _rfControllStatesList;
        /// <summary>
        /// Options of type RfControllStates for the RF control state. It starts null.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<RfControllStates>> RfControllStatesList
        {
            get => _rfControllStatesList;
            set
            {
                _rfControllStatesList = value;
                RaisePropertyChanged(() => RfControllStatesList);
            }
        }

        /// <summary>
        /// Backs RfControllStates, which shares its name with its type argument. Code in this class
        /// that needs the type in an expression may have to qualify it to avoid binding to the
        /// property.
        /// </summary>
        private ComboBoxInfoModel<RfControllStates> _rfControllStates;
        /// <summary>
        ///射频控制状态
        /// </summary>
        public ComboBoxInfoModel<RfControllStates> RfControllStates
        {
            get => _rfControllStates;
            set
            {
                _rfControllStates = value;
                RaisePropertyChanged(() => RfControllStates);
            }
        }
        #endregion

        #region 射频学习状态
        /// <summary>
        /// 射频学习状态掺入结果集合
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<RfStudyStatesType>> _fStudyStatesTypeList;
        /// <summary>
        /// Backing field for RfStudyStatesTypeList, although its name drops the leading R. Edits
        /// must keep this field and the property in step, since the names do not match.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<RfStudyStatesType>> RfStudyStatesTypeList
        {
            get => _fStudyStatesTypeList;
            set
            {
                _fStudyStatesTypeList = value;
                RaisePropertyChanged(() => RfStudyStatesTypeList);
            }
        }

        /// <summary>
        /// Backs RfStudyStatesType, another property named after its own type argument. It is null
        /// until set.
        /// </summary>
        private ComboBoxInfoModel<RfStudyStatesType> _rfStudyStatesType;
        /// <summary>
        /// 射频学习状态结果集
        /// </summary>
        public ComboBoxInfoModel<RfStudyStatesType> RfStudyStatesType
        {
            get => _rfStudyStatesType;
            set
            {
                _rfStudyStatesType = value;
                RaisePropertyChanged(() => RfStudyStatesType);
            }
        }
        #endregion

        #region 射频反馈码集合
        /// <summary>
        /// 射频应答状态结果集合
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<RfAckStates>> _rfAckStatesList;
        /// <summary>
        /// Options of type RfAckStates for the RF acknowledgement code. It starts null.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<RfAckStates>> RfAckStatesList
        {
            get => _rfAckStatesList;
            set
            {
                _rfAckStatesList = value;
                RaisePropertyChanged(() => RfAckStatesList);
            }
        }

        /// <summary>
        /// Backs RfAckStates, named the same as its type argument. Like the other RF selections it
        /// is null until set.
        /// </summary>
        private ComboBoxInfoModel<RfAckStates> _rfAckStates;
        /// <summary>
        /// 应答状态结果集
        /// </summary>
        public ComboBoxInfoModel<RfAckStates> RfAckStates
        {
            get => _rfAckStates;
            set
            {
                _rfAckStates = value;
                RaisePropertyChanged(() => RfAckStates);
            }
        }
        #endregion
        #endregion

        #region ---- 蓝牙辅助功能性能测试/蓝牙 RF 性能测试 ----

        #region 蓝牙功能测试结果
        /// <summary>
        /// 蓝牙功能测试结果集合
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ResultType>> _bleFuncResultList;
        /// <summary>
        /// ResultType options for the Bluetooth function test result. It is a separate field from
        /// the error list that follows.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ResultType>> BleFuncResultList
        {
            get => _bleFuncResultList;
            set
            {
                _bleFuncResultList = value;
                RaisePropertyChanged(() => BleFuncResultList);
            }
        }

        /// <summary>
        /// Chosen Bluetooth test result. Nothing here clears BleFuncError when this changes; the
        /// two selections are independent.
        /// </summary>
        private ComboBoxInfoModel<ResultType> _bleFuncResult;
        /// <summary>
        /// 蓝牙功能测试结果集
        /// </summary>
        public ComboBoxInfoModel<ResultType> BleFuncResult
        {
            get => _bleFuncResult;
            set
            {
                _bleFuncResult = value;
                RaisePropertyChanged(() => BleFuncResult);
            }
        }
        #endregion

        #region 蓝牙辅助功能错误
        /// <summary>
        /// 蓝牙execute上报联调集合
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<BleFuncTestErrType>> _bleFuncErrorList;
        /// <summary>
        /// Options of type BleFuncTestErrType for Bluetooth auxiliary function errors. It starts
        /// null.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<BleFuncTestErrType>> BleFuncErrorList
        {
            get => _bleFuncErrorList;
            set
            {
                _bleFuncErrorList = value;
                RaisePropertyChanged(() => BleFuncErrorList);
            }
        }

        /// <summary>
        /// Chosen Bluetooth error. It is null until set, even when BleFuncResult has already been
        /// chosen.
        /// </summary>
        private ComboBoxInfoModel<BleFuncTestErrType> _bleFuncError;
        /// <summary>
        /// 状态值
        /// </summary>
        public ComboBoxInfoModel<BleFuncTestErrType> BleFuncError
        {
            get => _bleFuncError;
            set
            {
                _bleFuncError = value;
                RaisePropertyChanged(() => BleFuncError);
            }
        }
        #endregion  

        #region RSSI值
        /// <summary>
        /// Bluetooth RSSI value. It starts at 0, unlike SignalStrength, which starts at -60, and
        /// the setter accepts any int.
        /// </summary>
        private int _bleRssiValue;

        /// <summary>
        /// RSSI值
        /// </summary>
        public int BleRssiValue
        {
            get => _bleRssiValue;
            set
            {
                _bleRssiValue = value;
                RaisePropertyChanged(() => BleRssiValue);
            }
        }
        #endregion
        #endregion

        #region --- 天气相关 ---

        #region 打开天气预报
        /// <summary>
        /// 打开天气上报联调结果集合
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ResultType>> _openWeatherResultList;
        /// <summary>
        /// ResultType options for opening the weather forecast, distinct from WeatherOpenResultList
        /// further down.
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
        /// Chosen result for opening weather. It stays independent of OpenWeatherErr.
        /// </summary>
        private ComboBoxInfoModel<ResultType> _openWeatherResult;
        /// <summary>
        /// 打开天气上报结果集
        /// </summary>
        public ComboBoxInfoModel<ResultType> OpenWeatherResult
        {
            get => _openWeatherResult;
            set
            {
                _openWeatherResult = value;
                RaisePropertyChanged(() => OpenWeatherResult);
            }
        }
        #endregion

        #region 打开天气错误类型
        /// <summary>
        /// 打开天气错误类型集合
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<OpenWeatherErrType>> _openWeatherErrList;
        /// <summary>
        /// Options of type OpenWeatherErrType, the error choices that pair with OpenWeatherResult.
        /// It starts null.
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
        /// Chosen open-weather error. It is null until set.
        /// </summary>
        private ComboBoxInfoModel<OpenWeatherErrType> _openWeatherErr;
        /// <summary>
        /// 打开天气错误类型选择结果
        /// </summary>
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

        #region 发送天气预报
        /// <summary>
        /// 发送天气预报
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ResultType>> _sendWeatherResultList;
        /// <summary>
        /// ResultType options for sending the weather forecast. It starts null.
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
        /// Chosen result for sending weather. It is separate from OpenWeatherResult even though
        /// both use ResultType options.
        /// </summary>
        private ComboBoxInfoModel<ResultType> _sendWeatherResult;
        /// <summary>
        /// 判断结果
        /// </summary>
        public ComboBoxInfoModel<ResultType> SendWeatherResult
        {
            get => _sendWeatherResult;
            set
            {
                _sendWeatherResult = value;
                RaisePropertyChanged(() => SendWeatherResult);
            }
        }
        #endregion

        #region 发送天气预报错误
        /// <summary>
        /// 发送天气预报错误类型
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<SendWeatherErrType>> _sendWeatherErrList;
        /// <summary>
        /// Options of type SendWeatherErrType for sending errors, distinct from OpenWeatherErrType,
        /// so the two error selections cannot be swapped.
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
        /// Chosen send-weather error. It is null until set.
        /// </summary>
        private ComboBoxInfoModel<SendWeatherErrType> _sendWeatherErr;
        /// <summary>
        /// 发送天气预报错误
        /// </summary>
        public ComboBoxInfoModel<SendWeatherErrType> SendWeatherErr
        {
            get => _sendWeatherErr;
            set
            {
                _sendWeatherErr = value;
                RaisePropertyChanged(() => SendWeatherErr);
            }
        }
        #endregion

        #region 集合地区
        /// <summary>
        /// Preset to a non-empty district name. Together with the City and Province defaults below,
        /// a fresh model already carries a complete location, and the setter then accepts any
        /// replacement, including null or empty text.
        /// </summary>
        private string _districtAndCounty = "西湖区";
        /// <summary>
        /// 集合地区
        /// </summary>
        public string DistrictAndCounty
        {
            get => _districtAndCounty;
            set
            {
                _districtAndCounty = value;
                RaisePropertyChanged(() => DistrictAndCounty);
            }
        }
        #endregion

        #region  集合城市
        /// <summary>
        /// Preset city name. The three location fields are set independently, so changing City does
        /// not change DistrictAndCounty or Province.
        /// </summary>
        private string _city = "杭州";
        /// <summary>
        /// 集合城市
        /// </summary>
        public string City
        {
            get => _city;
            set
            {
                _city = value;
                RaisePropertyChanged(() => City);
            }
        }
        #endregion

        #region 集合省份
        /// <summary>
        /// Preset province name, the last of the three location defaults. Its setter, like the
        /// others, stores the value without validation.
        /// </summary>
        private string _province = "浙江";

        /// <summary>
        /// 集合省份
        /// </summary>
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
        #endregion

        #region ---- 数据传输 ---

        #region 开启数据传输
        /// <summary>
        /// 开启数据传输联调结果集合
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<StreamResultType>> _openTransStreamResultList;
        /// <summary>
        /// StreamResultType options for opening a data transfer. The same type also backs the
        /// stream-data and close-transfer lists, each in its own field.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<StreamResultType>> OpenTransStreamResultList
        {
            get => _openTransStreamResultList;
            set
            {
                _openTransStreamResultList = value;
                RaisePropertyChanged(() => OpenTransStreamResultList);
            }
        }

        /// <summary>
        /// Chosen open-transfer result. It is null until set.
        /// </summary>
        private ComboBoxInfoModel<StreamResultType> _openTransStreamResult;
        /// <summary>
        /// 开启数据传输结果集
        /// </summary>
        public ComboBoxInfoModel<StreamResultType> OpenTransStreamResult
        {
            get => _openTransStreamResult;
            set
            {
                _openTransStreamResult = value;
                RaisePropertyChanged(() => OpenTransStreamResult);
            }
        }
        #endregion

        #region 传输数据流
        /// <summary>
        /// 传输数据流联调结果集合
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<StreamResultType>> _transStreamResultList;
        /// <summary>
        /// Second StreamResultType list, for the data stream itself. It starts null.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<StreamResultType>> TransStreamResultList
        {
            get => _transStreamResultList;
            set
            {
                _transStreamResultList = value;
                RaisePropertyChanged(() => TransStreamResultList);
            }
        }

        /// <summary>
        /// Chosen stream result. It is independent of OpenTransStreamResult and
        /// EndTransStreamResult.
        /// </summary>
        private ComboBoxInfoModel<StreamResultType> _transStreamResult;
        /// <summary>
        /// 传输数据流判断结果集
        /// </summary>
        public ComboBoxInfoModel<StreamResultType> TransStreamResult
        {
            get => _transStreamResult;
            set
            {
                _transStreamResult = value;
                RaisePropertyChanged(() => TransStreamResult);
            }
        }
        #endregion

        #region 关闭数据传输
        /// <summary>
        /// 关闭数据传输联调结果集合
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<StreamResultType>> _endTransStreamResultList;
        /// <summary>
        /// Third StreamResultType list, for closing the transfer.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<StreamResultType>> EndTransStreamResultList
        {
            get => _endTransStreamResultList;
            set
            {
                _endTransStreamResultList = value;
                RaisePropertyChanged(() => EndTransStreamResultList);
            }
        }

        /// <summary>
        /// Chosen close-transfer result. Assigning the same instance to more than one of the three
        /// stream selections is allowed; nothing here prevents it.
        /// </summary>
        private ComboBoxInfoModel<StreamResultType> _endTransStreamResult;
        /// <summary>
        /// 关闭数据传输结果集
        /// </summary>
        public ComboBoxInfoModel<StreamResultType> EndTransStreamResult
        {
            get => _endTransStreamResult;   
            set
            {
                _endTransStreamResult = value;
                RaisePropertyChanged(() => EndTransStreamResult);
            }
        }
        #endregion
        #endregion

        #region -----时区服务-----
        #region 时区服务开启与关闭
        /// <summary>
        /// 发送时区开关结果集
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ResultType>> _serverTimeResultList;
        /// <summary>
        /// ResultType options for the time zone service switch reply. It starts null.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ResultType>> ServerTimeResultList
        {
            get => _serverTimeResultList;
            set
            {
                _serverTimeResultList = value;
                RaisePropertyChanged(() => ServerTimeResultList);
            }
        }

        /// <summary>
        /// Chosen time zone reply result. It is null until set.
        /// </summary>
        private ComboBoxInfoModel<ResultType> _serverTimeResult;
        /// <summary>
        /// 发送时区结果集
        /// </summary>
        public ComboBoxInfoModel<ResultType> ServerTimeResult
        {
            get => _serverTimeResult;
            set
            {
                _serverTimeResult = value;
                RaisePropertyChanged(() => ServerTimeResult);
            }
        }
        #endregion
        #region 发送时区开关
        /// <summary>
        /// 时区开关选择集合
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<WiFiDoorLockDpTimeType>> _serverTimeList;
        /// <summary>
        /// Options of type WiFiDoorLockDpTimeType, which choose what the time zone switch sends,
        /// separate from ServerTimeResultList, which holds the reply.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<WiFiDoorLockDpTimeType>> ServerTimeList
        {
            get => _serverTimeList;
            set
            {
                _serverTimeList = value;
                RaisePropertyChanged(() => ServerTimeList);
            }
        }

        /// <summary>
        /// Chosen time zone switch value. It is independent of ServerTimeResult.
        /// </summary>
        private ComboBoxInfoModel<WiFiDoorLockDpTimeType> _serverTime;
        /// <summary>
        /// 发送时区开关选择结果
        /// </summary>
        public ComboBoxInfoModel<WiFiDoorLockDpTimeType> ServerTime
        {
            get => _serverTime;
            set
            {
                _serverTime = value;
                RaisePropertyChanged(() => ServerTime);
            }
        }
        #endregion
        #region 时间同步时间
        /// <summary>
        /// 时间同步时间
        /// </summary>
        private DateTime _serverDate = DateTime.Now;
        /// <summary>
        /// DateTime.Now is read once, when the instance is constructed, so the value is local time
        /// (Kind Local) at that moment and does not advance. A model created at 09:00 still returns
        /// 09:00 an hour later until the setter replaces it.
        /// </summary>
        public DateTime ServerDate
        {
            get => _serverDate;
            set
            {
                _serverDate = value;
                RaisePropertyChanged(() => ServerDate);
            }
        }
        #endregion
        #endregion

        #region --- WIFI 控制5路开关开关 ---
        #region 发送下发控制
        /// <summary>
        /// 下发控制数据
        /// </summary>
        private string _controlData;
        /// <summary>
        /// Control data for the five-way switch, held as a string with no format check and kept
        /// apart from CtrlData above.
        /// </summary>
        public string ControlData
        {
            get => _controlData;
            set
            {
                _controlData = value;
                RaisePropertyChanged(() => ControlData);
            }
        }
        #endregion

        #region 发送控制上报
        /// <summary>
        /// 发送下发
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ResultType>> _controlReportResultList;
        /// <summary>
        /// ResultType options for the control report. It starts null.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ResultType>> ControlReportResultList
        {
            get => _controlReportResultList;
            set
            {
                _controlReportResultList = value;
                RaisePropertyChanged(() => ControlReportResultList);
            }
        }

        /// <summary>
        /// Chosen control report result. The setter notifies even when the same option is set
        /// again.
        /// </summary>
        private ComboBoxInfoModel<ResultType> _controlReportResult;
        /// <summary>
        /// 发送下发结果集
        /// </summary>
        public ComboBoxInfoModel<ResultType> ControlReportResult
        {
            get => _controlReportResult;
            set
            {
                _controlReportResult = value;
                RaisePropertyChanged(() => ControlReportResult);
            }
        }
        #endregion

        #region 蓝牙控制Mesh开关组视频监控设备
        /// <summary>
        /// 如果是MESH camera，需要控制的mesh组名
        /// </summary>
        private string _remoteControlData;
        /// <summary>
        /// Text value for the Bluetooth mesh camera group control. It starts null and is stored as
        /// given.
        /// </summary>
        public string RemoteControlData
        {
            get => _remoteControlData;
            set
            {
                _remoteControlData = value;
                RaisePropertyChanged(() => RemoteControlData);
            }
        }
        #endregion
        #endregion

        #region --- 杭州定制相关 ---

        #region 天气开关
        /// <summary>
        /// 天气开关结果集合
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ResultType>> _weatherOpenResultList;
        /// <summary>
        /// ResultType options for the weather switch in this region, a different field from
        /// OpenWeatherResultList.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ResultType>> WeatherOpenResultList
        {
            get => _weatherOpenResultList;
            set
            {
                _weatherOpenResultList = value;
                RaisePropertyChanged(() => WeatherOpenResultList);
            }
        }

        /// <summary>
        /// Chosen weather switch result. It is separate from OpenWeatherResult.
        /// </summary>
        private ComboBoxInfoModel<ResultType> _weatherOpenResult;
        /// <summary>
        /// 天气开关结果集
        /// </summary>
        public ComboBoxInfoModel<ResultType> WeatherOpenResult
        {
            get => _weatherOpenResult;
            set
            {
                _weatherOpenResult = value;
                RaisePropertyChanged(() => WeatherOpenResult);
            }
        }
        #endregion

        #region 命令复位
        /// <summary>
        /// 命令复位结果集合
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ResultType>> _resetStatusResultList;
        /// <summary>
        /// ResultType options for the command reset result. It starts null.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ResultType>> ResetStatusResultList
        {
            get => _resetStatusResultList;
            set
            {
                _resetStatusResultList = value;
                RaisePropertyChanged(() => ResetStatusResultList);
            }
        }

        /// <summary>
        /// Chosen reset result. Nothing here ties it to ResetStatusType.
        /// </summary>
        private ComboBoxInfoModel<ResultType> _resetStatusResult;
        /// <summary>
        /// 命令复位结果集
        /// </summary>
        public ComboBoxInfoModel<ResultType> ResetStatusResult
        {
            get => _resetStatusResult;
            set
            {
                _resetStatusResult = value;
                RaisePropertyChanged(() => ResetStatusResult);
            }
        }
        #endregion

        #region 命令复位类型
        /// <summary>
        /// 命令复位类型集合
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ResetStatusType>> _resetStatusTypeList;
        /// <summary>
        /// Options of type ResetStatusType for the reset kind. It starts null.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ResetStatusType>> ResetStatusTypeList
        {
            get => _resetStatusTypeList;
            set
            {
                _resetStatusTypeList = value;
                RaisePropertyChanged(() => ResetStatusTypeList);
            }
        }

        /// <summary>
        /// Backs the ResetStatusType property, named the same as its type argument. In expressions
        /// inside this class, the bare name may refer to the property rather than the type.
        /// </summary>
        private ComboBoxInfoModel<ResetStatusType> _resetStatusType;
        /// <summary>
        /// 命令复位类型选择结果
        /// </summary>
        public ComboBoxInfoModel<ResetStatusType> ResetStatusType
        {
            get => _resetStatusType;
            set
            {
                _resetStatusType = value;
                RaisePropertyChanged(() => ResetStatusType);
            }
        }
        #endregion

        #region 语音播报状态
        /// <summary>
        /// 语音播报状态
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<VoiceStatusCode>> _voiceStatusCodeList;
        /// <summary>
        /// Options of type VoiceStatusCode for the voice playback state. It starts null.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<VoiceStatusCode>> VoiceStatusCodeList
        {
            get => _voiceStatusCodeList;
            set
            {
                _voiceStatusCodeList = value;
                RaisePropertyChanged(() => VoiceStatusCodeList);
            }
        }

        /// <summary>
        /// Backs VoiceStatusCode, another property that shares its name with its type argument. It
        /// is null until set.
        /// </summary>
        private ComboBoxInfoModel<VoiceStatusCode> _voiceStatusCode;
        /// <summary>
        /// 语音播报选择结果
        /// </summary>
        public ComboBoxInfoModel<VoiceStatusCode> VoiceStatusCode
        {
            get => _voiceStatusCode;
            set
            {
                _voiceStatusCode = value;
                RaisePropertyChanged(() => VoiceStatusCode);
            }
        }
        #endregion

        #region 喇叭静音设置
        /// <summary>
        /// 静音操作集合
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<MicMuteSettingsType>> _micMuteSettingsList;
        /// <summary>
        /// Options of type MicMuteSettingsType for the speaker mute setting. It starts null.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<MicMuteSettingsType>> MicMuteSettingsList
        {
            get => _micMuteSettingsList;
            set
            {
                _micMuteSettingsList = value;
                RaisePropertyChanged(() => MicMuteSettingsList);
            }
        }

        /// <summary>
        /// Chosen mute setting. The setter stores it without checking that it comes from
        /// MicMuteSettingsList.
        /// </summary>
        private ComboBoxInfoModel<MicMuteSettingsType> _micMuteSettings;
        /// <summary>
        /// 静音操作选择结果
        /// </summary>
        public ComboBoxInfoModel<MicMuteSettingsType> MicMuteSettings
        {
            get => _micMuteSettings;
            set
            {
                _micMuteSettings = value;
                RaisePropertyChanged(() => MicMuteSettings);
            }
        }
        #endregion

        #region 音量大小
        /// <summary>
        /// 音量大小
        /// </summary>
        private int _speakerVolume;
        /// <summary>
        /// Speaker volume. It starts at 0 and the setter accepts any int, so out-of-range values
        /// such as -1 are stored unchanged.
        /// </summary>
        public int SpeakerVolume
        {
            get => _speakerVolume;
            set
            {
                _speakerVolume = value;
                RaisePropertyChanged(() => SpeakerVolume);
            }
        }
        #endregion

        #region 音频测试
        /// <summary>
        /// 音频测试
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<AudioTestType>> _audioTestList;
        /// <summary>
        /// Options of type AudioTestType for the audio test. It starts null.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<AudioTestType>> AudioTestList
        {
            get => _audioTestList;
            set
            {
                _audioTestList = value;
                RaisePropertyChanged(() => AudioTestList);
            }
        }

        /// <summary>
        /// Chosen audio test option. It is null until set.
        /// </summary>
        private ComboBoxInfoModel<AudioTestType> _audioTest;
        /// <summary>
        /// 音频测试结果选择
        /// </summary>
        public ComboBoxInfoModel<AudioTestType> AudioTest
        {
            get => _audioTest;
            set
            {
                _audioTest = value;
                RaisePropertyChanged(() => AudioTest);
            }
        }
        #endregion

        #region 唤醒结果
        /// <summary>
        /// 唤醒操作集合
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ResultType>> _wakeUpResultList;
        /// <summary>
        /// ResultType options for the wake-up result, separate from WakeModuleResultList.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ResultType>> WakeUpResultList
        {
            get => _wakeUpResultList;
            set
            {
                _wakeUpResultList = value;
                RaisePropertyChanged(() => WakeUpResultList);
            }
        }

        /// <summary>
        /// Chosen wake-up result. Setting it leaves WakeModuleResult unchanged.
        /// </summary>
        private ComboBoxInfoModel<ResultType> _wakeUpResult;
        /// <summary>
        /// 喇叭唤醒结果
        /// </summary>
        public ComboBoxInfoModel<ResultType> WakeUpResult
        {
            get => _wakeUpResult;
            set
            {
                _wakeUpResult = value;
                RaisePropertyChanged(() => WakeUpResult);
            }
        }
        #endregion

        #region 播报状态
        /// <summary>
        /// 播报状态
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<PlayStatus>> _playStatusList;
        /// <summary>
        /// Options of type PlayStatus for the playback state. It starts null.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<PlayStatus>> PlayStatusList
        {
            get => _playStatusList;
            set
            {
                _playStatusList = value;
                RaisePropertyChanged(() => PlayStatusList);
            }
        }

        /// <summary>
        /// Backs PlayStatus, named the same as its type argument. It is unrelated to PlayControl,
        /// which uses WiFiPlayControlType.
        /// </summary>
        private ComboBoxInfoModel<PlayStatus> _playStatus;
        /// <summary>
        /// 播报状态选择
        /// </summary>
        public ComboBoxInfoModel<PlayStatus> PlayStatus
        {
            get => _playStatus;
            set
            {
                _playStatus = value;
                RaisePropertyChanged(() => PlayStatus);
            }
        }
        #endregion

        #region 蓝牙配网开关
        /// <summary>
        /// 蓝牙配网状态集合
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<bool>> _bleFuncStatusList;
        /// <summary>
        /// Options carry bool values for the Bluetooth provisioning switch. The list still starts
        /// null like the others.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<bool>> BleFuncStatusList
        {
            get => _bleFuncStatusList;
            set
            {
                _bleFuncStatusList = value;
                RaisePropertyChanged(() => BleFuncStatusList);
            }
        }

        /// <summary>
        /// Chosen provisioning switch. Being a reference, it can be null, which is a third state
        /// beyond the true and false values its options carry.
        /// </summary>
        private ComboBoxInfoModel<bool> _bleFuncStatus;
        /// <summary>
        /// 蓝牙配网状态结果选择
        /// </summary>
        public ComboBoxInfoModel<bool> BleFuncStatus
        {
            get => _bleFuncStatus;
            set
            {
                _bleFuncStatus = value;
                RaisePropertyChanged(() => BleFuncStatus);
            }
        }
        #endregion

        #region 闹铃标识
        /// <summary>
        /// 闹铃标识
        /// </summary>
        private string _alarmClock;
        /// <summary>
        /// Alarm identifier held as free text. It starts null and is stored without parsing.
        /// </summary>
        public string AlarmClock
        {
            get => _alarmClock;
            set
            {
                _alarmClock = value;
                RaisePropertyChanged(() => AlarmClock);
            }
        }
        #endregion

        #region 组合指令标识
        /// <summary>
        /// 组合指令标识
        /// </summary>
        private string _controlCombination;
        /// <summary>
        /// Combined instruction identifier as free text. It starts null and is independent of
        /// ControlData and CtrlData.
        /// </summary>
        public string ControlCombination
        {
            get => _controlCombination;
            set
            {
                _controlCombination = value;
                RaisePropertyChanged(() => ControlCombination);
            }
        }
        #endregion
        #endregion

        #region MCU 功能设置
        /// <summary>
        /// MCU 功能设置
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ResultType>> _mcuFunctionSettingResultList;
        /// <summary>
        /// ResultType options for the MCU function setting. The property name uses MCU in capitals,
        /// while the field uses the _mcu prefix.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ResultType>> MCUFunctionSettingResultList
        {
            get => _mcuFunctionSettingResultList;
            set
            {
                _mcuFunctionSettingResultList = value;
                RaisePropertyChanged(() => MCUFunctionSettingResultList);
            }
        }

        /// <summary>
        /// Chosen MCU function setting result. It is null until set.
        /// </summary>
        private ComboBoxInfoModel<ResultType> _mcuFunctionSettingResult;
        /// <summary>
        /// MCU 功能设置结果集
        /// </summary>
        public ComboBoxInfoModel<ResultType> MCUFunctionSettingResult
        {
            get => _mcuFunctionSettingResult;
            set
            {
                _mcuFunctionSettingResult = value;
                RaisePropertyChanged(() => MCUFunctionSettingResult);
            }
        }
        #endregion


        #region 固件升级
        /// <summary>
        /// Firmware file path, stored as given with no existence check, so an empty, null or
        /// missing path is only found out by whatever later opens it.
        /// </summary>
        private string _filePath;
        /// <summary>
        /// 文件地址
        /// </summary>
        public string FilePath
        {
            get => _filePath;
            set
            {
                _filePath = value;
                RaisePropertyChanged(() => FilePath);
            }

        }

        /// <summary>
        /// Starts at 0 and accepts any int, so a zero or negative piece size can be stored. Per its
        /// unit comment, a value of 4 stands for 4 KB pieces.
        /// </summary>
        private int _filePackSize;
        /// <summary>
        /// 分片包大小(单位 KB)
        /// </summary>
        public int FilePackSize
        {
            get => _filePackSize;
            set
            {
                _filePackSize = value;
                RaisePropertyChanged(() => FilePackSize);
            }
        }
        #endregion


        #region ---- 模块测试需统一 ---

        #region 执行结果
        /// <summary>
        /// 执行结果选择集合
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ResultType>> _executionResultList;
        /// <summary>
        /// ResultType options for the shared execution result. It starts null.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ResultType>> ExecutionResultList
        {
            get => _executionResultList;
            set
            {
                _executionResultList = value;
                RaisePropertyChanged(() => ExecutionResultList);
            }
        }

        /// <summary>
        /// Chosen execution result. It is separate from ModuleExecutionResult below.
        /// </summary>
        private ComboBoxInfoModel<ResultType> _executionResult;
        /// <summary>
        /// 执行结果
        /// </summary>
        public ComboBoxInfoModel<ResultType> ExecutionResult
        {
            get => _executionResult;
            set
            {
                _executionResult = value;
                RaisePropertyChanged(() => ExecutionResult);
            }
        }
        #endregion

        #region AP数据命令
        /// <summary>
        /// AP数据命令
        /// </summary>
        private string _apDataCmd;
        /// <summary>
        /// AP data command as text. It starts null and is stored without parsing.
        /// </summary>
        public string ApDataCmd
        {
            get => _apDataCmd;
            set
            {
                _apDataCmd = value;
                RaisePropertyChanged(() => ApDataCmd);
            }
        }
        #endregion

        #region CC数据命令
        /// <summary>
        /// CC数据命令
        /// </summary>
        private string _ccDataCmd;
        /// <summary>
        /// CC data command as text. It is a separate field from ApDataCmd, so setting one leaves
        /// the other unchanged.
        /// </summary>
        public string CcDataCmd
        {
            get => _ccDataCmd;
            set
            {
                _ccDataCmd = value;
                RaisePropertyChanged(() => CcDataCmd);
            }
        }
        #endregion

        /// <summary>
        /// 模块执行结果集合
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ResultType>> _moduleExecutionResultList;
        /// <summary>
        /// ResultType options for the module execution result. It starts null.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ResultType>> ModuleExecutionResultList
        {
            get => _moduleExecutionResultList;
            set
            {
                _moduleExecutionResultList = value;
                RaisePropertyChanged(() => ModuleExecutionResultList);
            }
        }

        /// <summary>
        /// Chosen module execution result. It is independent of ExecutionResult even though both
        /// use ResultType.
        /// </summary>
        private ComboBoxInfoModel<ResultType> _moduleExecutionResult;
        /// <summary>
        /// 模块执行结果
        /// </summary>
        public ComboBoxInfoModel<ResultType> ModuleExecutionResult
        {
            get => _moduleExecutionResult;
            set
            {
                _moduleExecutionResult = value;
                RaisePropertyChanged(() => ModuleExecutionResult);
            }
        }

        /// <summary>
        /// session ID 接收结果集
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<SessionIDTranResultType>> _sessionIDTranResultList;
        /// <summary>
        /// Options of type SessionIDTranResultType for the session ID receive result. It starts
        /// null.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<SessionIDTranResultType>> SessionIDTranResultList
        {
            get => _sessionIDTranResultList;
            set
            {
                _sessionIDTranResultList = value;
                RaisePropertyChanged(() => SessionIDTranResultList);
            }
        }

        /// <summary>
        /// Chosen session ID receive result. It is null until set.
        /// </summary>
        private ComboBoxInfoModel<SessionIDTranResultType> _sessionIDTranResult;
        /// <summary>
        /// 接收结果
        /// </summary>
        public ComboBoxInfoModel<SessionIDTranResultType> SessionIDTranResult
        {
            get => _sessionIDTranResult;
            set
            {
                _sessionIDTranResult = value;
                RaisePropertyChanged(() => SessionIDTranResult);
            }
        }

        /// <summary>
        /// map session ID 
        /// </summary>
        private int _mapSessionID;
        /// <summary>
        /// Map session ID as an int. It starts at 0 and the setter accepts any value, negative or
        /// zero included.
        /// </summary>
        public int MapSessionID
        {
            get => _mapSessionID;
            set
            {
                _mapSessionID = value;
                RaisePropertyChanged(() => MapSessionID);
            }
        }
        #endregion
        #endregion
    }
}
