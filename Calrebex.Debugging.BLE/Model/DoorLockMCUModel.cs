/*
 * Holds the door-lock MCU settings that the debugging UI binds to, as properties with backing
 * fields. Each setter stores the value and then raises a change notification, so bound controls
 * refresh. The only check is in FingerprintEnterTimes, which silently drops negative values.
 * Defaults are set by field initializers: interval 10, wake-up time 20, fingerprint count 2, and
 * the offline password time taken at construction.
 */
using System;
using System.Collections.ObjectModel;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Model;

namespace Calrebex.Debugging.BLE.Model
{
    public class DoorLockMCUModel : SingleMCUModel
    {
        /// <summary>
        /// Any int is accepted, including zero and negatives, because the setter does not check the
        /// range.
        /// </summary>
        private int _lowPowerBroadcastInterval = 10;
        public int LowPowerBroadcastInterval
        {
            get => _lowPowerBroadcastInterval;
            set
            {
                _lowPowerBroadcastInterval = value;
                RaisePropertyChanged(() => LowPowerBroadcastInterval);
            }
        }

        private int _wakeUpTime = 20;

        public int WakeUpTime
        {
            get => _wakeUpTime;
            set
            {
                _wakeUpTime = value;
                RaisePropertyChanged(() => WakeUpTime);
            }
        }

        private string _dynamicPassword;

        public string DynamicPassword
        {
            get => _dynamicPassword;
            set
            {
                _dynamicPassword = value;
                RaisePropertyChanged(() => DynamicPassword);
            }
        }


        /// <summary>
        /// Starts null until a caller assigns a list. The selected BleOfflineTimeType below is
        /// stored on its own, and nothing here checks that it is one of this list's items.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<BleOfflineTimeType>> _bleOfflineTimeTypeList;

        public ObservableCollection<ComboBoxInfoModel<BleOfflineTimeType>> BleOfflineTimeTypeList
        {
            get => _bleOfflineTimeTypeList;
            set
            {
                _bleOfflineTimeTypeList = value;
                RaisePropertyChanged(() => BleOfflineTimeTypeList);
            }
        }

        private ComboBoxInfoModel<BleOfflineTimeType> _bleOfflineTimeType;

        public ComboBoxInfoModel<BleOfflineTimeType> BleOfflineTimeType
        {
            get => _bleOfflineTimeType;
            set
            {
                _bleOfflineTimeType = value;
                RaisePropertyChanged(() => BleOfflineTimeType);
            }
        }

        private string _offlinePassword;

        public string OfflinePassword
        {
            get => _offlinePassword;
            set
            {
                _offlinePassword = value;
                RaisePropertyChanged(() => OfflinePassword);
            }
        }

        /// <summary>
        /// Read from the local clock when the model is created, so until it is set it holds the
        /// construction time and not the current time.
        /// </summary>
        private DateTime _offlinePasswordTime = DateTime.Now;

        public DateTime OfflinePasswordTime
        {
            get => _offlinePasswordTime;
            set
            {
                _offlinePasswordTime = value;
                RaisePropertyChanged(() => OfflinePasswordTime);
            }
        }


        /// <summary>
        /// Initialized to an empty collection so callers can Add without a null check. Adding items
        /// is reported by the collection's own change events, while replacing the whole collection
        /// goes through the setter's notification.
        /// </summary>
        private ObservableCollection<UnlockMethodModel> _unlockMethodList = new ObservableCollection<UnlockMethodModel>();

        public ObservableCollection<UnlockMethodModel> UnlockMethodList
        {
            get => _unlockMethodList;
            set
            {
                _unlockMethodList = value;
                RaisePropertyChanged(() => UnlockMethodList);
            }
        }

        private string _hardwareNo;

        public string HardwareNo
        {
            get => _hardwareNo;
            set
            {
                _hardwareNo = value;
                RaisePropertyChanged(() => HardwareNo);
            }
        }




        private int _fingerprintEnterTimes = 2;

        public int FingerprintEnterTimes
        {
            get => _fingerprintEnterTimes;
            set
            {
                // A negative value returns early with no store and no notification, so setting -1
                // when the value is 2 keeps 2. Zero is accepted.
                if (value < 0)
                    return;
                _fingerprintEnterTimes = value;
                RaisePropertyChanged(() => FingerprintEnterTimes);
            }
        }
    }
}
