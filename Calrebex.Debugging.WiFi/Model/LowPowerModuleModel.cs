/*
 * Holds the bindable state of one panel: seven option lists, each paired with a property for the
 * entry currently chosen from it, plus two integer signal values. Every setter stores the new
 * value and then raises a change notification through the RaisePropertyChanged that the class
 * inherits, so bound controls refresh. No setter compares old and new values, so assigning the
 * same value again still notifies. A list and its selection are independent properties: replacing
 * a list leaves the old selection in place, so code that swaps a list should also set the matching
 * selection.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Enum;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;


namespace Calrebex.Debugging.WiFi.Model
{
    public class LowPowerModuleModel : BaseModel
    {

        /// <summary>
        /// Backing list of choices for DevNetStatus; the ObservableCollection raises its own events
        /// when items are added or removed, while the property setter notifies only when the whole
        /// collection is replaced.
        /// </summary>
        ObservableCollection<ComboBoxInfoModel<DevNetStatus>> _devNetStatusList;
        /// <summary>
        /// 刷机指示灯状态
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<DevNetStatus>> DevNetStatusList
        {
            get { return _devNetStatusList; }
            set
            {
                _devNetStatusList = value;
                this.RaisePropertyChanged(() => this.DevNetStatusList);
            }
        }

        /// <summary>
        /// Holds the chosen indicator entry; it is meant to come from DevNetStatusList, but the
        /// setter accepts any instance, including null, without checking membership.
        /// </summary>
        private ComboBoxInfoModel<DevNetStatus> _devNetStatus;
        /// <summary>
        /// 刷机指示灯状态
        /// </summary>
        public ComboBoxInfoModel<DevNetStatus> DevNetStatus
        {
            get { return _devNetStatus; }
            set
            {
                _devNetStatus = value;
                this.RaisePropertyChanged(() => this.DevNetStatus);
            }
        }

        /// <summary>
        /// Choices for FuncResult use ResultType entries, the same entry type RssiQueryResultList
        /// uses, so one prepared collection can fill both combo boxes.
        /// </summary>
        ObservableCollection<ComboBoxInfoModel<ResultType>> _funcResultList;

        public ObservableCollection<ComboBoxInfoModel<ResultType>> FuncResultList
        {
            get { return _funcResultList; }
            set
            {
                _funcResultList = value;
                this.RaisePropertyChanged(() => this.FuncResultList);
            }
        }

        private ComboBoxInfoModel<ResultType> _funcResult;

        public ComboBoxInfoModel<ResultType> FuncResult
        {
            get { return _funcResult; }
            set
            {
                _funcResult = value;
                this.RaisePropertyChanged(() => this.FuncResult);
            }
        }

        /// <summary>
        /// Kept apart from FuncResult, so a failure reason can stay selected while the result says
        /// otherwise; nothing here clears one when the other changes.
        /// </summary>
        ObservableCollection<ComboBoxInfoModel<FuncTestErrType>> _funcErrorList;

        public ObservableCollection<ComboBoxInfoModel<FuncTestErrType>> FuncErrorList
        {
            get { return _funcErrorList; }
            set
            {
                _funcErrorList = value;
                this.RaisePropertyChanged(() => this.FuncErrorList);
            }
        }

        private ComboBoxInfoModel<FuncTestErrType> _funcError;

        public ComboBoxInfoModel<FuncTestErrType> FuncError
        {
            get { return _funcError; }
            set
            {
                _funcError = value;
                this.RaisePropertyChanged(() => this.FuncError);
            }
        }

        ObservableCollection<ComboBoxInfoModel<ResultType>> _rssiQueryResultList;
        /// <summary>
        /// 信号强度查询结果
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ResultType>> RssiQueryResultList
        {
            get { return _rssiQueryResultList; }
            set
            {
                _rssiQueryResultList = value;
                this.RaisePropertyChanged(() => this.RssiQueryResultList);
            }
        }

        private ComboBoxInfoModel<ResultType> _rssiQueryResult;
        /// <summary>
        /// 信号强度查询结果
        /// </summary>
        public ComboBoxInfoModel<ResultType> RssiQueryResult
        {
            get { return _rssiQueryResult; }
            set
            {
                _rssiQueryResult = value;
                this.RaisePropertyChanged(() => this.RssiQueryResult);
            }
        }

        /// <summary>
        /// Failure reasons for the signal query, typed by QueryRssiFailType; like FuncError, they
        /// are not tied to the result selection and are never reset by it.
        /// </summary>
        ObservableCollection<ComboBoxInfoModel<QueryRssiFailType>> _rssiQueryErrorList;
        /// <summary>
        /// 信号强度查询失败
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<QueryRssiFailType>> RssiQueryErrorList
        {
            get { return _rssiQueryErrorList; }
            set
            {
                _rssiQueryErrorList = value;
                this.RaisePropertyChanged(() => this.RssiQueryErrorList);
            }
        }

        private ComboBoxInfoModel<QueryRssiFailType> _rssiQueryError;
        /// <summary>
        /// 信号强度查询失败
        /// </summary>
        public ComboBoxInfoModel<QueryRssiFailType> RssiQueryError
        {
            get { return _rssiQueryError; }
            set
            {
                _rssiQueryError = value;
                this.RaisePropertyChanged(() => this.RssiQueryError);
            }
        }

        /// <summary>
        /// Module and MCU upgrade replies both use MCUUpgradeResultType entries, yet each has its
        /// own list and selection, so changing one never affects the other.
        /// </summary>
        ObservableCollection<ComboBoxInfoModel<MCUUpgradeResultType>> _moduleUpgradeReqList;
        /// <summary>
        /// 模组升级请求结果
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<MCUUpgradeResultType>> ModuleUpgradeReqList
        {
            get { return _moduleUpgradeReqList; }
            set
            {
                _moduleUpgradeReqList = value;
                this.RaisePropertyChanged(() => this.ModuleUpgradeReqList);
            }
        }

        private ComboBoxInfoModel<MCUUpgradeResultType> _moduleUpgradeReq;
        /// <summary>
        /// 模组升级请求结果
        /// </summary>
        public ComboBoxInfoModel<MCUUpgradeResultType> ModuleUpgradeReq
        {
            get { return _moduleUpgradeReq; }
            set
            {
                _moduleUpgradeReq = value;
                this.RaisePropertyChanged(() => this.ModuleUpgradeReq);
            }
        }

        ObservableCollection<ComboBoxInfoModel<MCUUpgradeResultType>> _mcuUpgradeReqList;
        /// <summary>
        /// MCU升级请求结果
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<MCUUpgradeResultType>> McuUpgradeReqList
        {
            get { return _mcuUpgradeReqList; }
            set
            {
                _mcuUpgradeReqList = value;
                this.RaisePropertyChanged(() => this.McuUpgradeReqList);
            }
        }

        private ComboBoxInfoModel<MCUUpgradeResultType> _mcuUpgradeReq;
        /// <summary>
        /// MCU升级请求结果
        /// </summary>
        public ComboBoxInfoModel<MCUUpgradeResultType> McuUpgradeReq
        {
            get { return _mcuUpgradeReq; }
            set
            {
                _mcuUpgradeReq = value;
                this.RaisePropertyChanged(() => this.McuUpgradeReq);
            }
        }

        /// <summary>
        /// Signal value shown beside the query result; the setter applies no range, so zero and
        /// negative values are stored and displayed as given.
        /// </summary>
        private int _rssiValue;

        public int RssiValue
        {
            get { return _rssiValue; }
            set
            {
                _rssiValue = value;
                this.RaisePropertyChanged(() => this.RssiValue);
            }
        }

        /// <summary>
        /// Second signal value with its own notification; it is not derived from RssiValue and does
        /// not change when RssiValue changes.
        /// </summary>
        private int _rssiValueEx;

        public int RssiValueEx
        {
            get { return _rssiValueEx; }
            set
            {
                _rssiValueEx = value;
                this.RaisePropertyChanged(() => this.RssiValueEx);
            }
        }
    }
}
