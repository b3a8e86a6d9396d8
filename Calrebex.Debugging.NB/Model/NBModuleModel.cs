/*
 * Holds the values shown for an NB communication module as a bindable property bag derived from
 * BaseModel. Enum-typed choices and int-valued choices both use paired properties: an
 * ObservableCollection of ComboBoxInfoModel options and a selected ComboBoxInfoModel. The integer
 * NetStrength and the free-text IMSI, ICCID and IMEI strings stand alone. Every setter assigns its
 * field first and then passes a lambda naming the property to RaisePropertyChanged. Nothing checks
 * ranges or string formats, matches a selection against its list, or makes one property depend on
 * another, so callers may set properties in any order.
 */
using System.Collections.ObjectModel;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Model;

namespace Calrebex.Debugging.NB.Model
{
    public class NBModuleModel : BaseModel
    {
        /// <summary>
        /// Options and selection for the device network status; both stay null until assigned,
        /// because the class has no constructor.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<NBDevNetStatus>> devNetStatusList;
        private ComboBoxInfoModel<NBDevNetStatus>                       devNetStatus;

        /// <summary>
        /// NetStrengthResult and T3324Result share the ResultType option type, but each has its own
        /// list field, so the two collections can differ or be the same instance.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ResultType>> netStrengthResultList;
        private ComboBoxInfoModel<ResultType>                       netStrengthResult;
        
        private ObservableCollection<ComboBoxInfoModel<BindingState>> bindingStatusList;
        private ComboBoxInfoModel<BindingState>                       bindingStatus;
        
        /// <summary>
        /// Plain integer with no range check, separate from the NetStrengthResult selection;
        /// updating one does not change the other.
        /// </summary>
        private int netStrength;
        /// <summary>
        /// Free text stored exactly as given, including null or empty, with no length or digit
        /// check.
        /// </summary>
        private string inputIMSI;
        private string inputICCID;
        
        private ObservableCollection<ComboBoxInfoModel<ResultType>> t3324ResultList;
        private ComboBoxInfoModel<ResultType>                       t3324Result;
        private string inputIMEI;
        
        /// <summary>
        /// The signal-related pairs from here down use int-valued ComboBoxInfoModel options rather
        /// than enums, so the selectable numbers depend entirely on the collection a caller
        /// supplies.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<int>> signalStrengthLevelList;
        private ComboBoxInfoModel<int>                       signalStrengthLevel;

        private ObservableCollection<ComboBoxInfoModel<int>> channelBitErrPercentageList;
        private ComboBoxInfoModel<int>                       channelBitErrPercentage;

        private ObservableCollection<ComboBoxInfoModel<int>> receivingSignalList;
        private ComboBoxInfoModel<int>                       receivingSignal;

        private ObservableCollection<ComboBoxInfoModel<int>> ecNoList;
        private ComboBoxInfoModel<int>                       ecNo;

        private ObservableCollection<ComboBoxInfoModel<int>> referenceSignalQualityList;
        private ComboBoxInfoModel<int>                       referenceSignalQuality;

        private ObservableCollection<ComboBoxInfoModel<int>> signalReceivingPowerList;
        private ComboBoxInfoModel<int>                       signalReceivingPower;

        public ObservableCollection<ComboBoxInfoModel<NBDevNetStatus>> DevNetStatusList
        {
            get { return devNetStatusList; }
            set
            {
                devNetStatusList = value;
                // Replacing the collection reports DevNetStatusList only; DevNetStatus keeps its
                // old selection even if that item is not in the new list.
                RaisePropertyChanged(() => DevNetStatusList);
            }
        }

        public ComboBoxInfoModel<NBDevNetStatus> DevNetStatus
        {
            get { return devNetStatus; }
            set
            {
                devNetStatus = value;
                // Null or an item that is not in DevNetStatusList is stored as given.
                RaisePropertyChanged(() => DevNetStatus);
            }
        }
        
        public ObservableCollection<ComboBoxInfoModel<ResultType>> NetStrengthResultList
        {
            get { return netStrengthResultList; }
            set
            {
                netStrengthResultList = value;
                RaisePropertyChanged(() => NetStrengthResultList);
            }
        }
        
        public ComboBoxInfoModel<ResultType> NetStrengthResult
        {
            get { return netStrengthResult; }
            set
            {
                netStrengthResult = value;
                // Notification fires on every assignment, even when the same item is assigned
                // again.
                RaisePropertyChanged(() => NetStrengthResult);
            }
        }

        public ObservableCollection<ComboBoxInfoModel<BindingState>> BindingStatusList
        {
            get { return bindingStatusList; }
            set
            {
                bindingStatusList = value;
                RaisePropertyChanged(() => BindingStatusList);
            }
        }

        public ComboBoxInfoModel<BindingState> BindingStatus
        {
            get { return bindingStatus; }
            set
            {
                bindingStatus = value;
                // The value is stored before RaisePropertyChanged runs, so handlers reading
                // BindingStatus during the notification see the new value.
                RaisePropertyChanged(() => BindingStatus);
            }
        }

        public int NetStrength
        {
            get { return netStrength; }
            set
            {
                netStrength = value;
                // Negative and zero values pass through unchanged.
                RaisePropertyChanged(() => NetStrength);
            }
        }

        public string InputIMSI
        {
            get { return inputIMSI; }
            set
            {
                inputIMSI = value;
                // No trimming or format check; whitespace or non-digit characters are kept as
                // typed.
                RaisePropertyChanged(() => InputIMSI);
            }
        }

        public string InputICCID
        {
            get { return inputICCID; }
            set
            {
                inputICCID = value;
                // Stored as given, like InputIMSI; the two strings are not compared or validated
                // against each other.
                RaisePropertyChanged(() => InputICCID);
            }
        }
        
        public ObservableCollection<ComboBoxInfoModel<ResultType>> T3324ResultList
        {
            get { return t3324ResultList; }
            set
            {
                t3324ResultList = value;
                RaisePropertyChanged(() => T3324ResultList);
            }
        }
        
        public ComboBoxInfoModel<ResultType> T3324Result
        {
            get { return t3324Result; }
            set
            {
                t3324Result = value;
                // Independent of T3324ResultList, so this selection may be null or refer to an
                // item outside that list.
                RaisePropertyChanged(() => T3324Result);
            }
        }

        public string InputIMEI
        {
            get { return inputIMEI; }
            set
            {
                inputIMEI = value;
                // Stored exactly as given, with no length or checksum check.
                RaisePropertyChanged(() => InputIMEI);
            }
        }
        
        public ObservableCollection<ComboBoxInfoModel<int>> SignalStrengthLevelList
        {
            get { return signalStrengthLevelList; }
            set
            {
                signalStrengthLevelList = value;
                // A new collection replaces the reference; items added to the existing collection
                // reach listeners through ObservableCollection's own events, not through this
                // setter.
                RaisePropertyChanged(() => SignalStrengthLevelList);
            }
        }

        public ComboBoxInfoModel<int> SignalStrengthLevel
        {
            get { return signalStrengthLevel; }
            set
            {
                signalStrengthLevel = value;
                // Holds a ComboBoxInfoModel of int, so code reading the chosen number must handle
                // a null selection first.
                RaisePropertyChanged(() => SignalStrengthLevel);
            }
        }

        public ObservableCollection<ComboBoxInfoModel<int>> ChannelBitErrPercentageList
        {
            get { return channelBitErrPercentageList; }
            set
            {
                channelBitErrPercentageList = value;
                RaisePropertyChanged(() => ChannelBitErrPercentageList);
            }
        }

        public ComboBoxInfoModel<int> ChannelBitErrPercentage
        {
            get { return channelBitErrPercentage; }
            set
            {
                channelBitErrPercentage = value;
                // Stored without checking that the value falls in any range or appears in
                // ChannelBitErrPercentageList.
                RaisePropertyChanged(() => ChannelBitErrPercentage);
            }
        }

        public ObservableCollection<ComboBoxInfoModel<int>> ReceivingSignalList
        {
            get { return receivingSignalList; }
            set
            {
                receivingSignalList = value;
                RaisePropertyChanged(() => ReceivingSignalList);
            }
        }

        public ComboBoxInfoModel<int> ReceivingSignal
        {
            get { return receivingSignal; }
            set
            {
                receivingSignal = value;
                // Any ComboBoxInfoModel of int is accepted, including one built outside
                // ReceivingSignalList.
                RaisePropertyChanged(() => ReceivingSignal);
            }
        }

        public ObservableCollection<ComboBoxInfoModel<int>> EcNoList
        {
            get { return ecNoList; }
            set
            {
                ecNoList = value;
                RaisePropertyChanged(() => EcNoList);
            }
        }

        public ComboBoxInfoModel<int> EcNo
        {
            get { return ecNo; }
            set
            {
                ecNo = value;
                // Every assignment triggers the notification, whether or not the value changed.
                RaisePropertyChanged(() => EcNo);
            }
        }

        public ObservableCollection<ComboBoxInfoModel<int>> ReferenceSignalQualityList
        {
            get { return referenceSignalQualityList; }
            set
            {
                referenceSignalQualityList = value;
                RaisePropertyChanged(() => ReferenceSignalQualityList);
            }
        }

        public ComboBoxInfoModel<int> ReferenceSignalQuality
        {
            get { return referenceSignalQuality; }
            set
            {
                referenceSignalQuality = value;
                // Not linked to ReferenceSignalQualityList; replacing that list does not clear or
                // re-match this value.
                RaisePropertyChanged(() => ReferenceSignalQuality);
            }
        }

        public ObservableCollection<ComboBoxInfoModel<int>> SignalReceivingPowerList
        {
            get { return signalReceivingPowerList; }
            set
            {
                signalReceivingPowerList = value;
                // Reassigning the list does not reset SignalReceivingPower; a caller that needs
                // them to match must update both.
                RaisePropertyChanged(() => SignalReceivingPowerList);
            }
        }

        public ComboBoxInfoModel<int> SignalReceivingPower
        {
            get { return signalReceivingPower; }
            set
            {
                signalReceivingPower = value;
                // Stored before notifying, so listeners always read the current value of
                // SignalReceivingPower.
                RaisePropertyChanged(() => SignalReceivingPower);
            }
        }
    }
}
