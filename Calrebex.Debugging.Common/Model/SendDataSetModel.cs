/*
 * Bindable settings for sending data: data type, format, send mode, interval and timing text,
 * duration in hours and minutes, and test-mode flags. The backed properties raise PropertyChanged
 * through ObservableObject. The auto-properties at the end are plain values, so bound views are
 * not told when code changes them.
 */
using GalaSoft.MvvmLight;
using Calrebex.Debugging.Common.Enum;
using DataType = Calrebex.Debugging.Common.Enum.DataType;

namespace Calrebex.Debugging.Common.Model
{
    public class SendDataSetModel : ObservableObject
    {
        public SendDataSetModel()
        {
        }

        /// <summary>
        /// In an expression, the simple name DataType would bind to the int property, so the
        /// initializer spells out the full enum path to reach Ordinary.
        /// </summary>
        private DataType _dataType = Calrebex.Debugging.Common.Enum.DataType.Ordinary;

        private string _intervalTime;

        private string _timingTime;

        private DataFormat _dataFormat;

        private DataSendMode _dataSendMode;

        private DurationType _duration;

        private int _continueHours;

        /// <summary>
        /// With _continueHours left at 0, the default duration works out to 0 hours 10 minutes.
        /// </summary>
        private int _continueMinutes = 10;

        private EnabledState _testFuncStatus = EnabledState.DisEnable;

        private TestReplyType _testReplyGenre = TestReplyType.AutomaticReply;

        /// <summary>
        /// Interval and timing values are kept as the raw strings the view binds to, and this model
        /// does no parsing or range check on them.
        /// </summary>
        public string IntervalTime
        {
            get
            {
                return _intervalTime;
            }

            set
            {
                _intervalTime = value;
                RaisePropertyChanged(() => IntervalTime);
            }
        }

        public string TimingTime
        {
            get
            {
                return _timingTime;
            }

            set
            {
                _timingTime = value;
                RaisePropertyChanged(() => TimingTime);
            }
        }

        public DataFormat Dataformat
        {
            get
            {
                return _dataFormat;
            }

            set
            {
                _dataFormat = value;
                RaisePropertyChanged(() => Dataformat);
            }
        }

        public DataSendMode DataSendmode
        {
            get
            {
                return _dataSendMode;
            }

            set
            {
                _dataSendMode = value;
                RaisePropertyChanged(() => DataSendmode);
            }
        }

        public DataType DataCurrentType
        {
            get
            {
                return _dataType;
            }

            set
            {
                // Setters have no equality check, so each assignment raises PropertyChanged even
                // when the value is unchanged.
                _dataType = value;
                RaisePropertyChanged(() => DataCurrentType);
            }
        }

        public DurationType Duration
        {
            get
            {
                return _duration;
            }

            set
            {
                _duration = value;
                RaisePropertyChanged(() => Duration);
            }
        }

        public int ContinueHours
        {
            get
            {
                return _continueHours;
            }

            set
            {
                _continueHours = value;
                RaisePropertyChanged(() => ContinueHours);
            }
        }

        public int ContinueMinutes
        {
            get
            {
                return _continueMinutes;
            }

            set
            {
                _continueMinutes = value;
                RaisePropertyChanged(() => ContinueMinutes);
            }
        }

        public EnabledState TestFuncStatus
        {
            get
            {
                return _testFuncStatus;
            }

            set
            {
                _testFuncStatus = value;
                RaisePropertyChanged(() => TestFuncStatus);
            }
        }

        public TestReplyType TestReplyGenre
        {
            get
            {
                return _testReplyGenre;
            }

            set
            {
                _testReplyGenre = value;
                RaisePropertyChanged(() => TestReplyGenre);
            }
        }

        /// <summary>
        /// WiFiDataFormat, TimeFlag, DelayTimes, IntervalTimes and the int DataType keep their
        /// initializers ("subsection", false, 100, 100, 7) until set. The int DataType is separate
        /// from DataCurrentType.
        /// </summary>
        public string WiFiDataFormat { get; set; } = "subsection";

        public bool TimeFlag { get; set; } = false;

        public int DelayTimes { get; set; } = 100;

        public int IntervalTimes { get; set; } = 100;

        public int DataType { get; set; } = 7;
    }
}
