/*
 * Holds the ZigBee module test state shown in a view: the device's network-join status, a
 * function-test result and an error type, each picked from its own list of options, and a signal
 * strength value. The status enum is brought in under the alias DevNetStatus, the same name as the
 * property that holds the selected status. Every setter stores its value and raises a change
 * notification, with no equality or range check.
 */
using System;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Helper;
using Calrebex.Debugging.Common.Model;
using DevNetStatus = Calrebex.Debugging.Common.Enum.ZigBee.ZigBeeNetStatus;

namespace Calrebex.Debugging.ZigBee.Model
{
    public class ZigBeeModuleModel : BaseModel
    {
        #region 设备入网状态
        private ObservableCollection<ComboBoxInfoModel<DevNetStatus>> _devNetStatusList;
        public ObservableCollection<ComboBoxInfoModel<DevNetStatus>> DevNetStatusList
        {
            get { return this._devNetStatusList; }
            set
            {
                _devNetStatusList = value;
                this.RaisePropertyChanged(() => this.DevNetStatusList);
            }
        }

        private ComboBoxInfoModel<DevNetStatus> _devNetStatus;
        public ComboBoxInfoModel<DevNetStatus> DevNetStatus
        {
            get { return this._devNetStatus; }
            set
            {
                _devNetStatus = value;
                this.RaisePropertyChanged(() => this.DevNetStatus);
            }
        }
        #endregion

        #region 功能检测
        /// <summary>
        /// Replacing the list raises a notification, while entries added to or removed from the
        /// current list are announced by the collection itself.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ResultType>> _funcResultList;
        public ObservableCollection<ComboBoxInfoModel<ResultType>> FuncResultList
        {
            get { return this._funcResultList; }
            set
            {
                _funcResultList = value;
                this.RaisePropertyChanged(() => this.FuncResultList);
            }
        }

        /// <summary>
        /// FuncResult and FuncError are separate selections, so setting one does not clear or
        /// change the other.
        /// </summary>
        private ComboBoxInfoModel<ResultType> _funcResult;
        public ComboBoxInfoModel<ResultType> FuncResult
        {
            get { return this._funcResult; }
            set
            {
                _funcResult = value;
                this.RaisePropertyChanged(() => this.FuncResult);
            }
        }

        private ObservableCollection<ComboBoxInfoModel<FuncTestErrType>> _funcErrorList;
        public ObservableCollection<ComboBoxInfoModel<FuncTestErrType>> FuncErrorList
        {
            get { return this._funcErrorList; }
            set
            {
                _funcErrorList = value;
                this.RaisePropertyChanged(() => this.FuncErrorList);
            }
        }

        private ComboBoxInfoModel<FuncTestErrType> _funcError;
        public ComboBoxInfoModel<FuncTestErrType> FuncError
        {
            get { return this._funcError; }
            set
            {
                _funcError = value;
                this.RaisePropertyChanged(() => this.FuncError);
            }
        }

        /// <summary>
        /// Starts at 0 and accepts any int, so a negative reading is stored exactly as given.
        /// </summary>
        private int _rssiValue;
        /// <summary>
        /// 信号值
        /// </summary>
        public int RssiValue
        {
            get { return this._rssiValue; }
            set
            {
                _rssiValue = value;
                this.RaisePropertyChanged(() => this.RssiValue);
            }
        }
        #endregion
    }
}
