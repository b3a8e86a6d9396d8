/*
 * Backs a WPF debugging screen whose state is one ApartmentMCUModel, shared by this view model, an
 * ApartmentMCUBLL and the base view model. Button commands forward to BLL methods, and Messenger
 * messages are sent out only while the BLL's connection is open. The constructor seeds model
 * defaults and wires the shared model and the start handler, then builds the option lists through
 * ChangeLanguage. Register must be called separately before any message reaches this instance. On
 * a language change, the option lists and every row of the password, temporary password and room
 * card tables get new display text, and the selected keys are kept.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using GalaSoft.MvvmLight;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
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
    public class ApartmentMCUViewModel : AppBaseViewModel
    {

        #region  /  / 

        /// <summary>
        /// The setter only stores the instance and raises the change notification.
        /// dataBLL.DataModel and baseModel keep pointing to the model they were given in the
        /// constructor.
        /// </summary>
        public ApartmentMCUModel DataModel
        {
            get { return dataModel; }
            set
            {
                dataModel = value;
                RaisePropertyChanged(() => DataModel);
            }
        }
        #endregion

        #region  


        /// <summary>
        /// Created by field initialization, so it exists before the constructor body gives it the
        /// shared model and registers it as baseBLL.
        /// </summary>
        ApartmentMCUBLL dataBLL = new ApartmentMCUBLL();

        /// <summary>
        /// Raised while InitLocalChange rebuilds the member and authority lists, so
        /// LocalSelectChangedCommand can tell a reselection made in code from a choice made by the
        /// user, and then leaves the authority alone.
        /// </summary>
        bool isLocalChange = false;

        /// <summary>
        /// Field initializers run before the constructor body, so DataModel is never null when the
        /// constructor starts filling in defaults.
        /// </summary>
        private ApartmentMCUModel dataModel = new ApartmentMCUModel();
        #endregion

        #region 


        /// <summary>
        /// /
        /// </summary>
        private RelayCommand _resetModuleCommand;

        /// <summary>
        /// /?
        /// </summary>
        private RelayCommand _configModueCommand;

        /// <summary>
        /// /?
        /// </summary>
        private RelayCommand _restoreModuleCommand;

        /// <summary>
        /// ?/?
        /// </summary>
        private RelayCommand _queryNetworkCommand;

        private RelayCommand _wakeModuleCommand;

        private RelayCommand _syncTimeCommand;

        /// <summary>
        /// ?/ 
        /// </summary>
        private RelayCommand _functionTestCommand;

        /// <summary>
        /// ?/
        /// </summary>
        private RelayCommand _outLineCommond;

        /// <summary>
        /// ?/
        /// </summary>
        private RelayCommand _pwdManagementCommand;

        /// <summary>
        /// ?/
        /// </summary>
        private RelayCommand _localChangeCommand;

        /// <summary>
        /// ?/?//?
        /// </summary>
        private RelayCommand _localSelectChangedCommand;

        /// <summary>
        /// ?/?/
        /// </summary>
        private RelayCommand _temporaryPasswordCleanCommand;

        /// <summary>
        /// ?/?//?
        /// </summary>
        private RelayCommand _temporaryPasswordCommand;

        /// <summary>
        /// ?/? /
        /// </summary>
        private RelayCommand _roomCardCleanCommand;
        /// <summary>
        /// ?/? //?
        /// </summary>
        private RelayCommand _roomCardCommand;

        #endregion

        /// <summary>
        /// Order matters here. Defaults go into the model first. Then the model and BLL are handed
        /// to the base class, and the BLL gets the same model instance. Only after that do
        /// InitDataSet and ChangeLanguage run on the wired-up state.
        /// </summary>
        public ApartmentMCUViewModel()
        {
            DataModel.ProVer = "1.0.0";
            DataModel.CurrentNetworkStatus = ModuleNetStatus.None;
            // The end time is set one year after whatever start time the model already holds, so a
            // start at noon on some day gives noon on the same day a year later.
            DataModel.LocalPasswordEndTime = DataModel.LocalPasswordStartTime.AddYears(1);
            DataModel.OtaTransEveryLen = 10;

            baseModel = DataModel;
            baseBLL = dataBLL;

            //?
            dataBLL.DataModel = DataModel;
            StartOrStopDebuggingHandler = StartOrStopDebugging;
            InitProtocolVersion();
            base.InitDataSet();
            ChangeLanguage(GlobalParas.CurrentConf.Language);
        }

        /// <summary>
        /// ?
        /// </summary>
        private void InitProtocolVersion()
        {
            ComboBoxInfoModel<int> item = new ComboBoxInfoModel<int>();

            // The list holds a single entry, key 3 shown as "3", which the index 0 selection below
            // then picks. Calling this method a second time would append another entry.
            item.Key = 3;
            item.DisplayName = item.Key.ToString();
            DataModel.ProtocolVersionList.Add(item);

            DataModel.ProtocolVersion = DataModel.ProtocolVersionList[0];
        }
        /// <summary>
        /// /
        /// </summary>
        /// <param name="isStart"></param>
        private void StartOrStopDebugging(bool isStart)
        {
            // A false flag does nothing in this method; only true calls dataBLL.Start.
            if (isStart)
                dataBLL.Start();
        }

        /// <summary>
        /// ?
        /// </summary>
        public void Register()
        {
            // None of these subscriptions exist until Register is called, and the constructor does
            // not call it. The tokens combine DataPointName, HexSendName or DPExceptionName with
            // fixed suffixes, so only messages sent under this screen's names arrive here.
            Messenger.Default.Register<LanguageType>(this, GlobalMessageCmd.LanguageChangeCmd, (msg) => ChangeLanguage(msg));

            Messenger.Default.Register<ObservableCollection<DPCmdInfo>>(this, DataPointName + GlobalMessageCmd.DpMsgEndPart, (msg) => ReportNormalInfo(msg));
            Messenger.Default.Register<ReportDpInfo<DpTimeType>>(this, DataPointName + GlobalMessageCmd.DpMsgEndPartEx, (msg) => ReportRecordInfo(msg));
            Messenger.Default.Register<List<byte[]>>(this, HexSendName, (msg) => SendHexCmd(msg));
            Messenger.Default.Register<List<string>>(this, DPExceptionName + GlobalMessageCmd.SendDpExceptionEndPart, (msg) => SendDpExceptionCmd(msg));
            Messenger.Default.Register<bool>(this, DPExceptionName + GlobalMessageCmd.StopDpExceptionEndPart, (msg) => StopSendDpExceptionCmd(msg));
            // Dynamic password messages go straight to the BLL, without the open-connection check
            // the other handlers make.
            Messenger.Default.Register<DynamicPasswordModel>(this, DataModel.DynamicPasswordMessageId, (msg) => dataBLL.OpenByDynamicPassword(msg));

        }
        /// <summary>
        /// ?/
        /// </summary>
        private void InitSupportOta()
        {
            // Remembers the current choice before the list is replaced. On the first call
            // SupportOta is null, so No is used.
            BoolType optionKey = DataModel.SupportOta != null ? DataModel.SupportOta.Key : BoolType.No;

            DataModel.SupportOtaList = GetEnumShowList<BoolType>();
            // Reselects the item with the same key in the fresh list, or falls back to the first
            // item if that key is absent. This lets a rebuild for a new language keep the user's
            // choice.
            DataModel.SupportOta = DataModel.SupportOtaList.FirstOrDefault(p => p.Key == optionKey) ?? DataModel.SupportOtaList[0];
        }


        /// <summary>
        /// ?//?
        /// </summary>
        private void InitLocalChange()
        {

            // Set for the whole rebuild, so LocalSelectChangedCommand ignores any selection change
            // caused by the assignments below.
            isLocalChange = true;

            // Child is the default member type when none has been selected yet.
            MemberType memberKey = DataModel.MemberType != null ? DataModel.MemberType.Key : MemberType.Child;

            DataModel.MemberTypeList = GetUnspecifiedEnumShowList<MemberType>(new string[] { MemberType.Temporary.ToString() });

            DataModel.MemberType = DataModel.MemberTypeList.FirstOrDefault(p => p.Key == memberKey) ?? DataModel.MemberTypeList[0];

            // Read only after MemberType is settled; Once is the default when no authority is
            // selected.
            OperationAuthority optKey = DataModel.OperationAuthority != null ? DataModel.OperationAuthority.Key : OperationAuthority.Once;

            // The authority list depends on the member type just chosen, so it must be rebuilt
            // after the member type assignment above.
            InitOperationAuthorityList();

            // Uses the same key-or-first fallback as the member type, so a language change keeps
            // the chosen authority whenever the rebuilt list still contains it.
            DataModel.OperationAuthority = DataModel.OperationAuthorityList.FirstOrDefault(p => p.Key == optKey) ?? DataModel.OperationAuthorityList[0];

            isLocalChange = false;
        }

        /// <summary>
        /// Requires DataModel.MemberType to be non-null. Child, Visitor and every other member type
        /// each pass a different set of OperationAuthority names to GetEnumShowList, so the
        /// authority options depend on the selected member type.
        /// </summary>
        private void InitOperationAuthorityList()
        {
            if (DataModel.MemberType.Key == MemberType.Child)
            {
                DataModel.OperationAuthorityList = GetEnumShowList<OperationAuthority>(new string[] { OperationAuthority.Once.ToString() });
            }
            else if (DataModel.MemberType.Key == MemberType.Visitor)
            {
                DataModel.OperationAuthorityList = GetEnumShowList<OperationAuthority>(new string[] { OperationAuthority.Once.ToString(), OperationAuthority.AlwaysOpeningStart.ToString(), OperationAuthority.AlwaysOpeningStop.ToString(), OperationAuthority.Duress.ToString() });
            }
            else
            {
                DataModel.OperationAuthorityList = GetEnumShowList<OperationAuthority>(new string[] { OperationAuthority.CancelProhibited.ToString(), OperationAuthority.Forbidden.ToString(), OperationAuthority.Once.ToString(), OperationAuthority.Times.ToString() });
            }
        }

        /// <summary>
        /// ?/
        /// </summary>
        private void ChangePasswordManagement()
        {
            // There is nothing to relabel when the table is missing or empty.
            if (DataModel.PwdManagementList == null || DataModel.PwdManagementList.Count <= 0)
                return;
            // ToList copies the rows into a List so that ForEach can be used. The rows are the
            // same objects and are changed in place.
            DataModel.PwdManagementList.ToList().ForEach(p =>
               {

                   p.OperationTypeShow = dataBLL.GetOperationName(p.OperationType);
                   p.MemberTypeShow = dataBLL.GetMemberTypeName(p.MemberType);

                   // Each row keeps its own subset of result keys. Their names are collected so
                   // the list can be rebuilt with new display text for exactly the same keys.
                   List<string> keyList = p.PasswordManagementResultList.ToList().Select(o => o.Key.ToString()).ToList();
                   PasswordManagementResult key = p.PasswordManagementResult.Key;
                   p.PasswordManagementResultList = GetEnumShowList<PasswordManagementResult>(keyList.ToArray());
                   // First assumes the previously selected key is in the rebuilt list and throws
                   // if it is not. The row's PasswordManagementResult must also be non-null, or
                   // reading its Key above fails.
                   p.PasswordManagementResult = p.PasswordManagementResultList.First(o => o.Key == key);

               });
        }

        /// <summary>
        /// ?/?
        /// </summary>
        private void ChangeTemporaryPassword()
        {
            if (DataModel.TemporaryPasswordList == null || DataModel.TemporaryPasswordList.Count <= 0)
                return;
            DataModel.TemporaryPasswordList.ToList().ForEach(p =>
            {

                // Operation names for temporary passwords come from their own BLL lookup, separate
                // from the one used for password management rows.
                p.OperationTypeShow = dataBLL.GetTempPsswordOptName(p.OperationType);

                List<string> keyList = p.TemporaryPasswordResultList.ToList().Select(o => o.Key.ToString()).ToList();
                TemporaryPasswordResult key = p.TemporaryPasswordResult.Key;
                p.TemporaryPasswordResultList = GetEnumShowList<TemporaryPasswordResult>(keyList.ToArray());
                p.TemporaryPasswordResult = p.TemporaryPasswordResultList.First(o => o.Key == key);
                // Rows whose IsDisposableShow is null are left without that text. Only rows that
                // already show it are retranslated, using the Dict_Yes and Dict_No entries of the
                // global resource dictionary.
                if (p.IsDisposableShow != null)
                    p.IsDisposableShow = p.IsDisposable == true ? SingletonInfo.GetInstance().globalresdic["Dict_Yes"].ToString() : SingletonInfo.GetInstance().globalresdic["Dict_No"].ToString();

            });
        }

        /// <summary>
        /// ?// ?/?
        /// </summary>
        private void ChanageRoomCard()
        {
            if (DataModel.RoomCardList == null || DataModel.RoomCardList.Count <= 0)
                return;
            DataModel.RoomCardList.ToList().ForEach(p =>
            {

                p.OperationTypeShow = dataBLL.GetRoomCardOptName(p.OperationType);

                List<string> keyList = p.RoomCardResultList.ToList().Select(o => o.Key.ToString()).ToList();
                RoomCardResult key = p.RoomCardResult.Key;
                p.RoomCardResultList = GetEnumShowList<RoomCardResult>(keyList.ToArray());
                p.RoomCardResult = p.RoomCardResultList.First(o => o.Key == key);
                // Rows with CardType -1 keep their current CardTypeShow; any other value is looked
                // up again through the BLL.
                if (p.CardType != -1)
                    p.CardTypeShow = dataBLL.GetCardTypeName(p.CardType);
            });
        }

        /// <summary>
        /// ?
        /// </summary>
        /// <param name="type"></param>
        private void ChangeLanguage(LanguageType type)
        {
            // Chinese gets an interval width of 20, and every other language gets 80.
            DataModel.IntervalWidth = type == LanguageType.Chinese ? 20 : 80;
            // Assigning the property to itself runs its setter again without changing the value.
            DataModel.CurrentNetworkStatus = DataModel.CurrentNetworkStatus;
            // The OTA and local change lists are rebuilt before the table rows are relabeled, and
            // each step keeps the current selection by key.
            InitSupportOta();
            InitLocalChange();
            ChangePasswordManagement();
            ChangeTemporaryPassword();
            ChanageRoomCard();
        }

        /// <summary>
        /// ?DP
        /// </summary>
        /// <param name="dpInfo"></param>
        private void ReportNormalInfo(ObservableCollection<DPCmdInfo> dpInfo)
        {
            // Incoming data points are dropped silently while the connection is closed.
            if (!dataBLL.PortSever.ConnectEntity.IsOpen)
            {
                return;
            }
            // Normal reports pass time type 0 and an empty final argument, and the base method
            // sends them through dataBLL.ReportCmd.
            base.ReportDpInfo(dpInfo.ToList(), dataBLL.ReportCmd, 0, DpDataType.NormalDp, "");
        }

        /// <summary>
        /// ?DP
        /// </summary>
        /// <param name="model"></param>
        private void ReportRecordInfo(ReportDpInfo<DpTimeType> model)
        {
            if (!dataBLL.PortSever.ConnectEntity.IsOpen)
            {
                return;
            }

            // The record's time type enum is passed as its integer value, together with the
            // message's own data type.
            base.ReportDpInfo(model.DPCmdInfoList.ToList(), dataBLL.ReportCmd, (int)model.TimeType, model.DataType, "");
        }

        /// <summary>
        /// ?16
        /// </summary>
        /// <param name="msg"></param>
        private void SendHexCmd(List<byte[]> msg)
        {
            if (!dataBLL.PortSever.ConnectEntity.IsOpen)
                return;
            // The byte arrays are handed to the base class together with dataBLL.SendData, which
            // does the actual sending.
            base.SendHexCmdInfo(msg, dataBLL.SendData);
        }

        /// <summary>
        /// DP?
        /// </summary>
        /// <param name="list"></param>
        private void SendDpExceptionCmd(List<string> list)
        {
            if (!dataBLL.PortSever.ConnectEntity.IsOpen)
                return;
            // Exception data points follow the same rule: they are sent only while the connection
            // is open, through dataBLL.SendData.
            base.SendDpExceptionCmd(list, dataBLL.SendData);
        }

        #region ? 

        /// <summary>
        /// /
        /// </summary>
        public RelayCommand ResetModuleCommand
        {
            // When nothing has been assigned through the setter, every read of this property
            // builds a new RelayCommand that calls the BLL. The backing field is returned only
            // after the setter has stored a command. The command properties below follow the same
            // pattern.
            get
            {
                if (_resetModuleCommand == null)
                    return new RelayCommand(() => dataBLL.ResetModule());
                return _resetModuleCommand;
            }
            set { _resetModuleCommand = value; }
        }

        /// <summary>
        /// /?
        /// </summary>
        public RelayCommand ConfigModueCommand
        {
            get
            {
                if (_configModueCommand == null)
                    return new RelayCommand(() => dataBLL.ConfigModule());
                return _configModueCommand;
            }
            set { _configModueCommand = value; }
        }

        /// <summary>
        /// /?
        /// </summary>
        public RelayCommand RestoreModuleCommand
        {
            get
            {
                if (_restoreModuleCommand == null)
                    return new RelayCommand(() => dataBLL.RestoreModule());
                return _restoreModuleCommand;
            }
            set { _restoreModuleCommand = value; }
        }

        /// <summary>
        /// ?/?
        /// </summary>
        public RelayCommand QueryNetworkCommand
        {
            get
            {
                // The query is delegated entirely to the BLL; how the result comes back is not
                // handled in this class.
                if (_queryNetworkCommand == null)
                    return new RelayCommand(() => dataBLL.QueryNetworkStatus());
                return _queryNetworkCommand;
            }
            set { _queryNetworkCommand = value; }
        }


        public RelayCommand WakeModuleCommand
        {
            get
            {
                if (_wakeModuleCommand == null)
                    return new RelayCommand(() => dataBLL.WakeUpModule());
                return _wakeModuleCommand;
            }
            set { _wakeModuleCommand = value; }
        }


        public RelayCommand SyncTimeCommand
        {
            get
            {
                if (_syncTimeCommand == null)
                    return new RelayCommand(() => dataBLL.SyncTime());
                return _syncTimeCommand;
            }
            set { _syncTimeCommand = value; }
        }

        /// <summary>
        /// ?/ 
        /// </summary>
        public RelayCommand FunctionTestCommand
        {
            get
            {
                if (_functionTestCommand == null)
                    return new RelayCommand(() => dataBLL.FunctionTest());
                return _functionTestCommand;
            }
            set { _functionTestCommand = value; }
        }

        /// <summary>
        /// ?/
        /// </summary>
        public RelayCommand OutLineCommond
        {
            get
            {
                // Like the other commands, this only delegates. The BLL works on the same model
                // instance this view model edits, because the constructor handed it over.
                if (_outLineCommond == null)
                    return new RelayCommand(() => dataBLL.OpenDoorByOutLinePwd());
                return _outLineCommond;
            }
            set { _outLineCommond = value; }
        }

        /// <summary>
        /// ?/
        /// </summary>
        public RelayCommand PwdManagementCommand
        {
            get
            {
                if (_pwdManagementCommand == null)
                    return new RelayCommand(() => dataBLL.SendPwdManageInfo());
                return _pwdManagementCommand;
            }
            set { _pwdManagementCommand = value; }
        }

        /// <summary>
        /// ?/
        /// </summary>
        public RelayCommand LocalChangeCommand
        {
            get
            {
                if (_localChangeCommand == null)
                    return new RelayCommand(() => dataBLL.ChangeLocalPassword());
                return _localChangeCommand;
            }
            set { _localChangeCommand = value; }
        }

        /// <summary>
        /// ?/?//?
        /// </summary>
        public RelayCommand LocalSelectChangedCommand
        {
            get
            {
                if (_localSelectChangedCommand == null)
                    return new RelayCommand(() =>
                    {
                        // Skipped while InitLocalChange is rebuilding. Otherwise a member type
                        // change rebuilds the authority list and selects its first entry, since
                        // the previous authority may not appear in the rebuilt list.
                        if (!isLocalChange)
                        {
                            InitOperationAuthorityList();
                            DataModel.OperationAuthority = DataModel.OperationAuthorityList[0];
                        }
                    });
                return _localSelectChangedCommand;
            }
            set { _localSelectChangedCommand = value; }
        }

        /// <summary>
        /// ?/?/
        /// </summary>
        public RelayCommand TemporaryPasswordCleanCommand
        {
            get
            {
                if (_temporaryPasswordCleanCommand == null)
                    return new RelayCommand(() =>
                    {
                        // The null-conditional call makes this do nothing when the list does not
                        // exist. The list object itself is kept and only emptied.
                        DataModel.TemporaryPasswordList?.Clear();
                    });
                return _temporaryPasswordCleanCommand;
            }
            set { _temporaryPasswordCleanCommand = value; }
        }

        /// <summary>
        /// ?/?//?
        /// </summary>
        public RelayCommand TemporaryPasswordCommand
        {
            get
            {
                // Sending is delegated to the BLL, which shares this view model's model instance.
                if (_temporaryPasswordCommand == null)
                    return new RelayCommand(() => dataBLL.SendTemporaryPassword());
                return _temporaryPasswordCommand;
            }
            set { _temporaryPasswordCommand = value; }
        }

        /// <summary>
        /// ?/? /
        /// </summary>
        public RelayCommand RoomCardCleanCommand
        {
            get
            {
                if (_roomCardCleanCommand == null)
                    return new RelayCommand(() =>
                    {
                        // Empties the room card table in place, and does nothing when the list is
                        // null.
                        DataModel.RoomCardList?.Clear();
                    });
                return _roomCardCleanCommand;
            }
            set { _roomCardCleanCommand = value; }
        }

        /// <summary>
        /// ?/?? //?
        /// </summary>
        public RelayCommand RoomCardCommand
        {
            get
            {
                // Room card sending is delegated entirely to dataBLL.SendRoomCard, with the same
                // fresh-command-per-read behavior as the other properties.
                if (_roomCardCommand == null)
                    return new RelayCommand(() => dataBLL.SendRoomCard());
                return _roomCardCommand;
            }
            set { _roomCardCommand = value; }
        }

        #endregion
    }
}
