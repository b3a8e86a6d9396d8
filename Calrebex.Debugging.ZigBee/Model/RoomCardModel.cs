/*
 * Holds one room card's data for a bindable list: the card number, the card type as display text,
 * the card data, and a result chosen from a list of result options. Each property setter stores
 * its value and then raises a change notification so bound views refresh, while the public fields
 * raise none.
 */
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Helper;
using Calrebex.Debugging.Common.Model;

namespace Calrebex.Debugging.ZigBee.Model
{
    public class RoomCardModel : BaseListModel
    {
        /// <summary>
        /// A public field, so a change here reaches no bound view.
        /// </summary>
        public int Len;
        private ObservableCollection<ComboBoxInfoModel<RoomCardResult>> _passwordManagementResultList;
        /// <summary>
        /// Assigning a new collection raises a notification, but items added to or removed from the
        /// current collection are announced by the ObservableCollection itself, not by this setter.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<RoomCardResult>> RoomCardResultList
        {
            get { return this._passwordManagementResultList; }
            set
            {
                _passwordManagementResultList = value;
                this.RaisePropertyChanged(() => this.RoomCardResultList);
            }
        }

        private ComboBoxInfoModel<RoomCardResult> _passwordManagementResult;
        /// <summary>
        /// Backed by _passwordManagementResult, yet it notifies under the name RoomCardResult,
        /// because the lambda names the property and not the field.
        /// </summary>
        public ComboBoxInfoModel<RoomCardResult> RoomCardResult
        {
            get { return this._passwordManagementResult; }
            set
            {
                _passwordManagementResult = value;
                this.RaisePropertyChanged(() => this.RoomCardResult);
            }
        }

        private string _cardNo;
        /// <summary>
        /// 卡编号
        /// </summary>
        public string CardNo
        {
            get { return this._cardNo; }
            set
            {
                this._cardNo = value;
                this.RaisePropertyChanged(() => this.CardNo);
            }
        }

        private string _cardTypeShow;
        /// <summary>
        /// 卡类型
        /// </summary>
        public string CardTypeShow
        {
            get { return this._cardTypeShow; }
            set
            {
                this._cardTypeShow = value;
                this.RaisePropertyChanged(() => this.CardTypeShow);
            }
        }

        private string _cardData;
        /// <summary>
        /// 卡数据
        /// </summary>
        public string CardData
        {
            get { return this._cardData; }
            set
            {
                this._cardData = value;
                this.RaisePropertyChanged(() => this.CardData);
            }
        }

        /// <summary>
        /// Stays -1 until a caller assigns a type, and because it is a field, a change is not
        /// announced the way a change to CardTypeShow is.
        /// </summary>
        public int CardType = -1;
    }
}
