/*
 * Holds the bindable state behind the HomeKit MCU debugging screen. It has three flags for the
 * detail sections; option lists paired with a selected item for product type, module work mode,
 * function test, MCU OTA packet size, transmission protocol and result, service and new-protocol
 * command; nullable numeric inputs; two network statuses; feature and module-function lists; and a
 * nested HomeKitCmdModel for HomeKit data returned by the module. Each setter assigns the field
 * and then calls the inherited RaisePropertyChanged with a lambda that names the property, with no
 * equality check. Nothing here ties a selection to its list, so filling the lists and choosing
 * items is left to the caller.
 */
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Enum.HomeKit;
using Calrebex.Debugging.Common.Model;

namespace Calrebex.Debugging.WiFi.Model
{
    public class HomeKitMCUModel : BaseModel
    {
        /// <summary>
        /// All three detail flags start false and change only when a caller assigns them.
        /// </summary>
        private bool _isFeatureValueDetail = false;
        private bool _isHomeKitSetDetail = false;
        private bool _isServiceSetDetail = false;

        public bool IsFeatureValueDetail
        {
            get
            {
                return _isFeatureValueDetail;
            }
            set
            {
                _isFeatureValueDetail = value;
                RaisePropertyChanged(() => IsFeatureValueDetail);
            }
        }

        public bool IsHomeKitSetDetail
        {
            get
            {
                return _isHomeKitSetDetail;
            }
            set
            {
                _isHomeKitSetDetail = value;
                RaisePropertyChanged(() => IsHomeKitSetDetail);
            }
        }

        public bool IsServiceSetDetail
        {
            get
            {
                return _isServiceSetDetail;
            }
            set
            {
                _isServiceSetDetail = value;
                RaisePropertyChanged(() => IsServiceSetDetail);
            }
        }

        /// <summary>
        /// 产品类型
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<string>> _homeKitProTypeList;

        /// <summary>
        /// None of the option lists in this class has an initializer, so each reads null until it
        /// is assigned, and code that enumerates a list before it is filled must check for null.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<string>> HomeKitProTypeList
        {
            get { return _homeKitProTypeList; }
            set { _homeKitProTypeList = value; RaisePropertyChanged(() => HomeKitProTypeList); }
        }

        private ComboBoxInfoModel<string> _homeKitProType;

        /// <summary>
        /// The selection is stored exactly as given. Nothing checks that it belongs to
        /// HomeKitProTypeList, and assigning a new list does not clear it.
        /// </summary>
        public ComboBoxInfoModel<string> HomeKitProType
        {
            get { return _homeKitProType; }
            set { _homeKitProType = value; RaisePropertyChanged(() => HomeKitProType); }
        }

        /// <summary>
        /// 模块工作模式
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ModuleWorkModel>> _modWorkModelList;

        public ObservableCollection<ComboBoxInfoModel<ModuleWorkModel>> ModWorkModelList
        {
            get { return _modWorkModelList; }
            set { _modWorkModelList = value; RaisePropertyChanged(() => ModWorkModelList); }
        }

        private ComboBoxInfoModel<ModuleWorkModel> _modWorkModel;
        public ComboBoxInfoModel<ModuleWorkModel> ModWorkModel
        {
            get { return _modWorkModel; }
            set
            {
                _modWorkModel = value;
                RaisePropertyChanged(()=> ModWorkModel);
            }
        }

        private int? _calrebexLightNum;
        /// <summary>
        /// Nullable, so the value stays null until it is set, which keeps "no value" apart from a
        /// real 0.
        /// </summary>
        public int? CalrebexLightNum
        {
            get { return _calrebexLightNum; }
            set
            {
                _calrebexLightNum = value;
                RaisePropertyChanged(() => CalrebexLightNum);
            }
        }

        private int? _homeKitLightNum;
        public int? HomeKitLightNum
        {
            get { return _homeKitLightNum; }
            set
            {
                _homeKitLightNum = value;
                RaisePropertyChanged(() => HomeKitLightNum);
            }
        }

        private int? _resetPort;
        /// <summary>
        /// Follows the same nullable pattern as the light counts: null means no port has been
        /// assigned.
        /// </summary>
        public int? ResetPort
        {
            get { return _resetPort; }
            set
            {
                _resetPort = value;
                RaisePropertyChanged(() => ResetPort);
            }
        }

        private ObservableCollection<ComboBoxInfoModel<FuncTestType>> _funcTestTypeList;
        public ObservableCollection<ComboBoxInfoModel<FuncTestType>> FuncTestTypeList
        {
            get { return _funcTestTypeList; }
            set
            {
                _funcTestTypeList = value;
                RaisePropertyChanged(() => FuncTestTypeList);
            }
        }

        private ComboBoxInfoModel<FuncTestType> _funcTestType;
        public ComboBoxInfoModel<FuncTestType> FuncTestType
        {
            get { return _funcTestType; }
            set
            {
                _funcTestType = value;
                RaisePropertyChanged(() => FuncTestType);
            }
        }

        private string _funcTestSSID;
        public string FuncTestSSID
        {
            get { return _funcTestSSID; }
            set
            {
                _funcTestSSID = value;
                RaisePropertyChanged(() => FuncTestSSID);
            }
        }

        private string _funcTestPwd;
        public string FuncTestPwd
        {
            get { return _funcTestPwd; }
            set
            {
                _funcTestPwd = value;
                RaisePropertyChanged(() => FuncTestPwd);
            }
        }

        private ObservableCollection<ComboBoxInfoModel<int>> _mcuOtaPackSizeList;
        public ObservableCollection<ComboBoxInfoModel<int>> McuOtaPackSizeList
        {
            get { return _mcuOtaPackSizeList; }
            set
            {
                _mcuOtaPackSizeList = value;
                RaisePropertyChanged(() => McuOtaPackSizeList);
            }
        }

        private ComboBoxInfoModel<int> _mcuOtaPackSize;
        /// <summary>
        /// The type argument int matches the element type of McuOtaPackSizeList, so an item taken
        /// from that list can be assigned here directly.
        /// </summary>
        public ComboBoxInfoModel<int> McuOtaPackSize
        {
            get { return _mcuOtaPackSize; }
            set
            {
                _mcuOtaPackSize = value;
                RaisePropertyChanged(() => McuOtaPackSize);
            }
        }

        private ObservableCollection<ComboBoxInfoModel<ProtocolVersionType>> _transmissionProtocolList;
        public ObservableCollection<ComboBoxInfoModel<ProtocolVersionType>> TransmissionProtocolList
        {
            get { return _transmissionProtocolList; }
            set
            {
                _transmissionProtocolList = value;
                RaisePropertyChanged(() => TransmissionProtocolList);
            }
        }

        private ComboBoxInfoModel<ProtocolVersionType> _transmissionProtocol;
        public ComboBoxInfoModel<ProtocolVersionType> TransmissionProtocol
        {
            get { return _transmissionProtocol; }
            set
            {
                _transmissionProtocol = value;
                RaisePropertyChanged(() => TransmissionProtocol);
            }
        }

        private ObservableCollection<ComboBoxInfoModel<ResultType>> _transmissionResultList;
        public ObservableCollection<ComboBoxInfoModel<ResultType>> TransmissionResultList
        {
            get { return _transmissionResultList; }
            set
            {
                _transmissionResultList = value;
                RaisePropertyChanged(() => TransmissionResultList);
            }
        }

        private ComboBoxInfoModel<ResultType> _transmissionResult;
        public ComboBoxInfoModel<ResultType> TransmissionResult
        {
            get { return _transmissionResult; }
            set
            {
                _transmissionResult = value;
                RaisePropertyChanged(() => TransmissionResult);
            }
        }

        private CurrNetStatus currentNetworkStatus;
        /// <summary>
        /// CurrentNetworkStatus and HkCurrentNetworkStatus are separate fields of the same type.
        /// Setting one leaves the other unchanged, and both start at the default value of
        /// CurrNetStatus.
        /// </summary>
        public CurrNetStatus CurrentNetworkStatus
        {
            get { return currentNetworkStatus; }
            set
            {
                currentNetworkStatus = value;
                RaisePropertyChanged(() => CurrentNetworkStatus);
            }
        }

        private CurrNetStatus hkCurrentNetworkStatus;
        public CurrNetStatus HkCurrentNetworkStatus
        {
            get { return hkCurrentNetworkStatus; }
            set
            {
                hkCurrentNetworkStatus = value;
                RaisePropertyChanged(() => HkCurrentNetworkStatus);
            }
        }

        private ComboboxInfoModel_HK _service;
        /// <summary>
        /// Service, ServiceList, ServiceMark and ServiceNumber are stored separately from the
        /// HkService, HkServiceList, HKServiceMark and HKServiceNumber properties of InitDataModel.
        /// Changing one set does not update the other.
        /// </summary>
        public ComboboxInfoModel_HK Service
        {
            get { return _service; }
            set
            {
                _service = value;
                RaisePropertyChanged(() => Service);
            }
        }

        private ObservableCollection<ComboboxInfoModel_HK> _serviceList;
        public ObservableCollection<ComboboxInfoModel_HK> ServiceList
        {
            get { return _serviceList; }
            set { _serviceList = value; RaisePropertyChanged(() => ServiceList); }
        }

        private string _serviceMark;
        public string ServiceMark
        {
            get { return _serviceMark; }
            set
            {
                _serviceMark = value;
                RaisePropertyChanged(() => ServiceMark);
            }
        }

        private int _serviceNumber;
        /// <summary>
        /// Starts at 0 and takes any int, because the setter applies no range check.
        /// </summary>
        public int ServiceNumber
        {
            get { return _serviceNumber; }
            set
            {
                _serviceNumber = value;
                RaisePropertyChanged(() => ServiceNumber);
            }
        }

        private IsOrNot _features = IsOrNot.No;
        /// <summary>
        /// Initialized to IsOrNot.No, so a read before any assignment returns No.
        /// </summary>
        public IsOrNot Features
        {
            get
            {
                return _features;
            }
            set
            {
                _features = value;
                RaisePropertyChanged(() => Features);
            }
        }

        private ObservableCollection<CommonCheckModel<string>> _optionalFeaturesList;
        /// <summary>
        /// Unlike the combo-box lists, this list has no paired selection property. Whatever marks
        /// an item as chosen lives on the CommonCheckModel items themselves, and a change there
        /// does not go through any setter in this class.
        /// </summary>
        public ObservableCollection<CommonCheckModel<string>> OptionalFeaturesList
        {
            get { return _optionalFeaturesList; }
            set { _optionalFeaturesList = value; RaisePropertyChanged(() => OptionalFeaturesList); }
        }

        private ObservableCollection<HKServiceInfo> _serviceInfoList;
        public ObservableCollection<HKServiceInfo> ServiceInfoList
        {
            get { return _serviceInfoList; }
            set { _serviceInfoList = value; RaisePropertyChanged(() => ServiceInfoList); }
        }

        /// <summary>
        /// 模块返回的HomeKit信息
        /// </summary>
        private HomeKitCmdModel initDataModel = new HomeKitCmdModel();
        /// <summary>
        /// Created together with this model, so nested members such as InitDataModel.HkServiceList
        /// can be read right away. A change to a property of the nested model notifies on that
        /// object only. This setter runs only when the whole HomeKitCmdModel is replaced.
        /// </summary>
        public HomeKitCmdModel InitDataModel
        {
            get { return initDataModel; }
            set { initDataModel = value; RaisePropertyChanged(() => InitDataModel); }
        }

        /// <summary>
        /// 新版协议的指令设置
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<McuOtaWay>> _newFuncSetCmdList;
        public ObservableCollection<ComboBoxInfoModel<McuOtaWay>> NewFuncSetCmdList
        {
            get { return _newFuncSetCmdList; }
            set { _newFuncSetCmdList = value; RaisePropertyChanged(() => NewFuncSetCmdList); }
        }


        private ComboBoxInfoModel<McuOtaWay> _newFuncSetCmd;
        /// <summary>
        /// The selection uses McuOtaWay, the same element type as NewFuncSetCmdList, and is stored
        /// without checking that it belongs to that list.
        /// </summary>
        public ComboBoxInfoModel<McuOtaWay> NewFuncSetCmd
        {
            get
            {
                return _newFuncSetCmd;
            }
            set
            {
                _newFuncSetCmd = value;
                RaisePropertyChanged(() => NewFuncSetCmd);
            }
        }

        /// <summary>
        /// 模块本身SDK支持的功能点列表
        /// </summary>
        private ObservableCollection<CommonCheckModel<HomeKitModuleFunctionsEnum>> _moduleFuncList;

        /// <summary>
        /// Follows the same list-only pattern as OptionalFeaturesList: there is no selection
        /// property, and any per-item state is held in the
        /// CommonCheckModel&lt;HomeKitModuleFunctionsEnum&gt; items.
        /// </summary>
        public ObservableCollection<CommonCheckModel<HomeKitModuleFunctionsEnum>> ModuleFuncList
        {
            get
            {
                return _moduleFuncList;
            }

            set
            {
                _moduleFuncList = value;
                RaisePropertyChanged(() => ModuleFuncList);
            }
        }
    }
}
