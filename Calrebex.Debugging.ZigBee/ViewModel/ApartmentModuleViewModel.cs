/*
 * Drives the debugging screen for a ZigBee apartment module by wiring one shared
 * ApartmentModuleModel into both the base view model and ApartmentModuleBLL, then exposing
 * commands that mostly forward to that BLL. The constructor fills the protocol version and builds
 * the dropdown lists through ChangeLanguage. Register subscribes to Messenger tokens built from
 * DataPointName, so data-point commands reach base.ReportDpInfo only while the BLL's port is open.
 * A language-change message rebuilds every dropdown while keeping each selected key. The isChange
 * flag is shared between InitMemberType and PasswordSelectChangedCommand so that rebuilding lists
 * does not reset the chosen operation authority.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Enum.ZigBee;
using ModuleNetStatus = Calrebex.Debugging.Common.Enum.ZigBee.ModuleNetStatus;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.ViewModel;
using Calrebex.Debugging.ZigBee.BLL;
using Calrebex.Debugging.ZigBee.Model;

namespace Calrebex.Debugging.ZigBee.ViewModel
{
    /// <summary>
    /// Desc: 公寓模组ViewModel
    /// </summary>
    public class ApartmentModuleViewModel : AppBaseViewModel
    {
        #region 字段

        /// <summary>
        /// Single model instance; the constructor hands this same reference to base.baseModel and
        /// dataBLL.DataModel, so UI edits are seen by the BLL without copying.
        /// </summary>
        private ApartmentModuleModel dataModel = new ApartmentModuleModel();

        public ApartmentModuleModel DataModel
        {
            get { return dataModel; }
            set
            {
                dataModel = value;
                RaisePropertyChanged(() => DataModel);
            }
        }

        /// <summary>
        /// Does the port work for start/stop, queries, password, room-card and OTA commands,
        /// reading its input from the shared model.
        /// </summary>
        private ApartmentModuleBLL dataBLL = new ApartmentModuleBLL();

        /// <summary>
        /// 下拉框允许重置标志
        /// </summary>
        private bool isChange = false;

        #endregion

        #region 构造

        /// <summary>
        /// Order matters: the model and BLL are handed to the base and linked to each other before
        /// the Init methods fill lists, and ChangeLanguage runs last because it reads the current
        /// selections in DataModel.
        /// </summary>
        public ApartmentModuleViewModel() : base()
        {
            DataModel.ProVer = "1.0.0";
            base.baseModel = DataModel;
            base.baseBLL = dataBLL;
            dataBLL.DataModel = DataModel;

            // The base class calls this delegate to start or stop debugging, which routes the
            // request to dataBLL.
            StartOrStopDebuggingHandler = StartOrStopDebugging;

            InitProtocolVersion();
            InitDataSet();

            // Builds the state, member-type, one-time-password and card-type lists for the
            // configured language; on this first call every selection is null, so each Init method
            // falls back to its default key.
            ChangeLanguage(GlobalParas.CurrentConf.Language);
        }

        #endregion

        #region 方法

        /// <summary>
        /// 初始化协议版本
        /// </summary>
        private void InitProtocolVersion()
        {
            // Only the constructor calls this, so the list holds just this one entry with key 3,
            // and index 0 selects it.
            var model = new ComboBoxInfoModel<int>();
            model.Key = 3;
            model.DisplayName = "3";
            DataModel.ProtocolVersionList.Add(model);
            DataModel.ProtocolVersion = DataModel.ProtocolVersionList[0];
        }

        /// <summary>
        /// 启停调试
        /// </summary>
        /// <param name="isStart"></param>
        private void StartOrStopDebugging(bool isStart)
        {
            // true starts the BLL, false stops it; nothing else is done here.
            if (isStart)
                dataBLL.Start();
            else
                dataBLL.Stop();
        }

        /// <summary>
        /// 注册消息
        /// </summary>
        public void Register()
        {
            // 注册发送普通的指令
            Messenger.Default.Register<ObservableCollection<DPCmdInfo>>(this, DataPointName + GlobalMessageCmd.DpMsgEndPart, msg => SendNormalDpInfo(msg), false);

            // 注册发送记录指令
            Messenger.Default.Register<ReportDpInfo<DpTimeType>>(this, DataPointName + GlobalMessageCmd.DpMsgEndPartEx, msg => SendRecordDpInfo(msg), false);

            // 注册语言改变
            Messenger.Default.Register<LanguageType>(this, GlobalMessageCmd.LanguageChangeCmd, msg => ChangeLanguage(msg), false);
        }

        /// <summary>
        /// 初始化状态通知
        /// </summary>
        private void InitStateNotice()
        {
            // Keeps the key of the current selection so the rebuilt list can reselect it; on the
            // first call StateNotice is null and default(ModuleNetStatus) is used.
            var key = DataModel.StateNotice?.Key ?? default(ModuleNetStatus);
            // The name of ModuleNetStatus.None is passed to the helper as a string, taken from
            // ToString on the enum value.
            DataModel.StateNoticeList = GetUnspecifiedEnumShowList<ModuleNetStatus>(new string[] { ModuleNetStatus.None.ToString() });
            // If no entry carries the kept key, the first entry is chosen; indexing [0] throws if
            // the helper returns an empty list.
            DataModel.StateNotice = DataModel.StateNoticeList.FirstOrDefault(p => p.Key == key) ?? DataModel.StateNoticeList[0];
        }

        /// <summary>
        /// 初始化成员模式及操作权限
        /// </summary>
        private void InitMemberType()
        {
            // While isChange is true, PasswordSelectChangedCommand does nothing, so assigning
            // MemberType below cannot trigger its reset of OperationAuthority to the first entry.
            isChange = true;

            // First run has no selection, so Administrator is the default key.
            var key = DataModel.MemberType?.Key ?? MemberType.Administrator;
            // 成员模式(管理员 或 成员)
            DataModel.MemberTypeList = GetEnumShowList<MemberType>(new string[] { MemberType.Administrator.ToString(), MemberType.Housekeeper.ToString() });
            // Falls back to the first entry when the kept key is absent from the rebuilt list.
            DataModel.MemberType = DataModel.MemberTypeList.FirstOrDefault(p => p.Key == key) ?? DataModel.MemberTypeList[0];

            // 初始化操作权限
            var optKey = DataModel.OperationAuthority?.Key ?? OperationAuthority.None;
            // Must run after MemberType is assigned, because InitOperationAuthorityList branches
            // on DataModel.MemberType.Key.
            InitOperationAuthorityList();
            // Reselects the previous authority by key; for example a user who had Freeze keeps
            // Freeze after a language switch if Freeze is still listed.
            DataModel.OperationAuthority = DataModel.OperationAuthorityList.FirstOrDefault(p => p.Key == optKey) ?? DataModel.OperationAuthorityList[0];

            // Cleared again so later member-type changes made by the user do reset the authority
            // list.
            isChange = false;
        }

        /// <summary>
        /// 初始化操作权限
        /// </summary>
        private void InitOperationAuthorityList()
        {
            // 根据选择的成员类型，展示不同的操作权限
            if (DataModel.MemberType.Key == MemberType.Administrator)
            {
                DataModel.OperationAuthorityList = GetEnumShowList<OperationAuthority>(new string[] { OperationAuthority.Modify.ToString(), OperationAuthority.Freeze.ToString(), OperationAuthority.Unfreeze.ToString(), OperationAuthority.Reset.ToString() });
            }
            else
            {
                DataModel.OperationAuthorityList = GetEnumShowList<OperationAuthority>(new string[] { OperationAuthority.Modify.ToString(), OperationAuthority.Freeze.ToString(), OperationAuthority.Unfreeze.ToString(), OperationAuthority.Reset.ToString() });
            }
        }

        /// <summary>
        /// 初始化新增密码-是否一次性密码
        /// </summary>
        private void InitIsDisposable()
        {
            // First run defaults to the key true; the two strings passed to GetBoolShowList are
            // used as they stand.
            var key = DataModel.IsDisposable?.Key ?? true;
            DataModel.IsDisposableList = GetBoolShowList("Dict_Yes", "Dict_No");
            DataModel.IsDisposable = DataModel.IsDisposableList.FirstOrDefault(p => p.Key == key) ?? DataModel.IsDisposableList[0];
        }

        /// <summary>
        /// 初始化新增密码-房卡指令类型
        /// </summary>
        private void InitCardType()
        {
            // First run uses default(RoomCardType); the list covers the whole enum, as no names
            // are passed.
            var key = DataModel.CardType?.Key ?? default(RoomCardType);
            DataModel.CardTypeList = GetEnumShowList<RoomCardType>();
            DataModel.CardType = DataModel.CardTypeList.FirstOrDefault(p => p.Key == key) ?? DataModel.CardTypeList[0];
        }

        /// <summary>
        /// 修改语言
        /// </summary>
        /// <param name="type"></param>
        private void ChangeLanguage(LanguageType type)
        {
            // Chinese gets an IntervalWidth of 20 and every other language 80.
            if (type == LanguageType.Chinese)
                DataModel.IntervalWidth = 20;
            else
                DataModel.IntervalWidth = 80;

            // Each Init method rebuilds its list and reselects by the previous key, so a language
            // switch keeps the user's choices and only replaces the list entries.
            InitStateNotice();
            InitMemberType();
            InitIsDisposable();
            InitCardType();
        }

        /// <summary>
        /// 发送普通dp点指令
        /// </summary>
        /// <param name="dpInfo"></param>
        private void SendNormalDpInfo(ObservableCollection<DPCmdInfo> dpInfo)
        {
            // With the port closed the message is dropped without any notice to the user.
            if (!dataBLL.PortSever.ConnectEntity.IsOpen)
            {
                return;
            }

            // ToList hands the base a List snapshot of the observable collection together with the
            // BLL's ReportCmd.
            base.ReportDpInfo(dpInfo.ToList(), dataBLL.ReportCmd);
        }

        /// <summary>
        /// 发送record类型dp点指令
        /// </summary>
        /// <param name="model"></param>
        private void SendRecordDpInfo(ReportDpInfo<DpTimeType> model)
        {
            // Same closed-port guard as for normal data points: nothing is sent or reported.
            if (!dataBLL.PortSever.ConnectEntity.IsOpen)
            {
                return;
            }

            // TimeType is passed as its int value, along with DataType, so the base can send the
            // record-type report.
            base.ReportDpInfo(model.DPCmdInfoList.ToList(), dataBLL.ReportCmd, (int)model.TimeType, model.DataType);
        }

        #endregion

        #region Command

        /// <summary>
        /// While the field is null, each read of the getter builds a new RelayCommand around
        /// dataBLL.WakeUpMcu; once a command is assigned through the setter, that instance is
        /// returned. The other commands below follow the same pattern.
        /// </summary>
        private RelayCommand _wakeUpCommand;
        public RelayCommand WakeUpCommand
        {
            get
            {
                if (_wakeUpCommand == null)
                    return new RelayCommand(dataBLL.WakeUpMcu);
                return _wakeUpCommand;
            }
            set
            {
                _wakeUpCommand = value;
            }
        }

        private RelayCommand _queryProInfoCommand;
        public RelayCommand QueryProInfoCommand
        {
            get
            {
                if (_queryProInfoCommand == null)
                    return new RelayCommand(dataBLL.QueryProInfo);
                return _queryProInfoCommand;
            }
            set
            {
                _queryProInfoCommand = value;
            }
        }

        private RelayCommand _queryMcuVerCommand;
        public RelayCommand QueryMcuVerCommand
        {
            get
            {
                if (_queryMcuVerCommand == null)
                    return new RelayCommand(dataBLL.QueryMcuVer);
                return _queryMcuVerCommand;
            }
            set
            {
                _queryMcuVerCommand = value;
            }
        }

        private RelayCommand _stateNoticeCommand;
        public RelayCommand StateNoticeCommand
        {
            get
            {
                if (_stateNoticeCommand == null)
                    return new RelayCommand(dataBLL.StateNotice);
                return _stateNoticeCommand;
            }
            set
            {
                _stateNoticeCommand = value;
            }
        }

        private RelayCommand _createDynamicPasswordCommand;
        public RelayCommand CreateDynamicPasswordCommand
        {
            get
            {
                if (_createDynamicPasswordCommand == null)
                    return new RelayCommand(() =>
                    {
                        // Password and time live only in the model; nothing is sent to the device
                        // by this command.
                        DataModel.DynamicPassword = Function.GetSpecifiedRandomNumber(8);
                        // In this format "/" is replaced by the current culture's date separator
                        // and HH gives a 24-hour clock.
                        DataModel.DynamicPasswordTime = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
                    });
                return _createDynamicPasswordCommand;
            }
            set
            {
                _createDynamicPasswordCommand = value;
            }
        }

        private RelayCommand _createOffLinePasswordCommand;
        public RelayCommand CreateOffLinePasswordCommand
        {
            get
            {
                if (_createOffLinePasswordCommand == null)
                    return new RelayCommand(() =>
                    {
                        // Offline password is generated the same way as the dynamic one, with
                        // argument 8, and also kept only in the model.
                        DataModel.OfflinePassword = Function.GetSpecifiedRandomNumber(8);
                        DataModel.OfflinePasswordTime = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
                    });
                return _createOffLinePasswordCommand;
            }
            set
            {
                _createOffLinePasswordCommand = value;
            }
        }

        private RelayCommand _asswordManagementCommond;
        public RelayCommand PasswordManagementCommond
        {
            get
            {
                // Sends the administrator password through the BLL, which reads its values from
                // the shared model.
                if (_asswordManagementCommond == null)
                    return new RelayCommand(dataBLL.SendAdminPassword);
                return _asswordManagementCommond;
            }
            set
            {
                _asswordManagementCommond = value;
            }
        }

        private RelayCommand _passwordSelectChangedCommand;
        public RelayCommand PasswordSelectChangedCommand
        {
            get
            {
                if (_passwordSelectChangedCommand == null)
                    return new RelayCommand(() =>
                    {
                        // Skipped while InitMemberType is rebuilding lists; otherwise the
                        // authority list is rebuilt for the current member type and the first
                        // entry is selected, dropping the previous authority.
                        if (!isChange)
                        {
                            InitOperationAuthorityList();
                            DataModel.OperationAuthority = DataModel.OperationAuthorityList[0];
                        }
                    });
                return _passwordSelectChangedCommand;
            }
            set
            {
                _passwordSelectChangedCommand = value;
            }
        }

        private RelayCommand<OperationAuthority> _roomCardManageCommand;
        public RelayCommand<OperationAuthority> RoomCardManageCommand
        {
            get
            {
                // The OperationAuthority comes from the command parameter and is forwarded
                // unchanged to SendRoomCard.
                if (_roomCardManageCommand == null)
                    return new RelayCommand<OperationAuthority>((type) => dataBLL.SendRoomCard(type));
                return _roomCardManageCommand;
            }
            set
            {
                _roomCardManageCommand = value;
            }
        }

        private RelayCommand<OperationAuthority> _tempPwdManageCommand;
        public RelayCommand<OperationAuthority> TempPwdManageCommand
        {
            get
            {
                // Same as the room-card command, but forwarded to SendTemporaryPassword.
                if (_tempPwdManageCommand == null)
                    return new RelayCommand<OperationAuthority>((type) => dataBLL.SendTemporaryPassword(type));
                return _tempPwdManageCommand;
            }
            set
            {
                _tempPwdManageCommand = value;
            }
        }

        private RelayCommand _importOtaBinCommand;
        public RelayCommand ImportOtaBinCommand
        {
            get
            {
                if (_importOtaBinCommand == null)
                    return new RelayCommand(() =>
                    {
                        // An empty path from the browse dialog returns early, keeping any
                        // previously imported file and bytes.
                        string fileName = FileHelp.BrowseFilePath();
                        if (string.IsNullOrEmpty(fileName))
                            return;

                        // Both the bytes and the path are cleared before reading, so a failed read
                        // leaves no stale OTA image behind.
                        dataBLL.OtaBinByte = null;
                        DataModel.OtaFilePath = "";
                        byte[] content = FileHelp.GetBinContent(fileName);
                        // A null or zero-length file shows the Msg_FileContentIsNull resource text
                        // through the common message channel.
                        if (content == null || content.Length == 0)
                        {
                            // 文件内容为空，请检查！
                            Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_FileContentIsNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                            return;
                        }

                        // Path and bytes are set together only after a non-empty read, so the
                        // displayed path always matches dataBLL.OtaBinByte.
                        DataModel.OtaFilePath = fileName;
                        dataBLL.OtaBinByte = content;
                    });
                return _importOtaBinCommand;
            }
            set
            {
                _importOtaBinCommand = value;
            }
        }


        private RelayCommand _upgradeOtaCommand;
        public RelayCommand UpgradeOtaCommand
        {
            get
            {
                // UpgradeOta works on the bytes stored in dataBLL.OtaBinByte by
                // ImportOtaBinCommand.
                if (_upgradeOtaCommand == null)
                    return new RelayCommand(dataBLL.UpgradeOta);
                return _upgradeOtaCommand;
            }
            set
            {
                _upgradeOtaCommand = value;
            }
        }

        #endregion
    }
}
