/*
 * Bindable state for a module test view. Most settings come in pairs: an ObservableCollection of
 * combo-box items supplies the choices, and a single item records the current choice, each typed
 * by an enum. Every setter stores the new value and raises a change notification without comparing
 * it to the old one, so reassigning the same object still refreshes bindings. The collections
 * start null and must be assigned before a combo box has anything to list. Only InitDataModel and
 * SignalStrength have non-default starting values.
 */
using System.Collections.ObjectModel;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Enum.HomeKit;
using Calrebex.Debugging.Common.Model;

namespace Calrebex.Debugging.WiFi.Model
{
    public class HomeKitModuleModel : BaseModel
    {
        private ObservableCollection<ComboBoxInfoModel<NetworkType>> _networkTypeList;

        /// <summary>
        /// Replacing the whole collection raises a notification for the new list, while items added
        /// or removed in place are reported by the collection itself.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<NetworkType>> NetworkTypeList
        {
            get => _networkTypeList;
            set
            {
                _networkTypeList = value;
                RaisePropertyChanged(() => NetworkTypeList);
            }
        }

        private ComboBoxInfoModel<NetworkType> _networkType;

        /// <summary>
        /// The selection and the list are independent fields, so assigning a new NetworkTypeList
        /// neither clears nor resets this selection.
        /// </summary>
        public ComboBoxInfoModel<NetworkType> NetworkType
        {
            get => _networkType;
            set
            {
                _networkType = value;
                RaisePropertyChanged(() => NetworkType);
            }
        }


        private ObservableCollection<ComboBoxInfoModel<CalrebexNetStatus>> _calrebexNetStatusList;

        /// <summary>
        /// This choice list pairs with CalrebexNetStatus below and follows the same
        /// list-plus-selection pattern as the network type pair.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<CalrebexNetStatus>> CalrebexNetStatusList
        {
            get => _calrebexNetStatusList;
            set
            {
                _calrebexNetStatusList = value;
                RaisePropertyChanged(() => CalrebexNetStatusList);
            }
        }

        private ComboBoxInfoModel<CalrebexNetStatus> _calrebexNetStatus;

        /// <summary>
        /// The selected item for the list above; it stays null until something assigns it.
        /// </summary>
        public ComboBoxInfoModel<CalrebexNetStatus> CalrebexNetStatus
        {
            get => _calrebexNetStatus;
            set
            {
                _calrebexNetStatus = value;
                RaisePropertyChanged(() => CalrebexNetStatus);
            }
        }


        private ObservableCollection<ComboBoxInfoModel<HomeKitNetStatus>> _homeKitNetStatusList;

        /// <summary>
        /// The choice list of HomeKitNetStatus items, paired with the selection below.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<HomeKitNetStatus>> HomeKitNetStatusList
        {
            get => _homeKitNetStatusList;
            set
            {
                _homeKitNetStatusList = value;
                RaisePropertyChanged(() => HomeKitNetStatusList);
            }
        }

        private ComboBoxInfoModel<HomeKitNetStatus> _homeKitNetStatus;

        /// <summary>
        /// Like the other selections, this holds whatever item is assigned and is not checked
        /// against HomeKitNetStatusList.
        /// </summary>
        public ComboBoxInfoModel<HomeKitNetStatus> HomeKitNetStatus
        {
            get => _homeKitNetStatus;
            set
            {
                _homeKitNetStatus = value;
                RaisePropertyChanged(() => HomeKitNetStatus);
            }
        }

        private ObservableCollection<ComboBoxInfoModel<ResultType>> _funcResultList;

        /// <summary>
        /// FuncResultList, SignalStrengthResultList, DataResultList, ServiceConfigResultList,
        /// FeatureConfigResultList and ExecutionResultList all hold ResultType items, but each is a
        /// separate field, so they may share one collection by reference or be filled separately.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ResultType>> FuncResultList
        {
            get => _funcResultList;
            set
            {
                _funcResultList = value;
                RaisePropertyChanged(() => FuncResultList);
            }
        }


        private ComboBoxInfoModel<ResultType> _funcResult;

        /// <summary>
        /// The selected function result; changing it notifies only FuncResult, not FuncResultList.
        /// </summary>
        public ComboBoxInfoModel<ResultType> FuncResult
        {
            get => _funcResult;
            set
            {
                _funcResult = value;
                RaisePropertyChanged(() => FuncResult);
            }
        }

        private ObservableCollection<ComboBoxInfoModel<FuncTestErrType>> _funcErrorList;

        /// <summary>
        /// The choice list of FuncTestErrType items, separate from the ResultType lists.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<FuncTestErrType>> FuncErrorList
        {
            get => _funcErrorList;
            set
            {
                _funcErrorList = value;
                RaisePropertyChanged(() => FuncErrorList);
            }
        }

        private ComboBoxInfoModel<FuncTestErrType> _funcError;

        /// <summary>
        /// The selected error item, kept independently of FuncResult; nothing here ties the two
        /// together.
        /// </summary>
        public ComboBoxInfoModel<FuncTestErrType> FuncError
        {
            get => _funcError;
            set
            {
                _funcError = value;
                RaisePropertyChanged(() => FuncError);
            }
        }

        private int _rssiValue;

        /// <summary>
        /// A plain integer with no range check: any value, including a negative one, is stored and
        /// notified as given.
        /// </summary>
        public int RssiValue
        {
            get => _rssiValue;
            set
            {
                _rssiValue = value;
                RaisePropertyChanged(() => RssiValue);
            }
        }


        private int _memorySize;

        /// <summary>
        /// Stored as an int with no bounds; nothing in this class reads it.
        /// </summary>
        public int MemorySize
        {
            get => _memorySize;
            set
            {
                _memorySize = value;
                RaisePropertyChanged(() => MemorySize);
            }
        }

        private ObservableCollection<ComboBoxInfoModel<ResultType>> _signalStrengthResultList;

        /// <summary>
        /// One of the ResultType lists, paired with SignalStrengthResult below.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ResultType>> SignalStrengthResultList
        {
            get => _signalStrengthResultList;
            set
            {
                _signalStrengthResultList = value;
                RaisePropertyChanged(() => SignalStrengthResultList);
            }
        }

        private ComboBoxInfoModel<ResultType> _signalStrengthResult;

        /// <summary>
        /// The selected signal strength result, separate from the numeric SignalStrength value.
        /// </summary>
        public ComboBoxInfoModel<ResultType> SignalStrengthResult
        {
            get => _signalStrengthResult;
            set
            {
                _signalStrengthResult = value;
                RaisePropertyChanged(() => SignalStrengthResult);
            }
        }

        private int _signalStrength = -60;

        /// <summary>
        /// Starts at -60 rather than 0, so a view bound to it shows -60 until something assigns
        /// another value.
        /// </summary>
        public int SignalStrength
        {
            get => _signalStrength;
            set
            {
                _signalStrength = value;
                RaisePropertyChanged(() => SignalStrength);
            }
        }

        private ObservableCollection<ComboBoxInfoModel<ResultType>> _dataResultList;

        /// <summary>
        /// The ResultType choices for DataResult.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ResultType>> DataResultList
        {
            get => _dataResultList;
            set
            {
                _dataResultList = value;
                RaisePropertyChanged(() => DataResultList);
            }
        }

        private ComboBoxInfoModel<ResultType> _dataResult;

        /// <summary>
        /// The selected data result; it is null until assigned.
        /// </summary>
        public ComboBoxInfoModel<ResultType> DataResult
        {
            get => _dataResult;
            set
            {
                _dataResult = value;
                RaisePropertyChanged(() => DataResult);
            }
        }

        private ObservableCollection<ComboBoxInfoModel<ResultType>> _serviceConfigResultList;

        /// <summary>
        /// The ResultType choices for ServiceConfigResult.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ResultType>> ServiceConfigResultList
        {
            get => _serviceConfigResultList;
            set
            {
                _serviceConfigResultList = value;
                RaisePropertyChanged(() => ServiceConfigResultList);
            }
        }

        private ComboBoxInfoModel<ResultType> _serviceConfigResult;

        /// <summary>
        /// The selected service configuration result.
        /// </summary>
        public ComboBoxInfoModel<ResultType> ServiceConfigResult
        {
            get => _serviceConfigResult;
            set
            {
                _serviceConfigResult = value;
                RaisePropertyChanged(() => ServiceConfigResult);
            }
        }

        private ObservableCollection<ComboBoxInfoModel<ResultType>> _featureConfigResultList;

        /// <summary>
        /// The ResultType choices for FeatureConfigResult.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ResultType>> FeatureConfigResultList
        {
            get => _featureConfigResultList;
            set
            {
                _featureConfigResultList = value;
                RaisePropertyChanged(() => FeatureConfigResultList);
            }
        }

        private ComboBoxInfoModel<ResultType> _featureConfigResult;

        /// <summary>
        /// The selected feature configuration result; it is kept apart from
        /// FeatureValueConfigResult, which uses a different enum.
        /// </summary>
        public ComboBoxInfoModel<ResultType> FeatureConfigResult
        {
            get => _featureConfigResult;
            set
            {
                _featureConfigResult = value;
                RaisePropertyChanged(() => FeatureConfigResult);
            }
        }

        /// <summary>
        /// Created together with the model so that bindings into its members have a target straight
        /// away.
        /// </summary>
        private HomeKitCmdModel initDataModel = new HomeKitCmdModel();

        /// <summary>
        /// Assigning a new HomeKitCmdModel swaps the whole object and notifies InitDataModel;
        /// changes inside it are reported only if HomeKitCmdModel raises them itself.
        /// </summary>
        public HomeKitCmdModel InitDataModel
        {
            get => initDataModel;
            set
            {
                initDataModel = value;
                RaisePropertyChanged(() => InitDataModel);
            }
        }

        private ObservableCollection<ComboBoxInfoModel<McuOtaWayResult>> _newFuncSetResultList;

        /// <summary>
        /// Uses McuOtaWayResult items rather than ResultType, so this pair's choices come from a
        /// different enum than the other result pairs.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<McuOtaWayResult>> NewFuncSetResultList
        {
            get => _newFuncSetResultList;
            set
            {
                _newFuncSetResultList = value;
                RaisePropertyChanged(() => NewFuncSetResultList);
            }
        }

        private ComboBoxInfoModel<McuOtaWayResult> _newFuncSetResult;

        /// <summary>
        /// The selected item for the list above, of the same McuOtaWayResult item type.
        /// </summary>
        public ComboBoxInfoModel<McuOtaWayResult> NewFuncSetResult
        {
            get => _newFuncSetResult;
            set
            {
                _newFuncSetResult = value;
                RaisePropertyChanged(() => NewFuncSetResult);
            }
        }

        private ObservableCollection<ComboBoxInfoModel<ResultType>> _executionResultList;

        /// <summary>
        /// The ResultType choices for ExecutionResult.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ResultType>> ExecutionResultList
        {
            get => _executionResultList;
            set
            {
                _executionResultList = value;
                RaisePropertyChanged(() => ExecutionResultList);
            }
        }

        private ComboBoxInfoModel<ResultType> _executionResult;

        /// <summary>
        /// The selected execution result; like the others, it may be null.
        /// </summary>
        public ComboBoxInfoModel<ResultType> ExecutionResult
        {
            get => _executionResult;
            set
            {
                _executionResult = value;
                RaisePropertyChanged(() => ExecutionResult);
            }
        }

        private string _moduleSNCmd;

        /// <summary>
        /// Holds raw command text as a string; its format is not checked when it is set.
        /// </summary>
        public string ModuleSNCmd
        {
            get => _moduleSNCmd;
            set
            {
                _moduleSNCmd = value;
                RaisePropertyChanged(() => ModuleSNCmd);
            }
        }

        private string _ccDataCmd;

        /// <summary>
        /// Same pattern as ModuleSNCmd: a free-form string whose setter always notifies.
        /// </summary>
        public string CcDataCmd
        {
            get => _ccDataCmd;
            set
            {
                _ccDataCmd = value;
                RaisePropertyChanged(() => CcDataCmd);
            }
        }

        private ObservableCollection<ComboBoxInfoModel<FeatureValueConfigResult>> _featureValueConfigResultList;

        /// <summary>
        /// Typed by the FeatureValueConfigResult enum, whose name the selection property below also
        /// uses.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<FeatureValueConfigResult>> FeatureValueConfigResultList
        {
            get => _featureValueConfigResultList;
            set
            {
                _featureValueConfigResultList = value;
                RaisePropertyChanged(() => FeatureValueConfigResultList);
            }
        }

        private ComboBoxInfoModel<FeatureValueConfigResult> _featureValueConfigResult;

        /// <summary>
        /// The selected feature-value configuration result; it is null until assigned.
        /// </summary>
        public ComboBoxInfoModel<FeatureValueConfigResult> FeatureValueConfigResult
        {
            get => _featureValueConfigResult;
            set
            {
                _featureValueConfigResult = value;
                RaisePropertyChanged(() => FeatureValueConfigResult);
            }
        }
    }
}
