/*
 * Holds one temporary-password entry for a bindable list: three identifier strings, a password ID,
 * a one-time flag with separate display text, an operation authority, and a result chosen from a
 * list of options. Each property setter stores its value and raises a change notification on every
 * set, even when the value is unchanged. The two public fields send no notification.
 */
using System;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Helper;
using Calrebex.Debugging.Common.Model;

namespace Calrebex.Debugging.ZigBee.Model
{
    public class TemporaryPasswordModel : BaseListModel
    {
        /// <summary>
        /// Starts as OperationAuthority.None, and because this is a field, a later change is not
        /// announced to bound views.
        /// </summary>
        public OperationAuthority OptAuthority = OperationAuthority.None;

        private ObservableCollection<ComboBoxInfoModel<Common.Enum.TemporaryPasswordResult>>
            _temporaryPasswordResultList;
        /// <summary>
        /// Assigning a new collection notifies, while changes to the items inside it are raised by
        /// the collection itself.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<Common.Enum.TemporaryPasswordResult>> TemporaryPasswordResultList
        {
            get { return this._temporaryPasswordResultList; }
            set
            {
                _temporaryPasswordResultList = value;
                // The lambda gives the property name as an expression, so renaming the property
                // keeps the notification name in step.
                this.RaisePropertyChanged(() => TemporaryPasswordResultList);
            }
        }

        private ComboBoxInfoModel<Common.Enum.TemporaryPasswordResult> _temporaryPasswordResult;
        public ComboBoxInfoModel<Common.Enum.TemporaryPasswordResult> TemporaryPasswordResult
        {
            get { return this._temporaryPasswordResult; }
            set
            {
                _temporaryPasswordResult = value;
                this.RaisePropertyChanged(() => this.TemporaryPasswordResult);
            }
        }

        private string _calrebexNo;
        /// <summary>
        /// Tuya编号
        /// </summary>
        public string CalrebexNo
        {
            get { return this._calrebexNo; }
            set
            {
                this._calrebexNo = value;
                this.RaisePropertyChanged(() => this.CalrebexNo);
            }
        }

        private string _serverNo;
        /// <summary>
        /// 服务器编号
        /// </summary>
        public string ServerNo
        {
            get { return this._serverNo; }
            set
            {
                this._serverNo = value;
                this.RaisePropertyChanged(() => this.ServerNo);
            }
        }

        private string _clockFactoryNo;
        /// <summary>
        /// 钟厂编号
        /// </summary>
        public string ClockFactoryNo
        {
            get { return this._clockFactoryNo; }
            set
            {
                this._clockFactoryNo = value;
                this.RaisePropertyChanged(() => this.ClockFactoryNo);
            }
        }

        /// <summary>
        /// Null means not yet set, and nothing here links it to IsDisposableShow, so a caller that
        /// sets one must also set the other to keep the shown text accurate.
        /// </summary>
        public bool? IsDisposable;

        private string _isDisposableShow;
        /// <summary>
        /// 一次性
        /// </summary>
        public string IsDisposableShow
        {
            get { return this._isDisposableShow; }
            set
            {
                this._isDisposableShow = value;
                this.RaisePropertyChanged(() => this.IsDisposableShow);
            }
        }

        /// <summary>
        /// An int, so it reads 0 until a caller assigns it.
        /// </summary>
        private int _passwordID;
        /// <summary>
        /// 密码ID
        /// </summary>
        public int PasswordID
        {
            get { return this._passwordID; }
            set
            {
                this._passwordID = value;
                this.RaisePropertyChanged(() => this.PasswordID);
            }
        }
    }
}
