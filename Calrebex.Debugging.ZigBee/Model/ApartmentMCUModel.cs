/*
 * Holds the bindable state of the ZigBee apartment lock MCU page, on top of the door lock MCU
 * model. This covers the module network status, an offline password, the super-administrator
 * password and room card lists, and the inputs for changing a local password. Each setter stores
 * its value and raises PropertyChanged with no equality check, so bindings refresh on every
 * assignment. The option lists start null, while the two record lists start empty.
 */
using System;
using System.Collections.ObjectModel;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Model;
using ModuleNetStatus = Calrebex.Debugging.Common.Enum.ZigBee.ModuleNetStatus;

namespace Calrebex.Debugging.ZigBee.Model
{
    /// <summary>
    /// ZigBee公寓锁MCU模型
    /// </summary>
    public class ApartmentMCUModel : DoorLockMCUModel
    {
        /// <summary>
        /// Typed by the alias above, which pins ModuleNetStatus to the ZigBee enum namespace, ahead
        /// of any type of that name imported from Common.Enum.
        /// </summary>
        private ModuleNetStatus _currentNetworkStatus;
        /// <summary>
        /// 当前模组网络状态
        /// </summary>
        public new ModuleNetStatus CurrentNetworkStatus
        {
            get { return _currentNetworkStatus; }
            set { _currentNetworkStatus = value; RaisePropertyChanged(() => CurrentNetworkStatus); }
        }

        private string _offlinePassword;
        /// <summary>
        /// 离线密码
        /// </summary>
        public string OfflinePassword
        {
            get { return _offlinePassword; }
            set { _offlinePassword = value; RaisePropertyChanged(() => OfflinePassword); }
        }

        /// <summary>
        /// Starts as an empty collection, so entries can be added without a null check. Assigning a
        /// new collection raises a change, so bound lists switch to it.
        /// </summary>
        private ObservableCollection<PasswordManagementModel> _pwdManagementList = new ObservableCollection<PasswordManagementModel>();
        /// <summary>
        /// 超级管理员密码管理列表
        /// </summary>
        public ObservableCollection<PasswordManagementModel> PwdManagementList
        {
            get { return _pwdManagementList; }
            set { _pwdManagementList = value; RaisePropertyChanged(() => PwdManagementList); }
        }

        /// <summary>
        /// Also empty at construction, and replaced as a whole through the setter.
        /// </summary>
        private ObservableCollection<RoomCardModel> _roomCardList = new ObservableCollection<RoomCardModel>();
        /// <summary>
        /// 房卡列表
        /// </summary>
        public ObservableCollection<RoomCardModel> RoomCardList
        {
            get { return _roomCardList; }
            set { _roomCardList = value; RaisePropertyChanged(() => RoomCardList); }
        }

        #region 本地密码变更
        /// <summary>
        /// Member type options; null until assigned, so a control bound to it lists nothing before
        /// then.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<MemberType>> _memberTypeList;
        public ObservableCollection<ComboBoxInfoModel<MemberType>> MemberTypeList
        {
            get { return _memberTypeList; }
            set { _memberTypeList = value; RaisePropertyChanged(() => MemberTypeList); }
        }

        /// <summary>
        /// Not checked against MemberTypeList, so it may be null or hold an item that is not in the
        /// list.
        /// </summary>
        private ComboBoxInfoModel<MemberType> _memberType;
        public ComboBoxInfoModel<MemberType> MemberType
        {
            get { return _memberType; }
            set { _memberType = value; RaisePropertyChanged(() => MemberType); }
        }

        /// <summary>
        /// Like MemberTypeList, it starts null.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<OperationAuthority>> _operationAuthorityList;
        public ObservableCollection<ComboBoxInfoModel<OperationAuthority>> OperationAuthorityList
        {
            get { return _operationAuthorityList; }
            set { _operationAuthorityList = value; RaisePropertyChanged(() => OperationAuthorityList); }
        }

        private ComboBoxInfoModel<OperationAuthority> _operationAuthority;
        public ComboBoxInfoModel<OperationAuthority> OperationAuthority
        {
            get { return _operationAuthority; }
            set { _operationAuthority = value; RaisePropertyChanged(() => OperationAuthority); }
        }

        /// <summary>
        /// Kept as a string, so the number is neither parsed nor range-checked here.
        /// </summary>
        private string _localPasswordNo;
        /// <summary>
        /// 密码序号
        /// </summary>
        public string LocalPasswordNo
        {
            get { return _localPasswordNo; }
            set { _localPasswordNo = value; RaisePropertyChanged(() => LocalPasswordNo); }
        }

        private string _localPassword;
        public string LocalPassword
        {
            get { return _localPassword; }
            set { _localPassword = value; RaisePropertyChanged(() => LocalPassword); }
        }

        /// <summary>
        /// Set from the clock when the model is constructed, so a new model proposes its creation
        /// time as the start.
        /// </summary>
        private DateTime _localPasswordStartTime = DateTime.Now;
        public DateTime LocalPasswordStartTime
        {
            get { return _localPasswordStartTime; }
            set { _localPasswordStartTime = value; RaisePropertyChanged(() => LocalPasswordStartTime); }
        }

        /// <summary>
        /// Has no initializer, so it starts at DateTime.MinValue, before the start time; nothing
        /// here keeps the end after the start.
        /// </summary>
        private DateTime _localPasswordEndTime;
        public DateTime LocalPasswordEndTime
        {
            get { return _localPasswordEndTime; }
            set { _localPasswordEndTime = value; RaisePropertyChanged(() => LocalPasswordEndTime); }
        }
        #endregion
    }
}
