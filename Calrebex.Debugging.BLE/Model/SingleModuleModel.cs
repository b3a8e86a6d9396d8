/*
 * Holds bindable state for one module: a work status chosen from a list of options, an RSSI result
 * chosen from its own option list, a raw RSSI integer and an OTA version string. Each setter
 * stores the value and then raises change notification through the base class, so bound views
 * refresh.
 */
using System.Collections.ObjectModel;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Model;

namespace Calrebex.Debugging.BLE.Model
{
    public class SingleModuleModel : BaseModel
    {
        #region data_define

        /// <summary>
        /// Option lists are replaced as a whole through the setters below; items added to or
        /// removed from an existing list are reported by ObservableCollection itself, not by these
        /// setters.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ModuleWorkStatus>> _workStatusList;
        private ComboBoxInfoModel<ModuleWorkStatus> _workStatus;
        private ObservableCollection<ComboBoxInfoModel<ResultType>> _rssiResultList;
        private ComboBoxInfoModel<ResultType> _rssiResult;
        private int _rssiValue;
        private string _otaVer;
        #endregion

        #region data

        public ObservableCollection<ComboBoxInfoModel<ModuleWorkStatus>> WorkStatusList
        {
            get { return _workStatusList; }
            set
            {
                _workStatusList = value;
                RaisePropertyChanged(() => WorkStatusList);
            }
        }

        public ComboBoxInfoModel<ModuleWorkStatus> WorkStatus
        {
            get { return _workStatus; }
            // There is no equality check, so assigning the same item again still raises a
            // notification, and handlers listening for WorkStatus changes run on every assignment.
            set
            {
                _workStatus = value;
                RaisePropertyChanged(() => WorkStatus);
            }
        }

        public ObservableCollection<ComboBoxInfoModel<ResultType>> RssiResultList
        {
            get { return _rssiResultList; }
            set
            {
                _rssiResultList = value;
                RaisePropertyChanged(() => RssiResultList);
            }
        }

        public ComboBoxInfoModel<ResultType> RssiResult
        {
            get { return _rssiResult; }
            set
            {
                _rssiResult = value;
                RaisePropertyChanged(() => RssiResult);
            }
        }

        /// <summary>
        /// Stored as given with no range check; RssiResult is not derived from it here, so callers
        /// set both.
        /// </summary>
        public int RssiValue
        {
            get { return _rssiValue; }
            set
            {
                _rssiValue = value;
                RaisePropertyChanged(() => RssiValue);
            }
        }

        public string OtaVer
        {
            get { return _otaVer; }
            set
            {
                _otaVer = value;
                RaisePropertyChanged(() => OtaVer);
            }
        }
        #endregion
    }
}
