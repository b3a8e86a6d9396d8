/*
 * Extends the ZigBee door lock module model with the apartment lock's inputs. These are an offline
 * password with its time, a super-administrator password entry (member type, authority, number,
 * password) and a room card entry (number, data, card type, validity window). Every setter stores
 * its value and raises PropertyChanged on each assignment. Option lists start null, and the room
 * card window defaults to one day from construction.
 */
using System;
using System.Collections.ObjectModel;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Model;

namespace Calrebex.Debugging.ZigBee.Model
{
    /// <summary>
    /// ZigBee公寓锁模组模型
    /// </summary>
    public class ApartmentModuleModel : DoorLockModuleModel
    {
        private string _offlinePassword;
        public string OfflinePassword
        {
            get { return _offlinePassword; }
            set { _offlinePassword = value; RaisePropertyChanged(() => OfflinePassword); }
        }

        /// <summary>
        /// The time is kept as free text, unlike the DateTime room card window below, so no format
        /// is enforced here.
        /// </summary>
        private string _offlinePasswordTime;
        public string OfflinePasswordTime
        {
            get { return _offlinePasswordTime; }
            set { _offlinePasswordTime = value; RaisePropertyChanged(() => OfflinePasswordTime); }
        }

        #region 超级管理员密码
        /// <summary>
        /// Member type options; null until assigned, and MemberType is not checked against this
        /// list.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<MemberType>> _memberTypeList;
        public ObservableCollection<ComboBoxInfoModel<MemberType>> MemberTypeList
        {
            get { return _memberTypeList; }
            set { _memberTypeList = value; RaisePropertyChanged(() => MemberTypeList); }
        }

        private ComboBoxInfoModel<MemberType> _memberType;
        public ComboBoxInfoModel<MemberType> MemberType
        {
            get { return _memberType; }
            set { _memberType = value; RaisePropertyChanged(() => MemberType); }
        }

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
        /// The number and password are plain strings with no parsing, length or range rule in this
        /// class.
        /// </summary>
        private string _passwordNo;
        public string PasswordNo
        {
            get { return _passwordNo; }
            set { _passwordNo = value; RaisePropertyChanged(() => PasswordNo); }
        }

        private string _password;
        public string Password
        {
            get { return _password; }
            set { _password = value; RaisePropertyChanged(() => Password); }
        }
        #endregion

        #region 房卡
        /// <summary>
        /// The card number and card data are kept as entered text; this class applies no hex or
        /// length rule.
        /// </summary>
        private string _cardNo;
        public string CardNo
        {
            get { return _cardNo; }
            set { _cardNo = value; RaisePropertyChanged(() => CardNo); }
        }

        private string _cardData;
        public string CardData
        {
            get { return _cardData; }
            set { _cardData = value; RaisePropertyChanged(() => CardData); }
        }

        /// <summary>
        /// Card type options start null, like the other option lists.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<RoomCardType>> _cardTypeList;
        public ObservableCollection<ComboBoxInfoModel<RoomCardType>> CardTypeList
        {
            get { return _cardTypeList; }
            set { _cardTypeList = value; RaisePropertyChanged(() => CardTypeList); }
        }

        private ComboBoxInfoModel<RoomCardType> _cardType;
        public ComboBoxInfoModel<RoomCardType> CardType
        {
            get { return _cardType; }
            set { _cardType = value; RaisePropertyChanged(() => CardType); }
        }

        /// <summary>
        /// The start defaults to the moment the model is constructed.
        /// </summary>
        private DateTime _roomCardStartTime = DateTime.Now;
        public DateTime RoomCardStartTime
        {
            get { return _roomCardStartTime; }
            set { _roomCardStartTime = value; RaisePropertyChanged(() => RoomCardStartTime); }
        }

        /// <summary>
        /// The end defaults to one day after construction: a model built at 14:20 proposes 14:20
        /// the following day. The two clock reads are separate, and nothing here keeps the end
        /// after the start.
        /// </summary>
        private DateTime _roomCardEndTime = DateTime.Now.AddDays(1);
        public DateTime RoomCardEndTime
        {
            get { return _roomCardEndTime; }
            set { _roomCardEndTime = value; RaisePropertyChanged(() => RoomCardEndTime); }
        }
        #endregion
    }
}
