/*
 * Holds the settings and readings shown for an NB device's microcontroller as a bindable property
 * bag derived from BaseModel. Each choice the user can make comes as a pair: an
 * ObservableCollection of ComboBoxInfoModel options, and a selected ComboBoxInfoModel of the same
 * enum type. Plain integers sit alongside these pairs. Every setter stores the value first and
 * then calls RaisePropertyChanged with a lambda naming the property. No setter validates, compares
 * or links its value to any other property.
 */
using System.Collections.ObjectModel;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Enum.NB;

namespace Calrebex.Debugging.NB.Model
{
    public class NBMCUModel : BaseModel
    {
        /// <summary>
        /// Option list for the SleepLock choice; like every reference field here it stays null
        /// until a caller assigns a collection, because the class has no constructor or
        /// initializer.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<SleepLockFuncType>> sleepLockList;
        private ComboBoxInfoModel<SleepLockFuncType>                       sleepLock;
        /// <summary>
        /// Integer fields default to 0 and accept any int, including negative values, since no
        /// setter checks a range.
        /// </summary>
        private int                                                        heartbeatInterval;
        private int                                                        t3324TimeOut;
        /// <summary>
        /// Option list and selection for ElectricityDetectionResult use the same
        /// list-plus-selection pattern as the sleep lock pair.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ElectricityDetectionResult>> _electricityDetectionResultList;
        private ComboBoxInfoModel<ElectricityDetectionResult> _electricityDetectionResult;
        private int                                           _rtcTime;
        private ObservableCollection<ComboBoxInfoModel<PowerConsumMode>> _powerConsumpModeList;
        private ComboBoxInfoModel<PowerConsumMode> _powerConsumpMode;
        private ObservableCollection<ComboBoxInfoModel<ConnectCloudMode>> _connCloudModeList;
        private ComboBoxInfoModel<ConnectCloudMode> _connCloudMode;

        public ObservableCollection<ComboBoxInfoModel<SleepLockFuncType>> SleepLockList
        {
            get { return sleepLockList; }
            // Assigning a new collection replaces the reference and reports the change; adding or
            // removing items inside an existing collection bypasses this setter and relies on
            // ObservableCollection's own change events.
            set
            {
                sleepLockList = value;
                RaisePropertyChanged(() => SleepLockList);
            }
        }

        public ComboBoxInfoModel<SleepLockFuncType> SleepLock
        {
            get { return sleepLock; }
            // Nothing ties the selection to SleepLockList, so null or an item that is not in the
            // list is stored as given.
            set
            {
                sleepLock = value;
                RaisePropertyChanged(() => SleepLock);
            }
        }

        public int HeartbeatInterval
        {
            get { return heartbeatInterval; }
            // The value is stored and reported even when it equals the current one, so every
            // assignment produces a notification.
            set
            {
                heartbeatInterval = value;
                RaisePropertyChanged(() => HeartbeatInterval);
            }
        }

        public int T3324TimeOut
        {
            get { return t3324TimeOut; }
            // Stored with no bounds or unit check; interpreting the number is left to whoever
            // reads it.
            set
            {
                t3324TimeOut = value;
                RaisePropertyChanged(() => T3324TimeOut);
            }
        }

        public ObservableCollection<ComboBoxInfoModel<ElectricityDetectionResult>> ElectricityDetectionResultList
        {
            get { return _electricityDetectionResultList; }
            set
            {
                _electricityDetectionResultList = value;
                RaisePropertyChanged(() => ElectricityDetectionResultList);
            }
        }

        public ComboBoxInfoModel<ElectricityDetectionResult> ElectricityDetectionResult
        {
            get { return _electricityDetectionResult; }
            // Selection is independent of ElectricityDetectionResultList; replacing that list does
            // not clear or re-match this value.
            set
            {
                _electricityDetectionResult = value;
                RaisePropertyChanged(() => ElectricityDetectionResult);
            }
        }
        
        public int RTCTime
        {
            get { return _rtcTime; }
            // Any int is accepted here too, including 0 and negative numbers.
            set
            {
                _rtcTime = value;
                RaisePropertyChanged(() => RTCTime);
            }
        }
        
        public ObservableCollection<ComboBoxInfoModel<PowerConsumMode>> PowerConsumpModeList
        {
            get { return _powerConsumpModeList; }
            set
            {
                _powerConsumpModeList = value;
                RaisePropertyChanged(() => PowerConsumpModeList);
            }
        }

        public ComboBoxInfoModel<PowerConsumMode> PowerConsumpMode
        {
            get { return _powerConsumpMode; }
            // The PowerConsumpMode selection and its list change independently, so a caller that
            // swaps the list must reset this value itself if it should match.
            set
            {
                _powerConsumpMode = value;
                RaisePropertyChanged(() => PowerConsumpMode);
            }
        }

        public ObservableCollection<ComboBoxInfoModel<ConnectCloudMode>> ConnCloudModeList
        {
            get { return _connCloudModeList; }
            set
            {
                _connCloudModeList = value;
                RaisePropertyChanged(() => ConnCloudModeList);
            }
        }

        public ComboBoxInfoModel<ConnectCloudMode> ConnCloudMode
        {
            get { return _connCloudMode; }
            // Setting the field before raising the change means listeners that read ConnCloudMode
            // during the notification already see the new value.
            set
            {
                _connCloudMode = value;
                RaisePropertyChanged(() => ConnCloudMode);
            }
        }
    }
}
