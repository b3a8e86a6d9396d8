/*
 * Holds one unlock-method row for display: raw UnlockType and AdministratorFlag integers beside
 * the strings shown for them, plus index, stage, times, return status and hardware ID. The
 * properties raise PropertyChanged through ObservableObject, but the two integers are plain fields
 * and raise nothing.
 */
namespace Calrebex.Debugging.WiFi.Model
{
    public class UnlockMethodModel : GalaSoft.MvvmLight.ObservableObject
    {
        /// <summary>
        /// These are public fields, so writing them sends no change notification and does not
        /// update UnlockTypeShow or AdministratorFlagShow; callers must keep each number and its
        /// display string in step.
        /// </summary>
        public int UnlockType;
        public int AdministratorFlag;
        public int Index
        {
            get { return _index; }
            set
            {
                _index = value;
                this.RaisePropertyChanged(() => this.Index);
            }
        }
        private int _index;

        public string UnlockTypeShow
        {
            get { return _unlockTypeShow; }
            set
            {
                _unlockTypeShow = value;
                this.RaisePropertyChanged(() => this.UnlockTypeShow);
            }
        }
        private string _unlockTypeShow;
        public string AdministratorFlagShow
        {
            get { return _administratorFlagShow; }
            set
            {
                _administratorFlagShow = value;
                this.RaisePropertyChanged(() => this.AdministratorFlagShow);
            }
        }
        private string _administratorFlagShow;

        public string Stage
        {
            get { return _stage; }
            set
            {
                _stage = value;
                this.RaisePropertyChanged(() => this.Stage);
            }
        }
        private string _stage;

        /// <summary>
        /// Stage, Times and ReturnStatus are held as strings, so no numeric format or range is
        /// enforced here.
        /// </summary>
        public string Times
        {
            get { return _times; }
            set
            {
                _times = value;
                this.RaisePropertyChanged(() => this.Times);
            }
        }
        private string _times;

        public string ReturnStatus
        {
            get { return _returnStatus; }
            set
            {
                _returnStatus = value;
                this.RaisePropertyChanged(() => this.ReturnStatus);
            }
        }
        private string _returnStatus;

        /// <summary>
        /// Starts at 0 until assigned; the setter accepts any int.
        /// </summary>
        public int HardwareID
        {
            get
            {
                return _hardwareID;
            }

            set
            {
                _hardwareID = value;
                this.RaisePropertyChanged(() => this.HardwareID);
            }
        }
        private int _hardwareID;

    }
}
