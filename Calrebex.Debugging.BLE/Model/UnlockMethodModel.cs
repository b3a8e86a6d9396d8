/*
 * Represents one unlock method entry as a row of bindable display values. Its properties store
 * strings and numbers and raise MvvmLight change notification on every set, while the three public
 * fields hold raw numeric codes with no notification. Nothing here converts between a code and its
 * display string, so callers fill both sides.
 */
using GalaSoft.MvvmLight;

namespace Calrebex.Debugging.BLE.Model
{
    public class UnlockMethodModel : ObservableObject
    {
        #region var define

        /// <summary>
        /// These are plain fields, not properties: WPF data binding cannot target them, and writing
        /// them raises no event, so the UI changes only after the matching Show property is set.
        /// </summary>
        public int UnlockType;
        public int AdministratorFlag;
        public int EffectTimes;
        private int _index;
        private string _unlockTypeShow;
        private string _administratorFlagShow;
        private int _memberID;
        private int _hardwareID;
        /// <summary>
        /// Start and end times are kept as strings with no parsing or ordering check, so an end
        /// time before the start time is stored as is.
        /// </summary>
        private string _startTime;
        private string _endTime;
        private string _effectTimesShow;
        private string _password;
        #endregion

        #region data

        public int Index
        {
            get => _index;
            set
            {
                _index = value;
                RaisePropertyChanged(() => Index);
            }
        }
        public string UnlockTypeShow
        {
            get => _unlockTypeShow;
            set
            {
                _unlockTypeShow = value;
                RaisePropertyChanged(() => UnlockTypeShow);
            }
        }
        public string AdministratorFlagShow
        {
            get => _administratorFlagShow;
            set
            {
                _administratorFlagShow = value;
                RaisePropertyChanged(() => AdministratorFlagShow);
            }
        }
        public int MemberID
        {
            get => _memberID;
            set
            {
                _memberID = value;
                RaisePropertyChanged(() => MemberID);
            }
        }
        public int HardwareID
        {
            get => _hardwareID;
            set
            {
                _hardwareID = value;
                RaisePropertyChanged(() => HardwareID);
            }
        }
        public string StartTime
        {
            get => _startTime;
            set
            {
                _startTime = value;
                RaisePropertyChanged(() => StartTime);
            }
        }
        public string EndTime
        {
            get => _endTime;
            set
            {
                _endTime = value;
                RaisePropertyChanged(() => EndTime);
            }
        }
        public string EffectTimesShow
        {
            get => _effectTimesShow;
            set
            {
                _effectTimesShow = value;
                RaisePropertyChanged(() => EffectTimesShow);
            }
        }
        public string Password
        {
            get => _password;
            set
            {
                // The password text is stored and announced unchanged, so any view bound to
                // Password receives the plain string.
                _password = value;
                RaisePropertyChanged(() => Password);
            }
        }
        #endregion
    }
}
