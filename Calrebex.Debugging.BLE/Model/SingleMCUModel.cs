/*
 * Holds bindable MCU settings: hardware version text, two integer values, and
 * option-list/selection pairs for real-time state, low power support, system timing and upgrade
 * support. Each setter stores the value and then raises notification for its own property, and no
 * setter validates input or relates one value to another. Because no constructor is declared,
 * strings and collections start null and the integers start at 0.
 */
using System.Collections.ObjectModel;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Model;

namespace Calrebex.Debugging.BLE.Model
{
    /// <summary>
    /// MeshMCUModel derives from this class without adding members, so everything declared here is
    /// what a MeshMCUModel exposes.
    /// </summary>
    public class SingleMCUModel : BaseModel
    {
        private string _hardwareVer;
        /// <summary>
        /// 硬件版本信息
        /// </summary>
        public string HardwareVer
        {
            get { return _hardwareVer; }
            set { _hardwareVer = value; RaisePropertyChanged(() => HardwareVer); }
        }

        /// <summary>
        /// Starts at 0, and the setter accepts zero or negative values without complaint.
        /// </summary>
        private int _otaMaxLen;
        /// <summary>
        /// 一次传输的最大包长度
        /// </summary>
        public int OtaMaxLen
        {
            get { return _otaMaxLen; }
            set { _otaMaxLen = value; RaisePropertyChanged(() => OtaMaxLen); }
        }

        /// <summary>
        /// Stored as the raw count with no conversion, so 20 stays 20, which under the 5 ms unit in
        /// the doc comment reads as 100 ms.
        /// </summary>
        private int _broadcastInterval;
        /// <summary>
        /// 广播间隔时间，5ms计算
        /// </summary>
        public int BroadcastInterval
        {
            get { return _broadcastInterval; }
            set { _broadcastInterval = value; RaisePropertyChanged(() => BroadcastInterval); }
        }

        /// <summary>
        /// Replacing the collection notifies; editing items inside it relies on
        /// ObservableCollection's own events.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<RealTimeType>> _realTimeList;
        /// <summary>
        /// 实时状态
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<RealTimeType>> RealTimeList 
        {
            get { return _realTimeList; }
            set { _realTimeList = value; RaisePropertyChanged(() => RealTimeList); }
        }
        /// <summary>
        /// Selected real-time state, not checked against RealTimeList.
        /// </summary>
        private ComboBoxInfoModel<RealTimeType> _realTime;
        /// <summary>
        /// 实时状态
        /// </summary>
        public ComboBoxInfoModel<RealTimeType> RealTime
        {
            get { return _realTime; }
            set { _realTime = value; RaisePropertyChanged(() => RealTime); }
        }

        /// <summary>
        /// Options for low power support, paired with EnabledLowPower below.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<LowPowerEnabledType>> _enabledLowPowerList;
        /// <summary>
        /// 支持低功耗
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<LowPowerEnabledType>> EnabledLowPowerList
        {
            get { return _enabledLowPowerList; }
            set { _enabledLowPowerList = value; RaisePropertyChanged(() => EnabledLowPowerList); }
        }
        /// <summary>
        /// Selected low power option, which stays null until it is set.
        /// </summary>
        private ComboBoxInfoModel<LowPowerEnabledType> _enabledLowPower;
        /// <summary>
        /// 支持低功耗
        /// </summary>
        public ComboBoxInfoModel<LowPowerEnabledType> EnabledLowPower
        {
            get { return _enabledLowPower; }
            set { _enabledLowPower = value; RaisePropertyChanged(() => EnabledLowPower); }
        }

        /// <summary>
        /// Options for system timing, paired with EnabledSystemCalc below.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<SystemTimingEnabledType>> _enabledSystemCalcList;
        /// <summary>
        /// 系统计时
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<SystemTimingEnabledType>> EnabledSystemCalcList
        {
            get { return _enabledSystemCalcList; }
            set { _enabledSystemCalcList = value; RaisePropertyChanged(() => EnabledSystemCalcList); }
        }
        /// <summary>
        /// Selected system timing option; no other property reacts when it changes.
        /// </summary>
        private ComboBoxInfoModel<SystemTimingEnabledType> _enabledSystemCalc;
        /// <summary>
        /// 系统计时
        /// </summary>
        public ComboBoxInfoModel<SystemTimingEnabledType> EnabledSystemCalc
        {
            get { return _enabledSystemCalc; }
            set { _enabledSystemCalc = value; RaisePropertyChanged(() => EnabledSystemCalc); }
        }

        /// <summary>
        /// Upgrade support is offered as BoolType options rather than a bool.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<BoolType>> _otaSupportList;
        /// <summary>
        /// 支持升级标识
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<BoolType>> OtaSupportList
        {
            get { return _otaSupportList; }
            set { _otaSupportList = value; RaisePropertyChanged(() => OtaSupportList); }
        }
        /// <summary>
        /// Selected upgrade flag, which is not tied to OtaMaxLen in any way.
        /// </summary>
        private ComboBoxInfoModel<BoolType> _otaSupport;
        /// <summary>
        /// 支持升级标识
        /// </summary>
        public ComboBoxInfoModel<BoolType> OtaSupport
        {
            get { return _otaSupport; }
            set { _otaSupport = value; RaisePropertyChanged(() => OtaSupport); }
        }
    }
}
