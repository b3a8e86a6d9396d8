/*
 * Holds the bindable state for a HomeKit command: the service options and the chosen service, the
 * service handle and count, the command list, the feature options and the chosen feature's mark,
 * value type and value, and a check value. Every setter first stores the value and then calls the
 * inherited RaisePropertyChanged with a lambda that names the property, so a bound view reads the
 * new value when it is notified. No setter compares against the old value, so assigning the same
 * value again still raises a notification.
 */
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using Calrebex.Debugging.Common.Model;

namespace Calrebex.Debugging.WiFi.Model
{
    public class HomeKitCmdModel : BaseModel
    {
        /// <summary>
        /// Service类型
        /// </summary>
        private ComboboxInfoModel_HK _hkService = new ComboboxInfoModel_HK();
        private ObservableCollection<ComboboxInfoModel_HK> _hkServiceList = new ObservableCollection<ComboboxInfoModel_HK>();
        private string _hkServiceMark;
        private int _hkServiceNumber;
        /// <summary>
        /// Unlike the other collections in this class, this one gets no instance at construction,
        /// so HKCmdInfoList reads null until a list is assigned.
        /// </summary>
        private ObservableCollection<HKCmdInfo> _hkCmdInfoList;
        private ObservableCollection<ComboBoxHKInfoModel<string>> _featuresList = new ObservableCollection<ComboBoxHKInfoModel<string>>();
        private ComboBoxHKInfoModel<string> _feature = new ComboBoxHKInfoModel<string>();
        private string _featureValue;
        private string _checkValue;
        private int _serviceSerial;
        private string _featureMark;
        private int _featureValueType;

        /// <summary>
        /// A plain auto-property: replacing HKModel raises no change notification, so anything
        /// bound to it keeps showing the previous object.
        /// </summary>
        public HomeKitServiceModel HKModel { get; set; }

        /// <summary>
        /// Service
        /// </summary>
        public ComboboxInfoModel_HK HkService
        {
            get { return _hkService; }
            set { _hkService = value; RaisePropertyChanged(() => HkService); }
        }

        /// <summary>
        /// HomeKitService列表数据
        /// </summary>
        public ObservableCollection<ComboboxInfoModel_HK> HkServiceList
        {
            get { return _hkServiceList; }
            // Assigning a new collection notifies through this property. Adding or removing items
            // in the existing collection is reported by ObservableCollection's own events, and
            // this setter does not run.
            set { _hkServiceList = value; RaisePropertyChanged(() => HkServiceList); }
        }

        /// <summary>
        /// Service句柄
        /// </summary>
        public string HKServiceMark
        {
            get { return _hkServiceMark; }
            set
            {
                _hkServiceMark = value;
                RaisePropertyChanged(() => HKServiceMark);
            }
        }

        /// <summary>
        /// Serice数量
        /// </summary>
        public int HKServiceNumber
        {
            get { return _hkServiceNumber; }
            set
            {
                _hkServiceNumber = value;
                RaisePropertyChanged(() => HKServiceNumber);
            }
        }

        /// <summary>
        ///  指令集合
        /// </summary>
        public ObservableCollection<HKCmdInfo> HKCmdInfoList
        {
            get { return _hkCmdInfoList; }
            set
            {
                _hkCmdInfoList = value;
                RaisePropertyChanged(() => HKCmdInfoList);
            }
        }

        /// <summary>
        /// HomeKit可选功能
        /// </summary>
        public ObservableCollection<ComboBoxHKInfoModel<string>> FeaturesList
        {
            get { return _featuresList; }
            set
            {
                _featuresList = value;
                RaisePropertyChanged(() => FeaturesList);
            }
        }

        /// <summary>
        /// 选中的Feature值
        /// </summary>
        public ComboBoxHKInfoModel<string> Feature
        {
            get
            {
                return _feature;
            }
            // The service list, the feature list and both selections start as empty instances, so
            // callers and bindings can read them before anything is assigned. A null can still be
            // stored here, because the setter does not check the value.
            set
            {
                _feature = value;
                RaisePropertyChanged(() => Feature);
            }
        }

        /// <summary>
        /// 特征值
        /// </summary>
        public string FeatureValue
        {
            get { return _featureValue; }
            set
            {
                _featureValue = value;
                RaisePropertyChanged(() => FeatureValue);
            }
        }

        /// <summary>
        /// 校验码
        /// </summary>
        public string CheckValue
        {
            get { return _checkValue; }
            set
            {
                _checkValue = value;
                RaisePropertyChanged(() => CheckValue);
            }
        }

        /// <summary>
        /// service句柄，自动增1，最大0xFF
        /// </summary>
        public int ServiceSerial
        {
            get { return _serviceSerial; }
            // The setter stores any int. Keeping the handle within 0xFF is up to the code that
            // increments it, because a value of 256 would be stored and raised just the same.
            set { _serviceSerial = value; RaisePropertyChanged(() => ServiceSerial); }
        }

        /// <summary>
        /// 选中FeatureMark
        /// </summary>
        public string FeatureMark
        {
            get { return _featureMark; }
            set { _featureMark = value; RaisePropertyChanged(() => FeatureMark); }
        }

        /// <summary>
        /// 选中FeatureValueType
        /// </summary>
        public int FeatureValueType
        {
            get { return _featureValueType; }
            set { _featureValueType = value; RaisePropertyChanged(() => FeatureValueType); }
        }
        /// <summary>
        /// This field is declared after the properties but backs CharacteristicValue in the same
        /// way, and it starts as null.
        /// </summary>
        private string _characteristicValue;

        public string CharacteristicValue
        {
            get { return _characteristicValue; }
            set { _characteristicValue = value; RaisePropertyChanged(() => CharacteristicValue); }
        }
    }
}
