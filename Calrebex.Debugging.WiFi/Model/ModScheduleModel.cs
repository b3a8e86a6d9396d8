/*
 * Holds the state of one schedule row for data binding: an index, a checked flag, an all-day
 * choice, start and end hour and minute selections, each next to its own option list, and one flag
 * per weekday. Each setter stores the value and then raises PropertyChanged through MvvmLight's
 * ObservableObject, so a bound view refreshes. No member ties a selected item to its list or
 * compares the end time with the start time, so whoever builds the row must fill the lists and
 * pick the items. There is no constructor, so every list and selection starts null, the flags
 * start false and Index starts at 0.
 */
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Model;

namespace Calrebex.Debugging.WiFi.Model
{
    public class ModScheduleModel : GalaSoft.MvvmLight.ObservableObject
    {
        public int Index
        {
            get
            {
                return _index;
            }
            // The setter does not compare the old and new values, so it raises PropertyChanged on
            // every assignment, even an unchanged one; every setter in this class works the same
            // way.
            set
            {
                _index = value;
                this.RaisePropertyChanged(() => this.Index);
            }
        }
        private int _index;

        /// <summary>
        /// Starts false; nothing in this class reads it, so it only carries the row's selection
        /// state for whoever binds it.
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }
            set
            {
                _isChecked = value;
                this.RaisePropertyChanged(() => this.IsChecked);
            }
        }
        private bool _isChecked;

        /// <summary>
        /// Assigning a new collection raises PropertyChanged for this property, while adding items
        /// to the existing collection is reported only through ObservableCollection's own
        /// CollectionChanged event.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ComboBoxInfoModel<BoolType>> IsAllDayList
        {
            get
            {
                return _isAllDayList;
            }
            set
            {
                _isAllDayList = value;
                this.RaisePropertyChanged(() => this.IsAllDayList);
            }
        }
        private System.Collections.ObjectModel.ObservableCollection<ComboBoxInfoModel<BoolType>> _isAllDayList;

        /// <summary>
        /// Holds the chosen item by reference; no check confirms that it belongs to IsAllDayList,
        /// and choosing it does not clear or lock the start and end times.
        /// </summary>
        public ComboBoxInfoModel<BoolType> IsAllDay
        {
            get
            {
                return _isAllDay;
            }
            set
            {
                _isAllDay = value;
                this.RaisePropertyChanged(() => this.IsAllDay);
            }
        }
        private ComboBoxInfoModel<BoolType> _isAllDay;

        /// <summary>
        /// Start and end each have their own hour and minute lists, so they can be filled
        /// separately or pointed at one shared collection.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ComboBoxInfoModel<int>> StartHourList
        {
            get
            {
                return _startHourList;
            }
            set
            {
                _startHourList = value;
                this.RaisePropertyChanged(() => this.StartHourList);
            }
        }
        private System.Collections.ObjectModel.ObservableCollection<ComboBoxInfoModel<int>> _startHourList;

        /// <summary>
        /// Stays null until a selection is assigned, so code that reads the hour value must handle
        /// null.
        /// </summary>
        public ComboBoxInfoModel<int> StartHour
        {
            get
            {
                return _startHour;
            }
            set
            {
                _startHour = value;
                this.RaisePropertyChanged(() => this.StartHour);
            }
        }
        private ComboBoxInfoModel<int> _startHour;

        public System.Collections.ObjectModel.ObservableCollection<ComboBoxInfoModel<int>> StartMinuteList
        {
            get
            {
                return _startMinuteList;
            }
            set
            {
                _startMinuteList = value;
                this.RaisePropertyChanged(() => this.StartMinuteList);
            }
        }
        private System.Collections.ObjectModel.ObservableCollection<ComboBoxInfoModel<int>> _startMinuteList;

        public ComboBoxInfoModel<int> StartMinute
        {
            get
            {
                return _startMinute;
            }
            set
            {
                _startMinute = value;
                this.RaisePropertyChanged(() => this.StartMinute);
            }
        }
        private ComboBoxInfoModel<int> _startMinute;
        /// <summary>
        /// Independent of StartHourList; a different range of hours can be offered for the end of
        /// the period.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ComboBoxInfoModel<int>> EndHourList
        {
            get
            {
                return _endHourList;
            }
            set
            {
                _endHourList = value;
                this.RaisePropertyChanged(() => this.EndHourList);
            }
        }
        private System.Collections.ObjectModel.ObservableCollection<ComboBoxInfoModel<int>> _endHourList;

        /// <summary>
        /// Not compared with StartHour, so the model accepts an end earlier than the start, for
        /// example start 18 and end 8.
        /// </summary>
        public ComboBoxInfoModel<int> EndHour
        {
            get
            {
                return _endHour;
            }
            set
            {
                _endHour = value;
                this.RaisePropertyChanged(() => this.EndHour);
            }
        }
        private ComboBoxInfoModel<int> _endHour;

        public System.Collections.ObjectModel.ObservableCollection<ComboBoxInfoModel<int>> EndMinuteList
        {
            get
            {
                return _endMinuteList;
            }
            set
            {
                _endMinuteList = value;
                this.RaisePropertyChanged(() => this.EndMinuteList);
            }
        }
        private System.Collections.ObjectModel.ObservableCollection<ComboBoxInfoModel<int>> _endMinuteList;

        public ComboBoxInfoModel<int> EndMinute
        {
            get
            {
                return _endMinute;
            }
            set
            {
                _endMinute = value;
                this.RaisePropertyChanged(() => this.EndMinute);
            }
        }
        private ComboBoxInfoModel<int> _endMinute;

        /// <summary>
        /// The seven weekday flags are independent booleans, each false by default; none, some or
        /// all may be true, and none is derived from the others or from IsAllDay.
        /// </summary>
        public bool IsCheckedMonday
        {
            get
            {
                return _isCheckedMonday;
            }
            set
            {
                _isCheckedMonday = value;
                this.RaisePropertyChanged(() => this.IsCheckedMonday);
            }
        }
        private bool _isCheckedMonday;

        public bool IsCheckedTuesday
        {
            get
            {
                return _isCheckedTuesday;
            }
            set
            {
                _isCheckedTuesday = value;
                this.RaisePropertyChanged(() => this.IsCheckedTuesday);
            }
        }
        private bool _isCheckedTuesday;

        public bool IsCheckedWednesday
        {
            get
            {
                return _isCheckedWednesday;
            }
            set
            {
                _isCheckedWednesday = value;
                this.RaisePropertyChanged(() => this.IsCheckedWednesday);
            }
        }
        private bool _isCheckedWednesday;

        public bool IsCheckedThursday
        {
            get
            {
                return _isCheckedThursday;
            }
            set
            {
                _isCheckedThursday = value;
                this.RaisePropertyChanged(() => this.IsCheckedThursday);
            }
        }
        private bool _isCheckedThursday;

        public bool IsCheckedFriday
        {
            get
            {
                return _isCheckedFriday;
            }
            set
            {
                _isCheckedFriday = value;
                this.RaisePropertyChanged(() => this.IsCheckedFriday);
            }
        }
        private bool _isCheckedFriday;

        public bool IsCheckedSaturday
        {
            get
            {
                return _isCheckedSaturday;
            }
            set
            {
                _isCheckedSaturday = value;
                this.RaisePropertyChanged(() => this.IsCheckedSaturday);
            }
        }
        private bool _isCheckedSaturday;

        public bool IsCheckedSunday
        {
            get
            {
                return _isCheckedSunday;
            }
            set
            {
                _isCheckedSunday = value;
                this.RaisePropertyChanged(() => this.IsCheckedSunday);
            }
        }
        private bool _isCheckedSunday;
    }
}
